/*
 * Matches the return rows sent back by the delivery company against orders, and writes each
 * outcome back to the order. On load, the upper grid lists CRM_CASE2 cases that are in the
 * delivering status and have no EC number, and the lower grid lists pending rows of
 * CRM_PRODUCT_DELIVER_RETURN_EC. All toolbar buttons go through one handler that dispatches on the
 * button name. Update_ec walks the lower grid row by row: it completes the case through
 * Finish_Order, or reverses it through Reject_Order, which also deducts the case's points in
 * Reduce_TotalPoint. It then sets that row's import status. Case and flow ids placed into WHERE
 * clauses are quoted through SqlText.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ctsTools;
using Excel = Microsoft.Office.Interop.Excel;
using System.Collections;

namespace CalriRix
{
    public partial class frmInput_order_ec : Form
    {
        /// <summary>
        /// Case table that both grids are checked against. Reject_Order also reads points from
        /// CRM_CASE2 by its literal name, so renaming this field alone would split the two.
        /// </summary>
        string pTableName_Case = "CRM_CASE2";
        /// <summary>
        /// Import table whose STATUS column this form sets to 0 (pending), 1 (written back) or 2
        /// (case not found).
        /// </summary>
        string pTableName_deliver = "CRM_PRODUCT_DELIVER_RETURN_EC";
        int pType = 1;


        /// <summary>
        /// mydg drives dgvCase and mydg_ec drives dgvReturnEc; InitDataGrid sets their queries and
        /// columns, and the toolbar handler reads cells through mydg_ec by column name.
        /// </summary>
        ctsTools.my_dataGrid mydg = new my_dataGrid(20);
        ctsTools.my_dataGrid mydg_ec = new my_dataGrid(20);
        ctsTools.my_ToolStrip myToorBar = new my_ToolStrip();

        public frmInput_order_ec()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal; O'Neil becomes
        /// O''Neil, and null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// The grids are set up before the toolbar, because the toolbar handler reads mydg_ec and
        /// can run as soon as its buttons exist.
        /// </summary>
        private void frmInput_order_ec_Load(object sender, EventArgs e)
        {
            InitDataGrid();
            InitToolBar();
        }
        /// <summary>
        /// 初始化DataGrid
        /// </summary>
        private void InitDataGrid()
        {
            int i = 0;
            i = 0;
            // Cases show only while in nDelivering with an empty or null EC_NUM, so once
            // Finish_Order or Reject_Order writes a status and EC number the case drops out on the
            // next refresh.
            string strSQL = string.Format("SELECT * FROM {0} WHERE (STATUS='{1}') AND (LEN(EC_NUM)<1 or ec_num is NULL)", pTableName_Case, e_Status_case.nDelivering);
            mydg.SetCaption = "已配送订单（无EC号）";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.SetTable = pTableName_Case;
            mydg.SetSelectStr = strSQL;

            mydg.fill_fld(i++, "订单编号", "CASEID", 16);
            mydg.fill_fld(i++, "订单名称", "CASENAME", 10);
            mydg.fill_fld(i++, "订单状态", "STATUS", 8,1);
            // Shows STATUS codes by their names from CRM_CASE_STATUS instead of as raw ids.
            mydg.set_cols_cbo_list("STATUS", "SELECT STATUS_ID AS STATUS,STATUS_NAME AS STATUS_NAME FROM CRM_CASE_STATUS", "STATUS,STATUS_NAME", pmSys.conn_crm);
            mydg.fill_fld(i++, "客户名称", "UNAME", 12);

            mydg.fill_fld(i++, "收货人", "PERSON", 8);
            mydg.fill_fld(i++, "详细地址", "ADDRESS", -1);
            mydg.fill_fld(i++, "购买数量", "COUNTS", 8);
            mydg.fill_fld(i++, "购买总价", "PRICE_TOTAL", 8);
            mydg.fill_fld(i++, "附加费", "FEE_EXTRA", 6);
            mydg.fill_header(dgvCase);

            i = 0;
            // Starts with only pending import rows (STATUS 0); the Refresh_* buttons switch to the
            // other status values.
            strSQL = string.Format("SELECT * FROM {0} WHERE STATUS=0",pTableName_deliver);
            mydg_ec.SetCaption = "产品配送公司返回EC清单";
            mydg_ec.SetConnStr = pmSys.conn_crm;
            mydg_ec.SetTable = pTableName_deliver;
            mydg_ec.SetSelectStr = strSQL;

            
            mydg_ec.fill_fld(i++, "EC号", "EC_NUM", 12);
            mydg_ec.fill_fld(i++, "工单编号", "CASEID", 16);
            mydg_ec.fill_fld(i++, "客户代码", "USERID", 18);
            mydg_ec.fill_fld(i++, "工单状态", "CASE_STATUS", 8);
            mydg_ec.fill_fld(i++, "客户名称", "UNAME", 10);
            mydg_ec.fill_fld(i++, "联系电话", "TEL", 10);
            mydg_ec.fill_fld(i++, "购买总价", "PRICE_TOTAL", 8);
            mydg_ec.fill_fld(i++, "配送公司", "GHID_SEND", 8,0);
            mydg_ec.fill_fld(i++, "地址", "ADDRESS", -1);
            mydg_ec.fill_fld(i++, "发生日期", "SDATE", 10,5);
            mydg_ec.fill_fld(i++, "配送失败原因", "DELIVERFAIL", 20);
            mydg_ec.fill_fld(i++, "导入状态", "STATUS", 8, 1);
            mydg_ec.set_cols_cbo_list("STATUS", "未导入,已导入,导入失败");
            mydg_ec.fill_fld(i++, "导入EC坐席", "GHID", 10, 1);
            // The agent column takes its names from CTS_OPIDK on the pmSys.conn_callthink
            // connection, not the CRM one.
            mydg_ec.set_cols_cbo_list("GHID", "SELECT GHID,REAL_NAME FROM CTS_OPIDK", "GHID,REAL_NAME", pmSys.conn_callthink);
            mydg_ec.fill_header(dgvReturnEc);
        }

        /// <summary>
        /// Each second argument is the name that myToorBar_btnItemClick matches on, so renaming one
        /// here means changing its branch there too.
        /// </summary>
        private void InitToolBar()
        {
            myToorBar.fill_fld("刷新", "Refresh", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("显示未导出记录", "Refresh_NoInput", Properties.Resources.myRemindItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("显示导出失败记录", "Refresh_Fail", Properties.Resources.mySelectItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("显示导出成功记录", "Refresh_Success", Properties.Resources.myStartTelItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("从Excel表导入EC号", "Input_ec", Properties.Resources.myExcelItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("将EC号写回订单", "Update_ec", Properties.Resources.myExpandUpItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("删除记录", "Delete", Properties.Resources.myDeleteItem_Image);
            myToorBar.fill_fld("删除所有记录", "Delete_All", Properties.Resources.myDeleteItem_Image);
            myToorBar.fill_fld("关闭", "Close", Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(this.toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }
        /// <summary>
        /// Reloads both grids with the queries set in InitDataGrid.
        /// </summary>
        private void Refresh_DataGrid()
        {
            mydg.refresh();
            mydg_ec.refresh();
        }
        /// <summary>
        /// ToolStrip事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="name"></param>
        /// <param name="parms"></param>
        /// <param name="nparms"></param>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            int i;
            string strCaseid = "";
            string strComment = "";
            string strEc_num = "";
            string strUserid = "";
            my_odbc odbc;
            string strSQL;
            int nResult;
            int nStatus;
            // Update_ec processes every row that is loaded in dgvReturnEc, whatever status filter
            // is showing.
            if (name == "Update_ec")
            {
                for (i = 0; i < this.dgvReturnEc.RowCount; i++)
                {
                    strCaseid = mydg_ec.get_cell(i, "CASEID");
                    strUserid = mydg_ec.get_cell(i, "USERID");
                    strEc_num = mydg_ec.get_cell(i, "Ec_num");

                    // Trimmed so that padding around the company's status text does not change the
                    // branch taken below.
                    strComment = mydg_ec.get_cell(i, "CASE_STATUS").Trim();

                    odbc = new my_odbc(pmSys.conn_crm);
                     // Each row opens its own connection; every path below disconnects it before
                     // the next row starts.
                     strSQL = "select * from " + pTableName_Case + " WHERE CASEID='" + SqlText(strCaseid) + "'";
                    
                    nResult = odbc.my_odbc_find(strSQL);
                    // A positive count means the case exists; zero sends the row to the status 2
                    // branch below.
                    if (nResult > 0)
                    {

                        nStatus = 0;
                        odbc.my_odbc_result("STATUS", ref nStatus);
                        // A case found in any status other than nDelivering is skipped; its import
                        // row keeps STATUS 0, and the rows after it go on.
                        if (nStatus != e_Status_case.nDelivering)
                        {
                            odbc.my_odbc_disconnect();
                            continue;
                        }

                        // Only the exact strings for delivery failure and return reverse the
                        // order; any other text, empty included, completes it.
                        if (strComment == "配送失败")
                        {
                            Reject_Order(strCaseid, strUserid, e_Status_case.nDeliverFail, strEc_num);
                        }
                        else if (strComment == "退货")
                        {
                            Reject_Order(strCaseid, strUserid, e_Status_case.nReturn, strEc_num);
                        }
                        else
                        {
                            Finish_Order(strCaseid, strEc_num);
                        }

                        // The status is set by CASEID, so every import row that shares this case
                        // id is marked 1, not only the current one.
                        odbc.my_odbc_set_new();
                        odbc.my_odbc_set("status", "1");
                        odbc.my_odbc_update(pTableName_deliver, "caseid='" + SqlText(strCaseid) + "'");
                        odbc.my_odbc_disconnect();
                    }
                    else
                    {
                        // The case id was not found in the case table, so its import rows are
                        // marked 2, which Refresh_Fail lists.
                        odbc.my_odbc_set_new();
                        odbc.my_odbc_set("status", "2");
                        odbc.my_odbc_update(pTableName_deliver, "caseid='" + SqlText(strCaseid) + "'");
                        odbc.my_odbc_disconnect();
                        continue;
                    }

                    odbc.my_odbc_disconnect();
                }
                Refresh_DataGrid();
            }
            else if (name == "Input_ec")
            {
                // ShowDialog blocks until the Excel import form closes, so the reload below sees
                // the rows it wrote.
                frmTranExcelToSql f = new frmTranExcelToSql();
                f.ShowDialog();

                Refresh_DataGrid();
                // After the full reload, the lower grid is narrowed to pending rows only.
                mydg_ec.refresh("SELECT * FROM "+pTableName_deliver+" WHERE STATUS='0'");
                myToorBar.set_readonly("Delete", true);

            }
            else if (name == "Refresh")
            {
                Refresh_DataGrid();

            }
            else if (name == "Close")
            {
                this.Close();
            }
            else if (name == "Refresh_NoInput")
            {
                mydg_ec.refresh("SELECT * FROM " + pTableName_deliver + " WHERE STATUS='0'");
            }
            else if (name == "Refresh_Fail")
            {
                mydg_ec.refresh("SELECT * FROM " + pTableName_deliver + " WHERE STATUS='2'");
            }
            else if (name == "Refresh_Success")
            {
                mydg_ec.refresh("SELECT * FROM " + pTableName_deliver + " WHERE STATUS='1'");
            }
            else if (name == "Delete")
            {
                // Returns early on an empty grid, because CurrentRow would be null there.
                if (this.dgvReturnEc.RowCount <= 0) return;

                if (Functions.MsgBox_OK("确实要删除该记录吗？"))
                {
                    odbc = new my_odbc(pmSys.conn_crm);
                    i = dgvReturnEc.CurrentRow.Index;

                     strCaseid = mydg_ec.get_cell(i, "CASEID");
                     // Deletes by CASEID, so any other import rows that have the same case id go
                     // too.
                     odbc.my_odbc_delete(pTableName_deliver, "caseid='" + SqlText(strCaseid) + "'");

                     odbc.my_odbc_disconnect();
                     Refresh_DataGrid();
                }


            }
            else if (name == "Delete_All")
            {
                if (this.dgvReturnEc.RowCount <= 0) return;

                if (Functions.MsgBox_OK("确实要删除所有记录吗？"))
                {
                    odbc = new my_odbc(pmSys.conn_crm);
                    // Covers only the rows loaded in the grid, so after Refresh_Fail, for example,
                    // only the status 2 rows are deleted and the others stay in the table.
                    for (i = 0; i < this.dgvReturnEc.RowCount; i++)
                    {
                        strCaseid = mydg_ec.get_cell(i, "CASEID");
                        odbc.my_odbc_delete(pTableName_deliver, "caseid='" + SqlText(strCaseid) + "'");

                    }
                    odbc.my_odbc_disconnect();
                    Refresh_DataGrid();

                }
            }
           
        }

        /// <summary>
        /// Completes a delivered case. It sets its stock-out and delivery rows to nNORMAL, copies
        /// each stock-out row into CRM_PRODUCT_PAYMENT with TYPE 4, then stores the EC number and
        /// nFinish on the case. odbc does the writes while odbc1 holds the cursor over the
        /// stock-out rows.
        /// </summary>
        private void Finish_Order(string strCaseid, string strEc_num)
        {

            my_odbc odbc=new my_odbc(pmSys.conn_crm);
            my_odbc odbc1 = new my_odbc(pmSys.conn_crm);

            // The status update runs before the copy loop below, so each row copied by SELECT *
            // already carries nNORMAL.
            Hashtable htOut = new Hashtable();
            htOut.Add("STATUS", e_Status_productoutin.nNORMAL);
            odbc.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htOut, "CASEID='" + SqlText(strCaseid) + "'");
            odbc.my_odbc_update("CRM_PRODUCT_DELIVER", htOut, "CASEID='" + SqlText(strCaseid) + "'");

            int nResult = odbc1.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='" + SqlText(strCaseid) + "'");
            while (nResult > 0)
            {
                string strFlowId = "";
                odbc1.my_odbc_result("FLOW_ID", ref strFlowId);
                // The full stock-out row is loaded into htOut by FLOW_ID, so the payment row gets
                // all of its columns plus TYPE.
                if (odbc.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='" + SqlText(strFlowId) + "'", ref htOut) > 0)
                {
                    htOut.Add("TYPE", "4"); //订单完成，出库业务中TYPE=4
                    odbc.my_odbc_addnew("CRM_PRODUCT_PAYMENT", htOut);
                }

                nResult = odbc1.my_odbc_nextrows(1);
            }
            odbc1.my_odbc_disconnect();

            // Cleared so the case update below writes only EC_NUM and STATUS and none of the
            // copied stock-out columns.
            htOut.Clear();
            htOut.Add("EC_NUM", strEc_num);
            htOut.Add("STATUS",e_Status_case.nFinish);
            odbc.my_odbc_update(pTableName_Case, htOut, "caseid='" + SqlText(strCaseid) + "'");
            odbc.my_odbc_disconnect();

            fun_CRM.addnew_op_hist(1, "订单完成", "工单号为" + strCaseid + "的订单已经完成", "TABLE=" + pTableName_deliver + ";KEY=" + strCaseid);

        }

        /// <summary>
        /// Reverses a case that came back as returned or as failed delivery. It writes the new case
        /// status and EC number, sets the stock-out and delivery rows to a matching status, and for
        /// each stock-out row adds a payment record and a stock-in record. It then takes the case's
        /// points off the customer's total.
        /// </summary>
        private void Reject_Order(string strCaseid, string strUserid, int Case_Status, string strEc_num)
        {
            
            int nStatus=0;
            // Picks the stock-out status: nReturn gives nCancel and nDeliverFail gives 8; any
            // other value leaves 0.
            if (Case_Status == e_Status_case.nReturn)
                nStatus = e_Status_productoutin.nCancel;
            else if (Case_Status == e_Status_case.nDeliverFail)
                nStatus = 8;

            Hashtable htOut = new Hashtable();
            htOut.Add("STATUS", Case_Status);
            htOut.Add("EC_NUM", strEc_num);
            my_odbc odbc = new my_odbc(pmSys.conn_crm);
            odbc.my_odbc_update(pTableName_Case, htOut, "CASEID='" + SqlText(strCaseid) + "'");

            htOut.Clear();
            htOut.Add("STATUS", nStatus);
            odbc.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htOut, "CASEID='" + SqlText(strCaseid) + "'");
            odbc.my_odbc_update("CRM_PRODUCT_DELIVER", htOut, "CASEID='" + SqlText(strCaseid) + "'");
            my_odbc odbc1 = new my_odbc(pmSys.conn_crm);

            // This query runs after the status update above, so the rows it copies already carry
            // nStatus.
            int n=odbc1.my_odbc_find("CRM_PRODUCT_STORAGE_OUTCOME", "CASEID='" + SqlText(strCaseid) + "'");
            string strFlowid = "";
            Random ram = new Random();
            while (n > 0)
            {
                strFlowid = "";
                odbc1.my_odbc_result("FLOW_ID", ref strFlowid);

                htOut.Clear();
                // htOut is cleared first, so after this call it holds only the columns of this one
                // stock-out row.
                odbc.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='" + SqlText(strFlowid) + "'", ref htOut);

                if (Case_Status == e_Status_case.nReturn)
                {
                    htOut.Add("TYPE", "3"); //订单退回 
                }
                else if (Case_Status == e_Status_case.nDeliverFail)
                {
                    htOut.Add("TYPE", "8"); //配送失败
                }
                odbc.my_odbc_addnew("CRM_PRODUCT_PAYMENT", htOut);

                // Strips the stock-out-only columns from the copy, so the columns left over, plus
                // the ones added below, form the stock-in row.
                htOut.Remove("TYPE");
                htOut.Remove("USERID");
                htOut.Remove("CASEID");
                htOut.Remove("UNAME");
                htOut.Remove("AD_ID");
                htOut.Remove("AD_NAME");
                htOut.Remove("SDATE_OUT");
                htOut.Remove("GHID_SALES");
                htOut.Remove("FLOW_ID");
                htOut.Remove("BATCH_NUM");
                htOut.Remove("PRICE_REAL");
                htOut.Remove("PRICE_TOTAL");
                htOut.Remove("STATUS");
                htOut.Remove("SDATE");


                // The stock-in row is recorded under the current agent, pmAgent.uid, not the agent
                // on the stock-out row.
                Functions.ht_SaveEx("GHID", pmAgent.uid, ref htOut);

                // Random.Next(10, 99) returns 10 to 98, so two draws such as 37 and 85 give a
                // four-digit suffix "3785".
                int rem1 = ram.Next(10, 99);
                string rem2 = ram.Next(10, 99).ToString();
                string rem = rem1.ToString() + rem2;

                // A 14-digit timestamp plus that suffix gives an 18-character id, which serves as
                // both BATCH_NUM and FLOW_ID of the new stock-in row.
                string strBatchNum=DateTime.Now.ToString("yyyyMMddHHmmss")+rem;
                Functions.ht_SaveEx("BATCH_NUM", strBatchNum, ref htOut);
                Functions.ht_SaveEx("FLOW_ID", strBatchNum, ref htOut);

                htOut.Add("SDATE_IN", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                htOut.Add("GHID_RECV", pmAgent.uid);
                // Returned goods are stored as PTYPE 2 and failed deliveries as PTYPE 3, next to
                // TYPE 3 and 8 on the payment row.
                if (Case_Status == e_Status_case.nReturn)
                {
                    htOut.Add("PTYPE", 2);
                }
                else if (Case_Status == e_Status_case.nDeliverFail)
                {
                    htOut.Add("PTYPE", 3);
                }
                htOut.Add("CONTRACT_ID", strCaseid);

                odbc.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME", htOut);

                n = odbc1.my_odbc_nextrows(1);
            }

            // odbc1's stock-out cursor is finished at this point, so the connection is reused to
            // read the case's POINT_CASE.
            int nResult = odbc1.my_odbc_find("CRM_CASE2", "CASEID='" + SqlText(strCaseid) + "'");
            decimal nTotalPoint_Case = 0;
            odbc1.my_odbc_result("POINT_CASE", ref nTotalPoint_Case);

            // Deducts by USERID taken from the return row, not from the case record.
            Reduce_TotalPoint(strUserid, nTotalPoint_Case, strCaseid, Case_Status);


            odbc1.my_odbc_disconnect();
            odbc.my_odbc_disconnect();

            if (Case_Status == e_Status_case.nReturn)
            {
                fun_CRM.addnew_op_hist(1, "配送公司返回EC清单", "工单号为" + strCaseid + "的订单已经退货", "TABLE=" + pTableName_deliver + ";KEY=" + strCaseid);
            }
            else if (Case_Status == e_Status_case.nDeliverFail)
            {
                fun_CRM.addnew_op_hist(1, "配送公司返回EC清单", "工单号为" + strCaseid + "的订单配送失败", "TABLE=" + pTableName_deliver + ";KEY=" + strCaseid);
            }
            // Refreshes the upper grid, where the case no longer shows once its status has left
            // nDelivering.
            mydg.refresh();
        }
        /// <summary>
        /// 扣除相应的积分
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="nTotalPoint_Case"></param>
        /// <param name="strCaseid"></param>
        /// <param name="Case_Status"></param>
        private void Reduce_TotalPoint(string strKey, decimal nTotalPoint_Case, string strCaseid, int Case_Status)
        {
            // Both totals stay 0 when no customer matches, and the history entry below is then
            // written with 0 and 0.
            decimal nTotalPoint_Customer = 0;
            decimal nTotalPoint_Result=0;
            Hashtable htIn = new Hashtable();

            my_odbc odbc = new my_odbc(pmSys.conn_crm);
            int nResult = odbc.my_odbc_find("CRM_CUSTOMER", "userid='" + SqlText(strKey) + "'");
            if (nResult > 0)
            {
                odbc.my_odbc_result("TOTAL_POINT", ref nTotalPoint_Customer);
                // The result is not clamped: a customer at 100 points with a 120-point case is
                // saved at -20.
                nTotalPoint_Result = nTotalPoint_Customer - nTotalPoint_Case;


                htIn.Add("TOTAL_POINT", nTotalPoint_Result);
                odbc.my_odbc_update("CRM_CUSTOMER", htIn, "userid='" + SqlText(strKey) + "'");

            }
            // A history entry is written for a return or a failed delivery, whether or not a
            // customer was found.
            if (Case_Status == e_Status_case.nReturn)
                fun_CRM.addnew_op_hist(1, "配送公司返回EC清单", "工单号为" + strCaseid + "的订单已经退货，用户积分由原来的" + nTotalPoint_Customer + "分变为" + nTotalPoint_Result + "分", "TABLE=CRM_CUSTOMER;KEY=" + strKey);
            else if (Case_Status == e_Status_case.nDeliverFail)
                fun_CRM.addnew_op_hist(1, "配送公司返回EC清单", "工单号为" + strCaseid + "的订单已经退货，用户积分由原来的" + nTotalPoint_Customer + "分变为" + nTotalPoint_Result + "分", "TABLE=CRM_CUSTOMER;KEY=" + strKey);
            odbc.my_odbc_disconnect();
        }
    }
}
