/*
 * Drives an order-entry form for a customer case, opened from a callback task, an incoming call or
 * a case being viewed; the chosen constructor sets the mode (pOp), case type and status. On Load
 * the toolbar, the case fields (myFld) and the two product grids are built, and a one-shot 100 ms
 * timer then fills the case, the cart and the cached pricing settings. Picking a product row fills
 * the entry boxes. Adding to the cart writes an "id-name-count-price-total" line, and
 * Refresh_CaseRecord re-sums those lines into COUNTS, PRICE_TOTAL and POINT_CASE. The toolbar's
 * Submit, Hold and Cancel send the fields through tvs_submit_case_order and then close out the
 * callback task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace CalriRix
{
    public partial class frmCase_edit_order : Form
    {
        /// <summary>
        /// Task table. pKey holds the task row's AUTOID, used by Fill_Case_withTaskid, by the task
        /// fallback in Fill_Case_withUserid and by Finish_this_task.
        /// </summary>
        private string pTableName = "CRM_CALLBACK_TASK";
        private string pKey = "";
        /// <summary>
        /// Case table that the fields load from and submit to. Select_CaseTable may replace it
        /// based on the case type.
        /// </summary>
        private string pTableName_Case = "CRM_CASE2";
        private int pType = 1;
        /// <summary>
        /// Mode of the form: "callback" (the default and the task constructor), "callin" or "view".
        /// Finish_this_task acts only in "callback", and "callin" keeps the form open after a
        /// submit.
        /// </summary>
        private string pOp = "callback";
        private Hashtable htCase = new Hashtable();
        /// <summary>
        /// Case status. It decides which toolbar buttons show, whether the cart is locked, and
        /// which detail table Fill_Goods_inCart reads.
        /// </summary>
        private int pStatus = e_Status_case.nAnsCall;
        /// <summary>
        /// Source of the case data, with values 1, 3, 4 and 5 picked up in the tick handler. It is
        /// also used as the index into the toolbar's "Task_from" list, whose six entries run from 0
        /// to 5.
        /// </summary>
        private int pFromType;
        /// <summary>
        /// Values passed in from the opener (TEL, CASEID, TABLE_NAME, TABLE_KEY, USERID,
        /// FROM_TYPE); the deferred fill reads them.
        /// </summary>
        private Hashtable htTask_select = new Hashtable();
        ctsTools.my_Field myFld = new ctsTools.my_Field(3);
        ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();
        /// <summary>
        /// Main product grid helper; mydg_attach drives the bundled-product grid, which is
        /// refreshed each time a main product is picked.
        /// </summary>
        ctsTools.my_dataGrid mydg = new ctsTools.my_dataGrid(20);
        ctsTools.my_dataGrid mydg_attach = new ctsTools.my_dataGrid(20);
        ctsTools.my_dataGrid mydg_Group = new ctsTools.my_dataGrid(20);
        public frmCase_edit_order()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Callback-task entry: keeps the task row's values and key. It resolves the case table
        /// from CASETYPE, and sets the status to nCallBack so that a Hold counts toward the
        /// callback attempts.
        /// </summary>
        public frmCase_edit_order(string strTableName_Task, string strKey, Hashtable htTask)
        {
            InitializeComponent();
            htTask_select = htTask;
            pTableName = strTableName_Task;
            pKey = strKey;
            // A FROM_TYPE below 1 is treated as unknown later, and the tick handler then infers
            // the source from TABLE_NAME, TABLE_KEY or the ids present.
            pFromType = ctsTools.Functions.atoi(ctsTools.Functions.ht_Get_strValue("FROM_TYPE", htTask));
            string strTableKey = ctsTools.Functions.ht_Get_strValue("CASETYPE", htTask);
            pType = ctsTools.Functions.atoi(strTableKey);
            fun_CRM.Select_CaseTable(pType, ref pTableName_Case, ref strTableKey);
            pStatus = e_Status_case.nCallBack;      //回访: 挂起时计回访次数和期限
        }
        /// <summary>
        /// Incoming-call entry: only the caller's number is known. The deferred fill then looks the
        /// customer up by that number.
        /// </summary>
        public frmCase_edit_order(string strCaller)
        {
            InitializeComponent();
            htTask_select.Add("TEL", strCaller);
            pType = 1;
            pStatus = e_Status_case.nCallBack;
            pOp = "callin";
        }
        /// <summary>
        /// View entry for an existing case. It puts the table, the key name and the id into
        /// htTask_select in the same shape a task would use.
        /// </summary>
        public frmCase_edit_order(string strCaseid, int nType, int nStatus)
        {
            InitializeComponent();
            string strTableKey = null;
            fun_CRM.Select_CaseTable(nType, ref pTableName_Case, ref strTableKey);
            // A type of 0 is still used to pick the table, but the form itself then works as type
            // 1.
            if (nType == 0)
                pType = 1;
            else
                pType = nType;
            pOp = "view";
            pStatus = nStatus;
            htTask_select.Add("TABLE_NAME", pTableName_Case);
            htTask_select.Add("TABLE_KEY", "CASEID");
            htTask_select.Add("CASEID", strCaseid);
        }
        /// <summary>
        /// Builds the layout first, because the fill methods write into fields and toolbar items
        /// that must already exist.
        /// </summary>
        private void frmCase_edit_order_Load(object sender, EventArgs e)
        {
            fun_CallBack.GetParaIni();
            InitToolbar();
            InitField_case();
            Init_dgvProduct();
            Fill_subForm();


            // Filling is deferred by 100 ms rather than run inside Load; the Tick handler stops
            // this timer, so it fires only once.
            Timer tr = new Timer();
            tr.Interval = 100;
            tr.Tick += new EventHandler(Fill_Data_delay_100ms);
            tr.Start();
        }
        private void Fill_Data_delay_100ms(object sender, EventArgs e)
        {
            // Stops the timer at once so that the fill, which runs queries and may open message
            // boxes, cannot start a second time.
            Timer tr = sender as Timer;
            tr.Stop();
            string strTel = ctsTools.Functions.ht_Get_strValue("TEL", htTask_select);
            if (pOp == "callin")
                Fill_Case_Caller(strTel);
            else if (pOp == "view")
            {
                string strCaseid = ctsTools.Functions.ht_Get_strValue("CASEID", htTask_select);
                Fill_Case_withCaseid(pTableName_Case, strCaseid);
                // Set after the fill so that the toolbar's source list shows the case entry when
                // this form is used to view a case.
                pFromType = 3;
            }
            else
            {
                string Tablename = ctsTools.Functions.ht_Get_strValue("TABLE_NAME", htTask_select);
                string TableKey = ctsTools.Functions.ht_Get_strValue("TABLE_KEY", htTask_select);
                string Userid = ctsTools.Functions.ht_Get_strValue("USERID", htTask_select);
                string strCaseid = ctsTools.Functions.ht_Get_strValue("CASEID", htTask_select);
                // When the task gives no FROM_TYPE, the source is inferred: a USERID key means a
                // customer record (1) and a CASEID key means an existing case (3). With neither a
                // table nor a key, it falls back to whichever id is present, read from the
                // customer table or the case table.
                if (pFromType < 1)
                {
                    if (Tablename != "" && TableKey == "USERID")
                        pFromType = 1;
                    else if (Tablename != "" && TableKey == "CASEID")
                        pFromType = 3;
                    else if (Tablename == "" && TableKey == "")
                    {
                        if (Userid.Length > 0)
                        {
                            Tablename = "CRM_CUSTOMER";
                            pFromType = 1;
                        }
                        else if (strCaseid.Length > 0)
                        {
                            Tablename = pTableName_Case;
                            pFromType = 3;
                        }
                    }
                }
                // Values 1, 3, 4 and 5 each pick a fill path. Any other value, for example 2 or an
                // unresolved 0, gives a blank new case whose CASEID is shown in the not-found
                // colour.
                if (pFromType == 1)
                    Fill_Case_withUserid(Tablename, Userid);
                else if (pFromType == 3)
                    Fill_Case_withCaseid(Tablename, strCaseid);
                else if (pFromType == 4)
                    Fill_Case_Caller(strTel);
                else if (pFromType == 5)
                    Fill_Case_withTaskid(pTableName, pKey);
                else
                {
                    Fill_Case_Default();
                    myFld.get_item_txt("CASEID").BackColor = myColor.bg_popup_notexist;
                }
            }
            // Runs after the case fill because it reads the CASEID that was just loaded or
            // generated.
            Fill_Goods_inCart();

            // The pricing settings sit in shared pmSys_tvs values and are loaded only while the
            // extra fee is still 0. A stored fee of 0 therefore makes these queries run again each
            // time the form opens.
            if (pmSys_tvs.nFee_extra == 0)
            {
                string var = null;
                ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
                if (myOdbc.my_odbc_find("select * from crm_config where varname ='TVS_FEE_EXTRA'") > 0)
                {
                    myOdbc.my_odbc_result("VARVALUE", ref var);
                    pmSys_tvs.nFee_extra = ctsTools.Functions.atodec(var);
                }
                if (myOdbc.my_odbc_find("select * from crm_config where varname ='TVS_POINT_RATE'") > 0)
                {
                    myOdbc.my_odbc_result("VARVALUE", ref var);
                    pmSys_tvs.nPoint_rate = ctsTools.Functions.atodec(var);
                }
                if (myOdbc.my_odbc_find("select * from crm_config where varname ='TVS_DISCOUNT'") > 0)
                {
                    myOdbc.my_odbc_result("VARVALUE", ref var);
                    pmSys_tvs.nDisCount = ctsTools.Functions.atodec(var);
                }

                string varName;
                // One discount and one start-point entry is kept per VIPTYPE entry; the arrays are
                // sized by that count and filled by 1-based config names.
                if (myOdbc.my_odbc_find("select count(*) as count from CRM_DIRECT_COMMON where FLD_NAME='VIPTYPE'") > 0)
                {
                    myOdbc.my_odbc_result("count", ref var);
                    pmSys_tvs.nVipDisCount = new decimal[ctsTools.Functions.atoi(var)];
                    pmSys_tvs.nVipStartPoint = new decimal[ctsTools.Functions.atoi(var)];
                    // Entry i reads VIPDISCOUNTi and VIPSTARTPOINTi into slot i-1. For example,
                    // with two VIP types, VIPDISCOUNT2 lands in nVipDisCount[1].
                    for (int i = 1; i <= ctsTools.Functions.atoi(var); i++)
                    {
                        varName = "VIPDISCOUNT";
                        string varValue = "";
                        varName += i.ToString();
                        if (myOdbc.my_odbc_find("select * from crm_config where varname ='" + varName + "'") > 0)
                        {
                            myOdbc.my_odbc_result("VARVALUE", ref varValue);
                        }
                        else
                            varValue = "1";
                        pmSys_tvs.nVipDisCount[i - 1] = ctsTools.Functions.atodec(varValue);
                        varName = "VIPSTARTPOINT";
                        varName += i.ToString();
                        if (myOdbc.my_odbc_find("select * from crm_config where varname ='" + varName + "'") > 0)
                        {
                            myOdbc.my_odbc_result("VARVALUE", ref varValue);
                        }
                        else
                            varValue = "-1";
                        pmSys_tvs.nVipStartPoint[i - 1] = ctsTools.Functions.atoi(varValue);
                    }
                }

                myOdbc.my_odbc_disconnect();
            }

            string contact_tel = "";
            // The dial number is taken from TEL, then MOBILE, then CALLER. CALLER is overwritten
            // with the task's TEL first, so the last fallback uses the number the form was opened
            // with.
            if (myFld.isExist("TEL"))
                contact_tel = myFld.get_item_text("TEL");
            if (myFld.isExist("CALLER"))
                myFld.set_item_text("CALLER", strTel);
            if (contact_tel.Length < 1 && myFld.isExist("MOBILE"))
                contact_tel = myFld.get_item_text("MOBILE");
            if (contact_tel.Length < 1 && myFld.isExist("CALLER"))
                contact_tel = myFld.get_item_text("CALLER");
            if (contact_tel.Length > 0)
                myToorBar.set_item_text("Tel", contact_tel);
            if (myFld.isExist("CASETYPE"))
                myFld.set_item_text("CASETYPE", pType.ToString());
            if (myFld.isExist("STATUS"))
                myFld.set_item_text("STATUS", pStatus.ToString());
            if (myFld.isExist("FEE_EXTRA"))
                myFld.set_item_text("FEE_EXTRA", pmSys_tvs.nFee_extra.ToString());
            // VIPTYPE 0 gives a discount of 1. Any other value n takes nVipDisCount[n-1]; for
            // example, VIPTYPE 2 uses the VIPDISCOUNT2 setting.
            if (myFld.isExist("DISCOUNT") && myFld.isExist("VIPTYPE"))
            {
                int index = ctsTools.Functions.atoi(myFld.get_item_value("VIPTYPE"));
                if (index == 0)
                    myFld.set_item_text("DISCOUNT", "1");
                else
                    myFld.set_item_text("DISCOUNT", pmSys_tvs.nVipDisCount[index - 1].ToString());
            }
            // A non-empty memo is tinted so that the agent notices it.
            if (myFld.isExist("MEMO"))
            {
                if (myFld.get_item_text("MEMO") != "")
                    myFld.get_item_txt("MEMO").BackColor = System.Drawing.Color.Coral;
            }
            if (pFromType <= 5)
                myToorBar.get_item_cbo("Task_from").SelectedIndex = pFromType;
        }

        /// <summary>
        /// Builds the case fields from the CRM_CASE_DES rows that have bit 1 set in FLD_VLEVELS and
        /// share a bit with the group of the case type, in display order. The setup only happens
        /// when the find returns 1.
        /// </summary>
        private void InitField_case()
        {
            DataTable dt_CaseExFld = null;
            int nGroup = fun_CRM.get_group_by_type(pType);
            string strSQL = string.Format("SELECT * FROM {0} WHERE ((FLD_VLEVELS&1)<>0) AND ((FLD_GROUP&{1})<>0) ORDER BY FLD_GP_DISP_ORDER", "CRM_CASE_DES", nGroup);
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            int nCnt = myOdbc.my_odbc_find(strSQL, ref dt_CaseExFld);
            myOdbc.my_odbc_disconnect();
            if (nCnt == 1)
            {
                myFld.SetCaption = "工单资料详细信息";
                myFld.SetConnStr = pmSys.conn_crm;
                myFld.SetTable = pTableName_Case;
                // The link and Enter-key handlers are wired only when Fill_Field reports at least
                // one field.
                if ((nCnt = fun_CRM.Fill_Field(dt_CaseExFld, ref myFld, e_Source.nEdit, nGroup)) > 0)
                {
                    myFld.FieldLinkClicked += new ctsTools.FieldLinkClickedEventHandler(myFld_FieldLinkClicked);
                    myFld.FieldKeyPressed += new ctsTools.FieldKeyPressEventHandler(myFld_FieldKeyPressed);
                }
                // The PRODUCT_ADD field goes into the cart box, and every other field goes into
                // the case box.
                myFld.fill_fld("", "PRODUCT_ADD", gbCart, true, true);
                myFld.fill_gpBox(gbCase);
                // Ids, creation dates and the current handler are filled by the code, so they are
                // made read-only.
                if (myFld.isExist("CASEID"))
                    myFld.@readonly = "CASEID";     // caseid
                if (myFld.isExist("USERID"))
                    myFld.@readonly = "USERID";
                if (myFld.isExist("SDATE"))
                    myFld.@readonly = "SDATE";
                if (myFld.isExist("STIME"))
                    myFld.@readonly = "STIME";
                if (myFld.isExist("BDATE"))
                    myFld.@readonly = "BDATE";
                if (myFld.isExist("CURRENTGHID"))
                    myFld.@readonly = "CURRENTGHID";
                if (myFld.isExist("CALLER"))
                {
                    myFld.get_item_txt("CALLER").BackColor = myColor.bg_popup_caller;
                }
            }
            // An order case of type 1 opened for viewing past the nAnsCall status has its cart
            // locked, so items can no longer be added or removed.
            if (pType == 1 && pOp == "view" && pStatus > e_Status_case.nAnsCall)
                gbCart.Enabled = false;

        }
        /// <summary>
        /// Builds the toolbar. The "Task_from" list order matches the pFromType values 0 to 5, and
        /// "Tel" is the box that PlaceCall dials.
        /// </summary>
        private void InitToolbar()
        {
            myToorBar.fill_fld("客户类型", "Task_from", 12, 4);
            myToorBar.set_list("Task_from", "未知,用户资料,联系人资料,工单资料,电话号码,其它来源");
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("提交订单", "Submit", CalriRix.Properties.Resources.myUpdateItem_Image);
            myToorBar.fill_fld("挂起", "Hold", CalriRix.Properties.Resources.myUpItem_Image);
            myToorBar.fill_fld("放弃", "Cancel", CalriRix.Properties.Resources.myCancelItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("呼叫电话", "PlaceCall", CalriRix.Properties.Resources.myPhoneItem_Image);
            myToorBar.fill_fld("", "Tel", 15, 1);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
            // Users with case admin or modify rights lose Submit, Hold and Cancel only while the
            // status lies from nPayment_pass to nClose, excluding nCheck_unPass. Other users lose
            // them when viewing any case at or past nCallBack.
            if (pmAgent.c_Levels.check_authority(e_Level_cust.case_admin, e_Level_cust.case_modi))
            {
                if (pStatus >= e_Status_case.nPayment_pass && pStatus <= e_Status_case.nClose && pStatus != e_Status_case.nCheck_unPass)
                {
                    myToorBar.set_visible("Submit", false);
                    myToorBar.set_visible("Hold", false);
                    myToorBar.set_visible("Cancel", false);
                    myToorBar.set_visible("Separator3", false);
                    myToorBar.set_readonly("PlaceCall", true);
                }
            }
            else if (pStatus >= e_Status_case.nCallBack && pOp == "view")
            {
                myToorBar.set_visible("Submit", false);
                myToorBar.set_visible("Hold", false);
                myToorBar.set_visible("Cancel", false);
                myToorBar.set_visible("Separator3", false);
                myToorBar.set_readonly("PlaceCall", true);
            }
        }
        /// <summary>
        /// Looks up a customer by phone number. With no match, a blank case is made with TEL
        /// preset; otherwise the customer row feeds Fill_Case_withUserid. In both cases CASEID is
        /// tinted as new.
        /// </summary>
        private void Fill_Case_Caller(string strCaller)
        {
            DataSet ds = null;
            if (fun_CRM.get_user_by_caller(strCaller, ref ds) < 0)
            {
                Fill_Case_Default();
                if (myFld.isExist("TEL"))
                    myFld.set_item_text("TEL", strCaller);
                myFld.get_item_txt("CASEID").BackColor = myColor.bg_popup_notexist;
                return;
            }
            string userid = ctsTools.Functions.dsCols_strValue(ds, "USERID");
            Fill_Case_withUserid(ds.Tables[0].TableName, userid);
            myFld.get_item_txt("CASEID").BackColor = myColor.bg_popup_notexist;
        }

        /// <summary>
        /// Fills a new case from a customer row, read from the given table or through
        /// get_user_by_userid. If that lookup fails, the task row is tried; if that also fails, the
        /// fields are left as they are.
        /// </summary>
        private void Fill_Case_withUserid(string strTable_name, string userid)
        {
            DataSet ds = null;
            int iRtn = 0;
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);

            if (strTable_name != "")
                iRtn = myOdbc.my_odbc_find(strTable_name, "USERID = '" + SqlStr(userid) + "'", ref ds);
            else
                iRtn = fun_CRM.get_user_by_userid(userid, ref ds);
            if (iRtn < 0)
            {
                iRtn = myOdbc.my_odbc_find(pTableName, "AUTOID ='" + SqlStr(pKey) + "'", ref ds);
                //由任务内容填入
                if (iRtn != 1)
                {
                    myOdbc.my_odbc_disconnect();
                    return;
                }
            }
            myOdbc.my_odbc_disconnect();
            // Copies the found row into the case fields. The lines after it then stamp values for
            // a new case: the type, the user, the current date and time, a generated CASEID and
            // the current agent.
            fun_CRM.change_fld_to_dt(ds, myFld, pTableName_Case, pmSys.conn_crm);
            if (myFld.isExist("CASETYPE"))
                myFld.set_item_value("CASETYPE", pType.ToString());
            if (myFld.isExist("USERID"))
                myFld.set_item_text("USERID", userid);
            if (myFld.isExist("SDATE"))
                myFld.set_item_text("SDATE", DateTime.Now.ToString("yyyyMMdd"));
            if (myFld.isExist("STIME"))
                myFld.set_item_text("STIME", DateTime.Now.ToString("HHmmss"));
            if (myFld.isExist("EDATE"))
                myFld.set_item_text("EDATE", DateTime.Now.ToString("yyyyMMdd"));
            if (myFld.isExist("CASEID"))       //自动编号
                myFld.set_item_text("CASEID", fun_CRM.gfnGetCaseid("", pmSys.casetype_default));
            if (myFld.isExist("GHID"))
                myFld.set_item_text("GHID", pmAgent.uid);
            if (myFld.isExist("CURRENTGHID"))
                myFld.set_item_text("CURRENTGHID", pmAgent.uid);
        }
        /// <summary>
        /// Loads an existing case by id. When not exactly one row matches, the form starts a new
        /// case instead, with the current date and time, a generated CASEID and the agent as GHID.
        /// </summary>
        public void Fill_Case_withCaseid(string strTable_name, string strCaseid)
        {
            int iRtn = myFld.Load(strTable_name, "CASEID = '" + SqlStr(strCaseid) + "'", pmSys.conn_crm);
            if (iRtn != 1)
            {
                if (myFld.isExist("CASETYPE"))
                    myFld.set_item_value("CASETYPE", pType.ToString());
                if (myFld.isExist("SDATE"))
                    myFld.set_item_text("SDATE", DateTime.Now.ToString("yyyyMMdd"));
                if (myFld.isExist("STIME"))
                    myFld.set_item_text("STIME", DateTime.Now.ToString("HHmmss"));
                if (myFld.isExist("EDATE"))
                    myFld.set_item_text("EDATE", DateTime.Now.ToString("yyyyMMdd"));
                if (myFld.isExist("CASEID"))       //自动编号
                    myFld.set_item_text("CASEID", fun_CRM.gfnGetCaseid("", pmSys.casetype_default));
                if (myFld.isExist("GHID"))
                {
                    myFld.set_item_text("GHID", pmAgent.uid);
                }
            }
            // Runs in both branches, so whoever opens the case becomes its current handler.
            if (myFld.isExist("CURRENTGHID"))
                myFld.set_item_text("CURRENTGHID", pmAgent.uid);
        }
        /// <summary>
        /// Fills the case fields straight from the task row that has the given AUTOID. It leaves
        /// the fields untouched unless exactly one row matches.
        /// </summary>
        public void Fill_Case_withTaskid(string strTable_name, string strKey)
        {
            int iRtn;
            Hashtable ht = null;
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            iRtn = myOdbc.my_odbc_find("SELECT * FROM " + strTable_name + " WHERE AUTOID ='" + SqlStr(strKey) + "'", ref ht);
            //由任务内容填入
            if (iRtn != 1)
            {
                myOdbc.my_odbc_disconnect();
                return;
            }
            myOdbc.my_odbc_disconnect();
            myFld.Load(ht);
            if (myFld.isExist("CASETYPE"))
                myFld.set_item_value("CASETYPE", pType.ToString());
            if (myFld.isExist("CURRENTGHID"))
                myFld.set_item_text("CURRENTGHID", pmAgent.uid);
        }
        /// <summary>
        /// Starts a blank case. The condition 1&lt;&gt;1 matches no row, so the load brings in the
        /// table's fields with no record.
        /// </summary>
        private void Fill_Case_Default()
        {
            myFld.Load(pTableName_Case, "1<>1", pmSys.conn_crm);
            if (myFld.isExist("CASETYPE"))
                myFld.set_item_value("CASETYPE", pType.ToString());
            if (myFld.isExist("CASENAME"))
                myFld.set_item_text("CASENAME", "");
            if (myFld.isExist("USERID"))
                myFld.set_item_text("USERID", fun_CRM.gfnGetUserid("", pmSys.utype_default));
            if (myFld.isExist("UNAME"))
                myFld.set_item_text("UNAME", "");
            if (myFld.isExist("SDATE"))
                myFld.set_item_text("SDATE", DateTime.Now.ToString("yyyyMMdd"));
            if (myFld.isExist("STIME"))
                myFld.set_item_text("STIME", DateTime.Now.ToString("HHmmss"));
            if (myFld.isExist("EDATE"))
                myFld.set_item_text("EDATE", DateTime.Now.ToString("yyyyMMdd"));
            if (myFld.isExist("GHID_SALES"))
                myFld.set_item_text("GHID_SALES", pmAgent.uid);
            if (myFld.isExist("CASEID"))       //自动编号
            {
                // The id is the current time in yyyyMMddHHmmss form followed by the literal digits
                // 01, since 0 and 1 are not date format codes; green marks it as locally
                // generated.
                myFld.set_item_text("CASEID", DateTime.Now.ToString("yyyyMMddHHmmss01"));
                myFld.get_item_txt("CASEID").BackColor = System.Drawing.Color.LightGreen;
            }

            if (myFld.isExist("GHID"))
                myFld.set_item_text("GHID", pmAgent.uid);
            if (myFld.isExist("CURRENTGHID"))
                myFld.set_item_text("CURRENTGHID", pmAgent.uid);
            string strProv_city;
            string strTel = ctsTools.Functions.ht_Get_strValue("TEL", htTask_select);
            // PROV and CITY are looked up by the task's TEL; with no number they stay empty.
            if ((myFld.isExist("PROV") || myFld.isExist("CITY")) && strTel != "")
            {
                strProv_city = fun_CRM.get_prov_by_caller(strTel);
                if (myFld.isExist("PROV"))
                    myFld.set_item_text("PROV", ctsTools.Functions.GetItemValue(1, "PROV_NAME", strProv_city));
                if (myFld.isExist("CITY"))
                    myFld.set_item_text("CITY", ctsTools.Functions.GetItemValue(1, "CITY_NAME", strProv_city));
            }
        }
        /// <summary>
        /// Handles the toolbar buttons by name. Submit requires a six-character ZIP and a positive
        /// result from the submitter. Hold and Cancel accept any result of 0 or more, then record
        /// the task outcome and close.
        /// </summary>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            int var;
            if (name == "Submit")
            {
                string caseid = myFld.get_item_text("CASEID");
                Hashtable htFld = myFld.Save();

                // The hidden id box holds the last picked product, and the cart lines are saved as
                // CART_LIST.
                htFld["PRODUCT_ID"] = ctsTools.Functions.atoi(txtProduct_id.Text);
                myFld.SaveEx("CART_LIST", lstCart, ref htFld);
                if (myFld.isExist("ZIP") && myFld.get_item_text("ZIP").Trim().Length != 6)
                {
                    ctsTools.Functions.MsgBox("邮编格式不正确！");
                    return;
                }
                // An empty VIPTYPE is sent as 0, the same value the discount logic treats as a
                // non-member.
                if (myFld.isExist("VIPTYPE") && myFld.get_item_text("VIPTYPE") == "")
                    htFld["VIPTYPE"] = "0";
                tvs_submit_case_order csView = new tvs_submit_case_order(caseid, htFld, pTableName_Case);

                var = csView.Submit(name, pType);
                if (var <= 0)
                    return;

                ctsTools.Functions.MsgBox("订单提交成功！");
                // An incoming-call order has no task to close, so the form stays open with only
                // Submit left. Other modes mark the task successful and close.
                if (pOp == "callin")
                {

                    myToorBar.set_visible("Hold", false);
                    myToorBar.set_visible("Cancel", false);
                    myToorBar.set_visible("Separator3", false);
                }
                else
                {
                    Finish_this_task(e_Status_task.nSucces, pTableName, pKey);
                    Close();
                }
            }
            else if (name == "Hold")
            {
                string caseid = myFld.get_item_text("CASEID");
                Hashtable htFld = myFld.Save();
                tvs_submit_case_order csView = new tvs_submit_case_order(caseid, htFld, pTableName_Case);

                var = csView.Submit(name, pType);
                // Unlike Submit, a result of 0 still counts as done here.
                if (var < 0)
                    return;
                // The task is marked nCallBacking; Finish_this_task may turn that into nFail once
                // the callback limit is passed.
                Finish_this_task(e_Status_task.nCallBacking, pTableName, pKey);
                Close();
            }
            else if (name == "Cancel")
            {
                string caseid = myFld.get_item_text("CASEID");
                Hashtable htFld = myFld.Save();
                tvs_submit_case_order csView = new tvs_submit_case_order(caseid, htFld, pTableName_Case);

                var = csView.Submit(name, pType);
                if (var < 0)
                    return;
                Finish_this_task(e_Status_task.nFail, pTableName, pKey);
                Close();
            }
            else if (name == "PlaceCall")
            {
                string contact_tel = myToorBar.get_item_text("Tel");
                if (contact_tel.Length < 1)
                {
                    MessageBox.Show("电话号码不能为空！");
                    return;
                }
                if (ctsTools.Functions.MsgBox_OK("确实要拨打号码<" + contact_tel + ">吗?"))
                {
                    // Numbers longer than five digits get a dialling prefix: pre_DDD when they
                    // start with 0, otherwise pre_Local. Shorter numbers are dialled as typed.
                    if (contact_tel.Length > 5)
                    {
                        if (contact_tel[0] == '0')
                            contact_tel = pmSys.pre_DDD + contact_tel;
                        else
                            contact_tel = pmSys.pre_Local + contact_tel;
                    }

                    pmSys.mainForm.ATOCX.ATPlaceCall(contact_tel, pmAgent.seatNum);
                }
            }
            else if (name == "MoveNext")
            {
                myFld.get_item_text("USERID");
            }
            else if (name == "Close")
                Close();
        }
        /// <summary>
        /// Handles field links. Type 0 on ADDRESS opens an address search seeded with the order's
        /// TEL, ZIP and parms. Types 11 and 12 open a picker list and copy the chosen value into
        /// the field, along with ADDRESS when that field exists.
        /// </summary>
        private void myFld_FieldLinkClicked(object sender, string name, string parms, int nparms, int ntype)
        {
            string retValue = "";
            string strName = "";
            strName = name;
            if (ntype == 0)
            {
                if (name == "ADDRESS")
                {
                    string zip = "";
                    string order_tel = "";
                    if (myFld.isExist("ZIP"))
                        zip = myFld.get_item_text("ZIP");
                    if (myFld.isExist("TEL"))
                        order_tel = myFld.get_item_text("TEL");
                    frmSearch_Address dlgView = new frmSearch_Address(order_tel, zip, parms);
                    dlgView.ShowDialog();
                    // The dialogs return their choice in Tag; a null Tag means nothing was chosen.
                    if (dlgView.Tag == null)
                        return;
                    string strValue = dlgView.Tag.ToString();
                    if (strValue != "")
                    {
                        myFld.set_item_text(name, ctsTools.Functions.Substring(strValue, name, 1));
                        if (myFld.isExist("ZIP"))
                            myFld.set_item_text("ZIP", ctsTools.Functions.Substring(strValue, "ZIP", 1));
                    }
                }
            }
            else if (ntype == 11 || ntype == 12)
            {
                if (parms == null)
                    return;
                frmDirect dlgView = new frmDirect(parms);
                dlgView.ShowDialog();
                if (dlgView.Tag == null)
                    return;
                string strValue = dlgView.Tag.ToString();
                if (strValue != "")
                {
                    strName = ctsTools.Functions.Substring(strValue, name, 1);
                    myFld.set_item_text(name, strName);
                    if (myFld.isExist("ADDRESS"))
                        myFld.set_item_text("ADDRESS", ctsTools.Functions.Substring(strValue, "ADDRESS", 1));
                    // Choosing a customer name also links the order's TEL to that user in
                    // CRM_CUSTOMER_TELNO. This happens only when the number is not linked yet; if
                    // it already points to another user, the agent may open that record instead.
                    if (name == "UNAME")        //新建用户存入到CRM_CUSTOMER_TELNO表
                    {
                        string strUserid = ctsTools.Functions.Substring(strValue, "USERID", 1);
                        ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
                        if (myOdbc.my_odbc_find("CRM_CUSTOMER_TELNO", "TEL='" + SqlStr(myFld.get_item_text("TEL")) + "'") > 0)
                        {
                            myOdbc.my_odbc_result("USERID", ref retValue);
                            myOdbc.my_odbc_disconnect();
                            // The phone number is already linked to this same user, so there is
                            // nothing to add.
                            if (retValue == strUserid)
                                return;        //电话已经存在， 直接退出
                            if (ctsTools.Functions.MsgBox_OK("该关联电话已经存在， 查看相关信息！"))
                            {
                                frmCustomer_telno dlg = new frmCustomer_telno("", myFld.get_item_text("TEL"), -1);
                                dlg.ShowDialog();
                            }
                            return;
                        }
                        myOdbc.my_odbc_set_new();
                        myOdbc.my_odbc_set("USERID", strUserid);
                        myOdbc.my_odbc_set("UNAME", strName);
                        myOdbc.my_odbc_set("UTYPE", pType);
                        myOdbc.my_odbc_set("TEL", myFld.get_item_text("TEL"));
                        myOdbc.my_odbc_addnew("CRM_CUSTOMER_TELNO", "");
                        myOdbc.my_odbc_disconnect();
                    }

                }
            }
        }
        /// <summary>
        /// Only the Enter key counts. A change to the extra fee or to the discount then recomputes
        /// the totals; the discount only affects lines added after it, because line totals are
        /// fixed when they are added.
        /// </summary>
        private void myFld_FieldKeyPressed(object sender, string name, string parms, char cKeyChar, int ntype)
        {
            if (cKeyChar != '\r')
                return;   //退出
            if (name == "FEE_EXTRA" || name == "DISCOUNT")
                Refresh_CaseRecord();
        }

        /// <summary>
        /// Closes out the callback task. It acts only in "callback" mode and after the agent
        /// confirms, incrementing CALLB_CNT and saving the status, a note, the agent and a
        /// timestamp. It then refreshes the task list form if that form is open.
        /// </summary>
        public void Finish_this_task(int nStatus, string Task_TableName, string Task_id)    //nStatus  是Task_List任务状态
        {
            if (Task_id == null) return;
            if (pOp != "callback") return;
            if (ctsTools.Functions.MsgBox_OK("确认该任务已完成吗？", pmSys.Warning_Title))
            {
                int var=-1;
                ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
                int iRtn = myOdbc.my_odbc_find(Task_TableName, "AUTOID = '" + SqlStr(Task_id) + "'");
                if (iRtn == 1)
                {
                    myOdbc.my_odbc_result("CALLB_CNT", ref var);
                    var++;
                    myOdbc.my_odbc_set_new();
                    // A Hold beyond the maximum number of callbacks becomes a failure. For
                    // example, with a maximum of 3 and a stored count of 3, the new count of 4
                    // makes the task nFail.
                    if (nStatus == e_Status_task.nCallBacking)
                    {
                        if (var > pmSys_callback.nMax_cnt)     //呼叫次数已满
                        {
                            nStatus = e_Status_task.nFail;
                            myOdbc.my_odbc_set("SOLUTION", "回访未完成，呼叫超次");
                        }
                    }
                    else if (nStatus == e_Status_task.nFail)
                        myOdbc.my_odbc_set("SOLUTION", "回访未完成，放弃");
                    else if (nStatus == e_Status_task.nSucces)
                        myOdbc.my_odbc_set("SOLUTION", "回访完成");

                    myOdbc.my_odbc_set("GHID", pmAgent.uid);
                    myOdbc.my_odbc_set("STATUS", nStatus);
                    myOdbc.my_odbc_set("CALLB_CNT", var);
                    myOdbc.my_odbc_set("SDATE", DateTime.Now.ToString());
                    myOdbc.my_odbc_update(Task_TableName, "AUTOID='" + SqlStr(Task_id) + "'");
                }
                myOdbc.my_odbc_disconnect();

            }
            //刷新父窗口
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name == "frmCallBack_Task_list")
                {
                    ((frmCallBack_Task_list)form).Refrsh_List(0);//refresh
                    break;
                }

            }

        }
        /// <summary>
        /// Rebuilds the cart from stored order lines. The cart text must follow the format that is
        /// parsed later, so it is built the same way here as in btnAdd_toCart_Click.
        /// </summary>
        private void Fill_Goods_inCart()
        {
            string strTableName_Detial = "CRM_CASE_ORDER_DETAIL";
            lstCart.Items.Clear();
            // CRM_CASE_ORDER_DETAIL is read only for statuses strictly between nSigned and
            // nSigned_fail; all other statuses read CRM_PRODUCT_STORAGE_OUTCOME.
            if (pStatus <= e_Status_case.nSigned || pStatus >= e_Status_case.nSigned_fail)
                strTableName_Detial = "CRM_PRODUCT_STORAGE_OUTCOME";
            string caseid = myFld.get_item_text("CASEID");
            // A case without an id has no stored lines, so the cart stays empty.
            if (caseid == "")
                return;
            // Each product becomes one cart line in the same id-name-count-price-total format that
            // Refresh_CaseRecord and the duplicate check parse; a large item (PROPERTY 1) has a row
            // per unit, so the counts and totals of a product's rows are added up.
            DataTable dt = fun_CRM.odbc_select(strTableName_Detial, "SELECT PRODUCT_ID, PRODUCT_NAME, SUM(COUNTS) AS COUNTS, PRICE_REAL, SUM(PRICE_TOTAL) AS PRICE_TOTAL FROM " + strTableName_Detial + " WHERE CASEID=? GROUP BY PRODUCT_ID, PRODUCT_NAME, PRICE_REAL", caseid);
            foreach (DataRow dr in dt.Rows)
                lstCart.Items.Add(dr["PRODUCT_ID"] + "-" + dr["PRODUCT_NAME"] + "-" + dr["COUNTS"] + "-" + dr["PRICE_REAL"] + "-" + dr["PRICE_TOTAL"]);
        }
        /// <summary>
        /// Sets up the two product grids. The main grid lists non-set products with codes no longer
        /// than nProduct_code_len, and the bundle grid lists products with longer codes. Picking a
        /// row in either grid fills the entry boxes.
        /// </summary>
        private void Init_dgvProduct()     //产品清单
        {
            int nCols = 0;
            mydg.SetTable = "CRM_PRODUCT_INFO";
            mydg.SetCaption = "产品清单";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.SetSelectStr = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE!=1 AND LEN(PRODUCT_CODE)<=" + pmSys_tvs.nProduct_code_len + " ORDER BY CDATE DESC"; ;
            mydg.AllowRowsNumVisibale = false;
            mydg.fill_fld(nCols++, "产品标识", "PRODUCT_ID", 8);
            mydg.fill_fld(nCols++, "产品编号", "PRODUCT_CODE", 0);
            mydg.fill_fld(nCols++, "产品名称", "PRODUCT_NAME", -1);
            mydg.fill_fld(nCols++, "市场价格", "PRICE", 10); //默认售价
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            int cnt = myOdbc.my_odbc_find("CRM_DIRECT_COMMON", "FLD_NAME='VIPTYPE' ORDER BY FLD_INDEX");
            string varValue = "";
            string varPrice_mem = "";
            int indexMem = 0;
            // Adds one member-price column per VIPTYPE entry, named PRICE_MEM plus its FLD_INDEX.
            // This is the column that mydg_CellLinkClicked looks up from the customer's VIPTYPE.
            while (cnt > 0)
            {
                myOdbc.my_odbc_result("FLD_VALUE", ref varValue);
                myOdbc.my_odbc_result("FLD_INDEX", ref indexMem);
                varValue += "价";
                varPrice_mem = "PRICE_MEM" + indexMem.ToString();
                mydg.fill_fld(nCols++, varValue, varPrice_mem, 10); //默认售价
                cnt = myOdbc.my_odbc_nextrows(1);
            }
            myOdbc.my_odbc_disconnect();
            mydg.fill_fld(nCols++, "更新日期", "SDATE", 0);
            mydg.fill_header(dgvProduct);
            mydg.CellLinkClicked += new ctsTools.CellLinkClickedEventHandler(mydg_CellLinkClicked);
            dgvProduct.RowEnter += new DataGridViewCellEventHandler(dgvProduct_RowEnter);

            nCols = 0;
            mydg_attach.SetTable = "CRM_PRODUCT_INFO";
            mydg_attach.SetCaption = "搭售产品清单";
            mydg_attach.SetConnStr = pmSys.conn_crm;
            mydg_attach.SetSelectStr = "SELECT * FROM CRM_PRODUCT_INFO WHERE LEN(PRODUCT_CODE)>" + pmSys_tvs.nProduct_code_len + " ORDER BY CDATE DESC"; ;
            mydg_attach.AllowRowsNumVisibale = false;
            mydg_attach.fill_fld(nCols++, "产品标识", "PRODUCT_ID", 8);
            mydg_attach.fill_fld(nCols++, "产品编号", "PRODUCT_CODE", 0);
            mydg_attach.fill_fld(nCols++, "搭售产品", "PRODUCT_NAME", -1);
            mydg_attach.fill_fld(nCols++, "市场价格", "PRICE", 10); //默认售价

            mydg_attach.fill_fld(nCols++, "更新日期", "SDATE", 0);
            mydg_attach.fill_header(dgvProduct_attach);
            mydg_attach.CellLinkClicked += new ctsTools.CellLinkClickedEventHandler(mydg_attach_CellLinkClicked);
            dgvProduct_attach.RowEnter += new DataGridViewCellEventHandler(dgvProduct_attach_RowEnter);

            txtProduct_name.ReadOnly = true;
        }

        /// <summary>
        /// Moving to a row acts like clicking it, so the arrow keys also pick products.
        /// </summary>
        private void dgvProduct_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvProduct.RowCount <= 0)
                return;
            mydg_CellLinkClicked(sender, "", e.RowIndex, e.ColumnIndex);
        }
        /// <summary>
        /// Loads the picked product into the entry boxes, refreshes the bundle grid, and shows the
        /// product's total stock from CRM_PRODUCT_STORAGE.
        /// </summary>
        private void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            if (dgvProduct.RowCount <= 0)
                return;
            string my_value = "0";
            string var_code = mydg.get_cell(rows, "PRODUCT_CODE");
            string my_value_str = my_value.PadLeft(Convert.ToInt32(pmSys_tvs.nProduct_code_len), '0');
            // Bundles are products whose longer code starts with the picked product's code or with
            // all zeros. For example, with a length of 4 and a code of 0012, codes longer than
            // four characters that begin 0000 or 0012 are listed.
            string strSQL = "SELECT * FROM CRM_PRODUCT_INFO WHERE (SUBSTRING(PRODUCT_CODE,1," + pmSys_tvs.nProduct_code_len + ")='" + my_value_str
                            + "' OR SUBSTRING(PRODUCT_CODE,1," + pmSys_tvs.nProduct_code_len + ")='" + SqlStr(var_code) + "') AND LEN(PRODUCT_CODE)>" + pmSys_tvs.nProduct_code_len;
            mydg_attach.refresh(strSQL);
            txtProduct_id.Text = mydg.get_cell(rows, "PRODUCT_ID");
            txtProduct_name.Text = mydg.get_cell(rows, "PRODUCT_NAME");
            txtProduct_RealPrice.Text = mydg.get_cell(rows, "PRICE");
            string strValue = myFld.get_item_value("VIPTYPE");
            strValue = "PRICE_MEM" + strValue;
            // The price starts as the market price. In set mode, PRICE_MEM2 is used whenever that
            // column exists. Otherwise the customer's member price is used when it is present and
            // not 0.00; for example, VIPTYPE 1 reads PRICE_MEM1.
            if (rdoProductGroup.Checked && mydg.isExist("PRICE_MEM2"))
            {
                txtProduct_RealPrice.Text = mydg.get_cell(rows, "PRICE_MEM2");
            }
            else if (mydg.isExist(strValue) && mydg.get_cell(rows, strValue) != "0.00" && mydg.get_cell(rows, strValue) != "")
                txtProduct_RealPrice.Text = mydg.get_cell(rows, strValue);
            // The count is reset to 1 and the total set to the unit price, overriding what the
            // TextChanged handlers computed from the old count.
            txtProduct_cnt.Text = "1";
            txtProduct_total.Text = txtProduct_RealPrice.Text;
            //取该货物的库存量
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            int iRtn = myOdbc.my_odbc_find("SELECT SUM(COUNTS) AS COUNT FROM CRM_PRODUCT_STORAGE WHERE PRODUCT_ID='" + SqlStr(txtProduct_id.Text) + "'");
            if (iRtn > 0)
            {
                myOdbc.my_odbc_result("COUNT", ref my_value);
                // SUM returns no value when there are no storage rows, which shows up as an empty
                // string, so it is shown as 0.
                if (my_value == "")
                    txtCounts.Text = "0";
                else
                    txtCounts.Text = my_value;
            }
            else
                txtCounts.Text = "0";
            myOdbc.my_odbc_disconnect();
        }

        private void dgvProduct_attach_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvProduct_attach.RowCount <= 0)
                return;
            mydg_attach_CellLinkClicked(sender, "", e.RowIndex, e.ColumnIndex);
        }
        /// <summary>
        /// Same as the main grid pick but always uses the market price, with no member or set
        /// price, and does not refresh any grid.
        /// </summary>
        private void mydg_attach_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            if (dgvProduct_attach.RowCount <= 0)
                return;
            txtProduct_id.Text = mydg_attach.get_cell(rows, "PRODUCT_ID");
            txtProduct_name.Text = mydg_attach.get_cell(rows, "PRODUCT_NAME");
            txtProduct_RealPrice.Text = mydg_attach.get_cell(rows, "PRICE");
            txtProduct_cnt.Text = "1";
            txtProduct_total.Text = txtProduct_RealPrice.Text;
            //取该货物的库存量
            ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
            int iRtn = myOdbc.my_odbc_find("SELECT SUM(COUNTS) AS COUNT FROM CRM_PRODUCT_STORAGE WHERE PRODUCT_ID='" + SqlStr(txtProduct_id.Text) + "'");
            if (iRtn > 0)
            {
                string my_value = "";
                myOdbc.my_odbc_result("COUNT", ref my_value);
                if (my_value == "")
                    txtCounts.Text = "0";
                else
                    txtCounts.Text = my_value;
            }
            else
                txtCounts.Text = "0";
            myOdbc.my_odbc_disconnect();
        }

        /// <summary>
        /// Keeps the line total equal to unit price times count, for example 3 × 12.50 = 37.50.
        /// This total is only for display, because adding to the cart recomputes it.
        /// </summary>
        private void txtProduct_cnt_TextChanged(object sender, EventArgs e)
        {
            //  当购买数量发生变化时，更新总价
            //  注释：不计算总价，直接用ctsCounts* 单价
            int ctsCounts = ctsTools.Functions.atoi(txtProduct_cnt.Text);
            decimal ctsProductRealPriceFee = ctsTools.Functions.atodec(txtProduct_RealPrice.Text);
            decimal ctsProductTotalPriceOrder = ctsProductRealPriceFee * ctsCounts;

            txtProduct_total.Text = ctsProductTotalPriceOrder.ToString();
        }
        private void txtProduct_RealPrice_TextChanged(object sender, EventArgs e)
        {
            //  注释：不计算总价，直接用ctsCounts* 单价
            int ctsCounts = ctsTools.Functions.atoi(txtProduct_cnt.Text);
            decimal ctsProductRealPriceFee = ctsTools.Functions.atodec(txtProduct_RealPrice.Text);
            decimal ctsProductTotalPriceOrder = ctsProductRealPriceFee * ctsCounts;

            txtProduct_total.Text = ctsProductTotalPriceOrder.ToString();
        }
        /// <summary>
        /// On Enter, the main grid is re-queried for products or sets, depending on the radio
        /// button, whose pinyin code or name contains the typed text. With an empty box the whole
        /// group is listed.
        /// </summary>
        private void txtProduct_name_KeyPress(object sender, KeyPressEventArgs e)
        {
            string strSQL = "";
            if (rdoProduct.Checked)
                strSQL = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE !=1 AND LEN(PRODUCT_CODE)<=" + pmSys_tvs.nProduct_code_len;
            else
                strSQL = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE =1 AND LEN(PRODUCT_CODE)<=" + pmSys_tvs.nProduct_code_len;
            string strWhere = txtProduct_name.Text;
            if ((e.KeyChar == '\r'))
            {
                if (strWhere.Length > 0)
                    strSQL += string.Format(" AND (PYM like '%{0}%' OR PRODUCT_NAME like '%{0}%')", SqlStr(strWhere));
                mydg.refresh(strSQL);
            }
        }

        private void txtProduct_cnt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the count box adds the line, so an item can be entered without using the
            // mouse.
            if (e.KeyChar == '\r')
            {
                btnAdd_toCart_Click(sender, null);  //执行产品保存到购物车
            }
        }

        /// <summary>
        /// Checks the line, asks before replacing a product that is already in the cart, applies
        /// the case discount and appends the line. Refresh_CaseRecord then updates the case totals.
        /// </summary>
        private void btnAdd_toCart_Click(object sender, EventArgs e)
        {
            //  将当前清单放入到购物车
            //单个订单产品控制
            if (lstCart.Items.Count == 5)
            {
                ctsTools.Functions.MsgBox("每个订单最多包含5种产品，您目前订单的产品数已经等于5种，请保存该订单后，再重新生成新的订单！");
                return;
            }
            //判断是否指定产品
            if (txtProduct_name.Text == "")
            {
                ctsTools.Functions.MsgBox("请选择需要购买的产品！");
                return;
            }
            if (txtProduct_cnt.Text == "")
            {
                ctsTools.Functions.MsgBox("请输入购买产品的数量！");
                return;
            }
            if (txtProduct_RealPrice.Text == "")
            {
                ctsTools.Functions.MsgBox("请输入产品的单价！");
                return;
            }
            //加入判断是否为单品，根据产品设置套餐组合数量不可低于设置套餐内的应有套包数量
            if (rdoProductGroup.Checked == true)     //套餐
            {
                // The minimum count check applies only to a set with exactly one detail row: the
                // count entered must be at least that row's COUNTS.
                ctsTools.my_odbc myOdbc = new ctsTools.my_odbc(pmSys.conn_crm);
                myOdbc.my_odbc_find("SELECT COUNT(*) AS NUM FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID=" + ctsTools.Functions.atoi(txtProduct_id.Text), "");
                int counts = 0;
                myOdbc.my_odbc_result("NUM", ref counts);
                if (counts == 1){
                    myOdbc.my_odbc_find("CRM_PRODUCT_SET_DETIAL", "PRODUCTSET_ID=" + ctsTools.Functions.atoi(txtProduct_id.Text));
                    myOdbc.my_odbc_result("COUNTS", ref counts);
                    if (ctsTools.Functions.atoi(txtProduct_cnt.Text) < counts)
                    {
                        ctsTools.Functions.MsgBox("购买该套餐时数量不得低于"+counts+"，请重新输入产品数量或重新选择产品！");
                        txtProduct_cnt.Focus();
                        txtProduct_cnt.SelectAll();
                        myOdbc.my_odbc_disconnect();
                        return;
                    }
                }
                myOdbc.my_odbc_disconnect();
            }
            //查找是否为同一份货物
            for (int i = 0; i < lstCart.Items.Count; i++)
            {
                // Lines are matched by the id before the first hyphen. Answering No leaves the
                // cart unchanged, and Yes removes the old line so that the new one takes its
                // place.
                if (txtProduct_id.Text == lstCart.Items[i].ToString().Split('-')[0])
                {
                    //添加后再确定是否要替换
                    if (ctsTools.Functions.MsgBox_OK("该产品已添加，确定要替换原来的记录吗？"))   //提示是否替换
                    {
                        lstCart.Items.RemoveAt(i);
                        break;
                    }
                    return;
                }
            }
            //判断折扣是售价否存在数据库中，其默认为1时可取消该判断
            decimal discount = 1;
            if (myFld.isExist("DISCOUNT"))
                discount = ctsTools.Functions.atodec(myFld.get_item_text("DISCOUNT"));
            decimal ctsProductOriginalPriceFee = ctsTools.Functions.atodec(txtProduct_RealPrice.Text);
            decimal ctsProductTotalPriceFee = ctsTools.Functions.atodec(txtProduct_total.Text);
            // The total box is not used. The discounted unit price is multiplied by the count; for
            // example, a price of 100 with a discount of 0.9 and a count of 2 stores 90 and 180.
            ctsProductOriginalPriceFee *= discount;
            ctsProductTotalPriceFee = ctsProductOriginalPriceFee * ctsTools.Functions.atoi(txtProduct_cnt.Text);

            //  产品ID-产品名称-购买数量-原售价-总价
            string strValue = txtProduct_id.Text + "-" + txtProduct_name.Text + "-" + txtProduct_cnt.Text + "-" + ctsProductOriginalPriceFee.ToString() + "-" + ctsProductTotalPriceFee.ToString();
            lstCart.Items.Add(strValue);
            Refresh_CaseRecord();
        }
        /// <summary>
        /// Removes the selected cart line and recomputes the case totals; with no selection it only
        /// shows a prompt.
        /// </summary>
        private void btnRemove_fromCart_Click(object sender, EventArgs e)
        {
            int selectIndex = 0;
            if ((selectIndex = lstCart.SelectedIndex) < 0)
            {
                ctsTools.Functions.MsgBox("请从右侧已购产品清单中，选择要删除的产品信息！");
                return;
            }

            lstCart.Items.RemoveAt(selectIndex);
            Refresh_CaseRecord();
        }
        /// <summary>
        /// Sums the count and total fields of all cart lines into COUNTS and PRICE_TOTAL, adds the
        /// extra fee when the total is not zero, and sets POINT_CASE from the point rate.
        /// </summary>
        private void Refresh_CaseRecord()
        {
            //  更新购买件数、总价、积分、运费等
            int ctsTotalCounts = 0;         //产品总数
            decimal ctsTotalPriceFee = 0;   //产品总价

            for (int i = 0; i < lstCart.Items.Count; i++)
            {
                string[] ctsCartDetail = lstCart.Items[i].ToString().Split('-');
                string[] ctsProductDetail = new string[5];
                // A line with fewer than five parts stops the whole recount, leaving the earlier
                // totals in place.
                if (ctsCartDetail.Length < 5)
                {
                    return;     //若货物信息不全，则直接退出
                }
                else if (ctsCartDetail.Length > 5)
                {
                    // A name containing hyphens splits into more than five parts. The last three
                    // parts fill count, price and total from the end, and the remaining middle
                    // parts are joined back into the name. For example, 12-A-B-2-90-180 gives name
                    // A-B, count 2 and total 180.
                    int j = 1;
                    for (int k = ctsCartDetail.Length - 1; k >= 0; k--)
                    {
                        if (5 - j > 1)
                        {
                            ctsProductDetail[5 - j] = ctsCartDetail[k];
                            j++;
                        }
                        else if (5 - j == 1 && k >= 1)
                        {
                            if (ctsProductDetail[1] == null)
                            {
                                ctsProductDetail[1] = ctsCartDetail[k];
                            }
                            else
                            { ctsProductDetail[1] = ctsCartDetail[k] + "-" + ctsProductDetail[1]; }
                        }
                        else if (i == 0)
                        {
                            ctsProductDetail[0] = ctsCartDetail[0];
                        }
                    }
                }
                else if (ctsCartDetail.Length == 5)
                {
                    ctsProductDetail = ctsCartDetail;
                }
                // Only the count and total fields are summed, so the id and name never affect the
                // result.
                ctsTotalCounts += ctsTools.Functions.atoi(ctsProductDetail[2]);
                ctsTotalPriceFee += ctsTools.Functions.atodec(ctsProductDetail[4]);
            }
            myFld.set_item_text("COUNTS", ctsTotalCounts.ToString());
            // An empty cart, or one whose totals sum to 0, shows a total of 0 with no extra fee
            // and 0 points.
            if (ctsTotalPriceFee == 0)
            {
                myFld.set_item_text("PRICE_TOTAL", ctsTotalPriceFee.ToString());
                myFld.set_item_text("POINT_CASE", "0");
                return;
            }
            // The extra fee comes from the form's FEE_EXTRA field when that field exists, and
            // otherwise from the shared setting.
            decimal ctsPostageFee = pmSys_tvs.nFee_extra;
            if (myFld.isExist("FEE_EXTRA"))
                ctsPostageFee = ctsTools.Functions.atodec(myFld.get_item_text("FEE_EXTRA"));
            decimal asPoint = 0;
            if (myFld.isExist("POINT_CASE"))   //计算消费积分
            {
                asPoint = ctsTotalPriceFee * pmSys_tvs.nPoint_rate;
                // Truncates the point total toward zero, e.g. 199.50 total at rate 1.00 shows 199.
                myFld.set_item_text("POINT_CASE", Convert.ToInt32(decimal.Truncate(asPoint)).ToString());
            }
            // The sum of the lines plus the extra fee; for example, lines of 180 and 20 with a fee
            // of 10 give 210.
            myFld.set_item_text("PRICE_TOTAL", (ctsTotalPriceFee + ctsPostageFee).ToString());
        }
        private void Fill_subForm()
        {
            splitContainer2.Panel2Collapsed = true;

        }

        /// <summary>
        /// Only the product radio button has this handler. Checking either button changes its
        /// state, so both choices re-query the main grid for products or sets.
        /// </summary>
        private void rdoProduct_CheckedChanged(object sender, EventArgs e)
        {
            string strSQL = "";
            if (rdoProduct.Checked)
            {
                strSQL = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE!=1 AND LEN(PRODUCT_CODE)<=" + pmSys_tvs.nProduct_code_len + " ORDER BY CDATE DESC";
                mydg.refresh(strSQL);
            }
            else
            {
                strSQL = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE=1 AND LEN(PRODUCT_CODE)<=" + pmSys_tvs.nProduct_code_len + " ORDER BY CDATE DESC";
                mydg.refresh(strSQL);
            }

        }
        /// <summary>
        /// Doubles single quotes so that a value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b; null is returned as is.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
