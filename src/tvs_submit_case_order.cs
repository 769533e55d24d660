/*
 * Turns an order case, held as a field table plus a cart ListBox, into database rows for one of
 * four commands: save, submit, hold or cancel. Submit first updates callback counters when the
 * case is waiting for a callback. It then validates the case, parses each cart line into an order
 * table and writes order-detail rows. A submit also rewrites stock-outcome and delivery rows and
 * adjusts the customer's point total. Hold and cancel remove payment rows, and in some cases
 * delivery and outcome rows. The helpers that touch the database open a my_odbc connection per
 * call and disconnect it before returning.
 */
using System;
using System.Collections;

using System.Windows.Forms;
using System.Data;

using ctsTools;

namespace CalriRix
{
	/// <summary>
	/// tvs_submit_case_order 提交订单
	/// </summary>
	public class tvs_submit_case_order
	{
        #region 定义变量
        private string m_Caseid;
		/// <summary>
		/// Case fields shared with the caller; Create_order and Create_Deliver read customer,
		/// address, ad and sender fields from it, and Submit writes status, dates and counters into
		/// it through a local alias.
		/// </summary>
		private Hashtable m_htCase;
		private string m_TableName;
		private string m_Userid;
		private string m_Uname;

		/// <summary>
		/// Status read once at construction; nCallBack, the default when the table has no STATUS
		/// key, makes Submit count callbacks and check their limits.
		/// </summary>
		private int m_Status;

        #endregion

        #region tvs_submit_case_order
        public tvs_submit_case_order(string strCaseid, Hashtable htCase, string strTableName)
        {
            m_Caseid = strCaseid;
            m_htCase = htCase;
            m_TableName = strTableName;

            // USERID keys the crm_customer row whose point total Submit adjusts; both values are
            // also copied into every order table Create_order builds.
            m_Userid = ctsTools.Functions.ht_Get_strValue("USERID", m_htCase);
            m_Uname = ctsTools.Functions.ht_Get_strValue("UNAME", m_htCase);
            m_Status = e_Status_case.nCallBack;
            if (htCase.ContainsKey("STATUS"))
                m_Status = ctsTools.Functions.atoi(htCase["STATUS"].ToString());

        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b; null is returned unchanged.
        /// </summary>
        private static string SqlStr(string strValue)
        {
            if (strValue == null)
                return strValue;
            return strValue.Replace("'", "''");
        }

        #region 订单提交：保存／放弃订单／保持挂起／订单提交
        /// <summary>
        /// Runs one command on the case and returns 1 on completion, or -1 for an unknown command,
        /// a failed validity check, a missing or rejected cart, or a declined confirmation; the
        /// database result codes kept in nRetCode are not returned.
        /// </summary>
        public int Submit(string strCmd,int pType)
        {
            int nRetCode = 0;
            int retstatus = -1;
            int nret;
            // Set by the callback limits: 1 when the first callback is over five days old, 2 when
            // the count passes three; the count check runs last, so 2 wins when both apply. Hold
            // reads it to skip its prompt.
            int cancel = 0;

            string strCaseid = m_Caseid;
            Hashtable htCase = m_htCase;
            string TableName = m_TableName;

            if (strCmd != "Save" && strCmd != "Submit" && strCmd != "Hold" && strCmd != "Cancel")
            {
                return retstatus;
            }

            #region 查看是否首次挂起

            // Only a case waiting for a callback gets its counters moved: the stored count is
            // read, incremented and written back with LAST_DATE, and FIRST_DATE is stamped on the
            // first callback.
            if (m_Status == e_Status_case.nCallBack)
            {
                ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nCallBack, ref htCase);

                ctsTools.Functions.ht_SaveEx("SDATE", System.DateTime.Now.ToString("yyyyMMdd"), ref htCase);

                int first_back_cnt=0;
                string first_back_date = System.DateTime.Now.ToString();

                // With no stored row, first_back_date stays at now and the count at 0, so the age
                // below is zero days and the count becomes 1.
                my_odbc mydb = new my_odbc(pmSys.conn_crm);
                nret = mydb.my_odbc_find("select * from " + TableName + " where caseid ='" + SqlStr(strCaseid) + "'");
                if(nret > 0)
                {
                    mydb.my_odbc_result("FIRST_DATE", ref first_back_date);
                    mydb.my_odbc_result("CALLB_CNT", ref first_back_cnt);
                }
                mydb.my_odbc_disconnect();

                first_back_cnt ++;
                if(first_back_cnt == 1)
                    ctsTools.Functions.ht_SaveEx("FIRST_DATE", System.DateTime.Now.ToString(),ref htCase);
                
                ctsTools.Functions.ht_SaveEx("LAST_DATE",  System.DateTime.Now.ToString(),ref htCase);
                ctsTools.Functions.ht_SaveEx("CALLB_CNT",  first_back_cnt,ref htCase);

                // Age counts whole days since the first callback; a first date seven days ago
                // gives 7, which passes the five-day limit and fails the case.
                System.TimeSpan ts = System.DateTime.Now - ctsTools.Functions.ConvertStrToDateTime(first_back_date);
                if(ts.Days > 5)
                {
                    ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nSigned_fail, ref htCase);
                    ctsTools.Functions.MsgBox("回访超过设定期限，自动进入‘未成单’状态");

                    cancel = 1;
                }

                // Example: a stored CALLB_CNT of 3 becomes 4 here, so the fourth callback turns
                // the case into a failed one.
                if(first_back_cnt > 3)
                {
                    ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nSigned_fail, ref htCase);
                    ctsTools.Functions.MsgBox("回访次数超过设定值，自动进入‘未成单’状态");

                    cancel = 2;
                }
            }
            else
            {
                // Outside the callback state the lookup only sets nret, which decides below
                // whether each command updates the existing case row or adds a new one.
                my_odbc mydb = new my_odbc(pmSys.conn_crm);
                nret = mydb.my_odbc_find("select * from " + TableName + " where caseid ='" + SqlStr(strCaseid) + "'");
                mydb.my_odbc_disconnect();
            }
            #endregion

