/*
 * Shows one order for review in a form with an editable field panel, a product list and a toolbar,
 * and sends each toolbar action to tvs_submit_check_order. On load the form builds the toolbar,
 * builds the field panel from field definitions, loads the order's values, then fills the product
 * grid for the same CASEID. Save, Past, Hold and Cancel each gather the edited values into a
 * hashtable and pass them to Submit. Submit checks the values, writes the case record and adds or
 * removes related outcome, payment and delivery rows. After a success the handler refreshes the
 * parent's list tab and closes the form. Previous and Next step through that list's rows and
 * reload this form in place.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
	public partial class frmDeliver_CheckOrder_edit : Form
	{
        /// <summary>
        /// Table that holds the order record; the field panel loads from it and every Submit call
        /// writes to it.
        /// </summary>
        private string pTableName = "CRM_CASE2";
        /// <summary>
        /// Type code used to look up the field group and passed on when the original order form is
        /// opened.
        /// </summary>
        private int pType = 1;
        /// <summary>
        /// CASEID currently shown; Previous and Next replace it, and Hold reads it to query the
        /// stored record.
        /// </summary>
        private string pCaseid;
        my_dataGrid mydg = new my_dataGrid(10);
        my_ToolStrip myToorBar = new my_ToolStrip();
        my_Field myFld = new my_Field(3);
        public frmDeliver_CheckOrder_edit()
        {
            InitializeComponent();
        }
        public frmDeliver_CheckOrder_edit(string strCaseid)
        {
            InitializeComponent();
            pCaseid = strCaseid;
        }

        /// <summary>
        /// The order of calls matters: Fill_frame builds the fields that Fill_Text fills, and
        /// Fill_Text writes the phone number into the toolbar's Tel item that InitToolbar creates.
        /// </summary>
        private void frmDeliver_CheckOrder_edit_Load(object sender, EventArgs e)
        {
            this.Text = "订单<" + pCaseid + ">资料管理";
            fun_CRM.fill_fit_form_size(this);

            InitToolbar();
            Fill_frame();
            Fill_Text(pCaseid);
            Fill_dgvList(pCaseid);
        }

        /// <summary>
        /// Builds the field panel from the CRM_CASE_DES rows whose FLD_VLEVELS has bit 1 set and
        /// whose FLD_GROUP shares a bit with the group for pType, sorted by FLD_GP_DISP_ORDER.
        /// </summary>
        private void Fill_frame()
        {
            int retval = 0;
            DataTable tbl = null;
            int group_id = fun_CRM.get_group_by_type(pType);
            // Bitwise match: with group_id 4, rows with FLD_GROUP 4, 5, 6 or 7 are chosen, and a
            // row with FLD_GROUP 2 is not.
            string wsql = string.Format("SELECT * FROM {0} WHERE ((FLD_VLEVELS&1)<>0) AND ((FLD_GROUP&{1})<>0) ORDER BY FLD_GP_DISP_ORDER", "CRM_CASE_DES", group_id );
            my_odbc pdb = new my_odbc(pmSys.conn_crm);
            retval = pdb.my_odbc_find(wsql, ref tbl);
            pdb.my_odbc_disconnect();

            myFld.SetCaption = "订单详细信息";
            myFld.SetConnStr = pmSys.conn_crm;
            myFld.SetTable = pTableName;
            // The link handler is attached and the group box filled only when Fill_Field returns a
            // positive count, so an empty definition set leaves gbEdit empty.
            retval = fun_CRM.Fill_Field(tbl, ref myFld, e_Source.nEdit, group_id);
            if (retval > 0)
            {
                myFld.FieldLinkClicked  += new FieldLinkClickedEventHandler(myFld_FieldLinkClicked);
                myFld.fill_gpBox(gbEdit);
            }
        }
        /// <summary>
        /// Loads the order into the field panel and picks a number for the toolbar's phone box. It
        /// is also called again by Previous and Next to show another order.
        /// </summary>
        private void Fill_Text(string strCaseid)
        {
            int retval;
            retval = myFld.Load(pTableName, "CASEID='" + tvs_submit_check_order.SqlText(strCaseid) + "'", pmSys.conn_crm);

            string strTel = "";
            if (myFld.isExist("SH_PERSON"))
            {
                // The current agent is recorded as the reviewer of each order shown.
                myFld.set_item_text("SH_PERSON", pmAgent.uid);
            }
            if (myFld.isExist("TEL"))
            {
                strTel = myFld.get_item_text("TEL");
            }
            // The number is taken from TEL first, then MOBILE, then CALLER; each fallback runs
            // only if the earlier value is empty and the field exists.
            if( strTel.Length < 1 && myFld.isExist("MOBILE") )
            {
                strTel = myFld.get_item_text("MOBILE");
            }
            if (strTel.Length < 1 && myFld.isExist("CALLER"))
            {
                strTel = myFld.get_item_text("CALLER");
            }
            // When every source is empty the Tel box keeps its current text, so after Previous or
            // Next it can still show the earlier order's number.
            if (strTel.Length > 0)
            {
                myToorBar.set_item_text("Tel", strTel);
            }
        }
        /// <summary>
        /// Sets the product grid's columns and fills it with this order's outcome rows; the grid's
        /// row count later decides whether Past may go on.
        /// </summary>
        private void Fill_dgvList(string strCaseid)
        {
            int nPos = 0;
            mydg.SetCaption = "购物清单";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.SetTable = "CRM_PRODUCT_STORAGE_OUTCOME";

            nPos = 0;
            // A width of -1 is passed only for the product name column; the others use fixed
            // widths.
            mydg.fill_fld(nPos++, "产品全称", "PRODUCT_NAME", -1);
            mydg.fill_fld(nPos++, "市场价", "PRICE", 20);
            mydg.fill_fld(nPos++, "会员价", "PRICE_MEM", 12);
            mydg.fill_fld(nPos++, "成交价格", "PRICE_REAL", 12);
            mydg.fill_fld(nPos++, "购买数量", "COUNTS", 12);
            mydg.fill_fld(nPos++, "购买总价", "PRICE_TOTAL", 12);
            mydg.fill_header(dgvList, "FLOW_ID", "CASEID='" + tvs_submit_check_order.SqlText(strCaseid) + "'");
        }
        /// <summary>
        /// Button names such as "Save" and "Past" are the name values that myToorBar_btnItemClick
        /// compares, and Submit uses the same names as its command strings.
        /// </summary>
        private void InitToolbar()
        {
            myToorBar.fill_fld("保存资料", "Save", Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("通过审核", "Past", Properties.Resources.myUpdateItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("呼叫电话", "PlaceCall", Properties.Resources.myPhoneItem_Image);
            // Text box for the phone number; PlaceCall reads it, so the user may edit the number
            // before dialing.
            myToorBar.fill_fld("", "Tel", 20, 1);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("挂起", "Hold", Properties.Resources.myUpItem_Image);
            myToorBar.fill_fld("放弃", "Cancel", Properties.Resources.myCancelItem_Image);
            myToorBar.fill_fld("Separator", "Separator4", 0, 3);
            myToorBar.fill_fld("上一条", "Previous", Properties.Resources.myMovePreviousItem_Image);
            myToorBar.fill_fld("下一条", "Next", Properties.Resources.myMoveNextItem_Image);
            myToorBar.fill_fld("Separator", "Separator5", 0, 3);
            myToorBar.fill_fld("返回", "Exit", Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(this.toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        /// <summary>
        /// Handles the ADDRESS link (type 0). It opens the address search with the current TEL, ZIP
        /// and link parameters, then writes the chosen ADDRESS, and ZIP when that field exists.
        /// </summary>
        private void myFld_FieldLinkClicked(object sender, string name, string parms, int nparms,int ntype)
        {
            if (ntype == 0 && name == "ADDRESS")
            {
                string strTel;

                string strZip = "";
                strTel = "";
                if (myFld.isExist("ZIP"))
                {
                    strZip = myFld.get_item_text("ZIP");
                }
                if (myFld.isExist("TEL"))
                {
                    strTel = myFld.get_item_text("TEL");
                }
                frmSearch_Address frm = new frmSearch_Address(strTel, strZip, parms);
                frm.ShowDialog();
                // A null Tag or an empty string means nothing was chosen, and the fields stay as
                // they are.
                if (frm.Tag == null) return;
                string strAdd = frm.Tag.ToString();
                if (strAdd != "")
                {
                    myFld.set_item_text(name, Functions.Substring(strAdd, name, e_Source.nEdit));
                    if (myFld.isExist("ZIP"))
                    {
                        myFld.set_item_text("ZIP", Functions.Substring(strAdd, "ZIP", e_Source.nEdit));
                    }
                }
            }
        }
        /// <summary>
        /// Runs each toolbar command. Save, Past and Cancel close the form only when Submit returns
        /// a positive value. Hold always refreshes the list and closes.
        /// </summary>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            int retval = -1;
            if (name == "Save")
            {
                //保存
                string strCaseid = myFld.get_item_text("CASEID");
                Hashtable htCase = myFld.Save();
                tvs_submit_check_order pdb = new tvs_submit_check_order(strCaseid, htCase, pTableName);
                retval = pdb.Submit(name);
                if (retval > 0)
                {
                    // Relies on ParentForm being a frmDeliver_CheckOrder; the list tab is
                    // refreshed only if it is open.
                    Form f = ((frmDeliver_CheckOrder)this.ParentForm).tabBody_subForm("frmDeliver_CheckOrder_list");
                    if (f != null) // 刷新列表
                    {
                        ((frmDeliver_CheckOrder_list)f).Reflash_dgv();
                    }
                    this.Close();
                }
            }
            else if (name == "Past")
            {
                //通过审核
                string strCaseid = myFld.get_item_text("CASEID");
                // With no product rows the order is not submitted. The user may open the original
                // order in a new tab, and the handler returns whether or not they do.
                if (dgvList.RowCount < 1)
                {
                    if (Functions.MsgBox_OK("注意：订单<" + strCaseid + ">没有产品出库清单，查看原始订单吗？"))
                    {
                        int n = 1;
                        if (myFld.isExist("STATUS"))
                        {
                            // STATUS is passed to the original order form and defaults to 1 when
                            // the field does not exist.
                            n = Functions.atoi(myFld.get_item_text("STATUS"));
                        }
                        fun_Main.tabBody_AddForm(this, "原始订单-" + strCaseid, Functions.newForm(e_DllName.TV_Shoping, "CalriRix.frmCase_edit_order", strCaseid, pType, n));
                    }
                    return;
                }
                Hashtable htCase = myFld.Save();
                tvs_submit_check_order pdb = new tvs_submit_check_order(strCaseid, htCase, pTableName);
                retval = pdb.Submit(name);
                if (retval > 0)
                {
                    Form f = ((frmDeliver_CheckOrder)this.ParentForm).tabBody_subForm("frmDeliver_CheckOrder_list");
                    if (f != null) // 刷新列表
                    {
                        ((frmDeliver_CheckOrder_list)f).Reflash_dgv();
                    }
                    this.Close();
                }
            }
            else if (name == "Hold")
            {
                // 挂起
                string strCaseid = myFld.get_item_text("CASEID");
                Hashtable htCase = myFld.Save();
                // Hold first marks the case nCheck_unPass; the date and count limits below can
                // overwrite this with nSigned_fail.
                Functions.ht_SaveEx("STATUS", e_Status_case.nCheck_unPass, ref htCase);
                int nCallb_cnt = 0;
                // Defaults to now, so a case with no stored record gives a span of 0 days and
                // cannot pass the date limit.
                string strSignDate = DateTime.Now.ToString();
                my_odbc pdb = new my_odbc(pmSys.conn_crm);
                retval = pdb.my_odbc_find("select * from " + pTableName + " where caseid ='" + tvs_submit_check_order.SqlText(pCaseid) + "'");
                if (retval > 0)
                {
                    pdb.my_odbc_result("FIRST_DATE", ref strSignDate);
                    pdb.my_odbc_result("CALLB_CNT", ref nCallb_cnt);
                }
                pdb.my_odbc_disconnect();
                // The callback count goes up by one on each Hold. FIRST_DATE is set only on the
                // first one, while LAST_DATE is set every time.
                nCallb_cnt++;
                if (nCallb_cnt == 1)
                {
                    Functions.ht_SaveEx("FIRST_DATE", DateTime.Now.ToString(), ref htCase);
                }
                Functions.ht_SaveEx("LAST_DATE", DateTime.Now.ToString(), ref htCase);
                Functions.ht_SaveEx("CALLB_CNT", nCallb_cnt, ref htCase);

                // 如果回访超过5天或回访次数超过3次，自动进入‘未成单’状态
                TimeSpan ts = DateTime.Now - Functions.ConvertStrToDateTime(strSignDate);
                // Example: FIRST_DATE six days ago gives ts.Days 6 > 5, so STATUS becomes
                // nSigned_fail. Likewise a stored CALLB_CNT of 3 becomes 4 > 3.
                if (ts.Days > 5)
                {
                    Functions.ht_SaveEx("STATUS", e_Status_case.nSigned_fail, ref htCase);
                    Functions.MsgBox("回访超过设定期限，自动进入‘未成单’状态");
                }
                if (nCallb_cnt > 3)
                {
                    Functions.ht_SaveEx("STATUS", e_Status_case.nSigned_fail, ref htCase);
                    Functions.MsgBox("回访次数超过设定值，自动进入‘未成单’状态");
                }

                tvs_submit_check_order pdbSubmit = new tvs_submit_check_order(strCaseid, htCase, pTableName);
                // The result is not checked, so the list refreshes and the form closes even if the
                // user declines the Hold confirmation inside Submit.
                retval = pdbSubmit.Submit("Hold");
                Form f = ((frmDeliver_CheckOrder)this.ParentForm).tabBody_subForm("frmDeliver_CheckOrder_list");
                if (f != null) // 刷新列表
                {
                    ((frmDeliver_CheckOrder_list)f).Reflash_dgv();
                }
                this.Close();
            }
            else if (name == "Cancel")
            {
                //放弃
                string strCaseid = myFld.get_item_text("CASEID");
                Hashtable htCase = myFld.Save();
                tvs_submit_check_order pdb = new tvs_submit_check_order(strCaseid, htCase, pTableName);
                retval = pdb.Submit(name);
                if (retval > 0)
                {
                    Form f = ((frmDeliver_CheckOrder)this.ParentForm).tabBody_subForm("frmDeliver_CheckOrder_list");
                    if (f != null) // 刷新列表
                    {
                        ((frmDeliver_CheckOrder_list)f).Reflash_dgv();
                    }
                    this.Close();
                }
            }
            else if (name == "PlaceCall")
            {
                // 呼叫电话
                string strTel = myToorBar.get_item_text("Tel");
                // An empty Tel box stops here, before the confirmation prompt.
                if (strTel.Length < 1)
                {
                    MessageBox.Show("电话号码不能为空！");
                    return;
                }
                if (Functions.MsgBox_OK("确实要拨打号码<" + strTel + ">吗?"))
                {
                    // Only numbers longer than five characters get a prefix: "02112345678" gets
                    // pre_DDD because it starts with '0', "87654321" gets pre_Local, and "12345"
                    // is dialed as it is.
                    if (strTel.Length > 5)
                    {
                        if (strTel[0] == '0') // 国内，长途号码
                        {
                            strTel = pmSys.pre_DDD + strTel;
                        }
                        else // 国内，本地号码
                        {
                            strTel = pmSys.pre_Local + strTel;
                        }
                    }
                    // Dials through the main form's ATOCX control using the agent's seat number.
                    pmSys.mainForm.ATOCX.ATPlaceCall(strTel, pmAgent.seatNum);
                }
            }
            else if (name == "Previous" || name == "Next")
            {
                string strCaseid = "";
                Form f = ((frmDeliver_CheckOrder)this.ParentForm).tabBody_subForm("frmDeliver_CheckOrder_list");
                // Navigation works only while the list tab is open; otherwise the click does
                // nothing.
                if (f != null)
                {
                    frmDeliver_CheckOrder_list frmList = (frmDeliver_CheckOrder_list)f;
                    strCaseid = myFld.get_item_text("CASEID");
                    // Finds the current CASEID in the list grid and moves one row up or down from
                    // that position.
                    int nPos = frmList.mydg.set_rows_pos("CASEID", strCaseid);
                    if (name == "Previous") nPos--;
                    if (name == "Next") nPos++;
                    // Example: on row 0, Previous gives -1, so the start-of-records message is
                    // shown and nothing is reloaded.
                    if (nPos >= 0 && nPos < frmList.mydg.myDataGridView.RowCount)
                    {
                        strCaseid = frmList.mydg.get_cell(nPos, "CASEID");
                        // pCaseid is updated before reloading, so a later Hold queries the newly
                        // shown order.
                        pCaseid = strCaseid;
                        Fill_Text(strCaseid);
                        Fill_dgvList(pCaseid);
                        ((frmDeliver_CheckOrder)this.ParentForm).tabBody_setTitle(this.Name, "工单-" + pCaseid);
                    }
                    else
                    {
                        if (nPos < 0)
                            Functions.MsgBox("已到记录首，请按<下一条>查看！");
                        else
                            Functions.MsgBox("已到记录尾，请按<上一条>查看！");
                    }
                }
            }
            else if (name == "Exit")
            {
                this.Close();
            }
        }
	}

    #region 助手 类
    /// <summary>
    /// Applies a toolbar command to one case. It keeps the CASEID, the edited field values and the
    /// target table passed in by the form.
    /// </summary>
    public class tvs_submit_check_order
    {
        private string m_Caseid;
        private Hashtable m_htCase;
        private string m_TableName;
        private string m_Userid;
        private string m_Uname;

        /// <summary>
        /// 对工单执行处置
        /// </summary>
        /// <param name="strCaseid">工单号</param>
        /// <param name="htCase">Hashtable(Caption,NewValue)，数据存储Field</param>
        public tvs_submit_check_order(string strCaseid, Hashtable htCase,string strTableName)
        {
            m_Caseid = strCaseid;
            m_htCase = htCase;
            m_TableName = strTableName;
            // USERID and UNAME are read from the edited values once, at construction time.
            m_Userid = Functions.ht_Get_strValue("USERID", m_htCase);
            m_Uname = Functions.ht_Get_strValue("UNAME", m_htCase);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil; null passes through as null.
        /// </summary>
        internal static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 提交核单，审核状态的修改
        /// </summary>
        /// <param name="strCmd"></param>
        /// <returns></returns>
        public int Submit(string strCmd)
        {
            int retval = 0;
            int nRetCode = -1;
            int cnt_outcome = 0;
            string strCaseid = m_Caseid;
            Hashtable htCase = m_htCase;
            string strTableName = m_TableName;
            Hashtable ht;
            my_odbc pdb;
            DataSet ds = null;
            // Quoted once and then used in every CASEID filter below.
            string strSqlCaseid = SqlText(strCaseid);

            if (strCmd == "Save" || strCmd == "Past" || strCmd == "Hold" || strCmd == "Cancel")
            {
                if (strCmd == "Save") // 保存资料
                {
                    // Save and Past both need judge_case_validity, which shows its own message on
                    // the first failed check.
                    if (!judge_case_validity())
                    {
                        return nRetCode;
                    }
                    retval = fun_CRM.UpdateCaseRecord(strCaseid, htCase, strTableName);
                    nRetCode = 1;
                }
                else if (strCmd == "Past") // 通过审核
                {
                    if (!judge_case_validity())
                    {
                        return nRetCode;
                    }
                    // Past marks the case nCheck_pass and then sets STATUS to 1 on this case's
                    // outcome rows, when any exist.
                    Functions.ht_SaveEx("STATUS", e_Status_case.nCheck_pass, ref htCase);
                    retval = fun_CRM.UpdateCaseRecord(strCaseid, htCase, strTableName);
                    
                    ht = new Hashtable();
                    pdb = new my_odbc(pmSys.conn_crm);
                    // 修改出库记录的状态
                    retval = pdb.my_odbc_find("CRM_PRODUCT_STORAGE_OUTCOME", "CASEID='" + strSqlCaseid + "'");
                    if (retval > 0)
                    {
                        ht.Add("STATUS", 1);
                        pdb.my_odbc_update("CRM_PRODUCT_STORAGE_OUTCOME", ht, "CASEID='" + strSqlCaseid + "'");
                    }
                    ht.Clear();
                    // 生成支付记录
                    pdb.my_odbc_delete("CRM_PRODUCT_PAYMENT", "CASEID='" + strSqlCaseid + "' AND TYPE=2");
                    pdb.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='" + strSqlCaseid + "'", ref ds);
                    for(int i=0;i<ds.Tables[0].Rows.Count;i++)
                    {
                        ht = Functions.dt_GetHashTable(ds.Tables[0], i);
                        // Each payment row copies every column of its outcome row and adds TYPE
                        // "2".
                        ht.Add("TYPE", "2");
                        pdb.my_odbc_addnew("CRM_PRODUCT_PAYMENT", ht);
                    }
                    pdb.my_odbc_disconnect();

                    nRetCode = 1;
                }
                else if (strCmd == "Hold") // 挂起
                {
                    if (cnt_outcome > 0)
                    {
                        Functions.ht_SaveEx("STATUS", e_Status_case.nCheck_unPass, ref htCase);
                        retval = fun_CRM.UpdateCaseRecord(strCaseid, htCase, strTableName);
                        my_odbc pdb2 = new my_odbc(pmSys.conn_crm);
                        pdb2.my_odbc_delete("CRM_PRODUCT_PAYMENT", "CASEID='" + strSqlCaseid + "' AND TYPE=2"); 
                        pdb2.my_odbc_delete("CRM_PRODUCT_DELIVER", "CASEID='" + strSqlCaseid + "'");
                        pdb2.my_odbc_delete("CRM_PRODUCT_STORAGE_OUTCOME", "CASEID='" + strSqlCaseid + "'");
                        pdb2.my_odbc_disconnect();
                        nRetCode = 1;
                    }
                    else if (cnt_outcome == 0)
                    {
                        if (Functions.MsgBox_OK("工单<" + strCaseid + ">暂时不能通过审核，下次再审，挂起吗？"))
                        {
                            retval = fun_CRM.UpdateCaseRecord(strCaseid, htCase, strTableName);
                            my_odbc pdb2 = new my_odbc(pmSys.conn_crm);
                            pdb2.my_odbc_delete("CRM_PRODUCT_PAYMENT", "CASEID='" + strSqlCaseid + "' AND TYPE=2");
                            pdb2.my_odbc_disconnect();
                            nRetCode = 1;
                        }
                    }
                    else if (Functions.MsgBox_OK("工单<" + strCaseid + ">暂时不能通过审核，下次再审，挂起吗？"))
                    {
                        retval = fun_CRM.UpdateCaseRecord(strCaseid, htCase, strTableName);
                        nRetCode = 1;
                    }
                }
                else if (strCmd == "Cancel")
                {
                    // Cancel asks first, then sets STATUS to nSigned_fail and removes this case's
                    // type 2 payments, delivery rows and outcome rows.
                    if (Functions.MsgBox_OK("确认要放弃该订单吗？"))
                    {
                        Functions.ht_SaveEx("STATUS", e_Status_case.nSigned_fail, ref htCase);
                        retval = fun_CRM.UpdateCaseRecord(strCaseid, htCase, strTableName);
                        my_odbc pdb2 = new my_odbc(pmSys.conn_crm);
                        pdb2.my_odbc_delete("CRM_PRODUCT_PAYMENT", "CASEID='" + strSqlCaseid + "' AND TYPE=2"); 
                        pdb2.my_odbc_delete("CRM_PRODUCT_DELIVER", "CASEID='" + strSqlCaseid + "'");
                        pdb2.my_odbc_delete("CRM_PRODUCT_STORAGE_OUTCOME", "CASEID='" + strSqlCaseid + "'");
                        pdb2.my_odbc_disconnect();
                        nRetCode = 1;
                    }
                }
            }
            return nRetCode;
        }
        /// <summary>
        /// 检验工单是否可以通过审核
        /// </summary>
        /// <returns></returns>
        public bool judge_case_validity()
        {
            bool bRetcode = false;
            string strTel;
            string uname;
            string strValue;
            Hashtable ht = m_htCase;
            if (ht == null) return bRetcode;

            strTel = Functions.ht_Get_strValue("TEL", ht);
            // Unlike Fill_Text, only CALLER is tried as a fallback; MOBILE is not checked here.
            if (strTel == "")
            {
                strTel = Functions.ht_Get_strValue("CALLER", ht);
            }
            if (strTel == "")
            {
                Functions.MsgBox("电话号码不能为空！"); 
                return bRetcode;
            }
            if (!Functions.IsTeleNum(strTel))
            {
                Functions.MsgBox("电话号码格式不正确，包含非法字符！");
                return bRetcode;
            }
            // Numbers starting with 13 or 15 must have exactly 11 characters, so "1381234567" (10)
            // fails; other numbers have no length rule here.
            if (strTel.StartsWith("13") || strTel.StartsWith("15"))
            {
                if (strTel.Length != 11)
                {
                    Functions.MsgBox("手机号码必须是11位！"); 
                    return bRetcode;
                }
            }
            strTel = Functions.ht_Get_strValue("ADDRESS", ht);
            if (strTel == "")
            {
                Functions.MsgBox("详细地址不能为空！"); 
                return bRetcode;
            }
            uname = Functions.ht_Get_strValue("UNAME", ht);
            if (uname == "")
            {
                Functions.MsgBox("客户名称不能为空！"); 
                return bRetcode;
            }
            strTel = Functions.ht_Get_strValue("PERSON", ht);
            // A blank contact person is filled with the customer name instead of failing.
            if (strTel == "")
            {
                Functions.ht_SaveEx("PERSON", uname, ref ht);
            }
            strValue = Functions.ht_Get_strValue("COUNTS", ht);
            // The exact text "0" is rejected here, while an empty value passes this check.
            if (strValue == "0")
            {
                Functions.MsgBox("购买数量不能为0！"); 
                return bRetcode;
            }
            strValue = Functions.ht_Get_strValue("PRICE_TOTAL", ht);
            if (strValue == "0")
            {
                Functions.MsgBox("购买总价不能为0！"); 
                return bRetcode;
            }
            bRetcode = true;
            return bRetcode;
        }
    }
    #endregion
}
