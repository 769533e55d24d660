/*
 * Edits one product stock-in record, keyed by BATCH_NUM, in a form of fields built by myFld and a
 * toolbar built by myToorBar. On load it builds both, then either fills new-record defaults (an
 * operation containing "AddNew") or loads the stored row and locks its quantity, price and product
 * fields (an operation containing "Modify"). Save validates the fields, then updates or inserts
 * the CRM_PRODUCT_STORAGE_INCOME row depending on whether the batch already exists. When ISINCOME
 * is set, Save also writes CRM_PRODUCT_STORAGE_INCOME_DETAIL and CRM_PRODUCT_STORAGE rows: one per
 * unit, with serial numbers, for PROPERTY 1, otherwise one for the batch. All writes reuse the
 * Hashtable returned by myFld.Save(), which is changed as it goes, and the form finally refreshes
 * the income list grid when it is hosted in frmStorage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ctsTools;
using System.Collections;
namespace CalriRix
{
    public partial class frmStorage_income_edit : Form
    {
        /// <summary>
        /// Batch number from the caller; in Modify mode it selects the CRM_PRODUCT_STORAGE_INCOME
        /// row that Fill_Storage_Detail loads.
        /// </summary>
        private string pBatch_num = "";
        /// <summary>
        /// Tested with IndexOf in the Load handler, so any text containing "AddNew" or "Modify"
        /// selects that mode; the parameterless constructor leaves it empty, so neither branch
        /// runs.
        /// </summary>
        private string pOp = "";
        /// <summary>
        /// Header table used for loading, for the history entry and as the key of the existence
        /// test in Save.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_STORAGE_INCOME";
        public my_ToolStrip myToorBar = new my_ToolStrip();
        public my_Field myFld = new my_Field(2);
        public frmStorage_income_edit()
        {
            InitializeComponent();
        }
        public frmStorage_income_edit(string strBatch_num, string op)
        {
            InitializeComponent();
            pBatch_num = strBatch_num;
            pOp = op;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil, and null becomes an empty string.
        /// </summary>
        private static string Sql_Quote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// InitGroupBox must run before either Fill method, because those set values on fields it
        /// creates; the ISINCOME and PROPERTY checks come after the load so they see the stored or
        /// default values.
        /// </summary>
        private void frmStorage_income_edit_Load(object sender, EventArgs e)
        {
            this.Text = "入库详细资料";
            fun_CRM.fill_fit_form_size(this);
            InitToolbar();
            InitGroupBox();
            // Substring match, so an operation such as "AddNew_x" still counts as AddNew; AddNew
            // is tested first and wins if both words appear.
            if (pOp.IndexOf("AddNew") >= 0)
            {
                Fill_Storage_Default();
                myFld.get_item_cbo("PRODUCT_CLASS").BackColor = System.Drawing.Color.DarkOrange;
            }//添加
            else if (pOp.IndexOf("Modify") >= 0)
            {
                Fill_Storage_Detail(pBatch_num);
                //修改的时候部分字段只读
                myFld.@readonly = "COUNTS";
                myFld.@readonly = "PRICE_REAL";
                myFld.@readonly = "PRICE";
                myFld.@readonly = "DESP";
                myFld.@readonly = "PRODUCT_CLASS";
                myFld.@readonly = "PRODUCT_NAME";
                myFld.@readonly = "PTYPE";
            }//修改
            //当未入库的时候，序列号管理不可用
            if (myFld.get_item_value("ISINCOME") == "0")
            {
                myToorBar.set_readonly("Detail", true);
            }
            //当产品属性为小件产品的时候，序列号管理不可用
            if (myFld.get_item_value("PROPERTY") != "1")
            {
                myToorBar.set_readonly("Detail", true);
                // Serial fields are only read by Save for PROPERTY 1, so they are locked for every
                // other value.
                myFld.set_readonly("STARTSERIALNO", true);
                myFld.set_readonly("ENDSERIALNO", true);
            }
        }
        /// <summary>
        /// The second argument of each button ("Save", "Detail", "Close") is the name
        /// myToorBar_btnItemClick switches on and set_readonly addresses; a rename here must be
        /// matched there.
        /// </summary>
        private void InitToolbar()
        {
            myToorBar.fill_fld("保存", "Save", Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("产品序列号管理", "Detail", Properties.Resources.myWordItem_Image);
            myToorBar.fill_fld("Separator", "Separator6", 0, 3);
            myToorBar.fill_fld("关闭", "Close", Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(this.toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }
        /// <summary>
        /// The second argument of each fill_fld is the key that every later get_item_*, set_item_*
        /// and set_readonly call in this class uses.
        /// </summary>
        private void InitGroupBox()
        {
            myFld.fill_fld("入库批次号", "BATCH_NUM", 30, 0, false, true, "", "int");
            myFld.fill_fld("入库流水号", "FLOW_ID", 30, 0, false);
            myFld.fill_fld("-", "-", 0);
            myFld.fill_fld("产品类别", "PRODUCT_CLASS", 50, 1);
            // Class codes come from the shared CRM_DIRECT_COMMON lookup; the chosen code is later
            // put unquoted into the product-name query, so these codes are used as numbers.
            myFld.set_list("PRODUCT_CLASS", "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS' ORDER BY FLD_INDEX", "PRODUCT_CLASS,FLD_VALUE", pmSys.conn_crm);
            myFld.fill_fld("产品名称", "PRODUCT_NAME", 60, 11);
            myFld.get_item_cbobtn("PRODUCT_NAME").Tag = "产品全称";
            // Choosing a product name fills the listed product fields, PROPERTY among them, from
            // the matching CRM_PRODUCT_INFO row; the serial lock in the link handler depends on
            // that PROPERTY value.
            myFld.set_item_relation("PRODUCT_NAME", "PRODUCT_ID,PRODUCT_CODE,PROPERTY,PRODUCT_SNAME,PYM,PROVIDER_ID,UNITS", "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_NAME='[PRODUCT_NAME]'", pmSys.conn_crm, 0);
            myFld.fill_fld("产品标识", "PRODUCT_ID", 20, 0, false, true, "", "int");
            myFld.fill_fld("产品信息编号", "PRODUCT_CODE", 20, 0, false);
            myFld.fill_fld("产品规格", "DESP", 20, 0, true);
            myFld.set_MaxLenth("DESP", 250);
            myFld.fill_fld("产品属性", "PROPERTY", 20, 1, false);
            // Save tests this list's selected index against 1, while Load and the link handler
            // test the value "1"; with this order both mean the second entry, so the entries
            // should keep this order.
            myFld.set_list("PROPERTY", "0-小件产品,1-大件产品");
            myFld.fill_fld("产品简称", "PRODUCT_SNAME", 20, 0, false, true);
            myFld.fill_fld("拼音助记码", "PYM", 20, 0, false);
            myFld.fill_fld("供应商", "PROVIDER_ID", 20, 1);
            myFld.set_list("PROVIDER_ID", "SELECT * FROM CRM_PRODUCT_PROVIDER", "PROVIDER_ID,PROVIDER_NAME", pmSys.conn_crm);
            myFld.fill_fld("计量单位", "UNITS", 20, 0, false);
            myFld.fill_fld("开始序列号", "STARTSERIALNO", 20, 0);
            myFld.fill_fld("结束序列号", "ENDSERIALNO", 20, 0);
            myFld.fill_fld("-", "-11", 0);
            myFld.fill_fld("市场参考价格", "PRICE", 20, 0, true, false, "", "decimal");
            myFld.fill_fld("实际采购价格", "PRICE_REAL", 20, 0, true, false, "", "decimal");
            myFld.fill_fld("数量", "COUNTS", 20, 0, true, false, "", "int");
            myFld.set_MaxLenth("COUNTS", 20);
            myFld.fill_fld("采购金额", "MONEY", 20, 0, false, false, "", "decimal");
            myFld.set_MaxLenth("MONEY", 20);
            myFld.fill_fld("运费", "FREIGHT", 20, 0, true, false, "", "decimal");
            myFld.set_MaxLenth("FREIGHT", 20);
            myFld.fill_fld("税率", "TAXRATE", 20, 0, true, false, "", "decimal");
            myFld.set_MaxLenth("TAXRATE", 20);
            myFld.fill_fld("税后金额", "PRICE_TAX", 20, 0, true, false, "", "decimal");
            myFld.set_MaxLenth("PRICE_TAX", 20);
            myFld.fill_fld("-", "-1", 0);
            myFld.fill_fld("到货日期", "SDATE_ARRIVE", 18, 5, true, false, "", "yyyy-MM-dd");
            myFld.fill_fld("仓库", "STORE_HOUSE_ID", 20, 1, true, true, "1");
            myFld.set_list("STORE_HOUSE_ID", "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'", "STORE_HOUSE_ID,FLD_VALUE", pmSys.conn_crm);
            myFld.fill_fld("入库类型", "PTYPE", 20, 1);
            myFld.set_list("PTYPE", "0-单件入库,1-批次入库,2-退货入库,3-配送失败入库");
            myFld.fill_fld("出厂日期", "PDATE", 18, 5, true, true, "", "yyyy-MM-dd");
            myFld.fill_fld("合同编号", "CONTRACT_ID", 20, 0);
            myFld.fill_fld("是否入库", "ISINCOME", 20, 1);
            // As with PROPERTY, Save tests index 1 while Load tests the value "1", so "1-已入库" must
            // stay the second entry.
            myFld.set_list("ISINCOME", "0-未入库,1-已入库");
            myFld.fill_fld("入库日期", "SDATE_IN", 18, 5, true, false, "", "yyyy-MM-dd");
            myFld.fill_fld("入库人工号", "GHID", 20, 0, false);
            myFld.fill_fld("收货人工号", "GHID_RECV", 20, 0);
            myFld.fill_fld("备注", "MEMO", 300, 0);
            myFld.FieldLinkClicked += new FieldLinkClickedEventHandler(myFld_FieldLinkClicked);
            // Both quantity and real price feed the MONEY recalculation, so editing either one
            // updates the purchase amount.
            myFld.get_item("COUNTS").TextChanged += new EventHandler(frmStorage_income_edit_Changed);
            myFld.get_item("PRICE_REAL").TextChanged += new EventHandler(frmStorage_income_edit_Changed);
            myFld.fill_gpBox(this.groupBox1);
            myFld.set_MaxLenth("MEMO", 250);
        }

        /// <summary>
        /// MONEY is COUNTS times PRICE_REAL; for example, COUNTS 3 and PRICE_REAL 12.50 give 37.50.
        /// While either input is blank the handler returns and MONEY keeps its last value.
        /// </summary>
        private void frmStorage_income_edit_Changed(object sender, EventArgs e)
        {
            if (myFld.get_item_text("COUNTS").Trim() == "" || myFld.get_item_text("PRICE_REAL").Trim() == "")
            {
                return;
            }
            int tCounts= Functions.atoi16(myFld.get_item_text("COUNTS"));
            decimal tMoney=tCounts* Functions.atodec(myFld.get_item_text("PRICE_REAL"));
            myFld.set_item_text("MONEY", tMoney.ToString());
        }
        /// <summary>
        /// Takes a comma-separated list of field keys and blanks each one.
        /// </summary>
        private void Clear_myFld(string strValue)
        {
            string[] sourceArray = strValue.Split(',');
            for (int i = 0; i < sourceArray.Length; i++)
            {
                if (sourceArray[i] == "PROPERTY")
                {
                    myFld.get_item_cbo("PROPERTY").Text = "";
                }//PROPERTY是ComboBox，所以不能直接赋值。
                else
                {
                    myFld.set_item_text(sourceArray[i], "");
                }
            }
        }
        /// <summary>
        /// For link types 11 and 12 it opens a frmDirect picker and copies the part of the picker's
        /// Tag selected by the field name into that field; it then applies side effects for the
        /// product name and product class fields.
        /// </summary>
        private void myFld_FieldLinkClicked(object sender, string name, string parms, int nparms, int ntype)
        {
            if (ntype == 11 || ntype == 12)
            {
                // These returns leave the whole handler, so the PRODUCT_NAME and PRODUCT_CLASS
                // steps below are skipped when the picker has no parameters or closes without a
                // Tag.
                if (parms == null) return;
                using (frmDirect frmDirectED_form = new frmDirect(parms))
                {
                    frmDirectED_form.ShowDialog();
                    if (frmDirectED_form.Tag == null) return;
                    string strTag = frmDirectED_form.Tag.ToString();
                    if (strTag != "")
                    {
                        myFld.set_item_text(name, Functions.Substring(strTag, name, 1));
                    }
                }
            }
            //选定产品后，大件产品才可输入序列号
            if (name == "PRODUCT_NAME")
            {
                // Each time a product is chosen, the serial fields are re-locked or unlocked from
                // its PROPERTY, so they are editable only while PROPERTY is "1".
                myFld.set_readonly("STARTSERIALNO", myFld.get_item_value("PROPERTY") != "1");
                myFld.set_readonly("ENDSERIALNO", myFld.get_item_value("PROPERTY") != "1");
            }
            if (name == "PRODUCT_CLASS")
            {
                // An empty class keeps the previous product list and values.
                if (myFld.get_item_value("PRODUCT_CLASS").Length > 0)
                {
                    // Narrows the product-name list to the chosen class.
                    myFld.set_list("PRODUCT_NAME", "SELECT PRODUCT_NAME FROM CRM_PRODUCT_INFO WHERE PRODUCT_CLASS=" + myFld.get_item_value("PRODUCT_CLASS") + "", "PRODUCT_NAME", pmSys.conn_crm);
                    string strFields = "PRODUCT_NAME,PRODUCT_ID,PRODUCT_CODE,PROPERTY,PRODUCT_SNAME,PYM,PROVIDER_ID,UNITS";
                    // Clears the name and every related field, so a product from the previous
                    // class cannot stay selected under the new one.
                    Clear_myFld(strFields);
                }
            }
        }
        /// <summary>
        /// 根据入库单编号（表：CRM_PRODUCT_STORAGE_INCOME），初始化产品入库详细信息。
        /// </summary>
        /// <param name="batch_num">入库单编号</param>
        public void Fill_Storage_Detail(string batch_num)
        {
            // Fills all fields from the header row whose BATCH_NUM matches.
            myFld.Load(pTableName, "BATCH_NUM= '" + Sql_Quote(batch_num) + "'", pmSys.conn_crm);
            my_odbc myConn = new my_odbc(pmSys.conn_crm);
            string sql = "select * from " + pTableName + " where batch_num='" + Sql_Quote(pBatch_num) + "'";
            if (myConn.my_odbc_find(sql) > 0)
            {
                string ts = "";
                myConn.my_odbc_result("PRODUCT_NAME", ref ts);
            }
            myConn.my_odbc_disconnect();
            // A blank warehouse defaults to "1", the same default fill_fld gives STORE_HOUSE_ID.
            if (myFld.isExist("STORE_HOUSE_ID") && myFld.get_item_text("STORE_HOUSE_ID") == "")
            {
                myFld.set_item_value("STORE_HOUSE_ID", "1");
            }
        }
        /// <summary>
        /// 增加的时候，添加相应默认值
        /// </summary>
        private void Fill_Storage_Default()
        {
            // The condition matches no row, so no stored values are loaded into the fields.
            myFld.Load(pTableName, "1<>1", pmSys.conn_crm);
            //操作员/收货员就是登录用户
            if (myFld.isExist("GHID")) myFld.set_item_text("GHID", pmAgent.uid);
            if (myFld.isExist("GHID_RECV")) myFld.set_item_text("GHID_RECV", pmAgent.uid);

            // Builds the key from a 14-digit timestamp and two Random.Next(10, 99) values; because
            // the upper bound is exclusive, each value is 10 to 98, so the suffix is always four
            // digits and the key is 18 characters.
            Random objrd = new Random();
            string str, strValue;
            int num = objrd.Next(10, 99); ;
            str = num.ToString() + objrd.Next(10, 99).ToString();//产生四位随机数
            strValue = System.DateTime.Now.ToString("yyyyMMddHHmmss") + str;
            // The same generated value is written to both BATCH_NUM and FLOW_ID.
            if (myFld.isExist("BATCH_NUM"))
            {
                myFld.set_item_text("BATCH_NUM", strValue);
            }
            if (myFld.isExist("FLOW_ID"))
            {
                myFld.set_item_text("FLOW_ID", strValue);
            }
        }

        /// <summary>
        /// 大件产品入库时，自动生成明细/库存信息
        /// </summary>
        /// <param name="num">产品数量</param>
        /// <param name="htTemp">字典队列</param>
        /// <param name="strStartSerialno">开始序列号</param>
        /// <param name="strEndSerialno">结束序列号</param>
        public void Fill_Storage_serialno(int num, Hashtable htTemp, string strStartSerialno, string strEndSerialno)
        {
            // Writes num rows to the detail table and num rows to the storage table, one unit per
            // row. It changes the caller's htTemp in place (SERIAL_NO, COUNTS, MONEY and FLOW_ID),
            // so the caller sees these values afterwards.
            int nIndex = 0;
            long serial = new long();
            // The key is added before the clone, so both tables receive a SERIAL_NO column.
            htTemp.Add("SERIAL_NO", "");
            if (strStartSerialno != "")
            {
                // With an empty start the counter stays 0, and a start that parses to 0 has the
                // same effect: every row gets an empty SERIAL_NO.
                serial = Functions.atol(strStartSerialno);
            }
            // Each row stands for a single unit, so its count is 1 and its amount is the unit's
            // real price.
            Functions.ht_SaveEx("COUNTS", "1", ref htTemp);
            Functions.ht_SaveEx("MONEY", htTemp["PRICE_REAL"], ref htTemp);
            // Cloned after COUNTS and MONEY are set so storage rows carry them too; the removed
            // purchase keys go only to the detail table.
            Hashtable ht_Storage = htTemp.Clone() as Hashtable;  //将htTemp生成新的哈希表
            ht_Storage.Remove("CONTRACT_ID");
            ht_Storage.Remove("GHID_RECV");
            ht_Storage.Remove("GHID");
            ht_Storage.Remove("FREIGHT");
            ht_Storage.Remove("TAXRATE");
            ht_Storage.Remove("PRICE_TAX");
            my_odbc myConn = new my_odbc(pmSys.conn_crm);
            for (int i = 0; i < num; i++)     //生成明细
            {
                string strIndex = "";
                nIndex = i + 1;
                // Index 1 becomes "0001"; PadLeft never truncates, so a tenth-thousand row gives
                // "10000". Rows written within the same second share the timestamp prefix and
                // differ only by this suffix.
                strIndex = nIndex.ToString().PadLeft(4, '0');//订单流水补零
                string strFlowId = System.DateTime.Now.ToString("yyyyMMddHHmmss") + strIndex;
                Functions.ht_SaveEx("FLOW_ID", strFlowId, ref htTemp);
                Functions.ht_SaveEx("FLOW_ID", strFlowId, ref ht_Storage);
                if (serial != 0)
                {
                    // The serial keeps the width of the start, so leading zeros stay: start 0098
                    // gives 0098, 0099.
                    string strSerial = serial.ToString().PadLeft(strStartSerialno.Length, '0');
                    Functions.ht_SaveEx("SERIAL_NO", strSerial, ref htTemp);
                    Functions.ht_SaveEx("SERIAL_NO", strSerial, ref ht_Storage);
                    // The end is matched as a number against the counter. Example: start 5, end 6,
                    // num 4 gives serials 5, 6, then empty, empty.
                    if (serial == Functions.atol(strEndSerialno))
                    {
                        serial = 0;  //当到结束序列号，产品自动获取不到下一个序列号，故为0。
                    }
                    else
                    {
                        serial += 1;
                    }
                }
                else
                {
                    Functions.ht_SaveEx("SERIAL_NO", "", ref htTemp);
                    Functions.ht_SaveEx("SERIAL_NO", "", ref ht_Storage);
                }
                // The same two tables are reused on every pass; only FLOW_ID and SERIAL_NO are
                // overwritten before each insert.
                myConn.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME_DETAIL", htTemp);
                myConn.my_odbc_addnew("CRM_PRODUCT_STORAGE", ht_Storage);
            }
            myConn.my_odbc_disconnect();
        }

        /// <summary>
        /// Dispatches toolbar clicks by button name. Save writes the header, then, when the record
        /// is marked as stocked in, writes the detail and storage rows.
        /// </summary>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            switch (name)
            {
                case "AddNew":
                    Fill_Storage_Default();
                    break;
                case "Save":
                    if (myFld.get_item_text("PRODUCT_NAME") == "")
                    {
                        Functions.MsgBox("请选择产品名称！");
                        return;
                    }

                    // Only an empty quantity or the exact text "0" is rejected here; other text
                    // reaches the count parsing further down.
                    if (myFld.get_item_text("COUNTS") == "" || myFld.get_item_text("COUNTS") == "0")
                    {
                        Functions.MsgBox("请输入产品数量！");
                        return;
                    }
                    // This table is the source for every write below, and later steps add and
                    // remove keys on it, so the order of the writes decides which columns each
                    // table receives.
                    Hashtable htTemp = myFld.Save();
                    string StartSerialno = "";
                    string EndSerialno = "";
                    StartSerialno = myFld.get_item_text("STARTSERIALNO");
                    EndSerialno = myFld.get_item_text("ENDSERIALNO");
                    // The range is checked only for stocked-in large products; if either end is
                    // not a number, the start is cleared, so Fill_Storage_serialno assigns no
                    // serials. An equal start and end is allowed and gives one serial.
                    if (myFld.get_item_cbo_index("ISINCOME") == 1 && myFld.get_item_cbo_index("PROPERTY") == 1)
                    {
                        if (!Functions.isNumber(StartSerialno) || !Functions.isNumber(EndSerialno))
                        {
                            StartSerialno = "";
                        }
                        else
                        {
                            long startNum = Functions.atol(StartSerialno);
                            long endNum = Functions.atol(EndSerialno);
                            if (startNum > endNum)
                            {
                                Functions.MsgBox("开始序列号不能大于结束序列号！");
                                return;
                            }
                        }
                    }
                    Functions.ht_SaveEx("PRODUCT_NAME", myFld.get_item_text("PRODUCT_NAME"), ref htTemp);
                    my_odbc myConn = new my_odbc(pmSys.conn_crm);
                    // Update or insert is chosen by whether the batch row exists, not by the mode
                    // the form was opened in.
                    int resu = myConn.my_odbc_find("CRM_PRODUCT_STORAGE_INCOME", "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'");
                    if (resu >= 1)
                    {
                        myConn.my_odbc_update("CRM_PRODUCT_STORAGE_INCOME", htTemp, "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'");
                        if (myFld.get_item_cbo_index("ISINCOME") == 1)//已入库的话，会在库存表中产生对应记录
                        {
                            if (myFld.get_item_cbo_index("PROPERTY") == 1)//大件产品（按序列号管理！）
                            {
                                // For large products the batch's storage and detail rows are
                                // deleted and rebuilt from the current fields;
                                // Fill_Storage_serialno opens its own connection.
                                myConn.my_odbc_delete("CRM_PRODUCT_STORAGE", "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'");
                                myConn.my_odbc_delete("CRM_PRODUCT_STORAGE_INCOME_DETAIL", "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'");
                                myConn.my_odbc_disconnect();
                                int num = Functions.atoi(myFld.get_item_text("COUNTS").Trim());
                                Fill_Storage_serialno(num, htTemp, StartSerialno, EndSerialno);
                            }
                            else
                            {
                                // Small products keep one detail row and one storage row per
                                // batch, each updated if present and inserted otherwise.
                                if (myConn.my_odbc_find("CRM_PRODUCT_STORAGE_INCOME_DETAIL", "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'") > 0)
                                {
                                    myConn.my_odbc_update("CRM_PRODUCT_STORAGE_INCOME_DETAIL", htTemp, "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'");
                                }
                                else
                                {
                                    myConn.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME_DETAIL", htTemp);
                                }
                                // The purchase-only keys are removed after the detail write, so
                                // the detail row keeps them and the storage row does not; these
                                // are the same keys Fill_Storage_serialno leaves out.
                                htTemp.Remove("CONTRACT_ID");
                                htTemp.Remove("GHID_RECV");
                                htTemp.Remove("GHID");
                                htTemp.Remove("FREIGHT");
                                htTemp.Remove("TAXRATE");
                                htTemp.Remove("PRICE_TAX");
                                if (myConn.my_odbc_find("CRM_PRODUCT_STORAGE", "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'") > 0)  //存在，更新
                                {
                                    myConn.my_odbc_update("CRM_PRODUCT_STORAGE", htTemp, "BATCH_NUM='" + Sql_Quote(myFld.get_item_text("BATCH_NUM").Trim()) + "'");
                                }
                                else   //不存在，添加
                                {
                                    myConn.my_odbc_addnew("CRM_PRODUCT_STORAGE", htTemp);
                                }
                            }
                        }
                        Functions.MsgBox("成功保存入库信息！");
                        fun_CRM.addnew_op_hist(1, "修改产品入库记录", "修改记录", "TABLE=" + pTableName + ";KEY=" + myFld.get_item_text("BATCH_NUM").Trim() + "");
                    }//修改
                    else
                    {
                        myConn.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME", htTemp);
                        if (myFld.get_item_cbo_index("ISINCOME") == 1)
                        {
                            if (myFld.get_item_cbo_index("PROPERTY") == 1)
                            {
                                int num = Functions.atoi(myFld.get_item_text("COUNTS").Trim());
                                Fill_Storage_serialno(num, htTemp, StartSerialno, EndSerialno);
                            }
                            else
                            {
                                // A single-row batch uses the form's own FLOW_ID, not a generated
                                // per-unit one.
                                string strFlowId = myFld.get_item_text("FLOW_ID").Trim();
                                Functions.ht_SaveEx("FLOW_ID", strFlowId, ref htTemp);
                                myConn.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME_DETAIL", htTemp);
                                htTemp.Remove("CONTRACT_ID");
                                htTemp.Remove("GHID_RECV");
                                htTemp.Remove("GHID");
                                htTemp.Remove("FREIGHT");
                                htTemp.Remove("TAXRATE");
                                htTemp.Remove("PRICE_TAX");
                                myConn.my_odbc_addnew("CRM_PRODUCT_STORAGE", htTemp);
                            }
                            Functions.MsgBox("库存信息添加成功！");
                        }
                        Functions.MsgBox("增加成功！");
                        fun_CRM.addnew_op_hist(1, "增加产品入库记录", "增加记录", "TABLE=" + pTableName + ";KEY=" + myFld.get_item_text("BATCH_NUM").Trim() + "");
                    }//增加
                    myConn.my_odbc_disconnect();
                    // Runs after both the insert and the update branch, once the connection is
                    // closed.
                    Refresh_Grid();
                    //当产品属性为大件产品且已入库，则序列号管理可用
                    if (myFld.get_item_value("PROPERTY") == "1" && myFld.get_item_value("ISINCOME") == "1")
                    {
                        myToorBar.set_readonly("Detail", false);
                    }
                    break;
                case "Detail":
                    // Opens the per-unit list for this batch in a tab; with no batch number
                    // nothing opens.
                    string batch_num = myFld.get_item_text("BATCH_NUM").Trim();//获取入库单编号
                    if (batch_num == "") return;
                    //打开入库单对应的大件产品详细信息
                    fun_CRM.tabBody_AddForm(this, "大件产品明细" + batch_num, new frmStorage_income_product_list(batch_num, "List"));
                    break;
                case "Close":
                    this.Close();
                    break;
            }
        }
        /// <summary>
        /// Refreshes the income list only when this form's parent is a frmStorage, compared by type
        /// name, and that parent has a frmStorage_income_list tab open; otherwise it does nothing.
        /// </summary>
        private void Refresh_Grid()
        {
            Form F = null;
            if (this.ParentForm != null && this.ParentForm.GetType().Name == "frmStorage")
            {
                F = ((frmStorage)this.ParentForm).tabBody_subForm("frmStorage_income_list");
            }
            if (F != null)
            {
                ((frmStorage_income_list)F).mydgStorage.refresh();
            }
        }
    }
}