            switch (strCmd)
            {
                case "Save":
                {								

                    if(judge_case_validity() == false)
                    {
                        return retstatus;
                    }

                    // The cart travels inside the case table as a ListBox under CART_LIST; without
                    // it the command stops before anything is written.
                    ListBox lstbox = ctsTools.Functions.ht_Get_Value("CART_LIST", htCase) as ListBox;

                    if(lstbox == null)
                    {
                        return retstatus;
                    }

                    Hashtable htList;
                    // Save stops on any negative result, so an empty cart is never saved here
                    // whatever pType is.
                    if(Get_goods_list(lstbox, out htList, pType, strCmd) < 0)
                    {
                        return retstatus;
                    }

                    Hashtable htOrder;
                    // Lines are processed in cart order and the loop stops at the first line
                    // Create_order rejects; detail rows already written for earlier lines stay,
                    // and the case record is still saved.
                    for(int i=0; i<htList.Count; i++)
                    {
                        if(Create_order(htList[i].ToString(), i, out htOrder) < 0)
                        {
                            break;
                        }

                        Update_case_detail(htOrder, pType);
                    }

                    // Save leaves STATUS as the callback step set it, so a case failed there by
                    // the day or count limit is stored as failed.
                    if(nret > 0)
                    {
                        nRetCode = fun_CRM.UpdateCaseRecord(strCaseid, htCase, TableName);
                    }
                    else
                    {
                        nRetCode = fun_CRM.AddCaseRecord(strCaseid, htCase, TableName);
                    }
                    
                    // 1 is returned whatever UpdateCaseRecord or AddCaseRecord reported.
                    retstatus = 1;
                    break;
                }

                case "Submit":
                {
                    if(judge_case_validity() == false)
                    {
                        return retstatus;
                    }

                    Hashtable Outcome_htList = new Hashtable();
                    ListBox lstbox = ctsTools.Functions.ht_Get_Value("CART_LIST", htCase) as ListBox;

                    if(lstbox == null)
                    {
                        return retstatus;
                    }

                    Hashtable htList;
                    // Unlike Save, a -2 result (empty cart with a pType above 1) continues with an
                    // empty list and ends with the case marked as failed.
                    int ret = Get_goods_list(lstbox, out htList, pType, strCmd);
                    if(ret == -1)
                    {
                        return retstatus;
                    }

                    // Only a submit writes outcome rows, so a case that has them was submitted
                    // before and its points were credited; a case only saved or held has none.
                    bool bCredited = fun_CRM.odbc_select("CRM_PRODUCT_STORAGE_OUTCOME", "SELECT FLOW_ID FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID=?", strCaseid).Rows.Count > 0;

                    // Must follow the bCredited check, because it deletes outcome rows of products
                    // no longer in the cart; with an empty list every outcome row of the case is
                    // reversed into a CTYPE 2 detail row.
                    Check_OutCome(htList);

                    // Update_case_detail runs before Update_product_outcome because it diffs the
                    // new quantity against the outcome rows that the second call then deletes and
                    // rewrites; in the other order every difference would be zero.
                    for(int j=0; j<htList.Count; j++)
                    {
                        Hashtable htOrder;
                        if(Create_order(htList[j].ToString(), j, out htOrder) < 0)
                        {
                            break;
                        }

                        Update_case_detail(htOrder, pType);
                        Update_product_outcome(htOrder,Outcome_htList);
                    }

                    // This replaces any failed status set by the callback limits: a non-empty cart
                    // always ends signed.
                    if(ret == -2)
                    {
                        ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nSigned_fail, ref htCase);
                    }
                    else
                    {
                        ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nSigned, ref htCase);
                    }

