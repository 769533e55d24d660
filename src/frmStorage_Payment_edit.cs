/*
 * Shows one payment record so that finance can confirm it. On load it builds the toolbar and the
 * field panel, lists the order's product rows from CRM_PRODUCT_PAYMENT in a grid and, in Modify
 * mode, fills the fields along with a total summed from the grid. Pressing Pass branches on the
 * record's TYPE to update stock-in, stock-out, delivery or case tables through one ODBC
 * connection, then marks the payment row confirmed with the current agent and memo. It then
 * refreshes the unconfirmed list in the parent storage form, writes an operation-history entry and
 * disables Pass. A struct of static view settings sits alongside.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.Odbc;

namespace CalriRix
{
    public partial class frmStorage_Payment_edit : Form
    {
        #region -参数-
        /// <summary>
        /// Order number used in every WHERE clause on the payment table, with quotes doubled by
        /// SqlText before use.
        /// </summary>
        private String pCaseid = "";
        private String pType = "";			// 0-进货、1-返厂处理、2-销售、3-退货、4-完成、5-内部领用、6-入库返厂处理 7：借用
        /// <summary>
        /// Only checked for the substring "Modify" at load; any other value, including the empty
        /// default, leaves the fields unfilled.
        /// </summary>
        private String pOp = "";
        /// <summary>
        /// The same table feeds the grid, the field panel and the final IFPASS update.
        /// </summary>
        private String pTableName = "CRM_PRODUCT_PAYMENT";
        public ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();
        public ctsTools.my_Field myFld = new ctsTools.my_Field(2);
        #endregion

        ctsTools.my_dataGrid mydg = new ctsTools.my_dataGrid(10);

        #region -构造-
        public frmStorage_Payment_edit()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The values are only stored here and read from the Load event on; no other member assigns
        /// them, so they stay fixed for the form's lifetime.
        /// </summary>
        public frmStorage_Payment_edit(String strCaseid, String strType, String op)
        {
            InitializeComponent();
            pCaseid = strCaseid;
            pType = strType;
            pOp = op;
        }

        private void frmStorage_Payment_edit_Load(object sender, EventArgs e)
        {
            this.Text = "财务确认";
            fun_CRM.fill_fit_form_size(this);
            InitToolbar();
            InitGroupBox();
            // Order matters: InitGroupBox must define the fields before Fill_Payment_Detail loads
            // values into them, and the grid must be filled first because the total is summed from
            // its rows.
            Fill_dgvList(pCaseid, pType);
            if (pOp.IndexOf("Modify") >= 0)
            {
                Fill_Payment_Detail();
            }
        }
        #endregion

        #region -Toolbar-
        private void InitToolbar()
        {
            myToorBar.fill_fld("确认", "Pass", CalriRix.Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);

            myToorBar.fill_toolStrip(toolStrip1);

            myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside '...' in SQL text; for example O'Brien
        /// becomes O''Brien, and null becomes an empty string.
        /// </summary>
        private static String SqlText(String value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public void Fill_Payment_Detail()
        {
            // Loads the record by the constructor's order and type, not by the TYPE field shown on
            // the form.
            myFld.Load(pTableName, "CASEID='" + SqlText(pCaseid) + "' AND TYPE=" + pType, pmSys.conn_crm);
            Decimal dMoney_total = 0;
            // The total is recomputed from the grid rather than read from the record: rows with
            // PRICE_TOTAL 100.50 and 20 give 120.50, and an empty grid gives 0.
            for (int i = 0; i < dgvList.RowCount; i++)
            {
                dMoney_total += ctsTools.Functions.atodec(mydg.get_cell(i, "PRICE_TOTAL"));
            }
            myFld.set_item_text("MONEY_TOTAL", dMoney_total.ToString());
            // An already confirmed record opens with Pass disabled, so it cannot be confirmed a
            // second time from here.
            if (myFld.get_item_value("IFPASS") == "1")
            {
                myToorBar.set_readonly("Pass", true);
            }
        }
        #region -GroupBox-
        private void InitGroupBox()
        {
            myFld.fill_fld("订单号", "CASEID", 20, 0, false);
            myFld.fill_fld("用户号", "USERID", 20, 0, false);
            myFld.fill_fld("用户名称", "UNAME", 20, 0, false);
            myFld.fill_fld("合同号", "CONTRACT_ID", 20, 0, false);
            myFld.fill_fld("-", "-", 0);
            myFld.fill_fld("合计", "MONEY_TOTAL", 20, 0, false,false,"","decimal");
            myFld.fill_fld("仓库", "STORE_HOUSE_ID", 20, 1, false, false, "");
            myFld.set_list("STORE_HOUSE_ID", "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'", "STORE_HOUSE_ID,FLD_VALUE", pmSys.conn_crm);
            myFld.fill_fld("确认类型", "TYPE", 20, 1, false);
            // The Pass handler compares the selected TYPE against these codes: 0, 3 and 8 reach
            // stock-in, 2 reaches sales delivery, 5 to 7 reach stock-out rows, 4 closes the case,
            // and the rest only update the payment row.
            myFld.set_list("TYPE", "0-进货,1-返厂处理,2-销售,3-退货,4-完成,5-内部领用,6-入库返厂处理,7-借用,8-配送失败");
            myFld.fill_fld("提取方式", "DELIVERTYPE", 20, 1, false);
            myFld.set_list("DELIVERTYPE", "配送,自提");
            myFld.fill_fld("是否确认", "IFPASS", 20, 1, false);
            myFld.set_list("IFPASS", "0-未确认,1-已确认");
            myFld.fill_fld("确认人工号", "GHID", 20, 0, false);
            myFld.fill_fld("备注", "MEMO", 250, 0);
            myFld.set_MaxLenth("MEMO", 250);


            myFld.fill_fld("", "PRODUCT_ADD", gbList, true, true);

            myFld.fill_gpBox(gbStorage);

           
        }
        #endregion

        #region -采购清单-
        private void Fill_dgvList(String strCaseid, String strType)
        {
            int n = 0;
            mydg.SetCaption = "购物清单";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.SetTable = pTableName;

            n = 0;
            // Columns take consecutive positions from n, so inserting a column here shifts every
            // later one.
            mydg.fill_fld(n++, "产品全称", "PRODUCT_NAME", -1);
            mydg.fill_fld(n++, "序列号", "SERIAL_NO", 10);
            mydg.fill_fld(n++, "供应商", "PROVIDER_ID", 20, 1);
            mydg.set_cols_cbo_list("PROVIDER_ID", "SELECT * FROM CRM_PRODUCT_PROVIDER", "PROVIDER_ID,PROVIDER_NAME", pmSys.conn_crm);
            mydg.fill_fld(n++, "出厂日期", "PDATE", 14);
            mydg.fill_fld(n++, "成交价格", "PRICE_REAL", 12);
            mydg.fill_fld(n++, "购买数量", "COUNTS", 12);
            mydg.fill_fld(n++, "购买总价", "PRICE_TOTAL", 12);
            // FLOW_ID is also the key passed to fill_header, and the Pass handler reads it row by
            // row to update stock-out records.
            mydg.fill_fld(n++, "FLOW_ID", "FLOW_ID", 0);
            mydg.fill_header(dgvList, "FLOW_ID", "CASEID='" + SqlText(strCaseid) + "' AND TYPE=" + pType);
         
           
        }
        #endregion
 

        #region -其他-
        private void myToorBar_btnItemClick(object sender, String name, String parms, int nparms)
        {
           
            // Close returns at once; any name other than Close or Pass does nothing.
            if (name == "Close") { Close(); return; }
            if (name == "Pass")
            {
               
                
                    Hashtable htUpdate = new Hashtable();
                    int nRet = -1;
                // One connection serves every lookup and update in this click and is closed only
                // after the payment row is marked.
                ctsTools.my_odbc myConn = new ctsTools.my_odbc(pmSys.conn_crm);
                   
                // Only types 0, 3 and 8 touch the stock-in table: a purchase by BATCH_NUM equal to
                // its CASEID, a return or delivery-failure credit by the stock-in rows whose
                // CONTRACT_ID is the order (their BATCH_NUM is new); the update runs only when
                // my_odbc_find returns a positive count.
                if (myFld.get_item_value("TYPE") == "0" || myFld.get_item_value("TYPE") == "3" || myFld.get_item_value("TYPE") == "8")//0-进货,3-退货
                {

                        htUpdate.Add("IFPASS", "1");
                        string strKey = myFld.get_item_value("TYPE") == "0" ? "BATCH_NUM" : "CONTRACT_ID";
                   
                        nRet = myConn.my_odbc_find("CRM_PRODUCT_STORAGE_INCOME", strKey + "='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                        if (nRet > 0)
                        {
                            myConn.my_odbc_update("CRM_PRODUCT_STORAGE_INCOME", htUpdate, strKey + "='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                        }

                }
                else if (myFld.get_item_value("TYPE") == "2")//2-销售
                {
                    // Self pickup (DELIVERTYPE 1) sets stock-out STATUS 3 for each listed FLOW_ID
                    // and the case to nDistrib without looking up CRM_CASE2 first.
                    if (myFld.get_item_value("DELIVERTYPE") == "1")//1自提
                    {
                        htUpdate.Add("STATUS", "3");
                        for (int i = 0; i < dgvList.RowCount; i++)
                        {
                            myConn.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htUpdate, "FLOW_ID='" + SqlText(mydg.get_cell(i, "FLOW_ID")) + "'");
                        }
                        htUpdate.Clear();
                        htUpdate.Add("STATUS", e_Status_case.nDistrib);
                        myConn.my_odbc_update("CRM_CASE2", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                    }
                    else//0配送
                    {
                        String strGhid = "";
                        // For delivery the case row decides the statuses: with a non-empty
                        // GHID_SEND the case goes to nDistrib and the delivery and stock-out rows
                        // to 3; with an empty one the case goes to nPayment_pass and those rows to
                        // 2.
                        nRet = myConn.my_odbc_find("CRM_CASE2", "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                        if (nRet > 0)
                        {
                            // Reads GHID_SEND from the case row just found.
                            myConn.my_odbc_result("GHID_SEND", ref strGhid);
                            if (strGhid != "")
                            {
                                htUpdate.Add("STATUS", e_Status_case.nDistrib);
                                myConn.my_odbc_update("CRM_CASE2", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                                // Clear drops the case STATUS so that only the new STATUS reaches
                                // the delivery and stock-out tables.
                                htUpdate.Clear();
                                ctsTools.Functions.ht_SaveEx("STATUS", "3", ref htUpdate);
                                myConn.my_odbc_update("CRM_PRODUCT_DELIVER", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                                myConn.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                            }
                            else
                            {
                                htUpdate.Add("STATUS", e_Status_case.nPayment_pass);
                                myConn.my_odbc_update("CRM_CASE2", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                                htUpdate.Clear();
                                ctsTools.Functions.ht_SaveEx("STATUS", "2", ref htUpdate);
                                myConn.my_odbc_update("CRM_PRODUCT_DELIVER", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                                myConn.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                            }
                        }
                        else
                        {
                            // With no case row, the stock-out rows are set to 3 one FLOW_ID at a
                            // time; htUpdate is still empty here, so STATUS is its only entry.
                            ctsTools.Functions.ht_SaveEx("STATUS", "3", ref htUpdate);
                            for (int i = 0; i < dgvList.RowCount; i++)
                            {
                                myConn.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htUpdate, "FLOW_ID='" + SqlText(mydg.get_cell(i, "FLOW_ID")) + "'");
                            }
                        }

                        
                    }
                    
                }
                else if (myFld.get_item_value("TYPE") == "5" || myFld.get_item_value("TYPE") == "6" || myFld.get_item_value("TYPE") == "7")//5-内部领用,6-入库返厂处理
                {
                    // Each unit of a stock-out is listed with its own FLOW_ID; the CASEID is only
                    // the first unit's.
                    htUpdate.Add("STATUS", "3");
                    for (int i = 0; i < dgvList.RowCount; i++)
                    {
                        myConn.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", htUpdate, "FLOW_ID='" + SqlText(mydg.get_cell(i, "FLOW_ID")) + "'");
                    }
                }
                else if (myFld.get_item_value("TYPE") == "4")//4-完成
                {
                    htUpdate.Add("STATUS", e_Status_case.nClose);
                    // DateTime.Now.ToString() follows the current culture's date format, so the
                    // stored text depends on the machine's settings.
                    htUpdate.Add("CLOSE_DATE", System.DateTime.Now.ToString());
                    htUpdate.Add("CLOSE_GHID", pmAgent.uid);
                    myConn.my_odbc_update("CRM_CASE2", htUpdate, "CASEID='" + SqlText(myFld.get_item_text("CASEID")) + "'");
                }
                // The branches above leave entries in htUpdate; without this Clear the Add of
                // IFPASS below would throw for types 0, 3 and 8, since Hashtable.Add rejects a key
                // already present.
                htUpdate.Clear();
                htUpdate.Add("IFPASS", "1");
                htUpdate.Add("GHID", pmAgent.uid);
                htUpdate.Add("MEMO", myFld.get_item_text("MEMO"));
                // Matches by the constructor's order and type; the update runs only when the
                // lookup returns a positive count.
                nRet = myConn.my_odbc_find(pTableName, "CASEID='" + SqlText(pCaseid) + "' AND TYPE=" + pType);
                if (nRet > 0)
                {
                    myConn.my_odbc_update(pTableName, htUpdate, "CASEID='" + SqlText(pCaseid) + "' AND TYPE=" + pType);
                }

            
                myConn.my_odbc_disconnect();
                
                    // Mirrors the stored values on the form so the panel shows the confirmed state
                    // without reloading.
                    myFld.set_item_value("IFPASS", "1");
                    myFld.set_item_text("GHID", pmAgent.uid);
                    
                    Refresh_Grid();


                    // The history entry records the type code and the trimmed order number as its
                    // key.
                    fun_CRM.addnew_op_hist(1, "财务信息确认", "确认类型为" + myFld.get_item_value("TYPE"), "TABLE=CRM_PRODUCT_PAYMENT;KEY=" + myFld.get_item_text("CASEID").Trim());
                    ctsTools.Functions.MsgBox("财务信息已确认！");
                    myToorBar.set_readonly("Pass", true);
            
            }
        }
        /// <summary>
        /// Refills the parent's payment list with only unconfirmed rows, so the record just
        /// confirmed drops out of it. If the parent is not frmStorage or no sub-form is returned,
        /// nothing happens. ParentForm is read without a null check, so the form must be hosted in
        /// a parent form.
        /// </summary>
        private void Refresh_Grid()
        {
            Form fm = null;
            if (ParentForm.GetType().Name == "frmStorage")
            {
                fm = ((frmStorage)ParentForm).tabBody_subForm("frmStorage_Payment_list");
            }
            if (fm != null)
            {
                ((frmStorage_Payment_list)fm).FillDataGrid("IFPASS=0 ORDER BY CASEID,AUTOID");
            }
        }
        #endregion
    }


    /// <summary>
    /// The settings are static fields, so they are shared through the type itself and no instance
    /// is needed; the two per-level arrays start as null, so readers must check them before
    /// indexing.
    /// </summary>
    public struct pmSys_tvs
    {
        public static Decimal nFee_extra = 0;             //视图 ->特快费用
        public static Decimal nPoint_rate = 1;	            //视图 ->返还积分比例
        public static Decimal nDisCount = 1;	                //视图 ->优惠折扣 -
        public static Decimal nProduct_code_len = 7;	//视图->配件补0长度     

        public static Decimal[] nVipDisCount = null;//按等级-
        public static Decimal[] nVipStartPoint = null;//按等级-
    }
}
