/*
 * Lists purchase records from CRM_PRODUCT_STORAGE_ORDER, newest SDATE first, in a grid managed by
 * my_dataGrid. The toolbar and the link cells open frmStorage_order_edit as a tab through
 * fun_CRM.tabBody_AddForm: with no argument for a new record, or with the row's BATCH_NUM to edit
 * one. Other buttons search through frmSearch, which leaves a WHERE condition in
 * pmSys.frmstrParams, reload every row, or export the grid to Excel. Delete_OrderRecord removes
 * the order, its income rows and its payment rows for one batch number unless the income row has
 * already passed review, then logs the deletion.
 */
using System;
using System.Windows.Forms;


using Excel= Microsoft.Office.Interop.Excel;


using ctsTools;
using ctsTools.Controls;


namespace CalriRix
{
    /// <summary>
    /// 采购记录管理
    /// </summary>
    public partial class frmStorage_order_list : Form
    {
        private string pTableName = "CRM_PRODUCT_STORAGE_ORDER";//采购记录
        /// <summary>
        /// Shared by InitDataGridView, the toolbar handler and the link handler; SetSelectStr and
        /// SetConnStr give it what it needs to reload.
        /// </summary>
        public my_dataGrid mydg = new my_dataGrid(40);
        my_ToolStrip myToorBar = new my_ToolStrip();

        public my_Field myFld = new my_Field(2);

        public frmStorage_order_list()
        {
            InitializeComponent();
        }

        private void frmStorage_order_list_Load(object sender, EventArgs e)
        {
            this.Text = "采购管理";

            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MaximizeBox = false;

            // The toolbar is built before the grid columns are defined.
            InitToolbar();

            InitDataGridView();
        }

        //构造工具条
        private void InitToolbar()
        {
            // The second argument of each fill_fld call is the name myToorBar_btnItemClick
            // compares against.
            myToorBar.fill_fld("新添", "AddNew", CalriRix.Properties.Resources.myAddNewItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);

            myToorBar.fill_fld("修改", "Modify", CalriRix.Properties.Resources.myModifyItem_Image);
            myToorBar.fill_fld("删除", "Delete",CalriRix.Properties.Resources.myDeleteItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);

            myToorBar.fill_fld("查询", "Query", CalriRix.Properties.Resources.myQueryItem_Image);
            myToorBar.fill_fld("显示全部", "Query_all", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);

            myToorBar.fill_fld("输出到Excel", "Output_Excel", CalriRix.Properties.Resources.myExcelItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);

            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);

            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        //处理工具条消息
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                // The parameterless editor is used for a new record; the edit paths pass a batch
                // number instead.
                fun_CRM.tabBody_AddForm(this, "采购记录明细", new frmStorage_order_edit());
                return;
            }
            else if (name == "Modify")
            {
                // With no current cell there is no row to edit.
                if (dgOrder.CurrentCell == null) return;

                int nItem = dgOrder.CurrentCell.RowIndex;
                string strBatchNum = mydg.get_cell(nItem,"BATCH_NUM");
                // A row without a batch number cannot be opened for editing.
                if (strBatchNum == "") return;

                // The batch number is added to the tab caption, so each edited record gets its own
                // caption.
                fun_CRM.tabBody_AddForm(this, "采购记录明细"+strBatchNum, new frmStorage_order_edit(strBatchNum));
                return;
            }
            else if (name == "Delete")//删除
            {
                // Delete_OrderRecord works from the current cell's row, so with no current cell
                // there is nothing to delete.
                if (dgOrder.CurrentCell == null) return;

                if (Functions.MsgBox_OK("确实要删除这条记录吗？"))
                {
                    // The grid is refreshed even when Delete_OrderRecord returns early because the
                    // key is empty or the record has passed review.
                    Delete_OrderRecord();

                    mydg.refresh();
                }

                return;
            }

