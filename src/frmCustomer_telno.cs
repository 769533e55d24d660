/*
 * Edits links between phone numbers and customers in CRM_CUSTOMER_TELNO. The grid lists every link
 * whose TEL matches the given phone or whose USERID matches the given customer, limited to one
 * UTYPE when a type is given. Picking a row copies it into the edit fields and remembers its TEL
 * and USERID as the key of the record being edited. Save updates that record, or inserts a new one
 * when no key is remembered, then reloads the list. Delete removes the remembered record after the
 * user confirms.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// 关联电话: 列出该电话(或客户)在 CRM_CUSTOMER_TELNO 中关联的客户, 可新添、修改、删除关联;
    /// nType 为客户类型, -1 表示所有类型
    /// </summary>
    public partial class frmCustomer_telno : Form
    {
        private string pTableName = "CRM_CUSTOMER_TELNO";
        private string pUserid = "";
        private string pTel = "";
        /// <summary>
        /// Any negative value means no UTYPE filter. A value of 0 or more both filters the list and
        /// pre-fills the type of new links.
        /// </summary>
        private int pType = -1;
        //当前选中的关联(修改和删除的对象), 新添时为空
        private string pOld_tel = "";
        /// <summary>
        /// Together with pOld_tel this is the WHERE key for UPDATE and DELETE. An empty pOld_tel
        /// alone marks the form as adding a new link.
        /// </summary>
        private string pOld_userid = "";
        private my_ToolStrip myToorBar = new my_ToolStrip();
        private my_Field myFld = new my_Field(2);
        private my_dataGrid mydg = new my_dataGrid(10);

        public frmCustomer_telno(string userid, string tel, int nType)
        {
            InitializeComponent();
            pUserid = userid;
            pTel = tel;
            pType = nType;
        }

        private void frmCustomer_telno_Load(object sender, EventArgs e)
        {
            this.Text = "关联电话-" + pTel;
            InitToolbar();
            InitField();
            InitDataGridView();
            Fill_List();
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("新添", "AddNew", CalriRix.Properties.Resources.myAddNewItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("保存", "Save", CalriRix.Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("删除", "Delete", CalriRix.Properties.Resources.myDeleteItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void InitField()
        {
            myFld.SetCaption = "关联电话";
            myFld.fill_fld("电话号码", "TEL", 20);
            myFld.fill_fld("客户代码", "USERID", 20);
            myFld.fill_fld("客户名称", "UNAME", 30);
            myFld.fill_fld("客户类型", "UTYPE", 10, 0, true, false, "", "int");
            myFld.fill_gpBox(gbTelno);
        }

        private void InitDataGridView()
        {
            int i = 0;
            mydg.SetTable = pTableName;
            mydg.SetSelectStr = "SELECT * FROM " + pTableName + " WHERE 1<>1";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.fill_fld(i++, "电话号码", "TEL", 15);
            mydg.fill_fld(i++, "客户代码", "USERID", 16, 4);
            mydg.fill_fld(i++, "客户名称", "UNAME", 30);
            mydg.fill_fld(i++, "客户类型", "UTYPE", 10);
            mydg.fill_header(dgvTelno);
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(mydg_CellLinkClicked);
        }

        //该电话或该客户的所有关联
        private void Fill_List()
        {
            // The <>'' guards stop an empty phone or code from matching every row with an empty
            // column. With pTel "" and pUserid "C01", only the rows for C01 are listed.
            string strSql = "SELECT * FROM " + pTableName + " WHERE ((TEL=? AND TEL<>'') OR (USERID=? AND USERID<>''))";
            // For example, pType 2 appends " AND UTYPE=2".
            if (pType >= 0)
                strSql += " AND UTYPE=" + pType;
            // pTel and pUserid are passed in the order of the two ? placeholders.
            mydg.refresh(fun_CRM.odbc_select(pTableName, strSql + " ORDER BY TEL,USERID", pTel, pUserid));
            // After each reload the first row is loaded for editing. With no rows, the fields fall
            // back to this window's own phone, customer and type, in add-new mode.
            if (dgvTelno.RowCount > 0)
                Show_Row(0);
            else
                Fill_Text_default();
        }

        private void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            Show_Row(rows);
        }

        private void Show_Row(int nRow)
        {
            if (nRow < 0 || nRow >= dgvTelno.RowCount)
                return;
            // The key is taken from the grid, not from the edit fields, so an UPDATE still finds
            // the original row after the user edits TEL or USERID.
            pOld_tel = mydg.get_cell(nRow, "TEL");
            pOld_userid = mydg.get_cell(nRow, "USERID");
            myFld.set_item_text("TEL", pOld_tel);
            myFld.set_item_text("USERID", pOld_userid);
            myFld.set_item_text("UNAME", mydg.get_cell(nRow, "UNAME"));
            myFld.set_item_text("UTYPE", mydg.get_cell(nRow, "UTYPE"));
        }

        private void Fill_Text_default()
        {
            pOld_tel = "";
            pOld_userid = "";
            myFld.set_item_text("TEL", pTel);
            myFld.set_item_text("USERID", pUserid);
            myFld.set_item_text("UNAME", "");
            // A negative type leaves the field blank rather than showing -1.
            myFld.set_item_text("UTYPE", pType >= 0 ? pType.ToString() : "");
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                Fill_Text_default();
            }
            else if (name == "Save")
            {
                string strTel = myFld.get_item_text("TEL").Trim();
                string strUserid = myFld.get_item_text("USERID").Trim();
                if (strTel == "")
                {
                    Functions.MsgBox("电话号码不能为空！");
                    return;
                }
                if (strUserid == "")
                {
                    Functions.MsgBox("客户代码不能为空！");
                    return;
                }
                // A blank type is stored as database NULL; any other text is converted with
                // Functions.atoi.
                object oType = DBNull.Value;
                if (myFld.get_item_text("UTYPE").Trim() != "")
                    oType = Functions.atoi(myFld.get_item_text("UTYPE"));
                // An UPDATE may change TEL and USERID themselves, because the WHERE uses the
                // remembered old pair.
                if (pOld_tel != "")
                    fun_CRM.odbc_do("UPDATE " + pTableName + " SET TEL=?,USERID=?,UNAME=?,UTYPE=? WHERE TEL=? AND USERID=?",
                        strTel, strUserid, myFld.get_item_text("UNAME"), oType, pOld_tel, pOld_userid);
                else
                    fun_CRM.odbc_do("INSERT INTO " + pTableName + " (TEL,USERID,UNAME,UTYPE) VALUES (?,?,?,?)",
                        strTel, strUserid, myFld.get_item_text("UNAME"), oType);
                // The reload shows row 0, so the saved link is then looked up by USERID and shown;
                // Show_Row ignores an index outside the grid. A link whose TEL and USERID both
                // differ from this window's phone and customer is not listed after the reload.
                Fill_List();
                Show_Row(mydg.set_rows_pos("USERID", strUserid));
                Functions.MsgBox("保存关联电话成功！");
            }
            else if (name == "Delete")
            {
                // In add-new mode nothing is remembered, so there is nothing to delete.
                if (pOld_tel == "")
                    return;
                if (Functions.MsgBox_OK("确定要删除电话<" + pOld_tel + ">与客户<" + pOld_userid + ">的关联吗？"))
                {
                    fun_CRM.odbc_do("DELETE FROM " + pTableName + " WHERE TEL=? AND USERID=?", pOld_tel, pOld_userid);
                    // The reload also resets the remembered key to the first remaining row, or to
                    // add-new mode.
                    Fill_List();
                }
            }
            else if (name == "Close")
            {
                Close();
            }
        }
    }
}
