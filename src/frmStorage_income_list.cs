/*
 * Lists stock-in records from CRM_PRODUCT_STORAGE_INCOME in a grid and routes toolbar actions to
 * filters, a search dialog, export, deletion and a detail editor. On load, the form builds the
 * toolbar and grid columns and then fills the grid with records not yet stocked in. The load,
 * Refresh and the two stock-state filters choose a visibility rule through
 * check_authority_role(16): holders of that role see rows with IFPASS 1, 0 or null, and others see
 * rows with IFPASS=1 or whose ghid is their own id. Adding, editing and clicking a grid link each
 * open frmStorage_income_edit in a tab, keyed by batch number.
 */
using System;
using System.Windows.Forms;


using ctsTools;
namespace CalriRix
{
    public partial class frmStorage_income_list : Form
    {
        #region 定义
        /// <summary>
        /// Table name used in the SQL built by the toolbar filters, the search and the
        /// operation-history entry.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_STORAGE_INCOME";

        public my_ToolStrip myToorBar = new my_ToolStrip();
        /// <summary>
        /// Grid helper that holds the column definitions and queries used by refresh; fill_header
        /// binds it to dgvStorage.
        /// </summary>
        public my_dataGrid mydgStorage = new my_dataGrid(27);
        #endregion

        #region 事件(Event)
        public frmStorage_income_list()
        {
            InitializeComponent();
        }
        #endregion

        #region 窗口事件
        private void frmStorage_income_list_Load(object sender, EventArgs e)
        {
            this.Text = "入库流水列表";
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            this.MaximizeBox = false;
            // The toolbar and grid are configured before the first refresh fills the grid.
            InitToolbar();
            InitDataGridView();

            //如果员工属于库房管理组成员
            if (pmAgent.c_Levels.check_authority_role(16))
            {
                // The initial view shows only rows with ISINCOME=0, in ascending batch order;
                // FLOW_ID is passed alongside a condition that ends in its own ORDER BY.
                mydgStorage.refresh("FLOW_ID", "(IFPASS=1 OR IFPASS=0 OR IFPASS IS NULL) AND ISINCOME=0 ORDER BY BATCH_NUM");
            }
            else
            {
                // Because of the ghid alternative, agents without the role also see their own rows
                // that have not passed.
                mydgStorage.refresh("FLOW_ID", "(IFPASS=1 or ghid='" + pmAgent.uid + "')  AND ISINCOME=0 ORDER BY BATCH_NUM");
                
            }

        }

