/*
 * Edits one outbound stock record in CRM_PRODUCT_STORAGE_OUTCOME and can carry out the dispatch
 * against stock. On load, the toolbar and the field panel myFld are built, then Fill_Text either
 * prepares a blank record with a generated FLOW_ID or loads the row named by pFlow_id; whether
 * pFlow_id is empty is the one new-versus-existing flag used throughout. Field link clicks cascade
 * from product class to product to batch to serial number, refilling dependent lists and clearing
 * stale values, while TextChanged handlers keep PRICE_TOTAL current. Save and Outcome both run
 * CheckSerialNo first, which validates the form, checks batch stock and returns the remaining
 * quantity or -1. Save inserts or updates the record plus CRM_PRODUCT_PAYMENT rows; Outcome
 * reduces stock and sets the statuses of the record, delivery and case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalriRix
{
    public partial class frmStorage_Outcome_edit : Form
    {
        /// <summary>
        /// Empty means a new record; any other value is the FLOW_ID of the row being edited.
        /// Fill_Frame, Fill_Text, SERIAL_NO_Changed wiring, the BATCH_NUM link and CheckSerialNo
        /// all branch on it, so it must be set before the form loads.
        /// </summary>
        private string pFlow_id = "";
        /// <summary>
        /// Target table for loading, the existence check, updates and the duplicate-serial query;
        /// the duplicate query in CheckSerialNo spells the same name out literally.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_STORAGE_OUTCOME";

        /// <summary>
        /// Holds the Save, Outcome and Close buttons; clicks arrive in myToorBar_btnItemClick by
        /// item name.
        /// </summary>
        public ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();
        /// <summary>
        /// The field panel that every handler reads and writes by column name, so the names given
        /// to fill_fld in Fill_frame are the keys used everywhere else.
        /// </summary>
        public ctsTools.my_Field myFld = new ctsTools.my_Field(2);

        public frmStorage_Outcome_edit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens an existing record; strFlow_id is stored before Load runs, so Fill_frame and
        /// Fill_Text see edit mode.
        /// </summary>
        public frmStorage_Outcome_edit(string strFlow_id)
        {
            InitializeComponent();
            pFlow_id = strFlow_id;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Order matters: Fill_frame creates the fields that Fill_Text loads and locks, and
        /// InitToolbar adds the Outcome item before Fill_Text sets it read-only.
        /// </summary>
        private void frmStorage_Outcome_edit_Load(object sender, System.EventArgs e)
        {
            Text = "出库管理";

            fun_CRM.fill_fit_form_size(this);

            InitToolbar();
            Fill_frame();
            Fill_Text();
        }

        private void InitToolbar()
        {
            // Item names Save, Outcome and Close are the names matched in myToorBar_btnItemClick;
            // the captions are only what the user sees.
            myToorBar.fill_fld("保存", "Save", Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);

            myToorBar.fill_fld("出库", "Outcome", Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator6", 0, 3);

            myToorBar.fill_fld("关闭", "Close", Properties.Resources.myCloseItem_Image);

            myToorBar.fill_toolStrip(toolStrip1);
            // The handler is attached after fill_toolStrip, so it serves the three items added
            // above.
            myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
        }


        /// <summary>
        /// Declares every field in display order, with lookup lists and relations, then places the
        /// panel in gbStorage_outcome and attaches the change handlers; the column names used here
        /// are the keys for all later get_item and set_item calls.
        /// </summary>
        private void Fill_frame()
        {
            myFld.SetCaption = "出库详细信息";

            myFld.fill_fld("订单编号", "CASEID", 30);
            myFld.fill_fld("客户服务代码", "USERID", 30);
            myFld.fill_fld("客户名称", "UNAME", 30);
            myFld.fill_fld("代理名称", "SNAME", 30);
            myFld.fill_fld("合同号", "CONTRACT_ID", 30);

            myFld.fill_fld("出库流水号", "FLOW_ID", 30, 0, false);

            // Separator entries need distinct names, hence "-", "-1" and "-3" below.
            myFld.fill_fld("-", "-", 0);

            // Choosing a class is handled in myFld_FieldLinkClicked, which narrows the product
            // list and clears the product fields.
            myFld.fill_fld("产品类别", "PRODUCT_CLASS", 20, 1, true);
            myFld.set_list("PRODUCT_CLASS", "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS' ORDER BY FLD_INDEX",
                "PRODUCT_CLASS,FLD_VALUE", pmSys.conn_crm);

            // PRODUCT_NAME and BATCH_NUM are the two fields declared with 11 here, and 11 is one
            // of the ntype values for which myFld_FieldLinkClicked opens frmDirect.
            myFld.fill_fld("产品名称", "PRODUCT_NAME", 60, 11);
            // Only a new record gets the full product list; for an edit the list is filled neither
            // here nor in Fill_Text, while PRODUCT_NAME is set read-only there.
            if (pFlow_id == "")
            {
                myFld.set_list("PRODUCT_NAME", "SELECT PRODUCT_NAME FROM CRM_PRODUCT_INFO WHERE 1=1", "PRODUCT_NAME", pmSys.conn_crm); 
            }
            // The query template carries a bracketed token named after the field, and the column
            // list names the product fields declared just below, which are filled from the matched
            // CRM_PRODUCT_INFO row.
            myFld.set_item_relation("PRODUCT_NAME", "PRODUCT_ID,DESP,PRODUCT_CODE,PROPERTY,PRODUCT_SNAME,PYM,PROVIDER_ID,UNITS,PRICE",
            "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_NAME='[PRODUCT_NAME]'", pmSys.conn_crm, 0);

            myFld.fill_fld("产品标识", "PRODUCT_ID", 20, 0, false);
            myFld.fill_fld("产品信息编号", "PRODUCT_CODE", 20, 0, false);
            myFld.fill_fld("产品简称", "PRODUCT_SNAME", 20, 0, false, true);
            myFld.fill_fld("拼音助记码", "PYM", 20, 0, false);
            // A PROPERTY value of 1 selects the serial-number path in SERIAL_NO_Changed,
            // CheckSerialNo and the Outcome action; any other value is handled as a counted
            // quantity.
            myFld.fill_fld("产品属性", "PROPERTY", 20, 1, false);
            myFld.set_list("PROPERTY", "0-小件产品,1-大件产品");
            myFld.fill_fld("计量单位", "UNITS", 20, 0, false);
            myFld.fill_fld("市场参考价格", "PRICE", 20, 0, false, true);
            myFld.fill_fld("供应商", "PROVIDER_ID", 20, 1, false);
            myFld.set_list("PROVIDER_ID", "SELECT * FROM CRM_PRODUCT_PROVIDER", "PROVIDER_ID,PROVIDER_NAME", pmSys.conn_crm);
            myFld.fill_fld("产品特征描述", "DESP", 300, 0, false);

            myFld.fill_fld("-", "-1", 0);

            // PRICE_REAL and COUNTS drive PRICE_TOTAL through frmStorage_Outcome_edit_Changed,
            // attached at the end of this method.
            myFld.fill_fld("成交价格", "PRICE_REAL", 20);
            myFld.fill_fld("数量", "COUNTS", 20, 0, true, false, "", "int");
            myFld.fill_fld("购买总价", "PRICE_TOTAL", 20, 0, false);
            myFld.fill_fld("订货日期", "SDATE", 18, 5, true, true, "", "yyyy-MM-dd");
            myFld.fill_fld("销售员工号", "GHID_SALES", 20);

            myFld.fill_fld("-", "-3", 0);

            myFld.fill_fld("出库类型", "OUTTYPE", 20, 1, true, false, "", "varchar");
            // These four texts are compared literally in Save, which maps them to payment TYPE
            // values, and in Outcome, which maps three of them to STATUS 7.
            myFld.set_list("OUTTYPE", "返厂处理,内部领用,直接销售出库,借用出库");
            myFld.fill_fld("仓库", "STORE_HOUSE_ID", 20, 1, false, false, "");
            myFld.set_list("STORE_HOUSE_ID", "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'",
                "STORE_HOUSE_ID,FLD_VALUE", pmSys.conn_crm);
            
            myFld.fill_fld("入库批次号", "BATCH_NUM", 20, 11, true, true, "", "");
            // The condition 1>1 is never true, so the batch list starts empty and is filled once
            // a product is chosen, or with the record opened for edit.
            myFld.set_list("BATCH_NUM", "SELECT DISTINCT BATCH_NUM FROM CRM_PRODUCT_STORAGE WHERE 1>1", "BATCH_NUM", pmSys.conn_crm);
            // Picking a batch copies the warehouse, production date, serial and purchase price
            // from the storage row; the link handler then checks stock and loads the batch's
            // serials.
            myFld.set_item_relation("BATCH_NUM", "STORE_HOUSE_ID,PDATE,SERIAL_NO,PRICE_COST", "SELECT STORE_HOUSE_ID,PDATE,SERIAL_NO,PRICE_REAL AS PRICE_COST FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='[BATCH_NUM]'", pmSys.conn_crm, 0);

            myFld.fill_fld("采购价格", "PRICE_COST", 20, 0, false);
            // Holds the comma-separated serials being dispatched, built one by one from the
            // SERIAL_NO picker for new records and trimmed to COUNTS by CheckSerialNo.
            myFld.fill_fld("产品序列号", "SERIAL_NO_ALL", 20, 0);
            myFld.fill_fld("请选择序列号", "SERIAL_NO", 20, 1, true, false, "", "");
            // The picker starts empty; the BATCH_NUM link fills it with the serials of the chosen
            // product and batch.
            myFld.set_list("SERIAL_NO", "SELECT SERIAL_NO FROM CRM_PRODUCT_STORAGE WHERE 1>1", "SERIAL_NO", pmSys.conn_crm);
            myFld.fill_fld("提取方式", "DELIVERTYPE", 20, 1, true, true);
            myFld.set_list("DELIVERTYPE", "配送,自提");
            myFld.fill_fld("物流公司", "GHID_SEND", 20, 1);
            myFld.set_list("GHID_SEND", "SELECT DEPT_ID AS GHID_SEND,DEPT_NAME  FROM CRM_PRODUCT_DELIVER_DEPT", "GHID_SEND,DEPT_NAME", pmSys.conn_crm);
            myFld.fill_fld("出厂日期", "PDATE", 18, 5, false, false, "", "yyyy-MM-dd");

            myFld.fill_fld("订单状态", "STATUS", 20, 1, false, false);
            // Save sets 1 on a new record, Fill_Text leaves Outcome enabled only at 3, and Outcome
            // moves the record to 4 or 7; 5 and 8 are the statuses ignored by the duplicate-serial
            // check.
            myFld.set_list("STATUS", "0-待审核,1-待财务确认,2-待分拣,3-待出库,4-配送中,5-退货,6-返厂处理,7-完成,8-配送失败");

            myFld.fill_fld("出库日期", "SDATE_OUT", 18, 5, false, true, "", "yyyy-MM-dd");
            myFld.fill_fld("出库员工号", "GHID", 20, 0, false);
            myFld.fill_fld("备注", "MEMO", 250, 0);

            // Runs after all fill_fld calls, so the panel is built from the complete field list.
            myFld.fill_gpBox(gbStorage_outcome);
            myFld.FieldLinkClicked += new ctsTools.FieldLinkClickedEventHandler(myFld_FieldLinkClicked);

            // Both inputs of PRICE_TOTAL recompute it on every keystroke.
            myFld.get_item("COUNTS").TextChanged += new EventHandler(frmStorage_Outcome_edit_Changed);
            myFld.get_item("PRICE_REAL").TextChanged += new EventHandler(frmStorage_Outcome_edit_Changed);
            // Serials are collected from the picker only for new records; an edited record's list
            // is loaded from the stored SERIAL_NO in Fill_Text.
            if (pFlow_id == "")
            {
                myFld.get_item_cbo("SERIAL_NO").SelectedValueChanged += new EventHandler(SERIAL_NO_Changed);
            }
        }

        /// <summary>
        /// Appends the picked serial to SERIAL_NO_ALL, each entry followed by a comma. Example:
        /// picking A, then B, then A again yields "A,B," because the third pick finds ",A," in
        /// ",A,B," and is skipped.
        /// </summary>
        private void SERIAL_NO_Changed(object sender, EventArgs e)
        {
            // Nothing is collected when the picker is cleared or the product is not a
            // serial-tracked one.
            if (myFld.get_item_value("SERIAL_NO") == "" || myFld.get_item_value("PROPERTY") != "1") return;

            string strSerial;
            strSerial = myFld.get_item_text("SERIAL_NO_ALL").Trim();
            if (strSerial == "")
            {
                myFld.set_item_text("SERIAL_NO_ALL", myFld.get_item_value("SERIAL_NO") + ",");
                return;
            }

            // Wrapping both sides in commas makes the test match whole entries, so picking 12 is
            // not mistaken for part of 112.
            string strValue = myFld.get_item_value("SERIAL_NO") + ",";
            string strValueAll = "," + myFld.get_item_value("SERIAL_NO_ALL");
            if (strValueAll.Contains("," + strValue))
            {
                
                return;
            }

            strSerial += strValue;
            myFld.set_item_text("SERIAL_NO_ALL", strSerial);
        }

        /// <summary>
        /// PRICE_TOTAL is COUNTS times PRICE_REAL; if the two texts convert to 3 and 12.50,
        /// PRICE_TOTAL becomes 37.50. Either box being blank leaves PRICE_TOTAL unchanged.
        /// </summary>
        private void frmStorage_Outcome_edit_Changed(object sender, EventArgs e)
        {
            if (myFld.get_item_text("COUNTS").Trim() == "" || myFld.get_item_text("PRICE_REAL").Trim() == "") return;

            int iCounts = ctsTools.Functions.atoi16(myFld.get_item_text("COUNTS"));
            decimal price_total = iCounts * ctsTools.Functions.atodec(myFld.get_item_text("PRICE_REAL"));
            myFld.set_item_text("PRICE_TOTAL", price_total.ToString());
        }

        /// <summary>
        /// Handles link clicks on panel fields. For ntype 11 or 12 a frmDirect picker is shown
        /// first; the name checks below then cascade the choice into the dependent lists. Fill_Text
        /// also calls it directly with ntype 1 to rebuild the batch list of a loaded record.
        /// </summary>
        private void myFld_FieldLinkClicked(object sender, string name, string parms,
        int nparms, int ntype)
        {
            if (ntype == 11 || ntype == 12)
            {
                if (parms == null) return;
                using (frmDirect frmDirectNew = new frmDirect(parms))
                {
                    frmDirectNew.ShowDialog();
                    // A picker closed without setting Tag leaves the field unchanged and skips the
                    // cascade below.
                    if (frmDirectNew.Tag == null) return;
                    string ret_value = frmDirectNew.Tag.ToString();

                    // The value put into the field is the part of the returned Tag that
                    // ctsTools.Functions.Substring picks for this field name.
                    if (ret_value != "") myFld.set_item_text(name, ctsTools.Functions.Substring(ret_value, name, 1));
                }
            }

            // A new product invalidates the batch, so its list is rebuilt from PRODUCT_ID and
            // every batch-derived field is cleared; an empty product leaves an empty batch list.
            if (name == "PRODUCT_NAME")
            {
                if (myFld.get_item_value("PRODUCT_NAME").Length > 0)
                {
                    // PRODUCT_ID is read here after the PRODUCT_NAME relation has set it from the
                    // product row.
                    myFld.set_list("BATCH_NUM", "SELECT DISTINCT BATCH_NUM FROM CRM_PRODUCT_STORAGE WHERE PRODUCT_ID='" + SqlText(myFld.get_item_value("PRODUCT_ID")) + "'"
                        , "BATCH_NUM", pmSys.conn_crm);
                    myFld.set_item_text("BATCH_NUM", "");
                    myFld.set_item_text("STORE_HOUSE_ID", "");
                    myFld.set_item_text("PDATE", "");
                    myFld.set_item_text("SERIAL_NO", "");
                }
                else
                {
                    myFld.set_list("BATCH_NUM", "SELECT DISTINCT BATCH_NUM FROM CRM_PRODUCT_STORAGE WHERE 1>1", "BATCH_NUM", pmSys.conn_crm);
                }
                
            }

            // A new class narrows the product list and clears the ten product fields, so no value
            // of the previous product remains.
            if (name == "PRODUCT_CLASS")
            {
                if (myFld.get_item_value("PRODUCT_CLASS").Length > 0)
                {
                    myFld.set_list("PRODUCT_NAME", "SELECT PRODUCT_NAME FROM CRM_PRODUCT_INFO WHERE PRODUCT_CLASS='" + SqlText(myFld.get_item_value("PRODUCT_CLASS")) + "'",
               "PRODUCT_NAME", pmSys.conn_crm);

                    Clear_myFld("PRODUCT_NAME,DESP,PRODUCT_ID,PRODUCT_CODE,PROPERTY,PRODUCT_SNAME,PYM,PROVIDER_ID,UNITS,PRICE");
                }
            }

            // Clearing the batch empties everything taken from it, including the serial picker; a
            // chosen batch is checked against COUNTS before its serials are listed.
            if (name == "BATCH_NUM")
            {
                if (myFld.get_item_value("BATCH_NUM").Length == 0)
                {
                    myFld.set_item_text("STORE_HOUSE_ID", "");
                    myFld.set_item_text("PDATE", "");
                    myFld.set_item_text("BATCH_NUM", "");
                    myFld.set_item_text("PRICE_COST", "0");

                    myFld.set_list("SERIAL_NO", "SELECT SERIAL_NO FROM CRM_PRODUCT_STORAGE WHERE 1>1", "SERIAL_NO", pmSys.conn_crm); 
                }
                else
                {
                    ctsTools.my_odbc my_odbc = new ctsTools.my_odbc(pmSys.conn_crm);
                    int iRecs;
                    // Serial-tracked products keep one storage row per unit, so stock is the row
                    // count; other products keep the quantity in the batch row's COUNTS column.
                    if (myFld.get_item_value("PROPERTY") == "1")
                    {
                        iRecs = my_odbc.my_odbc_find("SELECT COUNT(*) AS COUNTS FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'");
                    }
                    else
                    {
                        iRecs = my_odbc.my_odbc_find("CRM_PRODUCT_STORAGE", "BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'");
                    }
                    

                    if (iRecs > 0)
                    {
                        int iValue = 0;
                        int iCounts = 0;
                        my_odbc.my_odbc_result("COUNTS", ref iValue);
                        iCounts = ctsTools.Functions.atoi(myFld.get_item_text("COUNTS"));

                        // When stock is short the handler returns before the serial list is loaded
                        // and before SERIAL_NO_ALL is cleared.
                        if (iValue < iCounts)
                        {
                            ctsTools.Functions.MsgBox("该批次的产品库存量不足以满足本次出库，请检查！");
                            my_odbc.my_odbc_disconnect();
                            return;
                        }
                    }
                    my_odbc.my_odbc_disconnect();

                    // Lists only serials of this product and this batch, and clears the previous
                    // pick.
                    myFld.set_list("SERIAL_NO", "SELECT SERIAL_NO FROM CRM_PRODUCT_STORAGE WHERE PRODUCT_ID='" + SqlText(myFld.get_item_value("PRODUCT_ID")) + "' AND BATCH_NUM='" + SqlText(myFld.get_item_value("BATCH_NUM")) + "'", "SERIAL_NO", pmSys.conn_crm);
                    myFld.set_item_text("SERIAL_NO", "");
                }

                // A new record's collected serials belong to the old batch, so they are dropped
                // when the batch changes.
                if (pFlow_id == "")
                {
                    myFld.set_item_text("SERIAL_NO_ALL", "");
                }
            }
        }

        /// <summary>
        /// Clears each comma-separated field name; PROPERTY is cleared through its combo box Text,
        /// every other name through set_item_text.
        /// </summary>
        private void Clear_myFld(string strValue)
        {
            string[] arrFld = strValue.Split(',');
            for (int n = 0; n < arrFld.Length; n++)
            {
                if (arrFld[n] == "PROPERTY")
                {
                    myFld.get_item_cbo("PROPERTY").Text = "";
                    continue;
                }
                myFld.set_item_text(arrFld[n], "");
            }
        }

        /// <summary>
        /// Loads the form's data. A new record gets an empty load with Outcome disabled and
        /// defaults; an existing one is loaded by FLOW_ID, has its batch list rebuilt, most order
        /// fields locked, and SERIAL_NO_ALL filled from the stored SERIAL_NO.
        /// </summary>
        private void Fill_Text()
        {
            if (pFlow_id == "")
            {
                // 1>1 matches no row, so the panel starts without data before Fill_Text_default
                // fills GHID and FLOW_ID.
                myFld.Load(pTableName, "1>1", pmSys.conn_crm);
                myToorBar.set_readonly(("Outcome"), true);
                Fill_Text_default();
                return;
            }

            myFld.Load(pTableName, "FLOW_ID= '" + SqlText(pFlow_id) + "'", pmSys.conn_crm);
            // The batch list of the row's product is filled as the product link fills it for a new
            // record; that link clears the batch fields, so the record is loaded again.
            myFld_FieldLinkClicked(myFld, "PRODUCT_NAME", myFld.get_item_value("PRODUCT_NAME"), 0, 1);
            myFld.Load(pTableName, "FLOW_ID= '" + SqlText(pFlow_id) + "'", pmSys.conn_crm);
            // Each assignment to @readonly names one field; the order, price, quantity and
            // delivery fields of a loaded record are set this way, while batch and serial fields
            // stay open.
            myFld.@readonly = "CASEID";
            myFld.@readonly = "USERID";
            myFld.@readonly = "UNAME";
            myFld.@readonly = "PRODUCT_CLASS";
            myFld.@readonly = "PRODUCT_NAME";
            myFld.@readonly = "PRICE_REAL";
            myFld.@readonly = "PRICE_TOTAL";
            myFld.@readonly = "SDATE";
            myFld.@readonly = "GHID_SALES";
            myFld.@readonly = "COUNTS";

            myFld.@readonly = "GHID_SEND";
            myFld.@readonly = "DELIVERTYPE";
            myFld.@readonly = "OUTTYPE";
            myFld.@readonly = "COUNTS";
            // Only serial-tracked products can change their serial when editing.
            if (myFld.get_item_value("PROPERTY") != "1")
            {
                myFld.set_readonly("SERIAL_NO", true);
            }

            // The batch box, one of the fields still editable, is shown in orange.
            myFld.get_item_cbo("BATCH_NUM").BackColor = System.Drawing.Color.DarkOrange;
            // Dispatch is offered only at STATUS 3; every other status disables the Outcome
            // button.
            if (myFld.get_item_value("STATUS") != "3")
            {
                myToorBar.set_readonly(("Outcome"), true);
            }

           

            // SERIAL_NO is read straight from the row into a Hashtable, as it can hold a comma
            // list written by Save's update path.
            ctsTools.my_odbc my_odbc_item = new ctsTools.my_odbc(pmSys.conn_crm);
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            my_odbc_item.my_odbc_find("SELECT * FROM " + pTableName + " WHERE FLOW_ID= '" + SqlText(pFlow_id) + "'", ref ht);
            my_odbc_item.my_odbc_disconnect();
            myFld.set_item_text("SERIAL_NO_ALL", ht["SERIAL_NO"].ToString());
        }


        /// <summary>
        /// Prepares a new record: an empty load, the current agent as GHID and a fresh FLOW_ID.
        /// </summary>
        private void Fill_Text_default()
        {
            myFld.Load(pTableName, "1<>1", pmSys.conn_crm);
            if (myFld.isExist("GHID")) myFld.set_item_text("GHID", pmAgent.uid);

            // Random.Next(10, 99) returns 10 to 98, so the suffix is four digits and FLOW_ID is a
            // 14-digit timestamp plus four digits, 18 characters in all.
            Random ra = new Random();
            string str = ra.Next(10, 99).ToString() + ra.Next(10, 99).ToString();
            string strPayId;
            strPayId = System.DateTime.Now.ToString("yyyyMMddHHmmss") + str;
            if (myFld.isExist("FLOW_ID")) myFld.set_item_text("FLOW_ID", strPayId);
        }


        /// <summary>
        /// Dispatches toolbar clicks by item name; Save writes the record, Outcome performs the
        /// stock change, Close closes the form.
        /// </summary>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                pFlow_id = "";
                Fill_Text_default();
            }

            if (name == "Save")
            {
                ctsTools.my_odbc my_odbc_item = new ctsTools.my_odbc(pmSys.conn_crm);
                int nRet = -1;
                // CheckSerialNo shows its own message and returns -1 on any failed check; on
                // success it may also trim SERIAL_NO_ALL to COUNTS entries before it is read
                // below.
                if (CheckSerialNo() == -1) return;
                
                // A row with this FLOW_ID means update; none means insert, which is the case for a
                // FLOW_ID made by Fill_Text_default.
                nRet = my_odbc_item.my_odbc_find(pTableName, "FLOW_ID='" + SqlText(myFld.get_item_text("FLOW_ID").Trim()) + "'");

                if (nRet >= 1)
                {
                    // GHID and SDATE_OUT are removed so an update leaves the stored operator and
                    // dispatch time unchanged.
                    System.Collections.Hashtable ht = myFld.Save();
                    ht.Remove("GHID");
                    ht.Remove("SDATE_OUT");
                    ctsTools.Functions.ht_SaveEx("BATCH_NUM", myFld.get_item_text("BATCH_NUM"), ref ht);
                    // On update SERIAL_NO receives the whole comma list from SERIAL_NO_ALL, not a
                    // single serial.
                    ctsTools.Functions.ht_SaveEx("SERIAL_NO", myFld.get_item_text("SERIAL_NO_ALL"), ref ht);
                    my_odbc_item.my_odbc_update(pTableName, ht, "FLOW_ID='" + SqlText(myFld.get_item_text("FLOW_ID").Trim()) + "'");
                    fun_CRM.addnew_op_hist(ctsTools.e_Code_OpType.nNewAdd, "修改产品出库记录",
                        "修改工单号为" + myFld.get_item_text("CASEID").Trim() + "的出库记录",
                        "TABLE=" + pTableName + ";KEY=" + myFld.get_item_text("FLOW_ID").Trim());
                    ctsTools.Functions.MsgBox("修改成功！");
                }
                else
                {
                    string strMaxFlowId = "";
                    System.Collections.Hashtable htSave = myFld.Save();
                    // Every inserted record starts at STATUS 1, whatever the STATUS field shows.
                    ctsTools.Functions.ht_SaveEx("STATUS", "1", ref htSave);
                    htSave.Remove("SDATE_OUT");
                    // A serial-tracked product with COUNTS above 1 is split into one record per
                    // unit; any other insert writes a single record.
                    if (htSave["PROPERTY"].ToString() == "1" && ctsTools.Functions.atoi(htSave["COUNTS"].ToString()) > 1)
                    {
                        //多数出库
                        //将多数出库的情况拆成逐一的出库记录
                        int iCounts = ctsTools.Functions.atoi(myFld.get_item_text("COUNTS"));
                        string[] strSerialNo = myFld.get_item_text("SERIAL_NO_ALL").Trim().Split(',');
                        // Example: COUNTS 3 with serials "A,B,C" writes three outcome rows, each
                        // with COUNTS 1, PRICE_TOTAL equal to PRICE_REAL and serials A, B and C,
                        // plus three CRM_PRODUCT_PAYMENT rows whose CASEID is the FLOW_ID of the
                        // first row.
                        for (int n = 0; n < iCounts; n++)
                        {
                            // Each unit starts from a copy, so changes for one row never reach
                            // htSave or the next row.
                            System.Collections.Hashtable htTemp = htSave.Clone() as System.Collections.Hashtable;

                            // The bound check keeps a list shorter than COUNTS from indexing past
                            // its end; such a row keeps the serial already in htSave.
                            if (n < strSerialNo.Length && strSerialNo[n] != null)
                            {
                                ctsTools.Functions.ht_SaveEx("SERIAL_NO", strSerialNo[n], ref htTemp);
                            }
                            ctsTools.Functions.ht_SaveEx("COUNTS", "1", ref htTemp);
                            ctsTools.Functions.ht_SaveEx("PRICE_TOTAL", htSave["PRICE_REAL"].ToString(), ref htTemp);

                            // Adding n to the first pair makes it vary per loop pass; with a large
                            // n the pair can reach three digits, e.g. 98 plus 5 gives 103, making
                            // that FLOW_ID 19 characters.
                            Random ra = new Random();
                            string str = (ra.Next(10, 99) + n).ToString() + ra.Next(10, 99).ToString();

                            string strPayId;
                            strPayId = System.DateTime.Now.ToString("yyyyMMddHHmmss") + str;

                            ctsTools.Functions.ht_SaveEx("FLOW_ID", strPayId, ref htTemp);
                            // The first generated FLOW_ID becomes the CASEID of every payment row
                            // and the form's FLOW_ID after the loop.
                            if (n == 0)
                            {
                                strMaxFlowId = strPayId;
                            }

                            // The outcome row is written before GHID, STATUS and MEMO are removed,
                            // so those columns reach only CRM_PRODUCT_PAYMENT as absent.
                            my_odbc_item.my_odbc_addnew(pTableName, htTemp);

                            htTemp.Remove("GHID");
                            htTemp.Remove("STATUS");
                            htTemp.Remove("MEMO");


                            ctsTools.Functions.ht_SaveEx("CASEID", strMaxFlowId, ref htTemp);
                            // The four OUTTYPE choices set TYPE to 5, 6, 7 or 2; any other value
                            // leaves TYPE unset.
                            if(htTemp["OUTTYPE"].ToString()=="内部领用")
                            {
                                ctsTools.Functions.ht_SaveEx("TYPE", "5", ref htTemp);
                            }
                            else if(htTemp["OUTTYPE"].ToString()=="返厂处理")
                            {
                                ctsTools.Functions.ht_SaveEx("TYPE", "6", ref htTemp);
                            }
                            else if(htTemp["OUTTYPE"].ToString()=="借用出库")
                            {
                                ctsTools.Functions.ht_SaveEx("TYPE", "7", ref htTemp);
                            }
                            else if (htTemp["OUTTYPE"].ToString() == "直接销售出库")
                            {
                                ctsTools.Functions.ht_SaveEx("TYPE", "2", ref htTemp);
                            }
                            my_odbc_item.my_odbc_addnew("CRM_PRODUCT_PAYMENT", htTemp);
                        }

                        // Later Save or Outcome clicks on this form target the first of the split
                        // rows.
                        myFld.set_item_text("FLOW_ID", strMaxFlowId);
                    }
                    else
                    {
                        // A single record stores only the first serial of the list, or an empty
                        // serial when none was collected.
                        if (myFld.get_item_text("SERIAL_NO_ALL").Trim() != "")
                        {
                            string[] strSerialNo = myFld.get_item_text("SERIAL_NO_ALL").Trim().Split(',');
                            ctsTools.Functions.ht_SaveEx("SERIAL_NO", strSerialNo[0], ref htSave);
                        }
                        else
                        {
                            ctsTools.Functions.ht_SaveEx("SERIAL_NO", "", ref htSave);
                        }
                        my_odbc_item.my_odbc_addnew(pTableName, htSave);
                        htSave.Remove("GHID");
                        htSave.Remove("STATUS");
                        htSave.Remove("MEMO");

                        if (htSave["OUTTYPE"].ToString() == "内部领用")
                        {
                            ctsTools.Functions.ht_SaveEx("TYPE", "5", ref htSave);
                        }
                        else if (htSave["OUTTYPE"].ToString() == "返厂处理")
                        {
                            ctsTools.Functions.ht_SaveEx("TYPE", "6", ref htSave);
                        }
                        else if (htSave["OUTTYPE"].ToString() == "借用出库")
                        {
                            ctsTools.Functions.ht_SaveEx("TYPE", "7", ref htSave);
                        }
                        else if (htSave["OUTTYPE"].ToString() == "直接销售出库")
                        {
                            ctsTools.Functions.ht_SaveEx("TYPE", "2", ref htSave);
                        }

                        // The payment row points to its outcome record by using FLOW_ID as CASEID.
                        ctsTools.Functions.ht_SaveEx("CASEID", htSave["FLOW_ID"].ToString(), ref htSave);
                        my_odbc_item.my_odbc_addnew("CRM_PRODUCT_PAYMENT", htSave);
                    }

                    fun_CRM.addnew_op_hist(ctsTools.e_Code_OpType.nNewAdd, "增加产品出库记录",
                        "增加产品出库记录",
                        "TABLE=" + pTableName + ";KEY=" + myFld.get_item_text("FLOW_ID").Trim());
                    ctsTools.Functions.MsgBox("增加成功！");
                }

                // Disconnect and grid refresh run for both the update and the insert path.
                my_odbc_item.my_odbc_disconnect();
                Refresh_Grid();
            }

            // Dispatches the record: checks input, reduces stock for its product, sets the
            // outbound STATUS and SERIAL_NO with the dispatch time, marks the delivery row and the
            // case, logs the operation and disables the Outcome button.
            if (name == "Outcome")
            {
                int iFlag = 0;
                // Serial-tracked products cannot be dispatched without at least one collected
                // serial.
                if (myFld.get_item_text("SERIAL_NO_ALL").Trim() == "" && myFld.get_item_value("PROPERTY")=="1")
                {
                    ctsTools.Functions.MsgBox("序列号不能为空，请检查！");
                    return;
                }

                ctsTools.my_odbc my_odbc = new ctsTools.my_odbc(pmSys.conn_crm);
                // On success iFlag is the stock left after this dispatch, used for counted
                // products below.
                iFlag = CheckSerialNo();
                if (iFlag == -1) return;

                System.Collections.Hashtable ht = myFld.Save();

                // Only the first entry, strSerialNo[0], is used by the stock change and the final
                // SERIAL_NO update.
                string[] strSerialNo = myFld.get_item_text("SERIAL_NO_ALL").Trim().Split(',');

                //修改库存
                if (myFld.get_item_value("PROPERTY") == "1")
                {
                    // Exactly one storage row with this serial and product is removed outright.
                    if (my_odbc.my_odbc_find("CRM_PRODUCT_STORAGE", "SERIAL_NO='" + SqlText(strSerialNo[0]) + "'"
                        + " AND PRODUCT_ID='" + SqlText(myFld.get_item_text("PRODUCT_ID")) + "'") == 1)
                    {
                        my_odbc.my_odbc_delete("CRM_PRODUCT_STORAGE", "SERIAL_NO='" + SqlText(strSerialNo[0]) + "'"
                     + " AND PRODUCT_ID='" + SqlText(myFld.get_item_text("PRODUCT_ID")) + "'");
                    }
                    else if (my_odbc.my_odbc_find("CRM_PRODUCT_STORAGE", "BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "' AND (SERIAL_NO IS NULL OR LEN(SERIAL_NO)=0)") > 0)
                    {
                        //如果原始入库记录中无序列号，则填写序列号
                        string strFlowIdTemp = "";
                        // The FLOW_ID of the matched serial-less storage row ties it to its income
                        // detail row.
                        my_odbc.my_odbc_result("FLOW_ID", ref strFlowIdTemp);

                        // The serial may be written into the income detail only if no detail of
                        // this batch already carries it; then the serial-less storage row is
                        // deleted.
                        if (my_odbc.my_odbc_find("CRM_PRODUCT_STORAGE_INCOME_DETAIL", "BATCH_NUM='" +
                            SqlText(myFld.get_item_text("BATCH_NUM")) + "' AND SERIAL_NO='" + SqlText(strSerialNo[0]) + "'") < 1)
                        {
                            my_odbc.my_odbc_delete("CRM_PRODUCT_STORAGE", "FLOW_ID='" + SqlText(strFlowIdTemp) + "'");
                            my_odbc.my_odbc_do("UPDATE CRM_PRODUCT_STORAGE_INCOME_DETAIL SET SERIAL_NO='" + SqlText(strSerialNo[0]) + "' WHERE FLOW_ID='" + SqlText(strFlowIdTemp) + "'");
                        }
                        else
                        {
                            ctsTools.Functions.MsgBox("该序列号的产品已经出库，请检查！");
                            my_odbc.my_odbc_disconnect();
                            return;
                        }
                    }
                    else
                    {
                        // Neither a matching serial nor a serial-less row exists in this batch.
                        ctsTools.Functions.MsgBox("产品序列号有误，请检查！");
                        my_odbc.my_odbc_disconnect();
                        return;
                    }
                }
                else//非大件产品
                {
                    // A remainder of 0 removes the batch row; otherwise COUNTS is set to the
                    // remaining quantity and MONEY to it at the batch's unit price.
                    // Example: stock 5 and dispatch 2 leave 3.
                    if (iFlag == 0)
                    {
                        my_odbc.my_odbc_delete("CRM_PRODUCT_STORAGE", "BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'");
                    }
                    else
                    {
                        System.Collections.Hashtable htTemp = new System.Collections.Hashtable();
                        htTemp.Add("COUNTS", iFlag.ToString());
                        my_odbc.my_odbc_update("CRM_PRODUCT_STORAGE", htTemp, "BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'");
                        fun_CRM.odbc_do("UPDATE CRM_PRODUCT_STORAGE SET MONEY=PRICE_REAL*COUNTS WHERE BATCH_NUM=?", myFld.get_item_text("BATCH_NUM"));
                    }

                   
                }


                // The outbound record is updated only if it was saved before; an unsaved record
                // gets its stock change but no status update.
                if (my_odbc.my_odbc_find(pTableName, "FLOW_ID='" + SqlText(myFld.get_item_text("FLOW_ID").Trim()) + "'") > 0)
                {
                    // Internal use, return to factory and loans go straight to STATUS 7; a
                    // DELIVERTYPE of 1 also does, and any other case goes to STATUS 4.
                    if (ht["OUTTYPE"].ToString() == "内部领用" || ht["OUTTYPE"].ToString()=="返厂处理" || ht["OUTTYPE"].ToString()=="借用出库")
                    {
                        ctsTools.Functions.ht_SaveEx("STATUS", "7", ref ht);
                    }
                    else if(ht["DELIVERTYPE"].ToString()=="1")
                    {
                        ctsTools.Functions.ht_SaveEx("STATUS", "7", ref ht);
                    }
                    else
                    {
                        ctsTools.Functions.ht_SaveEx("STATUS", "4", ref ht);
                    }
                    ctsTools.Functions.ht_SaveEx("SERIAL_NO", strSerialNo[0], ref ht);
                    // SDATE_OUT is stamped here with the current date and time; Save never writes
                    // it.
                    ctsTools.Functions.ht_SaveEx("SDATE_OUT", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ref ht);
                    
                    my_odbc.my_odbc_update(pTableName, ht, "FLOW_ID='" + SqlText(myFld.get_item_text("FLOW_ID").Trim()) + "'");
                }

                // The same Hashtable is cleared and reused, so only STATUS is written to the
                // delivery row and to the case.
                if (my_odbc.my_odbc_find("CRM_PRODUCT_DELIVER", "FLOW_ID='" + SqlText(myFld.get_item_text("FLOW_ID").Trim()) + "'") > 0)
                {
                    ht.Clear();
                    ht.Add("STATUS", "4");
                    my_odbc.my_odbc_update("CRM_PRODUCT_DELIVER", ht, "FLOW_ID='" + SqlText(myFld.get_item_text("FLOW_ID").Trim()) + "'");
                }

                // The case is found by CASEID from the form and set to e_Status_case.nDelivering
                // whatever the outbound status became.
                if (my_odbc.my_odbc_find("CRM_CASE2", "CASEID='" + SqlText(myFld.get_item_text("CASEID").Trim()) + "'") > 0)
                {
                    ht.Clear();
                    ht.Add("STATUS", e_Status_case.nDelivering);
                    my_odbc.my_odbc_update("CRM_CASE2", ht, "CASEID='" + SqlText(myFld.get_item_text("CASEID").Trim()) + "'");
                }

                // The connection is closed before the grid refresh and history entry, which do not
                // use it.
                my_odbc.my_odbc_disconnect();
                Refresh_Grid();

                fun_CRM.addnew_op_hist(ctsTools.e_Code_OpType.nNewAdd, "产品出库",
                    "工单号为" + myFld.get_item_text("CASEID").Trim() + ",ID为" + myFld.get_item_text("PRODUCT_ID") + "的产品已经出库",
                    "TABLE=" + pTableName + ";KEY=" + myFld.get_item_text("FLOW_ID").Trim());
                ctsTools.Functions.MsgBox("出库操作完成！");
                // After a completed dispatch the button is disabled, so this form cannot run the
                // stock change again.
                myToorBar.set_readonly(("Outcome"), true);
            }

            if (name == "Close")
            {
                Close();
            }
        }

        /// <summary>
        /// Validates the form for Save and Outcome and returns the stock left after this dispatch,
        /// or -1 on any failure. Example: 5 in the batch and COUNTS 2 return 3. If no storage row
        /// matches the batch, -1 is returned with no message.
        /// </summary>
        private int CheckSerialNo()
        {
            int iRemainsNums = -1;
            if (myFld.get_item_text("PRODUCT_NAME") == "")
            {
                ctsTools.Functions.MsgBox("请选择产品名称！");
                return -1;
            }

            if (myFld.get_item_text("BATCH_NUM") == "")
            {
                ctsTools.Functions.MsgBox("请选择入库批次号！");
                return -1;
            }

            // The outbound type is required only for a new record; an edited one has it locked.
            if (pFlow_id == "")
            {
                if (myFld.get_item_text("OUTTYPE") == "")
                {
                    ctsTools.Functions.MsgBox("请选择出库类型！");
                    return -1;
                }
            }

             // COUNTS is checked as text, so only an empty box or exactly "0" is rejected here.
             if (myFld.get_item_text("COUNTS") == "" ||myFld.get_item_text("COUNTS") == "0")
            {
                ctsTools.Functions.MsgBox("请输入产品数量！");
                return -1;
            }



            ctsTools.my_odbc my_odbc = new ctsTools.my_odbc(pmSys.conn_crm);
           
            int iRecs;
            // Same stock measure as the BATCH_NUM link: row count for serial-tracked products, the
            // COUNTS column otherwise.
            if (myFld.get_item_value("PROPERTY") == "1")
            {
                iRecs = my_odbc.my_odbc_find("SELECT COUNT(*) AS COUNTS FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'");
            }
            else
            {
                iRecs = my_odbc.my_odbc_find("CRM_PRODUCT_STORAGE", "BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'");
            }
            if (iRecs > 0)
            {
                int iValue = 0;
                int iCounts = 0;
                // For the count query COUNTS is the alias of COUNT(*); for the table query it is
                // the stored quantity of the first matched row.
                my_odbc.my_odbc_result("COUNTS", ref iValue);
                iCounts = ctsTools.Functions.atoi(myFld.get_item_text("COUNTS"));

                if (iValue < iCounts)
                {
                    ctsTools.Functions.MsgBox("该批次的产品库存不足，请检查！");
                    my_odbc.my_odbc_disconnect();
                    return -1;
                }

                // Example: stock 5 with COUNTS 2 leaves 3; stock 2 with COUNTS 2 leaves 0, which
                // Outcome treats as removing the batch row.
                iRemainsNums = iValue - iCounts;
            }

            // Serial checks apply only to serial-tracked products that already have a serial list.
            if (myFld.get_item_text("SERIAL_NO_ALL").Trim()!="" && myFld.get_item_value("PROPERTY") == "1")
            {
                int iCounts = ctsTools.Functions.atoi(myFld.get_item_text("COUNTS"));
                string[] strSerialNo = myFld.get_item_text("SERIAL_NO_ALL").Trim().Split(',');
                // The trailing comma leaves an empty last entry, so "A,B," splits into three
                // entries. A quantity of 2 passes and the list is trimmed to "A,B". An empty entry
                // among the first COUNTS is no serial, so "A," fails for a quantity of 2.
                if (strSerialNo.Length < iCounts || Array.IndexOf(strSerialNo, "", 0, Math.Max(iCounts, 0)) >= 0)
                {
                    ctsTools.Functions.MsgBox("序列号的数目小于出库产品的数量，请检查！");
                    my_odbc.my_odbc_disconnect();
                    return -1;
                }

                // Extra entries beyond COUNTS, including the trailing empty one, are dropped and
                // the trimmed list is written back to SERIAL_NO_ALL.
                if (strSerialNo.Length > iCounts)
                {
                    string strTemp = "";
                    for (int n=0;n<iCounts;n++)
                    {
                        if (strTemp == "")
                        {
                            strTemp = strSerialNo[n];
                        }
                        else
                        {
                            strTemp += ","+ strSerialNo[n];
                        }
                    }

                    strSerialNo = strTemp.Split(',');
                    myFld.set_item_text("SERIAL_NO_ALL", strTemp);
                }

                // Builds a quoted IN list, e.g. A and B become 'A','B', each value escaped by
                // SqlText.
                string strSerialNoList = "";
                for (int n = 0; n < strSerialNo.Length; n++)
                {
                    if (strSerialNoList == "")
                    {
                        strSerialNoList = "'" + SqlText(strSerialNo[n]) + "'";
                    }
                    else
                    {
                        strSerialNoList += ",'" + SqlText(strSerialNo[n]) + "'";
                    }

                }

                // A serial is a duplicate if another outbound record of this product holds it with
                // a STATUS other than 5 or 8; the record's own FLOW_ID is excluded so re-saving it
                // passes.
                if (my_odbc.my_odbc_find("CRM_PRODUCT_STORAGE_OUTCOME", "PRODUCT_ID='" + SqlText(myFld.get_item_text("PRODUCT_ID").Trim()) + "' AND SERIAL_NO IN ("
                        + strSerialNoList + ") AND FLOW_ID!='" + SqlText(myFld.get_item_text("FLOW_ID").Trim()) + "' AND (STATUS!=5 AND STATUS!=8)") > 0)
                {
                    ctsTools.Functions.MsgBox("序列号重复，请检查！");
                    my_odbc.my_odbc_disconnect();
                    return -1;
                }
            }
            my_odbc.my_odbc_disconnect();

            // Reaching here means every check passed, so the value is -1 only when no storage row
            // matched the batch.
            return iRemainsNums;
        }

        /// <summary>
        /// Refreshes the outbound list grid when this form is hosted in frmStorage and that host
        /// has a frmStorage_Outcome_list subform.
        /// </summary>
        private void Refresh_Grid()
        {
            Form frmtemp = null;

            // The host is recognised by its type name, and only then is it cast to frmStorage.
            if (this.ParentForm.GetType().Name == "frmStorage")
            {
                frmtemp = ((frmStorage)this.ParentForm).tabBody_subForm("frmStorage_Outcome_list");
            }

            if (frmtemp != null)
            {
                ((frmStorage_Outcome_list)frmtemp).mydgStorage_come.refresh();
            }
        }

    }
}
