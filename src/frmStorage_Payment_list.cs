/*
 * Lists records from the CRM_PRODUCT_PAYMENT table and opens an edit form for a chosen case id and
 * type. On Load the form builds the toolbar and the grid columns, then shows the IFPASS=0 rows.
 * FillDataGrid takes a filter string that is appended after WHERE, so it may end with an ORDER BY.
 * It reads the matching rows, merges runs of adjacent rows that share CASEID and TYPE for types 2,
 * 3, 4 and 8 into one row with a summed PRICE_TOTAL, and hands the resulting DataTable to the
 * grid. The toolbar handler turns each button name into a filter for FillDataGrid, or into an
 * edit, export, delete or close action.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    public partial class frmStorage_Payment_list : Form
    {
        /// <summary>
        /// Table used by both queries in FillDataGrid and by the delete.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_PAYMENT";
        public my_ToolStrip myToorBar = new my_ToolStrip();
        /// <summary>
        /// Grid helper behind dgvStorage. InitDataGridView sets its columns, and FillDataGrid
        /// passes it merged data through refresh(DataTable).
        /// </summary>
        public my_dataGrid mydgStorage = new my_dataGrid(27);

        public frmStorage_Payment_list()
        {
            InitializeComponent();
        }

        private void frmStorage_Payment_list_Load(object sender, EventArgs e)
        {
            this.Text = "财务确认列表";
            this.StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            InitToolbar();
            InitDataGridView();
            // The filter carries its own ORDER BY because FillDataGrid places the whole string
            // after "WHERE". Every caller passes a condition, never the WHERE keyword itself.
            FillDataGrid("IFPASS =0  ORDER BY CASEID,AUTOID");
        }

        public void FillDataGrid(string strFilter)
        {
            DataTable dtFind;
            DataTable dtResult = new DataTable();
            DataRow[] findrows;

            //把寻找到的记录集信息填进去
            my_odbc myodbc = new my_odbc(pmSys.conn_crm);
            // These carry the last added row's case id and type, plus the running total of its
            // run, across loop iterations. Type starts at -1, so the first row never counts as a
            // repeat.
            string strCaseid = "", strLast_caseid = "";
            decimal dTotal = 0;
            int nLast_type, type;
            nLast_type = -1;
            type = -1;

            // Loads every matching row into dtFind. Clone below copies only its columns, so
            // dtResult starts empty with the same schema.
            int rt = myodbc.my_odbc_find("SELECT * FROM " + pTableName + " WHERE " + strFilter, out dtFind);
            int i = 0;
            dtResult = dtFind.Clone();
            // Runs the filter again as a cursor. The loop lasts while rt is positive and advances
            // one row per pass. Only adjacent rows can merge, so the CASEID ordering in the filter
            // keeps rows of the same case together.
            rt = myodbc.my_odbc_find(pTableName, strFilter);

            long autoid;
            for (; rt > 0; rt = myodbc.my_odbc_nextrows(1))
            {
                decimal dTemp;
                myodbc.my_odbc_result("AUTOID", out autoid);
                myodbc.my_odbc_result("CASEID", out strCaseid);
                myodbc.my_odbc_result("PRICE_TOTAL", out dTemp);
                myodbc.my_odbc_result("TYPE", out type);

                // Example: rows (A, type 2, 10), (A, type 2, 5), (A, type 3, 7). The first is
                // added with total 10. The second matches, so 15 is written into that row and the
                // loop skips ahead. The third has a different type, so the total resets to 7 and a
                // new row is added.
                if (type == 2 || type == 3 || type == 4 || type == 8)
                {
                    if (strLast_caseid == strCaseid && nLast_type == type)
                    {
                        dTotal += dTemp;
                        // i counts rows appended to dtResult, so i-1 is the most recently added
                        // row, the one whose total grows.
                        dtResult.Rows[i - 1]["PRICE_TOTAL"] = dTotal;
                        continue;
                    }
                }
                dTotal = dTemp;
                // The cursor supplies only four fields. The full row is copied from dtFind by
                // matching AUTOID and added through its ItemArray.
                findrows = dtFind.Select("AUTOID=" + autoid);
                for (int j = 0; j < findrows.Length; j++)
                {
                    dtResult.Rows.Add(findrows[j].ItemArray);
                    i++;
                }
                // Updated for every added row, including types outside 2, 3, 4 and 8. Any later
                // row of a different type starts a new run.
                strLast_caseid = strCaseid;
                nLast_type = type;
            }
            myodbc.my_odbc_disconnect();
            // The grid gets the merged table rather than a SELECT, so summed totals show in place
            // of the separate rows.
            mydgStorage.refresh(dtResult);
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("修改", "Modify", Properties.Resources.myModifyItem_Image);
            myToorBar.fill_fld("查询", "Query", Properties.Resources.myFindItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("未确认记录", "Fresh_nocheck", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("已确认记录", "Fresh_pass", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("显示所有", "Fresh", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator4", 0, 3);
            myToorBar.fill_fld("输出", "Output", Properties.Resources.myExcelItem_Image);
            myToorBar.fill_fld("Separator", "Separator5", 0, 3);
            myToorBar.fill_fld("关闭", "Close", Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void InitDataGridView()
        {
            int i = 0;
            mydgStorage.SetTable = pTableName;
            // The condition 1>1 matches no rows, so the grid gets its columns without data. Rows
            // arrive only through FillDataGrid.
            mydgStorage.SetSelectStr = "SELECT * FROM " + pTableName + " WHERE 1>1";
            mydgStorage.SetConnStr = pmSys.conn_crm;
            // Columns take indexes 0 to 10 in call order, so inserting a call shifts all later
            // ones.
            mydgStorage.fill_fld(i++, "订单号", "CASEID", 16, 4);
            mydgStorage.fill_fld(i++, "用户号码", "USERID", 16);
            mydgStorage.fill_fld(i++, "用户名称", "UNAME", 16, 4);
            mydgStorage.fill_fld(i++, "确认类型", "TYPE", 14, 1);
            mydgStorage.set_cols_cbo_list("TYPE", "0-进货,1-订单返厂处理,2-销售,3-退货,4-完成,5-内部领用,6-入库返厂处理,7-借用,8-配送失败");
            mydgStorage.fill_fld(i++, "是否确认", "IFPASS", 10, 1);
            mydgStorage.set_cols_cbo_list("IFPASS", "0-未确认,1-已确认");
            mydgStorage.fill_fld(i++, "合同号", "CONTRACT_ID", 16);
            mydgStorage.fill_fld(i++, "仓库", "STORE_HOUSE_ID", 12, 1);
            // Here the choice list for STORE_HOUSE_ID comes from a query on CRM_DIRECT_COMMON,
            // naming the id and value fields, rather than from fixed pairs.
            mydgStorage.set_cols_cbo_list("STORE_HOUSE_ID", "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'", "STORE_HOUSE_ID,FLD_VALUE", pmSys.conn_crm);
            mydgStorage.fill_fld(i++, "提取方式", "DELIVERTYPE", 12, 1);
            mydgStorage.set_cols_cbo_list("DELIVERTYPE", "0-配送,1-自提");
            mydgStorage.fill_fld(i++, "确认人工号", "GHID", 10, 0);
            mydgStorage.fill_fld(i++, "金额", "PRICE_TOTAL", 10);
            // Rows are colored by IFPASS: yellow when it is 0 and green when it is 1.
            mydgStorage.set_rows_color("IFPASS", "$=0", Color.Yellow);
            mydgStorage.set_rows_color("IFPASS", "$=1", Color.Green);
            mydgStorage.fill_header(dgvStorage);
            mydgStorage.CellLinkClicked += new CellLinkClickedEventHandler(mydgStorage_CellLinkClicked);
        }

        private void mydgStorage_CellLinkClicked(object sender, String text, int rows, int cols)
        {
            // A negative row index, which is not a data row, is ignored.
            if (rows < 0)
            {
                return;
            }
            string sCaseId = mydgStorage.get_cell(rows, "CASEID");
            if (sCaseId == "")
            {
                return;
            }
            string sType = mydgStorage.get_cell(rows, "TYPE");
            // The edit form gets the case id, the type and the mode "Modify", so the same form
            // serves both branches that open it.
            fun_CRM.tabBody_AddForm(this, "财务确认-" + sType + "-" + sCaseId, new frmStorage_Payment_edit(sCaseId, sType, "Modify"));
        }

        private void myToorBar_btnItemClick(Object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                fun_CRM.tabBody_AddForm(this, "财务确认", new frmStorage_Payment_edit("", "", "AddNew"));
            }
            else if (name == "Modify")
            {
                // Stops before CurrentCell is read when the grid has no rows.
                if (dgvStorage.RowCount <= 0)
                {
                    return;
                }
                int CurrRow = dgvStorage.CurrentCell.RowIndex;
                string sCaseId = mydgStorage.get_cell(CurrRow, "CASEID");
                if (sCaseId == "")
                {
                    return;
                }
                string sType = mydgStorage.get_cell(CurrRow, "TYPE");
                fun_CRM.tabBody_AddForm(this, "财务确认" + sCaseId, new frmStorage_Payment_edit(sCaseId, sType, "Modify"));
            }
            else if (name == "Query")
            {
                // Same row layout as the search table in the outcome list. Rows flagged "1" carry
                // either a code-label list or, for STORE_HOUSE_ID, a query that supplies the
                // choices.
                string[,] mFldName = new string[8, 5]{
                    {"用户名称","UNAME","varchar","0",""},
                    {"订单号","CASEID","varchar","0",""},
                    {"合同号","CONTRACT_ID","varchar","0",""},
                    {"产品名称","PRODUCT_NAME","varchar","0",""},
                    {"仓库","STORE_HOUSE_ID","smallint","1","SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'"},
                    {"供应商编号","PROVIDER_ID","varchar","0",""},
                    {"类型","TYPE","int","1","0-进货,1-订单返厂处理,2-销售,3-退货,4-完成,5-内部领用,6-入库返厂处理,7-借用,8-配送失败"},
                    {"是否审核","IFPASS","int","1","0-未确认,1-已确认"},
                };
                // Cleared before the modal dialog. A non-empty value afterwards is used as the
                // condition, with the ordering appended.
                pmSys.frmstrParams = "";
                frmSearch myFrm = new frmSearch(mFldName, 6);
                myFrm.ShowDialog();
                if (pmSys.frmstrParams != "")
                {
                    string strSQL = pmSys.frmstrParams + "  ORDER BY CASEID DESC,AUTOID";
                    FillDataGrid(strSQL);
                }
            }
            else if (name == "Fresh")
            {
                // 1=1 fills the WHERE slot so that every row is listed.
                FillDataGrid("1=1  ORDER BY CASEID DESC,AUTOID");
            }
            else if (name == "Fresh_nocheck")
            {
                FillDataGrid("IFPASS=0 ORDER BY CASEID,AUTOID");
            }
            else if (name == "Fresh_pass")
            {
                FillDataGrid("IFPASS=1 ORDER BY CASEID DESC,AUTOID");
            }
            else if (name == "Output")
            {
                if (dgvStorage.RowCount <= 0)
                {
                    Functions.MsgBox("请先生成输出内容！");
                    return;
                }
                // The export title is prefixed with pmSys.CaptionExport.
                Functions.OutputDataGrid_toExcelFile(dgvStorage, "财务确认列表", pmSys.CaptionExport + "财务确认列表", true);
            }
            else if (name == "Close")
            {
                Close();
            }
            else if (name == "Delete")
            {
                if (dgvStorage.RowCount <= 0)
                {
                    return;
                }
                // Case id and type of the current row choose the rows to delete, and both are also
                // written into the history entry.
                int CurrRow = dgvStorage.CurrentCell.RowIndex;
                string id = mydgStorage.get_cell(CurrRow, "CASEID");
                string sType = mydgStorage.get_cell(CurrRow, "TYPE");
                if (MessageBox.Show("确实要删除该财务确认记录吗？", "CalriRix Application", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    my_odbc myodbc = new my_odbc(pmSys.conn_crm);
                    // Removes every row of the table with this CASEID and TYPE, not just the
                    // displayed merged row.
                    myodbc.my_odbc_delete(pTableName, "CASEID=" + id + " AND TYPE=" + sType);
                    myodbc.my_odbc_disconnect();

                    fun_CRM.addnew_op_hist(5, "删除财务确认记录", "删除财务确认记录-类型为" + sType, "TABLE=" + pTableName + ";KEY=" + id + "-" + sType);
                    Functions.MsgBox("删除成功！");
                }
            }
        }
    }
}
