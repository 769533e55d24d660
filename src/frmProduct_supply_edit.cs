/*
 * Edits one supplier row in CRM_PRODUCT_PROVIDER through a text-field panel and a four-button
 * toolbar. On load the form sizes itself, builds the toolbar, registers the eleven fields, then
 * fills them from the row whose PROVIDER_ID was passed in, or blanks them when none was. The
 * shared state is strProviderId: the constructor sets it, AddNew clears it, Save overwrites it
 * from the PROVIDER_ID box, and Delete uses it. Save updates the row when the lookup returns 1 and
 * inserts a new row otherwise. Only a confirmed Delete closes the form and refreshes the owning
 * list.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;


namespace CalriRix
{
    /// <summary>
    /// 供应商信息编辑窗体
    /// </summary>
    public class frmProduct_Supply_edit : Form
    {
        #region "构造函数及字段"

        //字段
        string strProviderId = "";
        /// <summary>
        /// Toolbar helper; InitToolbar registers its buttons by name, and myToorBar_btnItemClick
        /// receives those names back.
        /// </summary>
        ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();
        /// <summary>
        /// Field panel holding the text boxes, addressed by column name; Fill_frame must register
        /// them before any get or set call.
        /// </summary>
        ctsTools.my_Field myFld = new ctsTools.my_Field(2);
        /// <summary>
        /// Used by Fill_Text, Save's update and insert, and Delete. Save's existence lookup and
        /// Get_CurrentId write the table name literally, so a rename must change them too.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_PROVIDER";
        /// <summary>
        /// Owning list form, refreshed after a delete; stays null with the parameterless
        /// constructor.
        /// </summary>
        frmProduct_Supply_list myform;

        //构造函数
        public frmProduct_Supply_edit()
        {
            // Leaves strProviderId empty, so the form opens with blank fields.
            InitializeComponent();
        }
        /// <summary>
        /// strPara is the supplier id to load; an empty string opens a blank form for a new
        /// supplier.
        /// </summary>
        public frmProduct_Supply_edit(string strPara, frmProduct_Supply_list myownerform)
        {
            InitializeComponent();
            strProviderId = strPara;
            myform = myownerform;
        }

        #endregion

        #region "初始化及页面布局"

        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void frmProduct_Supply_edit_Load(object sender, EventArgs e)
        {
            this.Text = "产品供应商列表";
            // The steps run in this order because Fill_Text writes into fields that Fill_frame
            // creates.
            fun_CRM.fill_fit_form_size(this);
            InitToolbar();
            Fill_frame(); //填充Frame
            Fill_Text(strProviderId); //填充文本框数据
        }

        /// <summary>
        /// 填充文本框架布局
        /// </summary>
        private void Fill_frame()
        {
            myFld.SetCaption = "供应商详细信息";
            // Each call takes a caption, a column name and a number; the column name is the key
            // used later by get_item_text, set_item_text and Load.
            myFld.fill_fld("供应商编号", "PROVIDER_ID", 20);
            myFld.fill_fld("供应商名称", "PROVIDER_NAME", 20);
            myFld.fill_fld("联系人", "PERSON", 10);
            myFld.fill_fld("邮编", "ZIP", 10);
            myFld.fill_fld("地址", "ADDR", 15);
            myFld.fill_fld("电话", "TEL", 10);
            myFld.fill_fld("移动电话", "MOBILE", 10);
            myFld.fill_fld("传真", "FAX", 16);
            myFld.fill_fld("EMAIL", "EMAIL", 16);
            myFld.fill_fld("详细网址", "URL", 16);
            myFld.fill_fld("其它注释", "MEMO", 250);
            // Runs after all fields are registered, so every field above goes into the group box.
            myFld.fill_gpBox(gbProduct_edit);
        }

        /// <summary>
        /// 填充文本框内容
        /// </summary>
        private void Fill_Text(string strId)
        {
            // An empty id means no row to load, so every field is set to "" and no query is run.
            if (strId == "")
            {
                Fill_Text_default();
                return;
            }
            DataTable rs = new DataTable();
            // The id is quoted with Sql_Quote before it goes into the WHERE clause.
            string strSql = string.Format("SELECT * FROM {0} WHERE PROVIDER_ID='{1}'", pTableName, Sql_Quote(strId));
            ctsTools.my_odbc _db = new ctsTools.my_odbc(pmSys.conn_crm);
            _db.my_odbc_find(strSql, ref rs);
            // The field panel is filled from the returned table.
            myFld.Load(rs);
            _db.my_odbc_disconnect();
        }
        /// <summary>
        /// 无记录时默认值
        /// </summary>
        private void Fill_Text_default()
        {
            // Lists the same eleven columns that Fill_frame registers.
            myFld.set_item_text("PROVIDER_ID", "");
            myFld.set_item_text("PROVIDER_NAME", "");
            myFld.set_item_text("PERSON", "");
            myFld.set_item_text("ZIP", "");
            myFld.set_item_text("ADDR", "");
            myFld.set_item_text("TEL", "");
            myFld.set_item_text("MOBILE", "");
            myFld.set_item_text("FAX", "");
            myFld.set_item_text("EMAIL", "");
            myFld.set_item_text("URL", "");
            myFld.set_item_text("MEMO", "");
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        private static string Sql_Quote(string s)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil; null becomes "".
            return s == null ? "" : s.Replace("'", "''");
        }

        #endregion

        #region"初始化工具条及响应函数"

        /// <summary>
        /// 初始化工具条按钮
        /// </summary>
        private void InitToolbar()
        {
            //填充工具条内容
            myToorBar.fill_fld("新添", "AddNew", CalriRix.Properties.Resources.myAddNewItem_Image);
            // Separators are registered like buttons, each under its own name.
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("保存", "Save", CalriRix.Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("删除", "Delete", CalriRix.Properties.Resources.myDeleteItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            // The handler is attached after the strip is filled; it dispatches on the names
            // registered above.
            myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
           

        }
        /// <summary>
        /// 工具条响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="name"></param>
        /// <param name="parms"></param>
        /// <param name="nparms"></param>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {

            if (name == "AddNew")
            {
                // Clears the text boxes and strProviderId, so Delete right after this targets no
                // supplier until the new one is saved.
                strProviderId = "";
                Fill_Text_default();
                return;
            }
            if (name == "Save")
            {
                //判断是否存在该供应商记录
                strProviderId = myFld.get_item_text("PROVIDER_ID");
                Hashtable htb = new Hashtable();
                ctsTools.my_odbc _db = new ctsTools.my_odbc(pmSys.conn_crm);
                // A result of 1 takes the update branch; any other result inserts a new row.
                int nRet = _db.my_odbc_find("SELECT * FROM CRM_PRODUCT_PROVIDER WHERE PROVIDER_ID='"+ Sql_Quote(strProviderId) + "'");
                if (nRet == 1)
                {
                    // Check_Info runs after the lookup, so an empty id still queries the table
                    // before the message appears.
                    if (Check_Info())
                    {
                        htb = myFld.Save();
                        // The Hashtable from myFld.Save() is passed as the update values, limited
                        // by the PROVIDER_ID condition.
                        _db.my_odbc_update(pTableName, htb, "PROVIDER_ID='" + Sql_Quote(strProviderId) + "'");
                        ctsTools.Functions.MsgBox("保存供应商信息成功！");
                    }
                }
                else
                {
                    if (Check_Info())
                    {
                        // Starts a new record; the my_odbc_set calls stage its values, and
                        // my_odbc_addnew writes them to pTableName.
                        _db.my_odbc_set_new();
                        _db.my_odbc_set("PROVIDER_ID", myFld.get_item_text("PROVIDER_ID"));
                        _db.my_odbc_set("PROVIDER_NAME", myFld.get_item_text("PROVIDER_NAME"));
                        _db.my_odbc_set("PERSON", myFld.get_item_text("PERSON"));
                        _db.my_odbc_set("ADDR", myFld.get_item_text("ADDR"));
                        _db.my_odbc_set("TEL", myFld.get_item_text("TEL"));
                        _db.my_odbc_set("MOBILE", myFld.get_item_text("MOBILE"));
                        _db.my_odbc_set("FAX", myFld.get_item_text("FAX"));
                        _db.my_odbc_set("ZIP", myFld.get_item_text("ZIP"));
                        
                        _db.my_odbc_set("EMAIL", myFld.get_item_text("EMAIL"));
                        _db.my_odbc_set("URL", myFld.get_item_text("URL"));
                        _db.my_odbc_set("MEMO", myFld.get_item_text("MEMO"));
                        _db.my_odbc_addnew(pTableName);
                        ctsTools.Functions.MsgBox("添加供应商信息成功！");
                    }
                }
                // Reached on both branches, including when Check_Info fails, so the connection is
                // always closed.
                _db.my_odbc_disconnect();
                return;
            }
            if (name == "Delete")
            {
                // Choosing No skips the delete and leaves the form open.
                if (MessageBox.Show("您确定要删除供应商编号为<" + strProviderId + ">的资料吗？", "删除确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ctsTools.my_odbc _db = new ctsTools.my_odbc(pmSys.conn_crm);
                    _db.my_odbc_delete(pTableName, "PROVIDER_ID='" + Sql_Quote(strProviderId) + "'");
                    // Deletes by strProviderId, which holds the id passed in at construction or the
                    // PROVIDER_ID read at the last Save, not necessarily what the text box shows
                    // now.
                    _db.my_odbc_disconnect();
                    // Only a confirmed delete closes the form and refreshes the owner list; myform
                    // is null when the parameterless constructor was used.
                    Close();
                    myform.Reflash_dgv();//刷新列表
                }

                return;
            }
            if (name == "Close")
                Close();
        }


        /// <summary>
        /// 检测必填条件
        /// </summary>
        /// <returns></returns>
        private bool Check_Info()
        {
            // Checks the two required fields in order. The first empty one shows a message, gets
            // focus and returns false. Only an exact empty string fails, so a blank of spaces
            // passes.
            if (myFld.get_item_text("PROVIDER_ID") == "")
            {
                ctsTools.Functions.MsgBox("供应商编号不能为空，请检查！");
                myFld.get_item("PROVIDER_ID").Focus();
                return false;
            }

            

            // Reads the control's Text directly, whereas the id check goes through get_item_text.
            if (myFld.get_item("PROVIDER_NAME").Text == "")
            {
                ctsTools.Functions.MsgBox("供应商名称不能为空，请检查！");
                myFld.get_item("PROVIDER_NAME").Focus();
                return false;
            }
            return true;
        }
       
        /// <summary>
        /// 获取ID号
        /// </summary>
        /// <returns></returns>
        private int Get_CurrentId()
        {
            // Returns one more than the PROVIDER_ID of the first row sorted descending. A top id
            // of 41 gives 42.
            ctsTools.my_odbc _db = new ctsTools.my_odbc(pmSys.conn_crm);
            //取得最后一个ID，并增1
            _db.my_odbc_find("SELECT TOP 1 * FROM CRM_PRODUCT_PROVIDER ORDER BY PROVIDER_ID DESC");
            int nId = 0;
            _db.my_odbc_result("PROVIDER_ID",ref nId);
            _db.my_odbc_disconnect();
            return nId + 1;
        }

        #endregion

        #region"页面控件布局代码"
        /// <summary>
        /// 清除该窗体使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only when called from Dispose(), not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器管理的所有控件
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The toolbar strip and the group box are created in InitializeComponent and filled at run
        /// time by myToorBar and myFld.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.GroupBox gbProduct_edit;

        /// <summary>
        /// 设计器支持所需的方法，不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.gbProduct_edit = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(531, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // gbProduct_edit
            // 
            this.gbProduct_edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbProduct_edit.Location = new System.Drawing.Point(0, 25);
            this.gbProduct_edit.Name = "gbProduct_edit";
            this.gbProduct_edit.Size = new System.Drawing.Size(531, 316);
            this.gbProduct_edit.TabIndex = 2;
            this.gbProduct_edit.TabStop = false;
            this.gbProduct_edit.Text = "groupBox1";
            // 
            // frmProduct_Supply_edit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 341);
            this.Controls.Add(this.gbProduct_edit);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmProduct_Supply_edit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmProduct_Supply_edit";
            this.Load += new System.EventHandler(this.frmProduct_Supply_edit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
         #endregion
    }
}
