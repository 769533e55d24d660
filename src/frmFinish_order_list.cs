/*
 * Shows cases whose STATUS is at least e_Status_case.nPayment_pass and below nFinish, in a grid
 * managed by my_dataGrid, and lets the user move one case to the finished or returned state
 * through link cells. On Load the toolbar is built first, then Filldgv defines the columns and
 * wires the link event. The toolbar re-runs the same status-range query, optionally narrowed by a
 * condition that frmSearch leaves in pmSys.frmstrParams. Finish_order and Reject_Order each open
 * their own my_odbc connection, update the case and its related rows by CASEID, then refresh the
 * grid. Reject_Order also passes the case's USERID and POINT_CASE to Reduce_TotalPoint, which
 * takes those points off the customer's TOTAL_POINT.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;

using ctsTools;
namespace CalriRix
{
    /// <summary>
    /// 完成订单列表，add 040512
    /// </summary>
    public partial class frmFinish_order_list : Form
    {
        /// <summary>
        /// Case table read by every grid query and updated by both state changes; the related
        /// tables are named directly in the methods that touch them.
        /// </summary>
        private string pTableName = "CRM_CASE2";
        /// <summary>
        /// Shared by Filldgv, the toolbar handler and both state changes, each of which reloads it
        /// through refresh after its work.
        /// </summary>
        public my_dataGrid mydg = new my_dataGrid(40);
        my_ToolStrip myToorBar = new my_ToolStrip();

        public frmFinish_order_list()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 作处初始化，初始化各种状态变量、控件状态。
        /// </summary>
        private void frmFinish_order_list_Load(object sender, EventArgs e)
        {
            this.Text = "订单列表";

            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MaximizeBox = false;

            // The toolbar is filled before the grid is loaded from the database.
            InitToolbar();
            Filldgv();

        }

        /// <summary>
        /// Runs the range query once into ds through a short-lived connection. It gives mydg the
        /// same SQL and connection string, declares the columns in display order, and hands ds to
        /// fill_header.
        /// </summary>
        private void Filldgv()
        {
            int nFld_index = 0;

            // Finish_order sets STATUS to nFinish, which fails STATUS<nFinish, so a finished case
            // drops out of this list on the next refresh.
            string sSQL = string.Format("SELECT * FROM {0} WHERE (STATUS>={1} AND STATUS<{2}) ORDER BY CASEID"
                , pTableName, e_Status_case.nPayment_pass, e_Status_case.nFinish);

            DataSet ds = null;
            my_odbc db_conn = new my_odbc(pmSys.conn_crm);
            int nfind = db_conn.my_odbc_find(sSQL, ref ds);
            // The connection is closed right after the find; only ds is carried on to fill_header.
            db_conn.my_odbc_disconnect();

            // Column position counter. Each fill_fld call uses it and then advances it, so the
            // call order is the column order: CASEID 0, CASENAME 1, STATUS 2, and so on.
            nFld_index = 0;
            mydg.SetCaption = "订单列表";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.SetSelectStr = sSQL;
            mydg.fill_fld(nFld_index++, "订单编号", "CASEID", 15);
            mydg.fill_fld(nFld_index++, "订单名称", "CASENAME", 10);

            mydg.fill_fld(nFld_index++, "订单状态", "STATUS", 12, 1);
            // Shows STATUS through names from CRM_CASE_STATUS. The query aliases match the
            // "STATUS,STATUS_NAME" list given after it.
            mydg.set_cols_cbo_list("STATUS", "SELECT STATUS_ID AS STATUS,STATUS_NAME AS STATUS_NAME FROM CRM_CASE_STATUS", 
                "STATUS,STATUS_NAME", pmSys.conn_crm);

            mydg.fill_fld(nFld_index++, "客户名称", "UNAME", 15);
            mydg.fill_fld(nFld_index++, "收货人", "PERSON", 8);
            mydg.fill_fld(nFld_index++, "详细地址", "ADDRESS", -1);
            mydg.fill_fld(nFld_index++, "购买数量", "COUNTS", 8);
            mydg.fill_fld(nFld_index++, "购买总价", "PRICE_TOTAL", 8);
            mydg.fill_fld(nFld_index++, "附加费", "FEE_EXTRA", 6);

            // CHECK and REJECT are the text values dataGrid_CellLinkClicked tests, so renaming
            // either here needs the same change there.
            mydg.fill_fld(nFld_index++, "完成", "CHECK", 6, 6, ".\\icon\\solution.ico");
            mydg.fill_fld(nFld_index++, "退货", "REJECT", 6, 6, ".\\icon\\solution.ico");
            mydg.fill_header(dgvOrderList, ds);
            // Attached once per Filldgv call, and Filldgv is only called from Load.
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(dataGrid_CellLinkClicked);
        }

        /// <summary>
        /// 把订单转为完成状态，add 040512
        /// </summary>
        private void dataGrid_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            // An empty grid has no row to act on.
            if (dgvOrderList.RowCount <= 0) return;

            // The clicked row's CASEID is the key for every update below and is shown in the
            // confirmation text. An empty key ends the handler before any prompt.
            string key = mydg.get_cell(rows, "CASEID");
            if (key == "") return;//按链接一定存在完成的KEY

            // Read from the same CASEID column as key, so both arguments passed to Finish_order
            // carry the same value.
            string strProduct_id = mydg.get_cell(rows, "CASEID");

            // Any other link text falls through both branches and does nothing.
            if (text == "CHECK")
            {
                if (Functions.MsgBox_OK("确定把订单<" + key + ">转为完成状态！"))
                {
                    Finish_order(key,strProduct_id);
                }
            }
            else if (text == "REJECT")
            {
                if (Functions.MsgBox_OK("确定把订单<" + key + ">转为退货状态！"))
                {
                    Reject_Order(key);
                }
            }
        }

        /// <summary>
        /// 设置工具条
        /// </summary>
        private void InitToolbar()
        {
            // The second argument of each fill_fld call is the name that myToorBar_btnItemClick
            // compares against.
            myToorBar.fill_fld("查询", "Query", CalriRix.Properties.Resources.myQueryItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);

            myToorBar.fill_fld("显示全部", "Query_all", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);

            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);

            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        /// <summary>
        /// 处理工具条消息，add 040512
        /// </summary>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "Query")//查询
            {
                // Each row gives frmSearch a label, a column name and a column type.
                string[,] strField_list = new string[3, 3]{ {"工单编号","CASEID","varchar"},
                                                        {"工单名称","CASENAME","varchar"},
                                                        {"客户名称","UNAME","varchar"}};

                // Cleared first so a condition left over from an earlier search is not reused; if
                // it is still empty after the dialog, no refresh happens.
                pmSys.frmstrParams = "";

                frmSearch frm_search = new frmSearch(strField_list, 5);
                frm_search.ShowDialog();

                if (pmSys.frmstrParams != "")
                {
                    // The search condition is joined with AND after the status range, so a search
                    // only narrows the same status window.
                    string ssTextbuf =
                    string.Format("SELECT * FROM {0} WHERE (STATUS>={1} AND STATUS<{2})  AND {3} ORDER BY CASEID",
                        pTableName, e_Status_case.nPayment_pass, e_Status_case.nFinish, pmSys.frmstrParams);

                    mydg.refresh(ssTextbuf);
                }

                return;
            }
            else if (name == "Query_all")
            {
                // Same query as Filldgv, so this undoes any search filter.
                string ssTextbuf = string.Format("SELECT * FROM {0} WHERE (STATUS>={1} AND STATUS<{2}) ORDER BY CASEID",
                                        pTableName, e_Status_case.nPayment_pass, e_Status_case.nFinish);

                mydg.refresh(ssTextbuf);
                return;
            }
            else if (name == "Close")
            {
                this.Close();
            };
        }

        /// <summary>
        /// 完成工单，add 040512
        /// </summary>
        private void Finish_order(string strCaseid, String strProduct_id)
        {
            // Outbound-storage rows for the case are set to nNORMAL when it finishes.
            int nProductOutOrder_nStatus = e_Status_productoutin.nNORMAL;
            // Doubling single quotes keeps a CASEID containing ' from ending the string literal
            // early; null becomes an empty key.
            string strSqlKey = (strCaseid ?? "").Replace("'", "''");
            
            my_odbc db_conn = new my_odbc(pmSys.conn_crm);
            Hashtable htable_Fld = new Hashtable();
            htable_Fld.Add("STATUS", e_Status_case.nFinish);
            // Written as text through DateTime.ToString, so the stored format follows the current
            // culture.
            htable_Fld.Add("CLOSE_DATE", System.DateTime.Now.ToString());
            htable_Fld.Add("CLOSE_GHID", pmAgent.uid);
            db_conn.my_odbc_update(pTableName, htable_Fld, "caseid='" + strSqlKey + "'");
            // Cleared so the next update sets only STATUS on CRM_PRODUCT_STORAGE_OUTCOME.
            htable_Fld.Clear();

            htable_Fld.Add("STATUS", nProductOutOrder_nStatus);
            db_conn.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htable_Fld, "caseid='" + strSqlKey + "'");

            db_conn.my_odbc_disconnect();

            // Runs after the connection is closed; the finished case is then outside the status
            // range.
            mydg.refresh();
        }

        /// <summary>
        /// 退单作业，add 040312
        /// </summary>
        private void Reject_Order(string strCaseid)
        {
            string userid = "";
            decimal NTotalPoint_Case = 0;
            int nRet;

            // Cancel status used for the outbound, delivery and payment rows of the returned case.
            int nProductOutOrder_nStatus = e_Status_productoutin.nCancel;
            string strSqlKey = (strCaseid ?? "").Replace("'", "''");

            my_odbc db_conn = new my_odbc(pmSys.conn_crm);
            Hashtable htable_Fld = new Hashtable();
            // Case row set to nReturn.
            htable_Fld.Add("STATUS", e_Status_case.nReturn);
            db_conn.my_odbc_update(pTableName, htable_Fld, "caseid='" + strSqlKey + "'");
            htable_Fld.Clear();

            //出库单退单
            htable_Fld.Add("STATUS",nProductOutOrder_nStatus);
            // The table is not cleared after this call, so the CRM_PRODUCT_DELIVER update on the
            // next line also sets only STATUS to nCancel.
            db_conn.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htable_Fld, "caseid='" + strSqlKey + "'");

            //出库单退单,子表
            db_conn.my_odbc_update("CRM_PRODUCT_DELIVER", htable_Fld, "caseid='" + strSqlKey + "'");

            //付款纪录退单，表示退单
            htable_Fld.Add("TYPE","3");
            // STATUS is still in the table, so payment rows receive both STATUS = nCancel and TYPE
            // = "3".
            db_conn.my_odbc_update("CRM_PRODUCT_PAYMENT", htable_Fld, "caseid='" + strSqlKey + "'");

            htable_Fld.Clear();

            //退还积分
            nRet = db_conn.my_odbc_find(pTableName, "caseid='" + strSqlKey + "'");
            // Reads the case row again by the same key. When it is found, its USERID and
            // POINT_CASE go to Reduce_TotalPoint; when it is not, no points change.
            // Reduce_TotalPoint opens a second connection while this one is still open.
            if (nRet > 0)
            {
                db_conn.my_odbc_result("USERID", ref userid);
                db_conn.my_odbc_result("POINT_CASE", ref NTotalPoint_Case);
                Reduce_TotalPoint(userid, NTotalPoint_Case);
            }

            db_conn.my_odbc_disconnect();

            mydg.refresh();
        }

        /// <summary>
        /// Subtracts the case's points from the customer's TOTAL_POINT with no lower bound. For
        /// example, 120 - 30 gives 90, and 20 - 30 gives -10. If no CRM_CUSTOMER row matches the
        /// userid, nothing is written.
        /// </summary>
        private void Reduce_TotalPoint(string strKey, decimal nTotalPoint_Case)
        {
            decimal nTotalPoint = 0;
            string strSqlKey = (strKey ?? "").Replace("'", "''");

            Hashtable htable_Fld = new Hashtable();
            my_odbc db_conn = new my_odbc(pmSys.conn_crm);
            int nfind = db_conn.my_odbc_find("CRM_CUSTOMER", "userid='" + strSqlKey + "'");
            if (nfind > 0)
            {
                // Read through the same connection after the find above.
                db_conn.my_odbc_result("TOTAL_POINT", ref nTotalPoint);
                nTotalPoint -= nTotalPoint_Case;
                htable_Fld.Add("TOTAL_POINT", nTotalPoint);

                db_conn.my_odbc_update("CRM_CUSTOMER", htable_Fld, "userid='" + strSqlKey + "'");
            }

            db_conn.my_odbc_disconnect();
        }
    }
}
