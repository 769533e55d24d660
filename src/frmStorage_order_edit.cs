/*
 * Edits one purchase order row in CRM_PRODUCT_STORAGE_ORDER, keyed by BATCH_NUM. On load it builds
 * the toolbar, defines the fields through my_Field, and then calls FillText, which either starts a
 * blank record with a generated batch number or loads an existing one and locks its product, unit,
 * real price and quantity. While the user edits, choosing a product class reloads the product
 * list, ISPAY turns the instalment fields on or off, and changing the count or real price
 * recalculates MONEY. Save writes the order row and then its stock intake row, and also a payment
 * row for new orders. It then refreshes the order list tab when the form is hosted inside
 * frmStorage.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ctsTools;

//采购管理
namespace CalriRix
{
    public class frmStorage_order_edit : Form
    {
        /// <summary>
        /// An empty batch number means new-record mode in FillText; a non-empty one loads that
        /// order.
        /// </summary>
        private string pBatch_num = "";
        private string pTableName = "CRM_PRODUCT_STORAGE_ORDER";
        my_ToolStrip myToorBar = new my_ToolStrip();
        public my_Field myFld = new my_Field(2);
        private System.ComponentModel.IContainer components;
        private GroupBox gbEdit;
        private ToolStrip toolStrip1;

        public frmStorage_order_edit()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Opens the existing order whose BATCH_NUM equals strBatch_num.
        /// </summary>
        public frmStorage_order_edit(string strBatch_num)
        {
            InitializeComponent();
            pBatch_num = strBatch_num;
        }

        /// <summary>
        /// InitGroupBox has to run before FillText, because FillText sets and locks items that are
        /// defined there.
        /// </summary>
        private void frmStorage_order_edit_Load(object sender, EventArgs e)
        {
            this.Text = "采购管理";
            fun_CRM.fill_fit_form_size(this);
            InitToolbar();
            InitGroupBox();
            FillText();
        }
        //init 工具栏
        private void InitToolbar()
        {
            // The second argument of each entry ("AddNew", "Save", "Close") is the name that
            // myToorBar_btnItemClick switches on.
            myToorBar.fill_fld("新添", "AddNew", Properties.Resources.myAddNewItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("保存", "Save", Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("关闭", "Close", Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }
        //init 编辑界面
        private void InitGroupBox()
        {
            myFld.SetMaxLabelLenth = 100;
            // PRODUCT_CLASS below is declared with type 11, which myFld_FieldLinkClicked handles
            // by opening frmDirect.
            myFld.fill_fld("采购批次号", "BATCH_NUM", 30, 0, false, true, "", "int");
                myFld.fill_fld("合同编号", "CONTRACT_ID", 30, 0, true);
                myFld.set_MaxLenth("CONTRACT_ID", 30);
                myFld.fill_fld("采购类型", "PLAN_TYPE", 30, 1);
                    myFld.set_list("PLAN_TYPE", "0-老产品补货,1-新产品增加,2-其他");
                myFld.fill_fld("-", "-", 0);
                myFld.fill_fld("请选产品类别", "PRODUCT_CLASS", 50, 11);
                    myFld.set_list("PRODUCT_CLASS", "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS' ORDER BY FLD_INDEX", "PRODUCT_CLASS,FLD_VALUE", pmSys.conn_crm);
                myFld.fill_fld("请选择产品", "PRODUCT_NAME", 60, 1, true, false, "", "varchar");
                    // Ties PRODUCT_NAME to the listed product columns through a query in which
                    // [PRODUCT_NAME] stands for the chosen name. Clear_myFld later clears this
                    // same column list when the class changes.
                    myFld.set_item_relation("PRODUCT_NAME", "PRODUCT_ID,PRODUCT_CODE,PROPERTY,PRODUCT_SNAME,PYM,PROVIDER_ID,UNITS", "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_NAME='[PRODUCT_NAME]'", pmSys.conn_crm, 0);
                myFld.fill_fld("产品标识", "PRODUCT_ID", 20, 0, false, true, "", "int");
                myFld.fill_fld("产品信息编号", "PRODUCT_CODE", 20, 0, false);
                myFld.fill_fld("产品规格", "DESP", 20, 0, true);
                myFld.fill_fld("产品属性", "PROPERTY", 20, 1, false);
                    myFld.set_list("PROPERTY", "0-小件产品,1-大件产品");
                myFld.fill_fld("产品简称", "PRODUCT_SNAME", 20, 0, false, true);
                myFld.fill_fld("拼音助记码", "PYM", 20, 0, false);
                myFld.fill_fld("供应商", "PROVIDER_ID", 20, 1, true);
                    myFld.set_list("PROVIDER_ID", "SELECT * FROM CRM_PRODUCT_PROVIDER", "PROVIDER_ID,PROVIDER_NAME", pmSys.conn_crm);
                myFld.fill_fld("计量单位", "UNITS", 20, 0, true);
                myFld.fill_fld("-", "-1", 0);
                myFld.fill_fld("用户名称", "UNAME", 100, 0);
                myFld.set_MaxLenth("UNAME", 100);
                myFld.fill_fld("代理名称", "SNAME", 100, 0);
                myFld.set_MaxLenth("SNAME", 100);
                myFld.fill_fld("市场参考价格", "PRICE", 20, 0, true,false,"","decimal");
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
                myFld.fill_fld("用途", "PURPOSE", 20, 1, true, false, "", "varchar");
                    myFld.set_list("PURPOSE", "公司内部用,工程用");
                myFld.fill_fld("结款方式", "PAYWAY", 20, 1);
                    myFld.set_list("PAYWAY", "0-统结,1-现结,2-其他");
                myFld.fill_fld("是否结账", "ISPAY", 20, 1, true, false, "0");
                    myFld.set_list("ISPAY", "0-未结,1-已结,2-部分结");
                myFld.fill_fld("第一次付款日期", "FIRSTPAYDATE", 18, 5, false, true, "", "yyyy-MM-dd");
                myFld.fill_fld("第一次付款金额", "FIRSTPAYMONEY", 20, 0, false, false, "", "decimal");
                myFld.fill_fld("第二次付款日期", "SECONDPAYDATE", 18, 5, false, true, "", "yyyy-MM-dd");
                myFld.fill_fld("第二次付款金额", "SECONDPAYMONEY", 20, 0, false, false, "", "decimal");
                myFld.fill_fld("第三次付款日期", "THIRDPAYDATE", 18, 5, false, true, "", "yyyy-MM-dd");
                myFld.fill_fld("第三次付款金额", "THIRDPAYMONEY", 20, 0, false, false, "", "decimal");
                myFld.fill_fld("采购日期", "SDATE", 18, 5, true, true, "", "yyyy-MM-dd");
                myFld.fill_fld("采购人工号 ", "GHID", 20, 0, false);
                myFld.fill_fld("是否审核", "IFPASS", 0, 1, false);
                    myFld.set_list("IFPASS", "0-未审核,1-审核通过,2-审核未通过");
                myFld.fill_fld("审核人工号 ", "GHID_PASS", 20, 0, false);
                myFld.fill_fld("备注", "MEMO", 300, 0);
                myFld.set_MaxLenth("MEMO", 300);
            myFld.FieldLinkClicked += new FieldLinkClickedEventHandler(myFld_FieldLinkClicked);
            // COUNTS and PRICE_REAL share one handler, so editing either recomputes MONEY.
            myFld.get_item("COUNTS").TextChanged += new System.EventHandler(this.frmStorage_order_edit_Changed);
            myFld.get_item("PRICE_REAL").TextChanged += new System.EventHandler(this.frmStorage_order_edit_Changed);
            // Lays out the fields in gbEdit; it comes after every fill_fld call so that all fields
            // are included.
            myFld.fill_gpBox(gbEdit);
        }
        //赋值
        private void FillText()
        {
            // The condition 1<>1 matches no row, so Load gives empty fields with the table's
            // layout. The batch number is the time as yyyyMMddHHmmss followed by two random
            // numbers from 10 to 98. Each of those has two digits, so a typical tag has 18
            // characters, for example the 14 time digits followed by "47" and "83".
            if (pBatch_num == "")
            {
                myFld.Load(pTableName, "1<>1", pmSys.conn_crm);
                Random ran = new Random();
                int num = ran.Next(10, 99);
                string strNum = num.ToString()+ran.Next(10,99).ToString();
                string strTag = (DateTime.Now.ToString("yyyyMMddHHmmss")+strNum);
                if (myFld.isExist("BATCH_NUM"))
                    myFld.set_item_text("BATCH_NUM", strTag);
                // The generated tag is also kept in pBatch_num, which the update branch of
                // Save_OrderRecord uses.
                pBatch_num = strTag;
                if (myFld.isExist("SDATE"))
                    myFld.set_item_value("SDATE", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                if (myFld.isExist("GHID"))
                    myFld.set_item_text("GHID", pmAgent.uid);
                if (myFld.isExist("IFPASS"))
                    myFld.set_item_value("IFPASS", "0");
            }
            else
            {
                // Loads the order by its escaped batch number, then reads PRODUCT_NAME from the
                // same row with a second query and sets the combo's Text directly.
                string strCBO="";
                myFld.Load(pTableName, "BATCH_NUM='" + SqlText(pBatch_num) + "'", pmSys.conn_crm);

                ctsTools.my_odbc odbc = new my_odbc(pmSys.conn_crm);
                if (odbc.my_odbc_find("select * from " + pTableName + " where batch_num='" + SqlText(pBatch_num) + "'") > 0)
                {
                    odbc.my_odbc_result("PRODUCT_NAME", ref strCBO);
                    myFld.get_item_cbo("PRODUCT_NAME").Text = strCBO;
                }
                odbc.my_odbc_disconnect();
                // Once the order exists, each of these fields is assigned to @readonly in turn.
                myFld.@readonly = "PLAN_TYPE";
                myFld.@readonly = "PRODUCT_CLASS";
                myFld.@readonly = "PRODUCT_NAME";
                myFld.@readonly = "UNITS";
                myFld.@readonly = "PRICE_REAL";
                myFld.@readonly = "COUNTS";
            }
        }
        //按钮事件
        private void myFld_FieldLinkClicked(object sender, string name, string parms, int nparms, int ntype)
        {
            // For link types 11 and 12, a frmDirect dialog is opened with parms. If the dialog
            // leaves a non-empty Tag, the part of it for this field name is copied into the field;
            // a null Tag ends the handler.
            if (ntype == 11 || ntype == 12)
            {
                if (parms == null) return;
                using (frmDirect direct = new frmDirect(parms))
                {
                    direct.ShowDialog();
                    if (direct.Tag == null) return;
                    string tmpTxt = direct.Tag.ToString();
                    if (tmpTxt != "") myFld.set_item_text(name, Functions.Substring(tmpTxt, name, 1));
                }
            }
            // Once a class is chosen, the product combo is refilled with that class's product
            // names. The product details filled from an earlier choice are then cleared.
            if (name == "PRODUCT_CLASS" && myFld.get_item_value("PRODUCT_CLASS").Length > 0)
            {
                DataSet anyDs = null;ctsTools.my_odbc odbc = new my_odbc(pmSys.conn_crm);
                odbc.my_odbc_find("SELECT PRODUCT_NAME FROM CRM_PRODUCT_INFO WHERE PRODUCT_CLASS='" + SqlText(myFld.get_item_value("PRODUCT_CLASS")) + " '", ref anyDs);
                ComboBox co = myFld.get_item_cbo("PRODUCT_NAME");
                co.Items.Clear();
                for (int i = 0; i < anyDs.Tables[0].Rows.Count; i++)
                {
                    co.Items.Add(anyDs.Tables[0].Rows[i]["PRODUCT_NAME"].ToString());
                }
                odbc.my_odbc_disconnect();
                Clear_myFld("PRODUCT_ID,PRODUCT_CODE,PROPERTY,PRODUCT_SNAME,PYM,PROVIDER_ID,UNITS");
            }
            // ISPAY "2" unlocks all three payment date and amount pairs; any other value locks
            // them again.
            if(name=="ISPAY")
            {
                if (myFld.get_item_value("ISPAY") == "2")
                {
                    myFld.set_readonly("FIRSTPAYDATE", false);
                    myFld.set_readonly("FIRSTPAYMONEY", false);
                    myFld.set_readonly("SECONDPAYDATE", false);
                    myFld.set_readonly("SECONDPAYMONEY", false);
                    myFld.set_readonly("THIRDPAYDATE", false);
                    myFld.set_readonly("THIRDPAYMONEY", false);
                }
                else
                {
                    myFld.set_readonly("FIRSTPAYDATE", true);
                    myFld.set_readonly("FIRSTPAYMONEY", true);
                    myFld.set_readonly("SECONDPAYDATE", true);
                    myFld.set_readonly("SECONDPAYMONEY", true);
                    myFld.set_readonly("THIRDPAYDATE", true);
                    myFld.set_readonly("THIRDPAYMONEY", true);
                }
            }
        }
        //清除选择的产品相关的控件文本
        private void Clear_myFld(string strValue)
        {
            // PROPERTY is a combo, so its Text is cleared directly; every other listed field is
            // cleared through set_item_text.
            string[] strValues = strValue.Split(',');
            for (int i = 0; i < strValues.Length; i++)
            {
                if (strValues[i] == "PROPERTY")
                {
                    myFld.get_item_cbo("PROPERTY").Text = "";
                }
                else myFld.set_item_text(strValues[i], "");
            }
        }
        //根据数量自动计算采购金额
        private void frmStorage_order_edit_Changed(object sender, System.EventArgs e)
        {
            // If either field is blank, MONEY keeps its old value. Otherwise MONEY is COUNTS times
            // PRICE_REAL, for example 3 × 12.50 = 37.50.
            if (myFld.get_item_text("COUNTS").Trim() == ""|| myFld.get_item_text("PRICE_REAL").Trim() == "") return;
            int count = Functions.atoi16(myFld.get_item_text("COUNTS"));
            decimal allcost = count * Functions.atodec(myFld.get_item_text("PRICE_REAL"));
            myFld.set_item_text("MONEY", allcost.ToString());
        }

        //返回按钮事件
        void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            // AddNew clears pBatch_num so FillText starts a fresh record, then disables AddNew and
            // enables Save.
            if (name == "AddNew")
            {
                pBatch_num = "";
                FillText();
                myToorBar.set_readonly("AddNew", true);
                myToorBar.set_readonly("Save", false);
            }
            else if (name == "Save")
            {
                // Before saving, a product must be chosen and the count must be neither empty nor
                // "0"; each failure shows a message and puts focus on that field.
                if (myFld.get_item_text("PRODUCT_NAME") == "")
                {
                    Functions.MsgBox("请选择产品名称！");
                    myFld.get_item_cbo("PRODUCT_NAME").Focus();
                    return;
                }
                if (myFld.get_item_text("COUNTS") == "" || myFld.get_item_text("COUNTS") == "0")
                {
                    Functions.MsgBox("请输入购买数量！"); myFld.get_item("COUNTS").Focus(); return;
                }
                // The row is saved first and the host's list refreshed afterwards, so the grid
                // shows the new data; AddNew is then enabled again.
                Save_OrderRecord();
                Refresh_Grid();
                myToorBar.set_readonly("AddNew", false);
            }
            else if (name == "Close")
            {
                Close();
            }
        }

        //刷新表格
        private void Refresh_Grid()
        {
            // Does something only when this form's ParentForm is a frmStorage that hosts a form
            // named frmStorage_order_list; otherwise nothing is refreshed.
            Form pform = null;

            if (this.ParentForm != null && this.ParentForm.GetType().Name == "frmStorage")
            {
                pform = ((frmStorage)this.ParentForm).tabBody_subForm("frmStorage_order_list");
            }
            if (pform != null)
            {
                ((frmStorage_order_list)pform).mydg.refresh();
            }
        }

        //保存数据
        private void Save_OrderRecord()
        {
            // Looks the order up by its batch number. A new order is inserted and then gets an
            // intake row and a payment row. An existing order is updated and gets its intake row
            // inserted or updated, but no new payment row. PRODUCT_NAME is copied into the table
            // from the combo text.
            Hashtable ht = myFld.Save();
            Functions.ht_SaveEx("PRODUCT_NAME", myFld.get_item_text("PRODUCT_NAME"), ref ht);
            ctsTools.my_odbc odbc = new my_odbc(pmSys.conn_crm);
            if (odbc.my_odbc_find("select * from " + pTableName + " where batch_num='" + SqlText(myFld.get_item_text("batch_num")) + "'") <= 0)
            {
                odbc.my_odbc_addnew(pTableName, ht);
                // The connection is closed before the helper calls; each helper opens its own
                // connection.
                odbc.my_odbc_disconnect();
                Save_Product_Income_Record(myFld.get_item_text("batch_num"));
                Save_Payment_Record(myFld.get_item_text("batch_num"));
                Functions.MsgBox("采购信息添加成功！");
                fun_CRM.addnew_op_hist(1, "增加采购记录", "增加记录", "TABLE=" + pTableName + ";KEY=" + myFld.get_item_text("BATCH_NUM").Trim());
            }
            else
            {
                odbc.my_odbc_update(pTableName, ht, "BATCH_NUM='" + SqlText(myFld.get_item_text("batch_num")) + "'");
                // This uses pBatch_num rather than the field text; both hold the loaded or
                // generated tag.
                Save_Product_Income_Record(this.pBatch_num);
                odbc.my_odbc_disconnect();
                Functions.MsgBox("采购信息修改成功！");
                fun_CRM.addnew_op_hist(1, "修改采购记录", "修改记录", "TABLE=" + pTableName + ";KEY=" + myFld.get_item_text("BATCH_NUM").Trim());
            }

        }
        //无论新增修改，都保存一份库存入库记录
        private void Save_Product_Income_Record(string Batch_num)
        {
            // Builds the intake row from the same fields, dropping GHID. PTYPE is "0" when COUNTS
            // is 1 or less and "1" otherwise, so a count of 5 gives "1". A new intake row also
            // gets FLOW_ID equal to BATCH_NUM and ISINCOME "0".
            Hashtable ht = myFld.Save();
            Functions.ht_SaveEx("PRODUCT_NAME", myFld.get_item_text("PRODUCT_NAME"), ref ht);
            ctsTools.my_odbc odbc = new my_odbc(pmSys.conn_crm);

            if (odbc.my_odbc_find("CRM_PRODUCT_STORAGE_INCOME", "BATCH_NUM='" + SqlText(Batch_num) + "'") <= 0)
            {
                // Needs BATCH_NUM in the table from myFld.Save; InitGroupBox defines that field.
                Functions.ht_SaveEx("FLOW_ID", ht["BATCH_NUM"].ToString(), ref ht);
                if (ht.Contains("GHID"))
                {
                    ht.Remove("GHID");
                }
                if (ht.Contains("COUNTS"))
                {
                    if (Functions.atoi(ht["COUNTS"].ToString()) <= 1)
                    {
                        Functions.ht_SaveEx("PTYPE","0", ref ht);
                    }
                    else
                    {
                        Functions.ht_SaveEx("PTYPE", "1", ref ht);
                    }
                }
                Functions.ht_SaveEx("ISINCOME", "0", ref ht);
                odbc.my_odbc_addnew("CRM_PRODUCT_STORAGE_INCOME", ht);
            }
            else
            {
                if (ht.Contains("GHID"))
                {
                    ht.Remove("GHID");
                }
                // The intake row's IFPASS is the finance approval; the form's is the order's.
                ht.Remove("IFPASS");
                if (ht.Contains("COUNTS"))
                {
                    if (Functions.atoi(ht["COUNTS"].ToString()) <= 1)
                    {
                        Functions.ht_SaveEx("PTYPE", "0", ref ht);
                    }
                    else
                    {
                        Functions.ht_SaveEx("PTYPE", "1", ref ht);
                    }
                }
                odbc.my_odbc_update("CRM_PRODUCT_STORAGE_INCOME", ht, "BATCH_NUM='" + SqlText(Batch_num) + "'");
            }
            odbc.my_odbc_disconnect();

         }

        //保存付款表记录
        private void Save_Payment_Record(string Batch_num)
        {
            // Builds the payment row from the same fields, dropping GHID and IFPASS. It sets TYPE
            // "0", copies MONEY into PRICE_TOTAL, and uses the batch number for FLOW_ID and
            // CASEID. Save_OrderRecord calls this only for new orders.
            Hashtable ht = myFld.Save();
            Functions.ht_SaveEx("PRODUCT_NAME", myFld.get_item_text("PRODUCT_NAME"), ref ht);
            ctsTools.my_odbc odbc = new my_odbc(pmSys.conn_crm);
            if (ht.Contains("GHID"))
            {
                ht.Remove("GHID");
            }
            Functions.ht_SaveEx("TYPE", "0", ref ht);//采购
            ht.Remove("IFPASS");
            Functions.ht_SaveEx("PRICE_TOTAL", ht["MONEY"].ToString(), ref ht);
            Functions.ht_SaveEx("FLOW_ID", Batch_num, ref ht);
            Functions.ht_SaveEx("CASEID", Batch_num, ref ht);
            odbc.my_odbc_addnew("CRM_PRODUCT_PAYMENT", ht);
            odbc.my_odbc_disconnect();
        }

        //转义SQL字符串中的单引号
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can go inside a quoted SQL literal, so a'b
            // becomes a''b; null gives an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbEdit = new System.Windows.Forms.GroupBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.SuspendLayout();
            //
            // gbEdit
            //
            this.gbEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbEdit.Location = new System.Drawing.Point(0, 25);
            this.gbEdit.Name = "gbEdit";
            this.gbEdit.Size = new System.Drawing.Size(955, 579);
            this.gbEdit.TabIndex = 6;
            this.gbEdit.TabStop = false;
            this.gbEdit.Text = "groupBox1";
            //
            // toolStrip1
            //
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            //
            // frmStorage_order_edit
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.gbEdit);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmStorage_order_edit";
            this.Text = "frmStorage_order_edit";
            this.Load += new System.EventHandler(this.frmStorage_order_edit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
#endregion
