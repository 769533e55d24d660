/*
 * Lists outbound stock rows that are in delivery (status 4) and lets the operator settle them:
 * return one product, fail the whole order's delivery, send a product back to the maker, or finish
 * the order. Each action writes the new status into both CRM_PRODUCT_STORAGE_OUTCOME and
 * CRM_PRODUCT_DELIVER, matched by FLOW_ID or CASEID. It then copies the affected outbound rows
 * into CRM_PRODUCT_PAYMENT with a TYPE code. Returns and failed deliveries also add a stock-in row
 * and lower the customer's points through Reduce_TotalPoint. Each action logs through
 * fun_CRM.addnew_op_hist and refreshes the grid; values placed inside WHERE text go through
 * SqlText.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace CalriRix
{
    public partial class frmStorage_return : Form
    {
        /// <summary>
        /// Table read by the grid queries and named in history records. The action code also names
        /// this table literally.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_STORAGE_OUTCOME";
        public ctsTools.my_dataGrid mydg = new ctsTools.my_dataGrid(40);
        private ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();
        private string pType = "";

        public frmStorage_return()
        {
            InitializeComponent();
        }
        public frmStorage_return(string strType)
        {
            InitializeComponent();
            pType = strType;
        }
        /// <summary>
        /// The toolbar is built before the grid is filled. Both run once, when the form loads.
        /// </summary>
        private void frmStorage_return_Load(object sender, EventArgs e)
        {
            this.Text = "退货列表";
            this.StartPosition = FormStartPosition.CenterScreen;//使窗体居中显示
            this.MaximizeBox = false;//不要最大化
            this.MaximizeBox = false;
            InitToolbar();
            Filldgv();
        }
        private void Filldgv()
        {
            int k = 0;
            // The yyyy-MM-01 format gives the first day of the current month, so the first load
            // lists only in-delivery rows dated from that day on. The toolbar queries drop this
            // date limit.
            string SQL = string.Format("SELECT * FROM {0} WHERE (STATUS=4 AND SDATE >='" + System.DateTime.Now.ToString("yyyy-MM-01") + "') ORDER BY FLOW_ID DESC", pTableName);
            DataSet myDs;
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            // The rows are read once into myDs to build the grid. The same SQL is also stored on
            // mydg as its select string.
            myOdbc.my_odbc_find(SQL, out myDs);
            myOdbc.my_odbc_disconnect();
            k = 0;
            mydg.SetCaption = "配送列表";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.SetSelectStr = SQL;
            // k++ gives each column the next index, so the eleven columns take indexes 0 to 10 in
            // the order listed.
            mydg.fill_fld(k++, "出库流水号", "FLOW_ID", 0);
            mydg.fill_fld(k++, "订单编号", "CASEID", 18);
            mydg.fill_fld(k++, "订单状态", "STATUS", 8, 1);
            // Attaches the code-to-label list to the STATUS column, so codes 0 to 8 show as
            // labels.
            mydg.set_cols_cbo_list("STATUS", "0-待审核,1-待财务确认,2-待分拣,3-待出库,4-配送中,5-退货,6-返厂处理,7-完成,8-配送失败");
            mydg.fill_fld(k++, "用户代码", "USERID", 0);
            mydg.fill_fld(k++, "用户名称", "UNAME", 30);
            mydg.fill_fld(k++, "产品标识", "PRODUCT_ID", 0);
            mydg.fill_fld(k++, "产品名称", "PRODUCT_NAME", 30);
            mydg.fill_fld(k++, "数量", "COUNTS", 6);
            mydg.fill_fld(k++, "入库批次号", "BATCH_NUM", 16);
            mydg.fill_fld(k++, "购买总价", "PRICE_TOTAL", 8);
            mydg.fill_fld(k++, "出库日期", "SDATE_OUT", 16);
            mydg.fill_header(this.dgvOrderList, myDs);
        }

        private void InitToolbar()
        {
            // The second argument of each item is the name passed to myToorBar_btnItemClick, which
            // dispatches on it.
            myToorBar.fill_fld("查询", "Query_order", CalriRix.Properties.Resources.myQueryItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3); //分隔线 

            myToorBar.fill_fld("退货", "Return", CalriRix.Properties.Resources.myCancelItem_Image);
            myToorBar.fill_fld("配送失败", "DeliverFail", CalriRix.Properties.Resources.myCancelItem_Image);
            myToorBar.fill_fld("返厂处理", "REPAIR", CalriRix.Properties.Resources.myModifyItem_Image);
            myToorBar.fill_fld("完成", "CHECK", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3); //分隔线 
            myToorBar.fill_fld("输出到Excel", "Output_Excel", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3); //分隔线 
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(this.toolStrip1);
            this.myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(this.myToorBar_btnItemClick);
        }
        /// <summary>
        /// Dispatches on the item name. Each row action uses the current row of dgvOrderList and
        /// stops quietly if the grid is empty or the row's STATUS text is not an allowed one. It
        /// asks for confirmation before writing anything.
        /// </summary>
        private void myToorBar_btnItemClick(Object sender, String name, String parms, int nparms)
        {
            if (name == "Query_all")
            {
                string SQL;
                SQL = string.Format("SELECT * FROM {0} WHERE (STATUS=4) ORDER BY FLOW_ID DESC", pTableName);
                mydg.refresh(SQL);
                return;
            }
            if (name == "Query_order")
            {
                //查询条件变量
                string[,] mFldName = { 
								  {"工单编号","CASEID","varchar","",""},
                                  {"用户名称","UNAME","varchar","",""},
                                  {"产品标识","PRODUCT_ID","int","",""},
                                  {"产品名称","PRODUCT_NAME","varchar","",""},
                                  {"供应商名称","PROVIDER","varchar","",""},
								  {"状态","STATUS","int","1",	"0-待审核,1-待财务确认,2-待分拣,3-待出库,4-配送中,5-退货,6-返厂处理,7-完成,8-配送失败"}
                                 };
                // Cleared before the dialog, so a value still empty afterwards means no condition
                // came back and the grid is left as it is.
                pmSys.frmstrParams = "";
                //加总窗体
                frmSearch myFrm = new frmSearch(mFldName, 5);
                // 弹出窗体
                myFrm.ShowDialog();
                if (pmSys.frmstrParams != "")
                {
                    string SQL;
                    // The condition text from frmSearch is inserted into the SQL as it is. This
                    // query widens the status filter to 3 or 4 and has no date limit.
                    SQL = string.Format("SELECT * FROM {0} WHERE (STATUS=4 OR STATUS=3)  AND {1} ORDER BY FLOW_ID DESC",
                    pTableName, pmSys.frmstrParams);
                    mydg.refresh(SQL);
                }
                return;
            }
            else if (name == "Return")
            {
                if (this.dgvOrderList.RowCount <= 0)
                {
                    return;
                }
                int rows = this.dgvOrderList.CurrentCell.RowIndex;
                // get_cell returns text, so the status is compared as "4". Only rows in delivery
                // can be returned.
                if (this.mydg.get_cell(rows, "STATUS") != "4")
                {
                    return;
                }
                string strFlowid = this.mydg.get_cell(rows, "FLOW_ID");
                string strCaseid = this.mydg.get_cell(rows, "CASEID");
                // A row with no order number is skipped, because Reject_Order updates the case as
                // well as the row.
                if (strCaseid == "")
                {
                    return;
                }
                string strProductId = this.mydg.get_cell(rows, "PRODUCT_ID");
                if (ctsTools.Functions.MsgBox_OK("该产品确定要退货吗？"))
                {
                    Reject_Order(strCaseid, strProductId, rows, strFlowid);
                    return;
                }
            }
            else if (name == "DeliverFail")
            {
                if (this.dgvOrderList.RowCount <= 0)
                {
                    return;
                }
                int rows = this.dgvOrderList.CurrentCell.RowIndex;
                // Besides rows in delivery, rows already sent back to the maker (6) can also be
                // marked as failed.
                if (this.mydg.get_cell(rows, "STATUS") != "4" && this.mydg.get_cell(rows, "STATUS") != "6")
                {
                    return;
                }
                string strCaseid = this.mydg.get_cell(rows, "CASEID");
                string strUserid = this.mydg.get_cell(rows, "USERID");
                if (strCaseid == "")
                {
                    return;
                }
                if (ctsTools.Functions.MsgBox_OK("确定要将该订单置为配送失败吗？"))
                {
                    // Fails the whole order by CASEID, not only the selected row.
                    DeliverFail_Order(strCaseid, strUserid);
                    return;
                }
            }
            else if (name == "REPAIR")
            {
                if (this.dgvOrderList.RowCount <= 0)
                {
                    return;
                }
                int rows = this.dgvOrderList.CurrentCell.RowIndex;
                if (this.mydg.get_cell(rows, "STATUS") != "4")
                {
                    return;
                }
                string strCaseid = this.mydg.get_cell(rows, "CASEID");
                string strFlowid = this.mydg.get_cell(rows, "FLOW_ID");
                if (strCaseid == "")
                {
                    return;
                }
                if (ctsTools.Functions.MsgBox_OK("确定把订单号为" + strCaseid + ",产品ID为" + this.mydg.get_cell(rows, "PRODUCT_ID") + "的产品转为返厂处理吗？"))
                {
                    ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
                    System.Collections.Hashtable ht = new System.Collections.Hashtable();
                    ht.Add("STATUS", 6);
                    // Moves both the outbound row and the delivery row that share this FLOW_ID to
                    // status 6.
                    myOdbc.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", ht, "FLOW_ID='" + SqlText(strFlowid) + "'");
                    myOdbc.my_odbc_update("CRM_PRODUCT_DELIVER", ht, "FLOW_ID='" + SqlText(strFlowid) + "'");
                    //产品转为返厂处理的状态后，为防止有其他用户申请退货，应该自动生成付款审核
                    if (myOdbc.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='" + SqlText(strFlowid) + "'", out ht) > 0)
                    {
                        ht.Add("TYPE", "1");//生成返修退货付款审核记录
                        myOdbc.my_odbc_addnew("CRM_PRODUCT_PAYMENT", ht);
                    }

                    myOdbc.my_odbc_disconnect();
                    fun_CRM.addnew_op_hist(1, "订单返厂处理", "工单号为" + strCaseid + ",产品ID为" + this.mydg.get_cell(rows, "PRODUCT_ID") + "的产品已经返厂处理",
                        "TABLE=" + pTableName + ";KEY=" + strFlowid);
                    mydg.refresh();
                }
            }
            else if (name == "CHECK")
            {
                if (this.dgvOrderList.RowCount <= 0)
                {
                    return;
                }
                int rows = this.dgvOrderList.CurrentCell.RowIndex;
                if (this.mydg.get_cell(rows, "STATUS") != "4")
                {
                    return;
                }
                string strCaseid = this.mydg.get_cell(rows, "CASEID");
                // The prompt names the order when there is one; otherwise it refers only to the
                // outbound record.
                string strTip = "";
                if (strCaseid == "")
                {
                    strTip = "确定把该出库记录转为完成状态吗？";
                }
                else
                {
                    strTip = "确定把订单<" + strCaseid + ">转为完成状态吗？";
                }
                if (ctsTools.Functions.MsgBox_OK(strTip))
                {
                    ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
                    System.Collections.Hashtable ht = new System.Collections.Hashtable();
                    if (strCaseid != "")
                    {
                        // Rows returned (5) or sent back to the maker (6) keep their state.
                        ht.Add("STATUS", e_Status_productoutin.nNORMAL);
                        myOdbc.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", ht, "CASEID='" + SqlText(strCaseid) + "' AND STATUS!=5 AND STATUS!=6");
                        myOdbc.my_odbc_update("CRM_PRODUCT_DELIVER", ht, "CASEID='" + SqlText(strCaseid) + "' AND STATUS!=5 AND STATUS!=6");

                        //产品付款流水表中添加收款记录
                        ctsTools.my_odbc myOdbcFind = new ctsTools.my_odbc(pmSys.conn_crm);
                        // Every other outbound row of the order gets its own payment record (TYPE 4).
                        // The rows are re-read after the status 7 update, so each copy carries
                        // status 7.
                        int rowno = myOdbcFind.my_odbc_find("CRM_PRODUCT_STORAGE_OUTCOME", "CASEID='" + SqlText(strCaseid) + "' AND STATUS!=5 AND STATUS!=6");
                        // Steps through the matching rows one at a time with my_odbc_nextrows(1),
                        // writing one payment per row.
                        while (rowno > 0)
                        {
                            string strFlowId = "";
                            myOdbcFind.my_odbc_result("FLOW_ID", ref strFlowId);
                            // ht still holds STATUS from the update, so it is cleared before being
                            // refilled with the row copy.
                            ht.Clear();
                            // Each row is re-read by FLOW_ID on myOdbc, while myOdbcFind keeps its
                            // place in the list of rows.
                            myOdbc.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='" + SqlText(strFlowId) + "'", out ht);
                            ht.Add("TYPE", "4");
                            myOdbc.my_odbc_addnew("CRM_PRODUCT_PAYMENT", ht);

                            rowno = myOdbcFind.my_odbc_nextrows(1);
                        }
                        myOdbcFind.my_odbc_disconnect();
                        //产品付款流水表中添加收款记录-End

                        ht.Clear();
                        // The case itself is finished only after those outbound and delivery
                        // rows are at 7.
                        ht.Add("STATUS", e_Status_case.nFinish);
                        myOdbc.my_odbc_update("CRM_CASE2", ht, "caseid='" + SqlText(strCaseid) + "'");
                        myOdbc.my_odbc_disconnect();
                        fun_CRM.addnew_op_hist(1, "订单完成", "工单号为" + strCaseid + "的订单已经完成",
                            "TABLE=" + pTableName + ";KEY=" + strCaseid);
                    }
                    else
                    {
                        // Without an order number, only this one row, matched by FLOW_ID, is
                        // finished. No payment, case update or history entry is written in this
                        // branch.
                        string strFlowid = this.mydg.get_cell(rows, "FLOW_ID");
                        ht.Add("STATUS", e_Status_productoutin.nNORMAL);
                        myOdbc.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", ht, "FLOW_ID='" + SqlText(strFlowid) + "'");
                        myOdbc.my_odbc_update("CRM_PRODUCT_DELIVER", ht, "FLOW_ID='" + SqlText(strFlowid) + "'");
                        myOdbc.my_odbc_disconnect();
                    }

                    mydg.refresh();
                }
            }
            else if (name == "Output_Excel")
            {
                // Exports what the grid currently shows.
                ctsTools.Functions.OutputDataGrid_toExcelFile(this.dgvOrderList, "退货清单", "退货清单", false);
            }
            else if (name == "Close")
            {
                this.Close();
            }
        }
        /// <summary>
        /// DeliverFailed为8，表示配送失败，配送中的状态都可以变为8
        /// </summary>
        private void DeliverFail_Order(string strCaseid, string strUserid)
        {
            int stuats = 8;
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            // The case is closed with the current time and the acting agent, the same way
            // Reject_Order closes a case.
            ht.Add("STATUS", e_Status_case.nDeliverFail);//工单状态从结算中变成"DeliverFail",增加关闭日期
            ht.Add("CLOSE_DATE", System.DateTime.Now.ToString());
            ht.Add("CLOSE_GHID", pmAgent.uid);

            myOdbc.my_odbc_update("CRM_CASE2", ht, "caseid='" + SqlText(strCaseid) + "'");
            ht.Clear();
            // A row returned earlier (5) keeps its state; its payment and stock-in were written then.
            ht.Add("STATUS", stuats);
            // Every other row of the case is set to 8, whatever its current status, including 6
            // and 7.
            myOdbc.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", ht, "CASEID='" + SqlText(strCaseid) + "' AND STATUS!=5");
            myOdbc.my_odbc_update("CRM_PRODUCT_DELIVER", ht, "CASEID='" + SqlText(strCaseid) + "' AND STATUS!=5");

            ctsTools.my_odbc myOdbcFind = new ctsTools.my_odbc(pmSys.conn_crm);
            // Rows are read after the status update, so each TYPE 8 payment copy carries status 8.
            int rowno = myOdbcFind.my_odbc_find("CRM_PRODUCT_STORAGE_OUTCOME", "CASEID='" + SqlText(strCaseid) + "' AND STATUS!=5");
            // Each other outbound row of the case is handled in turn. It gets a payment record (TYPE 8)
            // and a matching stock-in record that puts the goods back.
            System.Random ran = new Random();//产生随机数流水号
            while (rowno > 0)//一个case可能有多条记录
            {
                string strFlowId = "";
                myOdbcFind.my_odbc_result("FLOW_ID", ref strFlowId);
                ht.Clear();
                myOdbc.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='" + SqlText(strFlowId) + "'", out ht);
                ht.Add("TYPE", "8");//产品付款流水表中添加退货记录
                myOdbc.my_odbc_addnew("CRM_PRODUCT_PAYMENT", ht);
                // The payment copy is reused as the stock-in row. TYPE and the order, customer,
                // price, status and date fields are dropped, and keys of its own are then added.
                ht.Remove("TYPE");
                ht.Remove("USERID");
                ht.Remove("CASEID");
                ht.Remove("UNAME");
                ht.Remove("AD_ID");
                ht.Remove("AD_NAME");
                ht.Remove("SDATE_OUT");
                ht.Remove("GHID_SALES");
                ht.Remove("FLOW_ID");
                ht.Remove("BATCH_NUM");
                ht.Remove("PRICE_REAL");
                ht.Remove("PRICE_TOTAL");
                ht.Remove("STATUS");
                ht.Remove("SDATE");
                ctsTools.Functions.ht_SaveEx("GHID", pmAgent.uid, ref ht);
                // Key = 14 timestamp digits from yyyyMMddHHmmss plus two numbers from Next(10,
                // 99). The upper bound is exclusive, so each number is 10 to 98 and always two
                // digits. For example, the timestamp followed by "37" and "52" gives 18
                // characters. One generator serves all rows: generators made within the same
                // moment are seeded alike and would give every row the same key.
                string randKeyStr1 = ran.Next(10, 99).ToString();
                string randKeyStr2 = ran.Next(10, 99).ToString();
                string strFlowId_str = System.DateTime.Now.ToString("yyyyMMddHHmmss") + randKeyStr1 + randKeyStr2;
                ctsTools.Functions.ht_SaveEx("BATCH_NUM", strFlowId_str, ref ht);
                ctsTools.Functions.ht_SaveEx("FLOW_ID", strFlowId_str, ref ht);
                ht.Add("SDATE_IN", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                ht.Add("GHID_RECV", pmAgent.uid);
                // PTYPE 3 here and 2 in Reject_Order tell the two kinds of stock-in apart.
                ht.Add("PTYPE", 3);
                // CASEID was removed above, so CONTRACT_ID is what ties the stock-in row to the
                // case.
                ht.Add("CONTRACT_ID", strCaseid);
                myOdbc.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME", ht);//对应的产品入库流水表（CRM_PRODUCT_STORAGE_INCOME）中新增数据
                rowno = myOdbcFind.my_odbc_nextrows(1);
            }
            // myOdbcFind is reused for the case row once the loop is done with it. POINT_CASE
            // holds the points the whole case earned, and all of them are taken back.
            myOdbcFind.my_odbc_find("CRM_CASE2", "CASEID='" + SqlText(strCaseid) + "'");
            decimal nTotalPoint_Case = 0;
            myOdbcFind.my_odbc_result("POINT_CASE", ref nTotalPoint_Case);
            Reduce_TotalPoint(strUserid, nTotalPoint_Case, strCaseid, e_Status_case.nDeliverFail, "");//会员积分的相关操作
            myOdbcFind.my_odbc_disconnect();
            myOdbc.my_odbc_disconnect();
            fun_CRM.addnew_op_hist(1, "配送公司返回EC清单", "工单号为" + strCaseid + "的订单配送失败",
                "TABLE=" + pTableName + ";KEY=" + strCaseid);

            mydg.refresh();
        }
        private void Reject_Order(string strCaseid, string strProductId, int rows, string strFlowid)
        {
            int stuats = e_Status_productoutin.nCancel;
            string strkey = "";
            decimal nTotalPoint = 0;
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            // Counted before this row's status changes, so the count includes the row being
            // returned.
            myOdbc.my_odbc_find("SELECT COUNT(*) AS NUM FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE STATUS=4 AND CASEID='" + SqlText(strCaseid) + "'");
            int rowNum = 0;
            myOdbc.my_odbc_result("NUM", ref rowNum);
            // With two rows of the case in delivery, the count is 2 and the case is left as is.
            // Returning the last of them gives a count of 1 and closes the case as returned.
            if (rowNum == 1)//如果有多条一起退货，CRM_CASE的状态不变
            {
                ht.Add("STATUS", e_Status_case.nReturn);//工单状态从结算中变成"return",增加关闭日期
                ht.Add("CLOSE_DATE", System.DateTime.Now.ToString());
                ht.Add("CLOSE_GHID", pmAgent.uid);
                myOdbc.my_odbc_update("CRM_CASE2", ht, "caseid='" + SqlText(strCaseid) + "'");
                ht.Clear();
            }
            ht.Add("STATUS", stuats);
            // Only the selected row, matched by FLOW_ID, changes. Other products of the order stay
            // as they are.
            myOdbc.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", ht, "FLOW_ID='" + SqlText(strFlowid) + "'");
            myOdbc.my_odbc_update("CRM_PRODUCT_DELIVER", ht, "FLOW_ID='" + SqlText(strFlowid) + "'");//对应的产品出库流水表（CRM_PRODUCT_STORAGE_OUTCOME）中状态回成退货
            // Read after the update, so the TYPE 3 payment copy carries the returned status.
            if (myOdbc.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='" + SqlText(strFlowid) + "'", out ht) > 0)
            {
                ht.Add("TYPE", "3");//增加退货记录
                myOdbc.my_odbc_addnew("CRM_PRODUCT_PAYMENT", ht);
            }
            strkey = this.mydg.get_cell(rows, "USERID");
            // Points come from this row's total only. For example, PRICE_TOTAL 300 with a rate of
            // 0.5 takes back 150, whereas DeliverFail_Order takes back the case's whole
            // POINT_CASE.
            nTotalPoint = ctsTools.Functions.atodec(this.mydg.get_cell(rows, "PRICE_TOTAL")) * pmSys_tvs.nPoint_rate;//积分换算
            Reduce_TotalPoint(strkey, nTotalPoint, strCaseid, e_Status_case.nReturn, strProductId);            
            ht.Clear();
            // The row is read again so the stock-in copy starts from the stored fields, without
            // the TYPE added to the payment copy.
            myOdbc.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='" + SqlText(strFlowid) + "'", out ht);
            ht.Remove("USERID");
            ht.Remove("CASEID");
            ht.Remove("UNAME");
            ht.Remove("AD_ID");
            ht.Remove("AD_NAME");
            ht.Remove("SDATE_OUT");
            ht.Remove("GHID_SALES");
            ht.Remove("FLOW_ID");
            ht.Remove("BATCH_NUM");
            ht.Remove("PRICE_REAL");
            ht.Remove("PRICE_TOTAL");
            ht.Remove("STATUS");
            ht.Remove("SDATE");
            ctsTools.Functions.ht_SaveEx("GHID", pmAgent.uid, ref ht);

            // Uses the same 18-character key as DeliverFail_Order: 14 timestamp digits plus two
            // numbers from 10 to 98. Only one key is needed here, so a generator made per call is
            // enough.
            System.Random ran = new Random();//产生随机数流水号
            string randKeyStr1 = ran.Next(10, 99).ToString();
            string randKeyStr2 = ran.Next(10, 99).ToString();
            string strFlowId_str = System.DateTime.Now.ToString("yyyyMMddHHmmss") + randKeyStr1 + randKeyStr2;
            ctsTools.Functions.ht_SaveEx("BATCH_NUM", strFlowId_str, ref ht);
            ctsTools.Functions.ht_SaveEx("FLOW_ID", strFlowId_str, ref ht);
            ht.Add("SDATE_IN", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ht.Add("GHID_RECV", pmAgent.uid);
            ht.Add("PTYPE", 2);
            ht.Add("CONTRACT_ID", strCaseid);
            myOdbc.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME", ht);//对应的产品入库流水表（CRM_PRODUCT_STORAGE_INCOME）中新增数据
                        
            myOdbc.my_odbc_disconnect();
            fun_CRM.addnew_op_hist(1, "订单退货", "工单号为" + strCaseid + ",ID为" + strProductId + "的产品已经退货",
                "TABLE=" + pTableName + ";KEY=" + strFlowid);

            mydg.refresh();
        }

        /// <summary>
        /// 减少会员积分,nTotalPoint_Case是该次退货获得的积分
        /// </summary>
        private void Reduce_TotalPoint(string strKey, decimal nTotalPoint_Case, string strCaseid, int Case_Status, string strProductId)
        {
            decimal nTotalPoint_Begin = 0;            
            decimal nTotalPoint_End = 0;
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            // If no customer row matches, both totals stay 0 and nothing is updated, yet the
            // history entry below still records a change from 0 to 0.
            int rows = myOdbc.my_odbc_find("CRM_CUSTOMER", "userid='" + SqlText(strKey) + "'");
            if (rows > 0)
            {
                myOdbc.my_odbc_result("TOTAL_POINT", ref nTotalPoint_Begin);
                // There is no floor: 500 minus 150 gives 350, but 100 minus 150 stores -50.
                nTotalPoint_End = nTotalPoint_Begin - nTotalPoint_Case;
                ht.Clear();
                ht.Add("TOTAL_POINT", nTotalPoint_End);
                myOdbc.my_odbc_update("CRM_CUSTOMER", ht, "userid='" + SqlText(strKey) + "'");
            }
            myOdbc.my_odbc_disconnect();
            // Only nReturn and nDeliverFail cases write a history entry. Only the nReturn entry
            // names the product.
            if (Case_Status == e_Status_case.nReturn)
            {
                fun_CRM.addnew_op_hist(1, "配送公司返回EC清单", "工单号为" + strCaseid + "产品号为" + strProductId + "的订单已经退货，用户积分由原来的"
                    + nTotalPoint_Begin + "分变为" + nTotalPoint_End + "分", "TABLE=CRM_CUSTOMER;KEY=" + strKey);
            }
            else if (Case_Status == e_Status_case.nDeliverFail)
            {
                fun_CRM.addnew_op_hist(1, "配送公司返回EC清单", "工单号为" + strCaseid + "的订单已经退货，用户积分由原来的"
                    + nTotalPoint_Begin + "分变为" + nTotalPoint_End + "分", "TABLE=CRM_CUSTOMER;KEY=" + strKey);
            }
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; for
            // example, ab'c becomes ab''c. Null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

    }
}