                    //update customer point
                    if(nret > 0)
                    {
                        decimal total_point=0;
                        decimal case_point=0;
                        decimal old_case_point=0;

                        // POINT_CASE must be in the case table; a missing key gives null and
                        // ToString throws.
                        case_point = ctsTools.Functions.atodec(htCase["POINT_CASE"].ToString());

                        my_odbc mydb = new my_odbc(pmSys.conn_crm);
                        // With no customer row TOTAL_POINT stays 0, so the calculation starts from
                        // zero.
                        nret = mydb.my_odbc_find("select * from crm_customer where userid ='"+SqlStr(m_Userid)+"'");
                        if ( nret > 0 )
                        {
                            mydb.my_odbc_result("TOTAL_POINT",ref total_point);
                        }
                        // The old points must be read before UpdateCaseRecord overwrites
                        // POINT_CASE, or the subtraction would cancel the new value. Example:
                        // total 100, old 20, new 30 gives 110. They are taken off only when they
                        // were credited; a held case's first submit gives 100 + 30.
                        nret = mydb.my_odbc_find("SELECT * FROM " + TableName +" WHERE CASEID ='" + SqlStr(strCaseid) + "'");
                        if ( nret > 0 )
                        {
                            mydb.my_odbc_result("POINT_CASE",ref old_case_point);
                        }
                        if (bCredited)
                            total_point -= old_case_point;
                        total_point += case_point;

                        // A case of type 2, 3 or 4 is saved as type 1 once submitted.
                        if(htCase["CASETYPE"].ToString() == "2"||htCase["CASETYPE"].ToString() == "3"||htCase["CASETYPE"].ToString() == "4")
                        {
                            ctsTools.Functions.ht_SaveEx("CASETYPE", "1",ref htCase);
                        }

                        nRetCode = fun_CRM.UpdateCaseRecord(strCaseid, htCase, TableName);

                        string set_cond="";
                        set_cond = "TOTAL_POINT=" + total_point;
                        // The customer total is written only after the case record, using the
                        // value computed from the old and new case points above.
                        nret = mydb.my_odbc_do("update crm_customer set " + set_cond + " where userid ='" + SqlStr(m_Userid) + "'");

                        mydb.my_odbc_disconnect();
                    }
                    else
                    {
                        // No case row exists yet, so no earlier points can have been credited and
                        // the case points are simply added to the customer total.
                        decimal total_point=0;
                        decimal case_point=0;
                        case_point = ctsTools.Functions.atodec(htCase["POINT_CASE"].ToString());

                        my_odbc mydb = new my_odbc(pmSys.conn_crm);
                        nret = mydb.my_odbc_find("select * from crm_customer where userid ='"+SqlStr(m_Userid)+"'");
                        if ( nret > 0 )
                        {
                            mydb.my_odbc_result("TOTAL_POINT",ref total_point);
                        }
                        mydb.my_odbc_disconnect();
                        total_point += case_point;

                        nRetCode = fun_CRM.AddCaseRecord(strCaseid, htCase, TableName);

                        string set_cond="";
                        set_cond = "TOTAL_POINT=" + total_point;
                        nret = mydb.my_odbc_do("update crm_customer set " + set_cond + " where userid ='" + SqlStr(m_Userid) + "'");
                        mydb.my_odbc_disconnect();
                    }