            //查询条件
            else if (name == "Query")
            {
                // Each row holds a label, a column, a type and a "0" or "1" flag. Rows flagged "1"
                // carry either a lookup SQL or a code list in the same "code-name" form used by
                // set_cols_cbo_list; rows flagged "0" carry an empty string.
                string[,] strField_list = new string[9, 5]
                                                  { {"采购批次号","BATCH_NUM","varchar","0",""},
                                                      {"合同编号","CONTRACT_ID","varchar","0",""},
                                                        {"产品类别","PRODUCT_CLASS","smallint","1",
                                                          "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS'"
                                                        },
                                                      {"产品名称","PRODUCT_NAME","varchar","0",""},                                                      
                                                        {"供应商","PROVIDER_ID","varchar","1",
                                                          "SELECT PROVIDER_ID AS PROVIDER_ID FROM CRM_PRODUCT_PROVIDER"},
                                                        {"结款方式","PAYWAY","varchar","1","0-统结,1-现结,2-其他"},
                                                        {"是否结账","ISPAY","int","1","0-未结,1-已结,2-部分结"},
                                                      {"采购人工号","GHID","varchar","0",""},
                                                          {"审核人工号","GHID_PASS","varchar","0",""}
                                                };

                // Cleared so an earlier condition is not reused; an empty value after the dialog
                // skips the refresh.
                pmSys.frmstrParams = "";

                frmSearch frm_search = new frmSearch(strField_list, 5);
                frm_search.ShowDialog();

                if (pmSys.frmstrParams != "")
                {
                    // The condition is used on its own, with no fixed filter, and keeps the
                    // newest-first order of InitDataGridView.
                    string ssTextbuf = string.Format("SELECT * FROM {0} WHERE {1} ORDER BY SDATE DESC"
                        , pTableName, pmSys.frmstrParams);

                    mydg.refresh(ssTextbuf);
                }

                return;
            }

            else if (name == "Query_all")
            {
                // No ORDER BY here, so rows come back in whatever order the database returns,
                // unlike the initial and search queries.
                string ssTextbuf = string.Format("SELECT * FROM {0} ", pTableName);

                mydg.refresh(ssTextbuf);

                return;
            }

            //输出excel
            else if (name == "Output_Excel")
            {
                // Export is skipped for an empty grid.
                if (dgOrder.Rows.Count == 0) return;

                Functions.OutputDataGrid_toExcelFile(dgOrder, "采购清单", "采购清单", true);
                return;
            }