        private void InitToolbar()
        {
            // Each entry's second argument is the name passed back to myToorBar_btnItemClick, so
            // these strings must match the branches there.
            this.myToorBar.fill_fld("新添", "AddNew", CalriRix.Properties.Resources.myAddNewItem_Image);
            this.myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            this.myToorBar.fill_fld("修改", "Modify", CalriRix.Properties.Resources.myModifyItem_Image);
            this.myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            this.myToorBar.fill_fld("查询", "Query", CalriRix.Properties.Resources.myFindItem_Image);
            this.myToorBar.fill_fld("Separator", "Separator4", 0, 3);
            this.myToorBar.fill_fld("显示未入库记录", "Query_unIncome", CalriRix.Properties.Resources.myRefreshItem_Image);
            this.myToorBar.fill_fld("显示已入库记录", "Query_Income", CalriRix.Properties.Resources.myRefreshItem_Image);
            this.myToorBar.fill_fld("显示所有", "Refresh", CalriRix.Properties.Resources.myRefreshItem_Image);
            this.myToorBar.fill_fld("Separator", "Separator6", 0, 3);
            this.myToorBar.fill_fld("输出", "Output", CalriRix.Properties.Resources.myExcelItem_Image);
            this.myToorBar.fill_fld("Separator", "Separator5", 0, 3);
            this.myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            // fill_toolStrip places the collected entries on toolStrip1, and the click handler is
            // attached afterwards.
            this.myToorBar.fill_toolStrip(this.toolStrip1);
            this.myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void InitDataGridView()
        {

            int myfldIndex = 0;
            mydgStorage.SetTable = "CRM_PRODUCT_STORAGE_INCOME";
            // The condition 1<>1 matches no row, so this select returns no data, only the table's
            // columns.
            mydgStorage.SetSelectStr = "SELECT * FROM CRM_PRODUCT_STORAGE_INCOME WHERE 1<>1";
            mydgStorage.SetConnStr = pmSys.conn_crm;

            //列头加名称,最后一个参数类型(0-变量，1-下拉列表,2-日期，3小数，4-数字,5-日期时间，6-连接，7-图像)
            mydgStorage.fill_fld(myfldIndex++, "入库批次号", "BATCH_NUM", 16, 4);
            mydgStorage.fill_fld(myfldIndex++, "仓库", "STORE_HOUSE_ID", 12, 1);

            // Storehouse ids are shown through a lookup query, and the third argument names its
            // STORE_HOUSE_ID and FLD_VALUE columns.
            mydgStorage.set_cols_cbo_list("STORE_HOUSE_ID",
                    "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'",
                   "STORE_HOUSE_ID,FLD_VALUE",
                   pmSys.conn_crm);

            mydgStorage.fill_fld(myfldIndex++, "入库类型", "PTYPE", 10, 1);
            // Fixed dropdown lists are given here as comma-separated code-label pairs, such as
            // 2-退货入库 for a PTYPE of 2.
            mydgStorage.set_cols_cbo_list("PTYPE", "0-单件入库,1-批次入库,2-退货入库,3-配送失败入库");


            mydgStorage.fill_fld(myfldIndex++, "是否入库", "ISINCOME", 10, 1);
            mydgStorage.set_cols_cbo_list("ISINCOME", "0-未入库,1-已入库");

            mydgStorage.fill_fld(myfldIndex++, "产品全称", "PRODUCT_NAME", 30);
            mydgStorage.fill_fld(myfldIndex++, "产品标识", "PRODUCT_ID", 10);
            mydgStorage.fill_fld(myfldIndex++, "供应商编号", "PROVIDER_ID", 0);
            mydgStorage.fill_fld(myfldIndex++, "产品属性", "PROPERTY", 10, 1);

            mydgStorage.set_cols_cbo_list("PROPERTY", "0-小件产品,1-大件产品");
            mydgStorage.fill_fld(myfldIndex++, "数量", "COUNTS", 10);
            // Type 5 is the date-time kind in the list above, and the extra argument gives its
            // display format.
            mydgStorage.fill_fld(myfldIndex++, "入库日期", "SDATE_IN", 20, 5, "yyyy-MM-dd,HH:mm:ss");

            mydgStorage.fill_fld(myfldIndex++, "合同编号", "CONTRACT_ID", 16);
            mydgStorage.fill_fld(myfldIndex++, "入库人工号", "GHID", 10);

            // Called after every column is defined, this applies the collected headers to
            // dgvStorage.
            mydgStorage.fill_header(dgvStorage);


            mydgStorage.CellLinkClicked += new CellLinkClickedEventHandler(mydgStorage_CellLinkClicked);
        }

        private void mydgStorage_CellLinkClicked(object sender, string text, int rows, int cols)
        {

         
            // The batch number is read from the clicked row, and an empty value opens nothing.
            string strBatch_num = mydgStorage.get_cell(rows, "BATCH_NUM");
            if (strBatch_num == "")
                return;
            // The tab title carries the batch number, and the edit form opens in Modify mode for
            // that batch.
            fun_CRM.tabBody_AddForm(this
              , "产品入库明细" + strBatch_num
              , new frmStorage_income_edit(strBatch_num, "Modify"));
                     
        }

        #endregion

        #region 控件事件



        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {            
            // New records open an empty edit form in AddNew mode, under a title without a batch
            // number.
            if (name == "AddNew")
            {              
                
                fun_CRM.tabBody_AddForm(this
                    , "产品入库明细" 
                    , new frmStorage_income_edit("","AddNew"));

                return;
            }


            if (name == "Modify")
            {               
                // Modify uses the row of the current cell and does nothing when no cell is
                // selected or when its batch number is empty.
                if (dgvStorage.CurrentCell == null)
                    return;
                int current_rows = dgvStorage.CurrentCell.RowIndex;
                string strBatch_num = mydgStorage.get_cell(current_rows, "BATCH_NUM");

                if (strBatch_num == "")
                    return;

                fun_CRM.tabBody_AddForm(this
                         , "产品入库明细" + strBatch_num
                        , new frmStorage_income_edit(strBatch_num, "Modify"));

                return;
            }
            string mySQL;
            if (name == "Query_unIncome")
            {
                mySQL = "";
                if (pmAgent.c_Levels.check_authority_role(16))
                {
                    // Builds a full SELECT with the table name and passes it to the one-argument
                    // refresh, applying the same role rule and ISINCOME=0 as the initial load.
                    mySQL = string.Format("SELECT * FROM {0} WHERE (IFPASS=1 OR IFPASS=0 OR IFPASS IS NULL) AND ISINCOME=0 ORDER BY BATCH_NUM", pTableName, pmSys.frmstrParams);

                }
                else
                {
                    mySQL = string.Format("SELECT * FROM {0} WHERE (IFPASS=1 or ghid='" + pmAgent.uid + "')  AND ISINCOME=0 ORDER BY BATCH_NUM", pTableName, pmSys.frmstrParams);
                }
                mydgStorage.refresh(mySQL);
                return;

            }
            if (name == "Query_Income")
            {
                mySQL = "";
                if (pmAgent.c_Levels.check_authority_role(16))
                {
                    // Applies the same filter as Query_unIncome but with ISINCOME=1, and lists the
                    // newest batch numbers first.
                    mySQL = string.Format("SELECT * FROM {0} WHERE (IFPASS=1 OR IFPASS=0 OR IFPASS IS NULL) AND ISINCOME=1 ORDER BY BATCH_NUM DESC", pTableName, pmSys.frmstrParams);

                }
                else
                {
                    mySQL = string.Format("SELECT * FROM {0} WHERE (IFPASS=1 or ghid='" + pmAgent.uid + "')  AND ISINCOME=1 ORDER BY BATCH_NUM DESC", pTableName, pmSys.frmstrParams);
                }
                mydgStorage.refresh(mySQL);
                return;

            }

            if (name == "Query")
            {
                //0-变量（字符串）,1-变量（数字）2-大于（包括等于）,3-小于（包括等于）,4-等于 
                string[,] cols_Data = new string[5, 5]{
					{"入库批次号","BATCH_NUM","varchar","0",""}
                    ,{"所入仓库编号","STORE_HOUSE_ID","smallint","0",""}
                    ,{"产品简称","PRODUCT_SNAME","varchar","0",""}
                    ,{"供应商编号","PROVIDER_ID","varchar","0",""}
					,{"入库类型","PTYPE","int","1","0-单件入库,1-批次入库,2-退货入库,3-配送失败入库"}
                };
                // The parameter is cleared before the dialog opens, so that if it is still empty
                // afterwards, the grid is left unchanged.
                pmSys.frmstrParams = "";
                frmSearch frmQuery = new frmSearch(cols_Data, 6);
                frmQuery.ShowDialog();

                if (pmSys.frmstrParams != "")
                {
                    string sql;
                    // The dialog's condition is combined with IFPASS=1 for every user, without the
                    // role rule of the other listings, and the results are ordered by SDATE_IN.
                    sql = "SELECT * FROM " + pTableName + " where " + pmSys.frmstrParams + " AND IFPASS=1 ORDER BY SDATE_IN";
                    mydgStorage.refresh(sql);
                }
                return;

            }
            if (name == "Refresh")
            {
                //如果员工属于库房管理组成员
                if (pmAgent.c_Levels.check_authority_role(16))
                {
                    // Refresh drops the ISINCOME filter, lists both states and puts the newest
                    // batch first.
                    mydgStorage.refresh("FLOW_ID", "(IFPASS=1 OR IFPASS=0 OR IFPASS IS NULL) ORDER BY BATCH_NUM DESC");
                }
                else
                {
                    mydgStorage.refresh("FLOW_ID", "(IFPASS=1 or ghid='" + pmAgent.uid + "') ORDER BY BATCH_NUM DESC");

                }
                return;
            }
            if (name == "Output")
            {
                // Exports the rows currently shown in dgvStorage under a title prefixed with
                // pmSys.CaptionExport.
                Functions.OutputDataGrid_toExcelFile(dgvStorage, "入库流水列表", pmSys.CaptionExport + "入库流水列表", true);
                return;
            }
            if (name == "Close")
            {
                this.Close();
                return;

            }

            if (name == "Delete")
            {
                if (dgvStorage.CurrentCell == null)
                    return;
                int cur_row = dgvStorage.CurrentCell.RowIndex;
                string p_BATCH_NUM = mydgStorage.get_cell(cur_row, "BATCH_NUM");
                string p_PRODUCT_ID = mydgStorage.get_cell(cur_row, "PRODUCT_ID");

                // The confirmation names the batch, and answering No leaves both tables untouched.
                if (MessageBox.Show("确实要删除入库单编号为<" + p_BATCH_NUM + "> 的记录吗？",
                             "CalriRix Application", MessageBoxButtons.YesNo,
        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    my_odbc odbc = new my_odbc(pmSys.conn_crm);
                    // Rows for the batch are removed from the income table and then from
                    // CRM_PRODUCT_STORAGE, each matched by BATCH_NUM with its quotes doubled.
                    odbc.my_odbc_delete("CRM_PRODUCT_STORAGE_INCOME", "BATCH_NUM='" + p_BATCH_NUM.Replace("'", "''") + "'");
                    odbc.my_odbc_delete("CRM_PRODUCT_STORAGE", "BATCH_NUM='" + p_BATCH_NUM.Replace("'", "''") + "'");                  
                    
                    odbc.my_odbc_disconnect();

                    // After the connection is closed, the deletion is logged with the table and
                    // batch number as its key.
                    fun_CRM.addnew_op_hist(5, "删除产品入库记录", "删除产品入库记录", "TABLE=" + pTableName + ";KEY=" + p_BATCH_NUM);
                    Functions.MsgBox("删除成功！");
                }

            }



        }

        #endregion


    }
}