                    retstatus = 1;
                    break;
                }

                case "Hold":
                {
                    // When the callback limits failed the case, Hold saves it with that failed
                    // status without asking, then removes the case's type 2 payment, delivery and
                    // outcome rows.
                    if(cancel > 0)
                    {
                        if(nret > 0)
                        {
                            nRetCode = fun_CRM.UpdateCaseRecord(strCaseid, htCase, TableName);
                        }
                        else
                        {
                            nRetCode = fun_CRM.AddCaseRecord(strCaseid, htCase, TableName);
                        }

                        my_odbc mydb = new my_odbc(pmSys.conn_crm);
                        mydb.my_odbc_delete("CRM_PRODUCT_PAYMENT",  "CASEID='" + SqlStr(strCaseid) + "' AND TYPE=2");//回退付款
                        mydb.my_odbc_delete("CRM_PRODUCT_DELIVER",  "CASEID='" + SqlStr(strCaseid) + "'");//删除
                        mydb.my_odbc_delete("CRM_PRODUCT_STORAGE_OUTCOME",  "CASEID='" + SqlStr(strCaseid) + "'");//回退库存
                        mydb.my_odbc_disconnect();

                        retstatus = 1;
                    }
                    else
                    {
                        // Otherwise the user confirms; declining writes nothing and returns -1.
                        if(ctsTools.Functions.MsgBox_OK("工单<" + strCaseid + ">暂时不能成单，下次再回访，挂起吗？"))
                        {
                            ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nCallBack, ref htCase);
                            if(nret > 0)
                            {
                                nRetCode = fun_CRM.UpdateCaseRecord(strCaseid, htCase, TableName);
                            }
                            else
                            {
                                nRetCode = fun_CRM.AddCaseRecord(strCaseid, htCase, TableName);
                            }

                            my_odbc mydb = new my_odbc(pmSys.conn_crm);
                            mydb.my_odbc_delete("CRM_PRODUCT_PAYMENT",  "CASEID='" + SqlStr(strCaseid) + "' AND TYPE=2");//回退付款
                            // A held case keeps its delivery and outcome rows; only the type 2
                            // payment rows are removed.
                            mydb.my_odbc_disconnect();

                            retstatus = 1;
                        }
                    }

                    break;
                }

                case "Cancel":
                {
                    // Cancel asks first; on confirmation it saves the case as failed and removes
                    // the same three row sets as an over-limit Hold.
                    if(ctsTools.Functions.MsgBox_OK("确认要放弃该订单吗？"))
                    {
                        ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nSigned_fail, ref htCase);
                        if(nret > 0)
                        {
                            nRetCode = fun_CRM.UpdateCaseRecord(strCaseid, htCase, TableName);
                        }
                        else
                        {
                            nRetCode = fun_CRM.AddCaseRecord(strCaseid, htCase, TableName);
                        }

                        my_odbc mydb = new my_odbc(pmSys.conn_crm);
                        mydb.my_odbc_delete("CRM_PRODUCT_PAYMENT",  "CASEID='" + SqlStr(strCaseid) + "' AND TYPE=2");//回退付款
                        mydb.my_odbc_delete("CRM_PRODUCT_DELIVER",  "CASEID='" + SqlStr(strCaseid) + "'");//删除
                        mydb.my_odbc_delete("CRM_PRODUCT_STORAGE_OUTCOME",  "CASEID='" + SqlStr(strCaseid) + "'");//回退库存
                        mydb.my_odbc_disconnect();

                        retstatus = 1;
                    }
                    break;
                }
            }

            return retstatus;
        }

        /// <summary>
        /// Checks the fields an order needs, showing a message box and returning false at the first
        /// problem; a valid case gets a default recipient written back.
        /// </summary>
        public bool judge_case_validity()
        {
            bool retstatus = false;

            Hashtable htCase = m_htCase;

            if(htCase == null)
            {
                return retstatus;
            }

            #region 判断电话号码是否为国内的，判断合法性
            String Tel;
            Tel = ctsTools.Functions.ht_Get_strValue("TEL", htCase);
            // CALLER is the fallback when TEL is empty; either may supply the number.
            if(Tel == "")
            {
                Tel = ctsTools.Functions.ht_Get_strValue("CALLER", htCase);
            }
            if(Tel == "")
            {
                ctsTools.Functions.MsgBox("电话号码不能为空！");
                return retstatus;
            }

            //返回电话号码是否有为非法字符
            if(!(ctsTools.Functions.IsTeleNum(Tel)))
            {
                ctsTools.Functions.MsgBox("电话号码格式不正确，包含非法字符！");
                return retstatus;
            }

            // Only numbers starting 13 or 15 have their length checked: a ten-digit number
            // starting 13 is rejected, while other prefixes pass at any length IsTeleNum accepts.
            if(Tel.StartsWith("13")||Tel.StartsWith("15"))
            {
                if(Tel.Length != 11)
                {
                    ctsTools.Functions.MsgBox("手机号码必须是11位！");
                    return retstatus;
                }
            }
            #endregion

            #region 客户详细地址
            String strAddress;
            strAddress = ctsTools.Functions.ht_Get_strValue("ADDRESS", htCase);
            if(strAddress == "")
            {
                ctsTools.Functions.MsgBox("详细地址不能为空！");
                return retstatus;
            }
            #endregion

            #region 判断收货人是否填写正确或控件是否填写

            // 收货人获取	
            String strSongHuoRen = ctsTools.Functions.ht_Get_strValue("UNAME", htCase);

            if(strSongHuoRen == "")
            {
                ctsTools.Functions.MsgBox("客户名称不能为空！");
                return retstatus;
            }
            #endregion

            #region 收件人为空时，设置为客户姓名
            // PERSON defaults to the customer name when empty; strAddress is reused here only as a
            // holder.
            strAddress = ctsTools.Functions.ht_Get_strValue("PERSON", htCase);
            if(strAddress == "")
            {
                ctsTools.Functions.ht_SaveEx("PERSON",strSongHuoRen,ref htCase);
            }

            #endregion

            retstatus = true;

            return retstatus;
        }

        /// <summary>
        /// Copies the cart items into htList under keys 0 to n-1 and returns the last key, so a
        /// one-line cart returns 0; an empty cart gives -1 with a message for pType 1 or less, -2
        /// for a larger pType on Submit, and -1 silently otherwise.
        /// </summary>
        public int Get_goods_list(ListBox lstCart, out Hashtable htList, int ptype, string strCmd)//* ptype 1:购买；2：赠送；3：备货                                   
        {
            int retstatus = -1;
            htList = new Hashtable();

            if ( lstCart==null || lstCart.Items.Count<1)
            {
                if (ptype<=1)
                {
                    ctsTools.Functions.MsgBox("请选择商品！");
                    return retstatus;
                }
            }

            if ( lstCart==null || lstCart.Items.Count<1)
            {
                if (ptype>1 && strCmd == "Submit")   // 赠送单改为未成单
                {
                    return -2;
                }
            }

            // Integer keys let callers read the lines back with htList[i] in cart order.
            for(int i=0; i<lstCart.Items.Count; i++)
            {
                htList.Add(i, lstCart.Items[i].ToString());
                retstatus = i;
            }
            
            return retstatus;
        }

        /// <summary>
        /// Parses one cart line, split on '-', into an order table built from the product's
        /// CRM_PRODUCT_INFO row plus case, ad, agent and price fields; returns 1, or -1 for a null
        /// line, fewer than five parts or an unknown product.
        /// </summary>
        public int Create_order(string strList, int number, out Hashtable htOrder)
        {
            int retstatus = -1;
            htOrder = new Hashtable();

            if (strList == null)
            {
                return retstatus;
            }

            string[] strCartDetail;  // 产品ID--OE产品编码--数量--单价-小结
            strCartDetail=  strList.Split('-'); 

            string[] str = new string[5];

            if (strCartDetail.Length < 5)
            {
                return retstatus;
            }
            else if(strCartDetail.Length > 5)
            {
                // More than five parts means hyphens inside the second field: the last three parts
                // fill slots 4, 3 and 2, the first is the product id, and the rest are rejoined
                // with '-'. Example: P01-AB-12-3-9.5-28.5 gives P01, AB-12, 3, 9.5, 28.5, so only
                // the second field may contain hyphens.
                int j = 1;   //记念当前赋值位置
                for (int i = strCartDetail.Length-1; i >= 0; i--)
                {
                    if ((5 - j) > 1)
                    {
                        str[5-j] = strCartDetail[i];
                        j++;
                    }
                    else if (((5 - j) == 1) && (i >= 1))
                    {
                        if(str[1] == null)
                        {
                            str[1] = strCartDetail[i];
                        }
                        else
                        {
                            str[1] = strCartDetail[i] + "-" + str[1];
                        }
                    }
                    else if (i == 0)
                    {
                        str[0] = strCartDetail[0];
                    }
                }
            }
            else if(strCartDetail.Length == 5)
            {
                str = strCartDetail;
            }

            string strAd = ctsTools.Functions.ht_Get_strValue("HOWKNOW", m_htCase);
            string strAd_name = "";
            string ghid_send = ctsTools.Functions.ht_Get_strValue("GHID_SEND", m_htCase);

            my_odbc mydb = new my_odbc(pmSys.conn_crm);

            DataTable dtProduct = null;
            // A product id not found in CRM_PRODUCT_INFO fails the line and leaves htOrder empty.
            int nret = mydb.my_odbc_find("SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID = '" + SqlStr(str[0]) + "'", ref dtProduct);
            if (nret < 1)
            {
                mydb.my_odbc_disconnect();
                return retstatus;
            }
            // The product row seeds the order, so all its columns, including PROPERTY used later
            // by Update_product_outcome, travel with it.
            htOrder = Functions.dt_GetHashTable(dtProduct, 0);

            // An unknown ad id leaves AD_NAME empty rather than failing the line.
            nret = mydb.my_odbc_find("select * from CRM_TV_AD_INFO where ad_id ='" + SqlStr(strAd) + "'");
            if(nret > 0)
            {
                mydb.my_odbc_result("AD_NAME", ref strAd_name);
            }

            mydb.my_odbc_disconnect();

            ctsTools.Functions.ht_SaveEx("AD_ID",strAd,ref htOrder);
            ctsTools.Functions.ht_SaveEx("AD_NAME",strAd_name,ref htOrder);

            ctsTools.Functions.ht_SaveEx("CASEID", m_Caseid, ref htOrder);
            ctsTools.Functions.ht_SaveEx("USERID", m_Userid, ref htOrder);
            ctsTools.Functions.ht_SaveEx("UNAME", m_Uname, ref htOrder);
            ctsTools.Functions.ht_SaveEx("COUNTS", str[2], ref htOrder);
            ctsTools.Functions.ht_SaveEx("PRICE_REAL", str[3], ref htOrder);
            ctsTools.Functions.ht_SaveEx("PRICE_TOTAL", str[4], ref htOrder);
            ctsTools.Functions.ht_SaveEx("CTYPE", "0", ref htOrder);

            ctsTools.Functions.ht_SaveEx("SDATE", System.DateTime.Now.ToString(),ref htOrder);

            ctsTools.Functions.ht_SaveEx("GHID_SALES", pmAgent.uid, ref htOrder);

            ctsTools.Functions.ht_SaveEx("GHID", pmAgent.uid, ref htOrder);
            // DELIVERTYPE, PROV and CITY must be in the case table; a missing key throws on
            // ToString.
            ctsTools.Functions.ht_SaveEx("DELIVERTYPE", m_htCase["DELIVERTYPE"].ToString(), ref htOrder);

            ctsTools.Functions.ht_SaveEx("PROV", m_htCase["PROV"].ToString(), ref htOrder);
            ctsTools.Functions.ht_SaveEx("CITY", m_htCase["CITY"].ToString(), ref htOrder);

            ctsTools.Functions.ht_SaveEx("OUTTYPE", "销售出库", ref htOrder);

            Random rd = new Random();
            int nRoot = rd.Next(10,99) + number;
            string strNumber = nRoot.ToString() + rd.Next(10,99).ToString();
            string strFlow = System.DateTime.Now.ToString("yyyyMMddHHmmss") + strNumber;
            ctsTools.Functions.ht_SaveEx("FLOW_ID", strFlow, ref htOrder);

            ctsTools.Functions.ht_SaveEx("GHID_SEND", ghid_send, ref htOrder);

            retstatus = 1;
            return retstatus;
        }

        /// <summary>
        /// Builds a CRM_PRODUCT_DELIVER record for one outcome row, found by flow id and case: a
        /// copy of the case table is passed with the 19-entry field table to convert_ht_to_dt and
        /// row 0 of the result is returned; returns -1 when no outcome row matches.
        /// </summary>
        public int Create_Deliver(string strFlowid, out Hashtable htDeliver)
        {
            int retstatus = -1;
            htDeliver = new Hashtable();

            string TableName = "CRM_PRODUCT_DELIVER";
            Hashtable htOrder = new Hashtable();
            htDeliver = m_htCase.Clone() as Hashtable;

            my_odbc mydb = new my_odbc(pmSys.conn_crm);
            int nret = mydb.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID = '" + SqlStr(strFlowid) + "'" + " AND CASEID='" + SqlStr(m_Caseid) + "'", ref htOrder);
            if (nret < 1)
            {
                mydb.my_odbc_disconnect();
                return retstatus;
            }

            // Product, price, count and flow fields come from the outcome row; STATUS is fixed at
            // 1, both agent fields take the current agent and SDATE is today as yyyyMMdd.
            string[,] strDeliver_fld = new string[19,3]
            {	
                {"","PRODUCT_ID", htOrder["PRODUCT_ID"].ToString()},
                {"","STATUS", "1"},
                {"","PRODUCT_CODE", htOrder["PRODUCT_CODE"].ToString()},
                {"","SERIAL_NO", htOrder["SERIAL_NO"].ToString()},
                {"","PRODUCT_NAME", htOrder["PRODUCT_NAME"].ToString()},
                {"","PRODUCT_SNAME",htOrder["PRODUCT_SNAME"].ToString()},
                {"","PYM", htOrder["PYM"].ToString()},
                {"","PROVIDER_ID",htOrder["PROVIDER_ID"].ToString()},
                {"","DESP", htOrder["DESP"].ToString()},				
                {"","PRICE",htOrder["PRICE"].ToString()},
                {"","PRICE_MEM",htOrder["PRICE_MEM"].ToString()},
                {"","PRICE_REAL",htOrder["PRICE_REAL"].ToString()},
                {"","UNITS",htOrder["UNITS"].ToString()},
                {"","COUNTS",htOrder["COUNTS"].ToString()},
                {"","PRICE_TOTAL",htOrder["PRICE_TOTAL"].ToString()},
                {"","GHID_SALES",pmAgent.uid},
                {"","GHID_DELIVER",pmAgent.uid},
                {"","SDATE",System.DateTime.Now.ToString("yyyyMMdd")},
                {"","FLOW_ID",htOrder["FLOW_ID"].ToString()}
            };

            DataTable dtOrder_get = Functions.convert_ht_to_dt(htDeliver, TableName, pmSys.conn_crm, strDeliver_fld);

            htDeliver = Functions.dt_GetHashTable(dtOrder_get, 0);

            mydb.my_odbc_disconnect();

            retstatus = 1;

            return retstatus;
        }

        /// <summary>
        /// Writes a CRM_CASE_ORDER_DETAIL row describing how this order changes what the case
        /// already has in stock outcome: an increase is CTYPE 1, a decrease CTYPE 2, and an
        /// unchanged quantity writes nothing. Always returns 1.
        /// </summary>
        public int Update_case_detail(Hashtable htOrder, int pType)
        {
            // Works on a copy, so the caller's order keeps its full COUNTS and PRICE_TOTAL for
            // Update_product_outcome.
            Hashtable htTemp = htOrder.Clone() as Hashtable ;

            int retstatus = -1;
            decimal pro_counts = 0;
            decimal pro_prices = 0;

            string io_table = "CRM_CASE_ORDER_DETAIL";

            my_odbc mydb = new my_odbc(pmSys.conn_crm);

            string pid = ctsTools.Functions.ht_Get_strValue("PRODUCT_ID", htTemp);

            int ret = mydb.my_odbc_find("CRM_PRODUCT_STORAGE_OUTCOME", "PRODUCT_ID = '" + SqlStr(pid) + "'" + " AND CASEID='" + SqlStr(m_Caseid) + "'");
            if(ret > 0)
            {
                mydb.my_odbc_result("COUNTS",ref pro_counts);
                mydb.my_odbc_result("PRICE_TOTAL",ref pro_prices);
                // A large item (PROPERTY 1) has a row per unit: the counts and totals of its rows are added up.
                decimal nCounts = 0, nPrices = 0;
                while(mydb.my_odbc_nextrows(1) > 0)
                {
                    mydb.my_odbc_result("COUNTS",ref nCounts);
                    mydb.my_odbc_result("PRICE_TOTAL",ref nPrices);
                    pro_counts += nCounts;
                    pro_prices += nPrices;
                }
                // Example: outcome rows total 2 units for 60 and the order asks 5 for 150, giving
                // a CTYPE 1 row of 3 units for 90.
                if(ctsTools.Functions.atodec(htTemp["COUNTS"].ToString()) > pro_counts)
                {
                    pro_prices = ctsTools.Functions.atodec(htTemp["PRICE_TOTAL"].ToString()) - pro_prices;
                    pro_counts = ctsTools.Functions.atodec(htTemp["COUNTS"].ToString()) - pro_counts;
                    
                    ctsTools.Functions.ht_SaveEx("PRICE_TOTAL", pro_prices, ref htTemp);
                    ctsTools.Functions.ht_SaveEx("COUNTS", pro_counts, ref htTemp);
                    ctsTools.Functions.ht_SaveEx("CTYPE", "1", ref htTemp);

                    mydb.my_odbc_addnew(io_table, htTemp);
                }

                // Example: 5 units for 150 stored and 3 for 90 ordered gives a CTYPE 2 row of 2
                // units for 60. After an increase above, COUNTS already equals pro_counts, so this
                // branch cannot also run.
                if(ctsTools.Functions.atodec(htTemp["COUNTS"].ToString()) < pro_counts)
                {
                    pro_prices = pro_prices - ctsTools.Functions.atodec(htTemp["PRICE_TOTAL"].ToString());
                    pro_counts = pro_counts - ctsTools.Functions.atodec(htTemp["COUNTS"].ToString());

                    ctsTools.Functions.ht_SaveEx("PRICE_TOTAL", pro_prices, ref htTemp);
                    ctsTools.Functions.ht_SaveEx("COUNTS", pro_counts, ref htTemp);
                    ctsTools.Functions.ht_SaveEx("CTYPE", "2", ref htTemp);

                    mydb.my_odbc_addnew(io_table, htTemp);
                }
            }
            else
            {
                // With no outcome rows the whole order is written; a pType above 1 marks it CTYPE
                // 1, otherwise it keeps the 0 set by Create_order.
                if(pType>1)
                {
                    ctsTools.Functions.ht_SaveEx("CTYPE", "1", ref htTemp);
                }

                mydb.my_odbc_addnew(io_table, htTemp);
            }

            mydb.my_odbc_disconnect();
            retstatus = 1;
            return retstatus;
        }

        /// <summary>
        /// Reverses outcome rows for products no longer in the cart: each such product's rows are
        /// copied into CRM_CASE_ORDER_DETAIL with CTYPE 2 and then deleted. Always returns 1.
        /// </summary>
        public int Check_OutCome(Hashtable htList)
        {
            my_odbc myodbc = new my_odbc(pmSys.conn_crm);

            DataSet outcome_table = null;
            DataSet order_table = null;
            int nret = myodbc.my_odbc_find("select * from CRM_PRODUCT_STORAGE_OUTCOME where caseid ='" + SqlStr(m_Caseid) + "'", ref outcome_table);
            // The DataSet is loaded once, so the loop walks this snapshot even while rows are
            // deleted from the table.
            for(int i=0; i < outcome_table.Tables[0].Rows.Count; i++)
            {
                int NoDelete = 0;

                for(int j=0; j<htList.Count; j++)
                {
                    Hashtable htOrder;
                    // Each cart line is parsed again only to get its PRODUCT_ID, repeating the
                    // product and ad lookups; comparison stops at the first line Create_order
                    // rejects, so later lines are not matched.
                    if(Create_order(htList[j].ToString(), j, out htOrder) < 0)
                    {
                        break;
                    }

                    if(outcome_table.Tables[0].Rows[i]["PRODUCT_ID"].ToString() == htOrder["PRODUCT_ID"].ToString())
                    {
                        NoDelete = 1;
                    }
                }

                if(NoDelete == 0)
                {
                    string strWhere = "CASEID='" + SqlStr(m_Caseid) + "'"+ " AND PRODUCT_ID='" + SqlStr(outcome_table.Tables[0].Rows[i]["PRODUCT_ID"].ToString()) +"'";

                    myodbc.my_odbc_find("select * from CRM_PRODUCT_STORAGE_OUTCOME where " + strWhere, ref order_table);

                    string[,] strDetail_fld = new string[1,3]
                                          {	
                                              {"","CTYPE", "2"}
                                          };

                    // The matching rows are converted for CRM_CASE_ORDER_DETAIL together with the
                    // CTYPE 2 field entry before being added.
                    DataTable dtDetail = Functions.convert_dt_to_dt(order_table.Tables[0], "CRM_CASE_ORDER_DETAIL", pmSys.conn_crm, strDetail_fld);

                    myodbc.my_odbc_addnew("CRM_CASE_ORDER_DETAIL", dtDetail);
                    myodbc.my_odbc_delete("CRM_PRODUCT_STORAGE_OUTCOME", strWhere);
                }
            }

            myodbc.my_odbc_disconnect();
            return 1;
        }

        /// <summary>
        /// Replaces the case's outcome and delivery rows for one product with rows built from
        /// htOrder, then adds a delivery row per outcome row when a sender is set. Always returns
        /// 1.
        /// </summary>
        public int Update_product_outcome(Hashtable htOrder, Hashtable htDeliver)
        {
            int retstatus = -1;

            int type = -1;

            string IO_table = "CRM_PRODUCT_STORAGE_OUTCOME";
            string pid = ctsTools.Functions.ht_Get_strValue("PRODUCT_ID", htOrder);

            // GHID is removed from the caller's table itself, so it is gone from htOrder after
            // this call.
            htOrder.Remove("GHID");

            my_odbc myodbc = new my_odbc(pmSys.conn_crm);

            //del outcome and deliver
            type = ctsTools.Functions.atoi(ctsTools.Functions.ht_Get_strValue("PROPERTY", htOrder));

            // Old rows are deleted first, so a resubmit replaces the stored quantities rather than
            // adding to them.
            myodbc.my_odbc_delete(IO_table, "PRODUCT_ID = '" + SqlStr(pid) + "'" + " AND CASEID='" + SqlStr(m_Caseid) + "'");
            myodbc.my_odbc_delete("CRM_PRODUCT_DELIVER", "PRODUCT_ID = '" + SqlStr(pid) + "'" + " AND CASEID='" + SqlStr(m_Caseid) + "'");

            // PROPERTY 1 splits the order into one row per unit, each with COUNTS 1, PRICE_TOTAL
            // equal to PRICE_REAL and its own FLOW_ID; COUNTS 3 gives three rows. htOrder is
            // changed in place, so the caller sees COUNTS 1 afterwards.
            if(type == 1)
            {
                int counts = ctsTools.Functions.atoi(htOrder["COUNTS"].ToString());
                for(int x=0; x<counts; x++)
                {
                    ctsTools.Functions.ht_SaveEx("COUNTS", "1", ref htOrder);
                    ctsTools.Functions.ht_SaveEx("PRICE_TOTAL", htOrder["PRICE_REAL"].ToString(), ref htOrder);

                    Random rd = new Random();
                    int nRoot = rd.Next(10,99) + x;
                    string strNumber = nRoot.ToString() + rd.Next(10,99).ToString();
                    string strFlow = System.DateTime.Now.ToString("yyyyMMddHHmmss") + strNumber;
                    ctsTools.Functions.ht_SaveEx("FLOW_ID", strFlow, ref htOrder);
                    myodbc.my_odbc_addnew(IO_table, htOrder);
                }
            }
            else
            {
                myodbc.my_odbc_addnew(IO_table, htOrder);
            }

            // When GHID_SEND is set and not 0, every outcome row just written for the product gets
            // a delivery row, built by Create_Deliver from its FLOW_ID.
            if(htOrder["GHID_SEND"] != "" && htOrder["GHID_SEND"].ToString() !="0")
            {
                int count = myodbc.my_odbc_find(IO_table, "PRODUCT_ID = '" + SqlStr(pid) + "'" + " AND CASEID='" + SqlStr(m_Caseid) + "'");

                while(count > 0)
                {
                    string temp_flow = "";
                    myodbc.my_odbc_result("FLOW_ID",ref temp_flow);

                    if(Create_Deliver(temp_flow, out htDeliver) == 1)
                    {
                        myodbc.my_odbc_addnew("CRM_PRODUCT_DELIVER", htDeliver);
                    }

                    count = myodbc.my_odbc_nextrows(1);
                }
            }

            myodbc.my_odbc_disconnect();

            retstatus = 1;
            return retstatus;
        }

        #endregion
    }
}