            else if (name == "Close")
            {
                this.Close();
                return;
            };
        }

        //初始化dataGrid
        private void InitDataGridView()
        {
            // Column position counter; the fill_fld call order is the column order.
            int nFld_index = 0;

            // These settings hold the table, the default newest-first query and the connection
            // that the grid loads from.
            mydg.SetTable = pTableName;
            mydg.SetSelectStr = "select * from " + pTableName + " order by SDATE desc ";
            mydg.SetConnStr = pmSys.conn_crm;

            mydg.fill_fld(nFld_index++, "采购批次号", "BATCH_NUM", 18, 4);

            //add add 040503
            mydg.fill_fld(nFld_index++, "采购类型", "PLAN_TYPE", 12, 1);//类型
            // The inline list is comma-separated "code-name" pairs. The SQL form used for
            // PRODUCT_CLASS and PROVIDER_ID instead takes a query, the value and display columns,
            // and a connection string.
            mydg.set_cols_cbo_list("PLAN_TYPE", "0-老产品补货,1-新产品增加,2-其他");

            mydg.fill_fld(nFld_index++, "合同编号", "CONTRACT_ID", 18);

            //产品分类
            mydg.fill_fld(nFld_index++, "产品类别", "PRODUCT_CLASS", 10, 1);
            mydg.set_cols_cbo_list("PRODUCT_CLASS"
                , "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE "
                + " FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS'"
                , "PRODUCT_CLASS,FLD_VALUE"
                , pmSys.conn_crm);

            mydg.fill_fld(nFld_index++, "产品全称", "PRODUCT_NAME", 18, 4);
            mydg.fill_fld(nFld_index++, "产品标识", "PRODUCT_ID", 10);

            mydg.fill_fld(nFld_index++, "供应商", "PROVIDER_ID", 10, 1);
            // Selects every provider column, but only PROVIDER_ID and PROVIDER_NAME are named for
            // the mapping.
            mydg.set_cols_cbo_list("PROVIDER_ID"
                , "SELECT * FROM CRM_PRODUCT_PROVIDER"
                , "PROVIDER_ID,PROVIDER_NAME"
                , pmSys.conn_crm);

            //add add 040505
            mydg.fill_fld(nFld_index++, "用户名称", "UNAME", 16);
            mydg.fill_fld(nFld_index++, "代理名称", "SNAME", 16);

            mydg.fill_fld(nFld_index++, "数量", "COUNTS", 10);
            mydg.fill_fld(nFld_index++, "采购金额", "MONEY", 10);

            mydg.fill_fld(nFld_index++, "结款方式", "PAYWAY", 20, 1);
            mydg.set_cols_cbo_list("PAYWAY", "0-统结,1-现结,2-其他");

            mydg.fill_fld(nFld_index++, "是否结账", "ISPAY", 20, 1);
            mydg.set_cols_cbo_list("ISPAY", "0-未结,1-已结,2-部分结");
            
            mydg.fill_fld(nFld_index++, "是否审核", "IFPASS", 0, 1);
            mydg.set_cols_cbo_list("IFPASS", "0-未审核,1-审核通过,2-审核未通过");

            mydg.fill_fld(nFld_index++, "备注", "MEMO", 20);

            // Called after every column and lookup list has been declared.
            mydg.fill_header(dgOrder);
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(mydg_CellLinkClicked);
        }

        //按指定列弹出细目表
        private void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            // Works like the Modify button, except the row comes from the click rather than the
            // current cell.
            string strBatchNum = mydg.get_cell(rows, "BATCH_NUM");
            if (strBatchNum == "") return;

            fun_CRM.tabBody_AddForm(this, "采购记录明细"+strBatchNum, new frmStorage_order_edit(strBatchNum));
        }

        //删除记录
        private void Delete_OrderRecord()
        {
            // The caller has already checked that CurrentCell is not null.
            int nItem = dgOrder.CurrentCell.RowIndex;
            string strBatchNum = mydg.get_cell(nItem, "BATCH_NUM");
            // A row without a batch number has no key; deleting by an empty key would hit other rows.
            if (strBatchNum == "") return;
            // Doubling single quotes keeps a batch number containing ' from ending the string
            // literal early in the WHERE clauses below.
            string strSqlKey = (strBatchNum ?? "").Replace("'", "''");
            my_odbc db_conn = new my_odbc(pmSys.conn_crm);

            // Only an IFPASS value of 1 on the income row blocks deletion; a value of 0 or 2, or
            // no matching income row, lets it go ahead.
            int nfind = db_conn.my_odbc_find("CRM_PRODUCT_STORAGE_INCOME"
                , "BATCH_NUM='" + strSqlKey + "'");
            if (nfind > 0)
            {
                int nIfPass = 0;
                db_conn.my_odbc_result("IFPASS", ref nIfPass);
                if (nIfPass == 1)
                {
                    Functions.MsgBox("该条纪录财务已经审核，不能删除！");
                    // The connection is closed before the early return as well as on the normal
                    // path.
                    db_conn.my_odbc_disconnect();
                    return;
                }
            }

            // Order, income and payment rows are deleted over one connection; payment rows are
            // matched by FLOW_ID equal to the batch number.
            db_conn.my_odbc_delete(pTableName
                , "BATCH_NUM='" + strSqlKey + "'");

            db_conn.my_odbc_delete("CRM_PRODUCT_STORAGE_INCOME"
                , "BATCH_NUM='" + strSqlKey + "'");

            db_conn.my_odbc_delete("CRM_PRODUCT_PAYMENT"
                , "FLOW_ID='" + strSqlKey + "'");

            db_conn.my_odbc_disconnect();

            // The success message and the operation-history entry follow the deletes. The log
            // records the unescaped batch number.
            Functions.MsgBox("记录删除成功！");


            //add 日志 , add 050506
            fun_CRM.addnew_op_hist(1, "删除采购记录"
                , "删除记录"
                , "TABLE=" + pTableName + ";KEY=" + strBatchNum);
        }
    }
}
