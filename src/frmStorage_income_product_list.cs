/*
 * Shows stock-in detail rows in a grid with a toolbar, reading from a table chosen by the
 * constructor. The batch number and op string decide which toolbar items exist and which rows the
 * first query loads. An op containing "List" limits rows to one batch; any other op lists the
 * whole table newest first. On Load the toolbar is built, then the grid columns, then the grid is
 * filled. Toolbar clicks and link-cell clicks either reload the grid with new SQL or open an edit
 * form keyed by FLOW_ID, and search filters come back through the shared pmSys.frmstrParams field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    public partial class frmStorage_income_product_list : Form
    {
        /// <summary>
        /// Batch number used as the BATCH_NUM filter. It stays empty with the parameterless
        /// constructor, which also leaves out the Modify button and the extra FLOW_ID column
        /// argument.
        /// </summary>
        private string pBatch_num = "";
        /// <summary>
        /// Only tested for containing "List", which picks the batch query and hides the product
        /// class and name combos.
        /// </summary>
        private string pOp = "";
        /// <summary>
        /// Table used by every query, by the grid setup and by delete; the parameterless
        /// constructor replaces this value before Load runs.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_STORAGE_INCOME_DETAIL";

        public my_ToolStrip myToorBar = new my_ToolStrip();
        public my_dataGrid mydgDetail = new my_dataGrid(27);

        public frmStorage_income_product_list()
        {
            InitializeComponent();
            // Overwrites the field initializer, so this form reads a different table from the
            // batch form.
            pTableName = "CRM_PRODUCT_STORAGE";
        }

        /// <summary>
        /// Keeps the detail table default and stores the batch and op for Load and the toolbar.
        /// </summary>
        public frmStorage_income_product_list(string strBatch_num, string op)
        {
            InitializeComponent();
            pBatch_num = strBatch_num;
            pOp = op;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty literal.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void frmStorage_income_product_list_Load(object sender, EventArgs e)
        {
            this.Text = "入库明细列表";
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MaximizeBox = false;
            // Toolbar and column setup come before the first refresh, so the grid is loaded only
            // after its columns are defined.
            InitToolbar();
            InitDataGridView();

            // "".IndexOf("List") is -1, so the parameterless form always takes the else branch and
            // lists the whole table by SDATE_IN descending.
            if (pOp.IndexOf("List") >= 0) /* 批次入库调用 */
            {
                mydgDetail.refresh("SELECT * FROM " + pTableName + " WHERE BATCH_NUM='" + SqlQuote(pBatch_num) + "'");
            }
            else
            {
                mydgDetail.refresh("SELECT * FROM " + pTableName + " ORDER BY SDATE_IN DESC");
            }
        }

        private void InitToolbar()
        {
            // Modify is added only when a batch number was passed in.
            if (pBatch_num != "")
            {
                myToorBar.fill_fld("修改", "Modify", global::CalriRix.Properties.Resources.myModifyItem_Image);
                myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            }

            myToorBar.fill_fld("查询", "Query", global::CalriRix.Properties.Resources.myFindItem_Image);
            myToorBar.fill_fld("Separator", "Separator4", 0, 3);
            myToorBar.fill_fld("刷新", "Fresh", global::CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator6", 0, 3);
            myToorBar.fill_fld("输出", "Output", global::CalriRix.Properties.Resources.myExcelItem_Image);
            myToorBar.fill_fld("Separator", "Separator5", 0, 3);
            /* 产品类别选框 */
            if (pOp.IndexOf("List") < 0)
            {
                // Class and product combos appear only outside batch view, since batch view
                // already limits rows to one batch.
                myToorBar.fill_fld("选择产品类别", "Select_product_class_label", global::CalriRix.Properties.Resources.myUpdateItem_Image);
                myToorBar.fill_fld("选择产品类别", "Select_product_class", 15, 4);
                // Fills the class combo from CRM_DIRECT_COMMON rows where FLD_NAME is
                // PRODUCT_CLASS; the selected text is later parsed for the part before "(".
                myToorBar.set_list("Select_product_class", "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE " +
                    " FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS' ORDER BY FLD_INDEX", "PRODUCT_CLASS,FLD_VALUE", pmSys.conn_crm);
                if (myToorBar.get_item_cbo("Select_product_class").Items.Count > 0)
                {
                    // Blanks the text so no class starts out selected.
                    myToorBar.set_item_text("Select_product_class", "");
                }
                myToorBar.fill_fld("选择产品名称", "Select_product_label", global::CalriRix.Properties.Resources.myUpdateItem_Image);
                myToorBar.fill_fld("选择产品名称", "Select_product", 15, 4);
                // Select_product has no list yet at this point; it is loaded once a class is
                // picked.
                if (myToorBar.get_item_cbo("Select_product").Items.Count > 0)
                {
                    myToorBar.set_item_text("Select_product", "");
                }
                myToorBar.fill_fld("Separator", "Separator6", 0, 3);
            }

            myToorBar.fill_fld("关闭", "Close", global::CalriRix.Properties.Resources.myCloseItem_Image);
            // Items are placed on the strip only after every fill_fld call, and the click handler
            // is attached afterwards.
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }    

        private void InitDataGridView()
        {
            int i = 0;

            // Table, default select and connection are set before any column is defined.
            mydgDetail.SetTable = pTableName;
            mydgDetail.SetSelectStr = "select * from " + pTableName + " order by SDATE_IN ";
            mydgDetail.SetConnStr = pmSys.conn_crm;

            if (pBatch_num == "")
            {
                mydgDetail.fill_fld(i++, "入库流水号", "FLOW_ID", 20);
            }
            else
            {
                mydgDetail.fill_fld(i++, "入库流水号", "FLOW_ID", 20, 4);
            }
            // Columns given type 1 get a lookup list, either from a query plus key and display
            // column names or from a comma list of "code-label" pairs.
            mydgDetail.fill_fld(i++, "仓库", "STORE_HOUSE_ID", 12, 1);
            mydgDetail.set_cols_cbo_list("STORE_HOUSE_ID", "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE " +
                " FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'", "STORE_HOUSE_ID,FLD_VALUE", pmSys.conn_crm);
            mydgDetail.fill_fld(i++, "产品类别", "PRODUCT_CLASS", 20);
            mydgDetail.fill_fld(i++, "产品全称", "PRODUCT_NAME", 20);
            mydgDetail.fill_fld(i++, "序列号", "SERIAL_NO", 16);
            mydgDetail.fill_fld(i++, "产品标识", "PRODUCT_ID", 10);
            mydgDetail.fill_fld(i++, "供应商", "PROVIDER_ID", 18, 1);            
            mydgDetail.set_cols_cbo_list("PROVIDER_ID", "SELECT * FROM CRM_PRODUCT_PROVIDER",
                "PROVIDER_ID,PROVIDER_NAME", pmSys.conn_crm);
            mydgDetail.fill_fld(i++, "产品属性", "PROPERTY", 10, 1);
            mydgDetail.set_cols_cbo_list("PROPERTY", "0-小件产品,1-大件产品");
            mydgDetail.fill_fld(i++, "入库类型", "PTYPE", 10, 1);
            mydgDetail.set_cols_cbo_list("PTYPE", "0-单件入库,1-批次入库,2-退货入库,3-配送失败入库");
            mydgDetail.fill_fld(i++, "单价", "PRICE_REAL", 10);
            mydgDetail.fill_fld(i++, "数量", "COUNTS", 6);
            mydgDetail.fill_fld(i++, "总价", "MONEY", 10);
            // Both date columns use type 5 with a date and time format string.
            mydgDetail.fill_fld(i++, "入库日期", "SDATE_IN", 18, 5, "yyyy-MM-dd,HH:mm:ss");
            mydgDetail.fill_fld(i++, "出厂日期", "PDATE ", 18, 5, "yyyy-MM-dd,HH:mm:ss");
            mydgDetail.fill_fld(i++, "备注", "MEMO", 20);

            // Headers are written to the grid only after all columns are defined.
            mydgDetail.fill_header(dgvDetail);
            mydgDetail.CellLinkClicked += new CellLinkClickedEventHandler(mydgDetail_CellLinkClicked);
        }

        /// <summary>
        /// Opens the edit form for the clicked row's FLOW_ID in a new tab named with that id; rows
        /// with an empty FLOW_ID are ignored.
        /// </summary>
        private void mydgDetail_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            string strFLOW_ID = mydgDetail.get_cell(rows, "FLOW_ID");

            if (strFLOW_ID != "")
            {
                fun_CRM.tabBody_AddForm(this, "入库明细" + strFLOW_ID, 
                    new frmStorage_income_product_edit(strFLOW_ID));
            }
            return;
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            int gRow;
            string strFLOW_ID;

            // Dispatches on the item name given to fill_fld.
            if (name == "Modify")
            {
                // CurrentCell is null when the grid has no rows, so there is nothing to open.
                if (dgvDetail.CurrentCell == null) return;
                gRow = dgvDetail.CurrentCell.RowIndex;
                strFLOW_ID = mydgDetail.get_cell(gRow, "FLOW_ID");

                if (strFLOW_ID != "")
                {
                    fun_CRM.tabBody_AddForm(this, "产品" + "入库明细" + strFLOW_ID, 
                        new frmStorage_income_product_edit(strFLOW_ID));
                }
            }
            else if (name == "Close")
            {
                this.Close();
            }
            else if (name == "Select_product_class") /* 按产品类别过滤 */
            {
                string pstrName;
                int nProduct_class;

                // An empty class selection leaves the product list as it is.
                if (myToorBar.get_item_text("Select_product_class") == "")
                {
                    return;
                }

                pstrName = myToorBar.get_item_text("Select_product_class");
                
                // The text before "(" goes through Functions.atoi, and the resulting integer is
                // joined into the product query without quotes.
                nProduct_class = Functions.atoi(Functions.Substring(pstrName, null, "("));

                // Clears both items and text first so names from the previously chosen class do
                // not remain.
                myToorBar.get_item_cbo("Select_product").Items.Clear();
                myToorBar.set_item_text("Select_product", "");
                myToorBar.set_list("Select_product", "SELECT PRODUCT_NAME FROM CRM_PRODUCT_INFO WHERE PRODUCT_CLASS=" + nProduct_class, "PRODUCT_NAME", pmSys.conn_crm);

            }
            else if (name == "Select_product") /* 按产品名称过滤 */
            {
                string strSQL;

                if (myToorBar.get_item_text("Select_product") == "")
                {
                    return;
                }

                // Filters the whole table by product name, ordered by FLOW_ID, without the batch
                // condition.
                strSQL = "SELECT * FROM " + pTableName + " WHERE PRODUCT_NAME='" + SqlQuote(myToorBar.get_item_text("Select_product")) + "' ORDER BY FLOW_ID"; 
                
                mydgDetail.refresh(strSQL);
            }
            else if (name == "Fresh")
            {
                // Repeats the Load query, so Fresh drops any search or product filter.
                if (pOp.IndexOf("List") >= 0) /* 批次入库调用 */
                {
                    mydgDetail.refresh("SELECT * FROM " + pTableName + " WHERE BATCH_NUM='" + SqlQuote(pBatch_num) + "'");
                }
                else
                {
                    mydgDetail.refresh("SELECT * FROM " + pTableName + " ORDER BY SDATE_IN DESC");
                }
            }
            else if (name == "Delete")
            {
                // Nothing is deleted when the grid has no current cell.
                if (dgvDetail.CurrentCell == null) return;
                my_odbc odbc=new my_odbc(pmSys.conn_crm);
                gRow = dgvDetail.CurrentCell.RowIndex;
                strFLOW_ID = mydgDetail.get_cell(gRow, "FLOW_ID");

                if (MessageBox.Show("确实要删除入库流水号为<" + strFLOW_ID + "> 的记录吗？", "UltraCRM Application",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Deletes by FLOW_ID, closes the connection, reloads the full table by date
                    // even in batch view, then records the table and key in the operation history.
                    odbc.my_odbc_delete(pTableName, "FLOW_ID='"+SqlQuote(strFLOW_ID)+"'");
                    odbc.my_odbc_disconnect();
                    
                    mydgDetail.refresh("select * from " + pTableName + " ORDER BY SDATE_IN DESC");

                    fun_CRM.addnew_op_hist(5, "删除产品明细记录", "删除明细记录", "TABLE=" + pTableName + ";KEY="+strFLOW_ID);
                }
            }
            else if (name == "Query")
            {
                // Each row is caption, column, type; the 6 passed to frmSearch matches the row
                // count.
                string[,] s_query_item = {{"入库批次号","BATCH_NUM", "varchar"},
                    {"产品标识","PRODUCT_ID", " INT "},
                    {"产品名称", "PRODUCT_NAME", "varchar"},
                    {"序列号", "SERIAL_NO", "varchar"},
                    {"入库流水号", "FLOW_ID","varchar"},
                    {"入库人工号", "GHID","varchar"}
                                 };

                // Cleared before the dialog opens, so a search that returns nothing leaves it
                // empty and the grid unchanged; any returned text is used directly as the WHERE
                // clause.
                pmSys.frmstrParams = "";

                frmSearch frm = new frmSearch(s_query_item, 6);
                frm.ShowDialog();

                if (pmSys.frmstrParams != "")
                {
                    string strSQL;

                    strSQL = "SELECT * FROM " + pTableName + " where " + pmSys.frmstrParams + " ORDER BY FLOW_ID";

                    mydgDetail.refresh(strSQL);
                }
            }
            else if (name == "Output")
            {
                // Exports the grid as it is currently shown.
                Functions.OutputDataGrid_toExcelFile(dgvDetail, "产品明细列表",
                  pmSys.CaptionExport + "产品明细列表", true);
            }
        }
    }
}
