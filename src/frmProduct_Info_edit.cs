/*
 * Edits one CRM_PRODUCT_INFO record through a field frame that myFld builds at load time, with a
 * toolbar for add, save, delete and close. When pType is 1 the record is edited as a set: the cart
 * box is shown, two grids offer member products, and the chosen members are held in lstCart as
 * "id-name-count" strings. On save those strings are parsed back and written as
 * CRM_PRODUCT_SET_DETIAL rows keyed by PRODUCTSET_ID. Load runs toolbar, field frame, values, then
 * grids and cart. After a save or delete, the list subform in the parent window is requeried.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    public partial class frmProduct_Info_edit : Form
    {
        /// <summary>
        /// Empty means a record not yet in the table: Fill_Text then fills defaults and
        /// Fill_Goods_inCart leaves the cart empty. AddNew sets it back to empty, and Save sets it
        /// from the PRODUCT_ID field.
        /// </summary>
        string pProductId = "";
        string pTableName = "CRM_PRODUCT_INFO";

        /// <summary>
        /// A value of 1 turns on set editing: the cart box and PRODUCT_ADD field, the pick grids,
        /// writing detail rows on save and deleting them with the record. Any other value,
        /// including the 0 left by the parameterless constructor, edits a plain product.
        /// </summary>
        private int pType;
        my_ToolStrip myToorBar = new my_ToolStrip();
        my_Field myFld = new my_Field(2);
        my_dataGrid mydg = new my_dataGrid(20);
        my_dataGrid mydg_attach = new my_dataGrid(20);

        frmProduct_Info_list myform;

        #region "全局过程"
        public frmProduct_Info_edit()
        {
            InitializeComponent();
        }

        public frmProduct_Info_edit(int nType)
        {
            InitializeComponent();

            this.pType = nType;
        }

        /// <summary>
        /// strPara is the PRODUCT_ID to open. An empty string opens a blank record with default
        /// values.
        /// </summary>
        public frmProduct_Info_edit(string strPara, frmProduct_Info_list myownerform, int nType)
        {
            InitializeComponent();
            pProductId = strPara;
            myform = myownerform;
            this.pType = nType;
        }

        /// <summary>
        /// The order matters: Fill_frame must create the fields before Fill_Text puts values into
        /// them. For sets, Fill_frame also makes gbCart visible before Init_dgvProduct sets up the
        /// grids inside it.
        /// </summary>
        public void frmProduct_Info_edit_Load(object sender, System.EventArgs e)
        {
            this.Text = "产品信息管理";

            fun_CRM.fill_fit_form_size(this);
            //定义工具条
            InitToolbar();
            Fill_frame();
            Fill_Text();

            if (pType == 1)
            {
                Init_dgvProduct();
                Fill_Goods_inCart();
            }
        }


        /// <summary>
        /// Sets up two pick grids over PRODUCT_TYPE 0 rows and splits them by code length.
        /// dgvProduct gets codes no longer than pmSys_tvs.nProduct_code_len, and dgvProduct_attach
        /// gets longer codes. For example, with a length of 4, code "0012" lists on the left and
        /// "001201" on the right. Both grids feed the same id and name boxes used by btnAdd_toCart.
        /// </summary>
        private void Init_dgvProduct()
        {
            //套餐产品开始
            int nSeek = 0;

            mydg.SetTable = "CRM_PRODUCT_INFO";
            mydg.SetCaption = "产品清单";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.SetSelectStr = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE=0 AND LEN(PRODUCT_CODE)<=" + pmSys_tvs.nProduct_code_len;

            mydg.AllowRowsNumVisibale = false;

            // Column positions follow the call order, because nSeek post-increments from 0.
            mydg.fill_fld(nSeek++, "产品标识", "PRODUCT_ID", 8);
            mydg.fill_fld(nSeek++, "产品编号", "PRODUCT_CODE",0);
            mydg.fill_fld(nSeek++, "产品全称", "PRODUCT_NAME",-1);
            mydg.fill_fld(nSeek++, "市场参考价格", "PRICE",0);

            mydg.fill_header(dgvProduct);

            // A link click and simply entering a row both copy that row's id and name into the
            // boxes, so moving the selection is enough to pick a product.
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(mydg_CellLinkClicked);
            this.dgvProduct.RowEnter += new DataGridViewCellEventHandler(dgvProduct_RowEnter);

            //搭售产品
            nSeek = 0;

            mydg_attach.SetTable = "CRM_PRODUCT_INFO";
            mydg_attach.SetCaption = "搭售产品清单";
            mydg_attach.SetConnStr = pmSys.conn_crm;
            mydg_attach.SetSelectStr = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE=0 AND LEN(PRODUCT_CODE)>" +pmSys_tvs.nProduct_code_len;

            mydg_attach.AllowRowsNumVisibale = false;

            mydg_attach.fill_fld(nSeek++, "产品标识", "PRODUCT_ID", 8);
            mydg_attach.fill_fld(nSeek++, "产品编号", "PRODUCT_CODE", 0);
            mydg_attach.fill_fld(nSeek++, "搭售产品", "PRODUCT_NAME", -1);
            mydg_attach.fill_fld(nSeek++, "市场参考价格", "PRICE", 0);

            mydg_attach.fill_header(dgvProduct_attach);

            mydg_attach.CellLinkClicked += new CellLinkClickedEventHandler(mydg_attach_CellLinkClicked);
            this.dgvProduct_attach.RowEnter += new DataGridViewCellEventHandler(dgvProduct_attach_RowEnter);
        }

        /// <summary>
        /// Reads PRODUCT_ID and PRODUCT_NAME from the given row of the second grid into the hidden
        /// id box and the name box. The text and cols arguments are not used.
        /// </summary>
        void mydg_attach_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            if (dgvProduct_attach.RowCount <= 0) return;

            txtProduct_id.Text = mydg_attach.get_cell(rows, "PRODUCT_ID");
            txtProduct_name.Text = mydg_attach.get_cell(rows, "PRODUCT_NAME");
        }

        /// <summary>
        /// The row-enter path reuses the link handler, passing the entered row index.
        /// </summary>
        void dgvProduct_attach_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvProduct_attach.RowCount <= 0) return;

            mydg_attach_CellLinkClicked(sender, "", e.RowIndex, e.ColumnIndex);
        }

        void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            if (this.dgvProduct.RowCount <= 0) return;

            txtProduct_id.Text = mydg.get_cell(rows, "PRODUCT_ID");
            txtProduct_name.Text = mydg.get_cell(rows, "PRODUCT_NAME");
        }

        void dgvProduct_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvProduct.RowCount <= 0) return;

            mydg_CellLinkClicked(sender, "", e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Adds fields in display order and then lays them into gbProduct_edit. After PRICE it
        /// inserts one member-price field for each VIPTYPE row read from CRM_DIRECT_COMMON.
        /// </summary>
        private void Fill_frame()
        {
            myFld.SetCaption = "产品详细信息";

            myFld.fill_fld("产品标识", "PRODUCT_ID", 20);
            myFld.fill_fld("产品信息编号", "PRODUCT_CODE", 20);
            myFld.fill_fld("产品全称", "PRODUCT_NAME", 50, 0, true, true);
            myFld.fill_fld("拼音助记码", "PYM", 20);
            myFld.fill_fld("产品简称", "PRODUCT_SNAME", 20, 0, true, true);

            myFld.fill_fld("供应商", "PROVIDER_ID", 20, 11);
            myFld.set_list("PROVIDER_ID", "SELECT PROVIDER_ID,PROVIDER_NAME FROM CRM_PRODUCT_PROVIDER", "PROVIDER_ID,PROVIDER_NAME", pmSys.conn_crm);
            // The Tag holds a semicolon-separated NAME/TABLE/SQL block for the supplier list.
            myFld.get_item_cbobtn("PROVIDER_ID").Tag = "NAME=供应商列表;TABLE=CRM_PRODUCT_PROVIDER;SQL=SELECT PROVIDER_ID,PROVIDER_NAME FROM CRM_PRODUCT_PROVIDER";

            myFld.fill_fld("产品类别", "PRODUCT_CLASS", 30, 1, true, true,"0");
            myFld.set_list("PRODUCT_CLASS", "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS' ORDER BY FLD_INDEX", "PRODUCT_CLASS,FLD_VALUE", pmSys.conn_crm);
            
            myFld.fill_fld("价格", "PRICE", 20, 0, true, true);

            my_odbc myDb = new my_odbc(pmSys.conn_crm);
            // Each VIPTYPE row adds a field captioned with its FLD_VALUE plus 价格 and keyed
            // PRICE_MEM plus its FLD_INDEX. For example, FLD_INDEX 2 gives the key PRICE_MEM2.
            int nrow = myDb.my_odbc_find("CRM_DIRECT_COMMON", "FLD_NAME='VIPTYPE' ORDER BY FLD_INDEX");
            string strVipType = "";
            int nIndex =0;
            // Runs while the find or next-row call returns a positive count, stepping one row at a
            // time; 0 ends the loop.
            while (nrow > 0)
            {
                myDb.my_odbc_result("FLD_VALUE", ref strVipType);
                myDb.my_odbc_result("FLD_INDEX", ref nIndex);
                strVipType += "价格";
                myFld.fill_fld(strVipType, "PRICE_MEM" + nIndex.ToString(), 20);
                nrow = myDb.my_odbc_nextrows(1);
            }
            myDb.my_odbc_disconnect();

            myFld.fill_fld("计量单位", "UNITS", 20);
            myFld.fill_fld("最小库存数量", "MINSTORE", 20);
            myFld.fill_fld("产品级别", "LEVELS", 20, 1, true, true);
            myFld.set_list("LEVELS", "0-非品牌,1-一般品牌,2-国内品牌,3-国际品牌");

            myFld.fill_fld("产品类型", "PRODUCT_TYPE", 20, 1, false, false);
            myFld.set_list("PRODUCT_TYPE", "0-单件产品,1-套餐,2-服务");

            myFld.fill_fld("产品属性", "PROPERTY", 30, 1, true, true, "0");
            myFld.set_list("PROPERTY", "0-小件产品：个体间无差别无序列号,1-大件产品：个体间有差别有序列号");

            myFld.fill_fld("保质期", "VALIDITY_DAYS", 10);  
            myFld.fill_fld("创建日期", "CDATE", 18, 5);
            myFld.fill_fld("建立业务员", "GHID", 20, 0, false, true);

            myFld.fill_fld("产品特征描述", "DESP", 250);
            myFld.fill_fld("知识内容", "BODYS", 500,10);

            myFld.fill_gpBox(this.gbProduct_edit);

            myFld.FieldLinkClicked += new FieldLinkClickedEventHandler(myFld_FieldLinkClicked);

            myFld.set_MaxLenth("BODYS", 2048);

            // For sets, gbCart itself is registered as the PRODUCT_ADD field. fill_gpBox then runs
            // a second time so the frame is laid out again with it included.
            if (pType == 1)
            {
                gbCart.Visible = true;
                myFld.fill_fld("", "PRODUCT_ADD", gbCart, true, true);
                myFld.fill_gpBox(this.gbProduct_edit);
            }

            // This is hooked after the fields exist. Leaving the name box regenerates PYM from the
            // name through Functions.atoPYM, which overwrites any PYM typed by hand.
            myFld.get_item("PRODUCT_NAME").Leave += new EventHandler(PRODUCT_NAME_Leave);
        }

        private void PRODUCT_NAME_Leave(object sender, EventArgs e)
        {
            myFld.set_item_text("PYM", Functions.atoPYM(myFld.get_item_text("PRODUCT_NAME")));
        }

        /// <summary>
        /// Rebuilds lstCart from the detail rows whose PRODUCTSET_ID is the current product. Each
        /// row becomes "id-name-count", the same format btnAdd_toCart writes and SaveGroup_Member
        /// parses. The list is cleared first, so an empty id leaves an empty cart.
        /// </summary>
        private void Fill_Goods_inCart()
        {
            string sValue = "";
            string sEntry = "";
            string strTableName = "CRM_PRODUCT_SET_DETIAL";

            lstCart.Items.Clear();

            if (pProductId == "") return;

            my_odbc myDb = new my_odbc(pmSys.conn_crm);
            int nRow = myDb.my_odbc_find(strTableName, "PRODUCTSET_ID=" + SqlLiteral(pProductId) + " ");

            while (nRow > 0)
            {
                myDb.my_odbc_result("PRODUCT_ID", ref sValue);
                sEntry = sValue;
                myDb.my_odbc_result("PRODUCT_NAME", ref sValue);
                sEntry = sEntry + "-" + sValue;
                myDb.my_odbc_result("COUNTS", ref sValue);
                sEntry = sEntry + "-" + sValue;

                lstCart.Items.Add(sEntry);

                nRow = myDb.my_odbc_nextrows(1);
            }
            myDb.my_odbc_disconnect();
        }

        /// <summary>
        /// Only ntype 11 and 12 open frmDirect with the field's parameter block; every other type
        /// returns without action. The dialog returns its choice in Tag, and a null or empty Tag
        /// means nothing was picked. Only PROVIDER_ID copies a value out of that result.
        /// </summary>
        private void myFld_FieldLinkClicked(object sender, string name, string parms, int nparms, int ntype)
        {
            if (ntype == 1) return;

            if (ntype == 11 || ntype == 12) //打开或编辑窗口事件
            {
                if (parms == null) return;
                
                frmDirect myForm = new frmDirect(parms);
                myForm.ShowDialog();

                if (myForm.Tag == null) return;

                string strTemp = myForm.Tag.ToString();
                if (strTemp != "")
                {
                    if (name == "PROVIDER_ID")
                    {
                        myFld.set_item_text(name, Functions.Substring(strTemp, "PROVIDER_ID", 1));
                    }
                }
            }
        }

        private void Fill_Text()
        {
            if (pProductId == "")
            {
                Fill_Text_default();
                return;
            }

            // SqlLiteral wraps the id in quotes and doubles any apostrophe, so O'K becomes 'O''K'.
            myFld.Load(pTableName, "PRODUCT_ID= " + SqlLiteral(pProductId), pmSys.conn_crm);
        }

        /// <summary>
        /// The condition "1&lt;&gt;1" matches no row, so the fields load empty before the defaults
        /// go in. The defaults are the next id from Get_CurrentId, today's date as yyyy-MM-dd and
        /// the current agent as GHID. PRODUCT_TYPE is set to "1" for sets and "0" otherwise,
        /// replacing the combo index set just before.
        /// </summary>
        private void Fill_Text_default()
        {
            myFld.Load(pTableName, "1<>1", pmSys.conn_crm);
            myFld.set_item_text("PRODUCT_ID", Get_CurrentId().ToString());
            myFld.set_item_text("PRODUCT_CODE", "");
            myFld.set_item_text("PRODUCT_NAME", "");
            myFld.set_item_text("PRODUCT_SNAME", "");
            myFld.set_item_text("PYM", "");
            myFld.set_item_text("PROVIDER_ID", "");
            myFld.set_item_text("PRICE", "0.00");
            myFld.set_item_text("UNITS", "");
            myFld.set_item_text("MINSTORE", "0");
            myFld.set_item_text("CDATE", System.DateTime.Now.ToString("yyyy-MM-dd"));
            myFld.set_item_cbo_index("PRODUCT_TYPE", 0);
            myFld.set_item_cbo_index("PROPERTY", 0);
            myFld.set_item_text("GHID", pmAgent.uid);
            myFld.set_item_text("DESP", "");
            myFld.set_item_text("BODYS", "");
            if (pType == 1)
            {
                lstCart.Items.Clear();

                myFld.set_item_text("PRODUCT_TYPE", "1");
                return;
            }
            myFld.set_item_text("PRODUCT_TYPE", "0");
        }

        /// <summary>
        /// The second arguments AddNew, Save, Delete and Close are the names myToorBar_btnItemClick
        /// compares against. Renaming one here stops that button from doing anything.
        /// </summary>
        private void InitToolbar()
        {
            myToorBar.fill_fld("新添", "AddNew", global::CalriRix.Properties.Resources.myAddNewItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("保存", "Save", global::CalriRix.Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("删除", "Delete", global::CalriRix.Properties.Resources.myDeleteItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("关闭", "Close", global::CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(this.toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        /// <summary>
        /// Save re-reads the id from the PRODUCT_ID field rather than trusting pProductId, so an
        /// edited id is saved under the new value.
        /// </summary>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                pProductId = "";
                Fill_Text_default();
                return;
            }
            else if (name == "Save")
            {
                pProductId = myFld.get_item_text("PRODUCT_ID");
                Hashtable ht_para = new Hashtable();

                my_odbc myDb = new my_odbc(pmSys.conn_crm);
                int ret = myDb.my_odbc_find("SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=" + SqlLiteral(pProductId));

                // Exactly one matching row means update. Any other count, including 0, takes the
                // insert branch.
                if (ret == 1)
                {
                    if (Check_Info())
                    {
                        ht_para = myFld.Save();
                        myDb.my_odbc_update(pTableName, ht_para, "PRODUCT_ID=" + SqlLiteral(pProductId));

                        // Set members are written from the cart; an emptied cart drops all the
                        // set's old detail rows.
                        if (pType == 1)
                        {
                            SaveGroup_Member();
                        }
                        Functions.MsgBox("保存产品信息成功！");
                    }
                }
                else //添加新记录
                {
                    // Unlike Check_Info, this check rejects a code used by any existing row,
                    // whatever its id.
                    if (Check_Info())
                    {
                        //检查产品信息编号是否重复
                        if (myDb.my_odbc_find("SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_CODE='" + myFld.get_item_text("PRODUCT_CODE").Replace("'", "''") + "'") > 0)
                        {
                            Functions.MsgBox("产品信息编号不能重复，请检查！");
                            myDb.my_odbc_disconnect();
                            myFld.get_item_txt("PRODUCT_CODE").Focus();
                            return;
                        }

                        // The detail rows are written only after the set's own row is added. An
                        // empty cart skips SaveGroup_Member here.
                        myDb.my_odbc_set_new();
                        ht_para = myFld.Save();
                        myDb.my_odbc_addnew(pTableName, ht_para);

                        if (lstCart.Items.Count > 0 && pType == 1)
                        {
                            SaveGroup_Member();
                        }
                        Functions.MsgBox("添加产品信息成功！");
                    }
                }
                // Disconnect and grid refresh run on both branches, even when Check_Info returned
                // false.
                myDb.my_odbc_disconnect();
                Refresh_Grid();
            }
            else if (name == "Delete") //删除
            {
                // Deletes by pProductId, which is the id as loaded or last saved, not what the id
                // box shows now. For sets, the detail rows are deleted too, then the form closes.
                if (Functions.MsgBox_OK("确实要删除该记录吗？"))
                {
                    my_odbc myDb = new my_odbc(pmSys.conn_crm);
                    myDb.my_odbc_delete(pTableName, "PRODUCT_ID=" + SqlLiteral(pProductId));

                    if (pType == 1)
                    {
                        myDb.my_odbc_delete("CRM_PRODUCT_SET_DETIAL", "PRODUCTSET_ID=" + SqlLiteral(pProductId));
                    }

                    myDb.my_odbc_disconnect();
                    Refresh_Grid();
                    this.Close();
                }
            }
            else if (name == "Close") //关闭
            {
                this.Close();
            }
        }

        /// <summary>
        /// Writes each cart entry as a detail row. The member's whole CRM_PRODUCT_INFO row is
        /// copied into a hashtable, then COUNTS, the set id, name and code, and PRICE_TOTAL are
        /// overlaid. For example, "7-Tea-3" with PRICE 2.50 gives PRICE_TOTAL 7.50. An existing
        /// (member, set) pair is updated and a new one is inserted. Finally, rows of the set whose
        /// member id was not written are deleted.
        /// </summary>
        private void SaveGroup_Member()
        {
            string sTemp_Id = "";

            int ii;

            Hashtable ht_group = new Hashtable();
            string[] sGoodIDList;
            string[] sWorkList;

            my_odbc myDb;
            for (ii = 0; ii < this.lstCart.Items.Count; ii++)
            {

                ht_group = new Hashtable();
                // Each cart entry is "id-name-count"; the name may hold '-' itself, so the id is
                // the first part, the count the last and the name everything between.
                sWorkList = lstCart.Items[ii].ToString().Split('-');
                // An entry with fewer than three parts leaves the method at once. Later entries
                // are not written and the final delete does not run.
                if (sWorkList.Length < 3) return;
                // For example, "12-Box-Set-2" gives id 12, name "Box-Set" and count 2.
                sGoodIDList = new string[] { sWorkList[0], string.Join("-", sWorkList, 1, sWorkList.Length - 2), sWorkList[sWorkList.Length - 1] };

                //检验套餐中的产品是否真的存在
                myDb = new my_odbc(pmSys.conn_crm);
                DataTable dt = new DataTable();
                int ret = myDb.my_odbc_find("SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID = " + SqlLiteral(sGoodIDList[0]), ref dt);
               
                // A member id not found in CRM_PRODUCT_INFO stops the whole save in the same way,
                // after naming the product.
                if (ret < 1)
                {
                    Functions.MsgBox("产品库里不存在这种产品：" + sGoodIDList[1] + "，请核查！");
                    myDb.my_odbc_disconnect();
                    return;
                }

                ht_group = Functions.dt_GetHashTable(dt, 0);

                Functions.ht_SaveEx("COUNTS", sGoodIDList[2], ref ht_group);
                Functions.ht_SaveEx("PRODUCTSET_ID", pProductId, ref ht_group);
                Functions.ht_SaveEx("PRODUCTSET_NAME", myFld.get_item_text("PRODUCT_NAME"), ref ht_group);
                Functions.ht_SaveEx("PRODUCTSET_CODE", myFld.get_item_text("PRODUCT_CODE"), ref ht_group);
                Functions.ht_SaveEx("PRICE_TOTAL", Functions.atoi(sGoodIDList[2]) * Functions.atodec(ht_group["PRICE"].ToString()), ref ht_group);

                ret = myDb.my_odbc_find("CRM_PRODUCT_SET_DETIAL", "PRODUCT_ID = " + SqlLiteral(sGoodIDList[0]) + " AND PRODUCTSET_ID=" + SqlLiteral(pProductId));
                if (ret > 0)
                {
                    myDb.my_odbc_update("CRM_PRODUCT_SET_DETIAL", ht_group, "PRODUCT_ID = " + SqlLiteral(sGoodIDList[0]) + " AND PRODUCTSET_ID=" + SqlLiteral(pProductId));
                }
                else
                {
                    myDb.my_odbc_addnew("CRM_PRODUCT_SET_DETIAL", ht_group);
                }
                myDb.my_odbc_disconnect();

                // Collects the quoted ids for the NOT IN list, for example '7','12'.
                if (sTemp_Id == "") sTemp_Id = SqlLiteral(sGoodIDList[0]);
                else sTemp_Id = sTemp_Id + "," + SqlLiteral(sGoodIDList[0]);
            }

            //删除多余的套餐明细
            string strSql = "";
            // No ids written means an empty cart, so every detail row of the set is removed.
            if (sTemp_Id == "")
            {
                strSql = "DELETE FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID=" + SqlLiteral(pProductId);
            }
            else
            {
                strSql = "DELETE FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID=" + SqlLiteral(pProductId) + " AND PRODUCT_ID NOT IN (" + sTemp_Id + ")";
            }
            my_odbc myDB = new my_odbc(pmSys.conn_crm);
            myDB.my_odbc_do(strSql);
            myDB.my_odbc_disconnect();
        }

        /// <summary>
        /// Checks in order that id, code and name are not empty, that MINSTORE is numeric, and that
        /// no other id uses the code. Each failure shows a message, focuses the field (except
        /// MINSTORE) and returns false. The brand-share test afterwards only warns and still
        /// returns true.
        /// </summary>
        private bool Check_Info()
        {
            if (myFld.get_item_text("PRODUCT_ID") == "")
            {
                Functions.MsgBox("产品标识不能为空，请检查！");
                myFld.get_item("PRODUCT_ID").Focus();
                return false;
            }
            if (myFld.get_item_text("PRODUCT_CODE") == "")
            {
                Functions.MsgBox("产品信息编号不能为空，请检查！");
                myFld.get_item("PRODUCT_CODE").Focus();
                return false;
            }
            if (myFld.get_item("PRODUCT_NAME").Text == "")
            {
                Functions.MsgBox("产品名称不能为空，请检查！");
                myFld.get_item("PRODUCT_NAME").Focus();
                return false;
            }

            if (!Functions.isNumber(myFld.get_item_text("MINSTORE")))
            {
                Functions.MsgBox("数量必须是0－9的数字！");
                return false;
            }

            my_odbc myDb = new my_odbc(pmSys.conn_crm);
            if (myDb.my_odbc_find("SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_CODE='" + myFld.get_item_text("PRODUCT_CODE").Replace("'", "''") + "'" + " AND PRODUCT_ID !='" + myFld.get_item_text("PRODUCT_ID").Replace("'", "''") + "'") > 0)
            {
                Functions.MsgBox("产品编号重复，请检查！");
                myDb.my_odbc_disconnect();
                myFld.get_item("PRODUCT_CODE").Focus();
                return false;
            }


            //如果是品牌产品，则要检查产品品牌比例是否合理，若不合理给予提示
            //允许添加，但给出提示
            if (myFld.get_item_text("LEVELS") != "")
            {
                int nProducts = 0;
                int nBranded = 0;

                string strValue = "";

                if (myDb.my_odbc_find("SELECT * FROM CRM_CONFIG WHERE VARNAME='MAINPRODUCTPERCENT'") > 0)
                {
                    myDb.my_odbc_result("VARVALUE", ref strValue);
                }
                else
                {
                    myDb.my_odbc_disconnect();
                    return true;
                }

                myDb.my_odbc_find("SELECT COUNT(*) AS COUNTS FROM " + pTableName);
                myDb.my_odbc_result("COUNTS", ref nProducts);
                myDb.my_odbc_find("SELECT COUNT(*) AS COUNTS FROM " + pTableName + " WHERE LEVELS>0");
                myDb.my_odbc_result("COUNTS", ref nBranded);

                decimal dBrandShare = 0;

                if (nProducts != 0)
                {
                    dBrandShare = Convert.ToDecimal(nBranded) / Convert.ToDecimal(nProducts);
                }

                if (dBrandShare > Functions.atodec(strValue))
                {
                    Functions.MsgBox("品牌产品量已经超过了设定值，请注意调整！");
                }
                myDb.my_odbc_disconnect();

                return true;
            }
            myDb.my_odbc_disconnect(); 
            return true;
        }

        /// <summary>
        /// Suggests the highest PRODUCT_ID plus 1, or 1 for an empty table. For example, a top id
        /// of 41 gives 42.
        /// </summary>
        private int Get_CurrentId()
        {
            int nId = 0;

            my_odbc myDb = new my_odbc(pmSys.conn_crm);

            int nrow = myDb.my_odbc_find("SELECT TOP 1 * FROM CRM_PRODUCT_INFO ORDER BY PRODUCT_ID DESC");
            if (nrow > 0)
            {
                myDb.my_odbc_result("PRODUCT_ID", ref nId);
                nId++;
            }
            else
            {
                nId = 1;
            }
            myDb.my_odbc_disconnect();
            
            return nId;
        }

        /// <summary>
        /// Null becomes '' and each apostrophe is doubled, so the value stays a single quoted SQL
        /// literal.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }
        
        /// <summary>
        /// Needs a chosen name and a count. The id comes from the hidden box that grid row
        /// selection fills. If an entry already has the same first "-" part, confirming removes it
        /// and appends the new entry at the end. Declining leaves the cart unchanged.
        /// </summary>
        private void btnAdd_toCart_Click(object sender, EventArgs e)
        {
            if (txtProduct_name.Text == "")
            {
                Functions.MsgBox("请选择需要添加的产品！");
                return;
            }
            if (txtProduct_cnt.Text == "")
            {
                Functions.MsgBox("请输入产品的数量！");
                return;
            }

            int i;

            for (i = 0; i < lstCart.Items.Count; i++)
            {
                if (txtProduct_id.Text == lstCart.Items[i].ToString().Split('-')[0])
                {
                    if (Functions.MsgBox_OK("该产品已添加，确定要替换原来的记录吗？"))
                    {
                        this.lstCart.Items.RemoveAt(i);
                        break;
                    }
                    else
                        return;
                }
            }
            lstCart.Items.Add(txtProduct_id.Text + "-" + txtProduct_name.Text + "-" + txtProduct_cnt.Text);
        }

        private void btnRemove_fromCart_Click(object sender, EventArgs e)
        {
            int index = 0;

            // SelectedIndex is -1 when nothing is selected.
            if ((index = lstCart.SelectedIndex) < 0)
            {
                Functions.MsgBox("请从套餐产品中选择要删除的产品信息！");
                return;
            }
            lstCart.Items.RemoveAt(index);
        }

        /// <summary>
        /// Only the Enter key searches, and only the left grid is requeried. The filter is
        /// PRODUCT_TYPE other than 1 with a short code, so type 2 rows also appear. Typed text
        /// matches PYM or the name as a substring, and empty text lists all such rows.
        /// </summary>
        private void txtProduct_name_KeyPress(object sender, KeyPressEventArgs e)
        {
            string strWhere = "SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_TYPE !=1 AND LEN(PRODUCT_CODE)<=" + pmSys_tvs.nProduct_code_len;

            string strName = this.txtProduct_name.Text;

            if (e.KeyChar == '\r')
            {
                if (strName.Length > 0)
                {
                    //按拼音助记码和名称搜索
                    strWhere += string.Format(" AND (PYM like '%{0}%' OR PRODUCT_NAME like '%{0}%')", strName.Replace("'", "''"));
                }

                mydg.refresh(strWhere);
            }
        }

        /// <summary>
        /// Finds the list subform by name inside a frmProduct_Info parent and requeries its grid.
        /// Sets get type 1 rows; other products get every other type plus null. Under any other
        /// parent, nothing is refreshed.
        /// </summary>
        private void Refresh_Grid()
        {
            Form myChildForm = null;

            if (this.ParentForm.GetType().Name == "frmProduct_Info")
            {
                myChildForm = ((frmProduct_Info)this.ParentForm).tabBody_subForm("frmProduct_Info_list");
            }

            string strSql = "";
            if (pType == 1)
            {
                strSql = string.Format("SELECT * FROM {0} WHERE PRODUCT_TYPE=1 ORDER BY PRODUCT_ID", pTableName);
            }
            else
            {
                strSql = string.Format("SELECT * FROM {0} WHERE PRODUCT_TYPE!=1 OR PRODUCT_TYPE IS NULL ORDER BY PRODUCT_ID", pTableName);
            }

            if (myChildForm != null)
            {
                ((frmProduct_Info_list)myChildForm).mydg.refresh(strSql);
            }
        }
        #endregion
    }
}
