/*
 * Shows every row of CRM_PRODUCT_PROVIDER in a grid ordered by PROVIDER_ID and routes toolbar
 * clicks and grid link clicks to actions by button name. Opening a provider, from the Modify
 * button or a grid link, goes through Open_Provider. Open_Provider reads PROVIDER_ID from the
 * chosen row and hands a frmProduct_Supply_edit to fun_CRM.tabBody_AddForm, passing this list as
 * the edit form's second constructor argument. Reflash_dgv is public, so any holder of that
 * reference can reload the grid.
 */
using System;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// 供应商列表(CRM_PRODUCT_PROVIDER), 供应商信息窗口的第一页; 新添或修改时在新页中打开供应商编辑窗口
    /// </summary>
    public partial class frmProduct_Supply_list : Form
    {
        /// <summary>
        /// Used both as the grid's table and inside its SELECT text, so changing it changes both.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_PROVIDER";
        private my_ToolStrip myToorBar = new my_ToolStrip();
        private my_dataGrid mydg = new my_dataGrid(20);

        public frmProduct_Supply_list()
        {
            InitializeComponent();
        }

        private void frmProduct_Supply_list_Load(object sender, EventArgs e)
        {
            this.Text = "供应商列表";
            InitToolbar();
            InitDataGridView();
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("新添", "AddNew", CalriRix.Properties.Resources.myAddNewItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("修改", "Modify", CalriRix.Properties.Resources.myModifyItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("刷新", "Refresh", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void InitDataGridView()
        {
            // Column positions come from i++, so the eleven fields get positions 0 to 10 in the
            // order written; inserting a line shifts every later position.
            int i = 0;
            mydg.SetTable = pTableName;
            mydg.SetSelectStr = "SELECT * FROM " + pTableName + " ORDER BY PROVIDER_ID";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.fill_fld(i++, "供应商编号", "PROVIDER_ID", 12, 4);
            mydg.fill_fld(i++, "供应商名称", "PROVIDER_NAME", 30, 4);
            mydg.fill_fld(i++, "联系人", "PERSON", 10);
            mydg.fill_fld(i++, "电话", "TEL", 15);
            mydg.fill_fld(i++, "移动电话", "MOBILE", 15);
            mydg.fill_fld(i++, "传真", "FAX", 15);
            mydg.fill_fld(i++, "邮编", "ZIP", 8);
            mydg.fill_fld(i++, "地址", "ADDR", 30);
            mydg.fill_fld(i++, "EMAIL", "EMAIL", 20);
            mydg.fill_fld(i++, "详细网址", "URL", 20);
            mydg.fill_fld(i++, "其它注释", "MEMO", 30);
            mydg.fill_header(dgvProvider);
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(mydg_CellLinkClicked);
        }

        private void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            Open_Provider(rows);
        }

        private void Open_Provider(int nRow)
        {
            // A negative row index, such as one reported for a header cell, opens nothing.
            if (nRow < 0)
                return;
            string strId = mydg.get_cell(nRow, "PROVIDER_ID");
            // An empty PROVIDER_ID opens nothing, so only rows with a key get an edit page; for id
            // P01 the page title becomes 供应商-P01.
            if (strId == "")
                return;
            fun_CRM.tabBody_AddForm(this, "供应商-" + strId, new frmProduct_Supply_edit(strId, this));
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                // Passes an empty id, the same value Open_Provider refuses for existing rows, so
                // the edit form gets no existing key.
                fun_CRM.tabBody_AddForm(this, "新添供应商", new frmProduct_Supply_edit("", this));
            }
            else if (name == "Modify")
            {
                // CurrentCell is null when the grid has no selected cell, for example when it
                // holds no rows.
                if (dgvProvider.CurrentCell == null)
                    return;
                Open_Provider(dgvProvider.CurrentCell.RowIndex);
            }
            else if (name == "Refresh")
            {
                Reflash_dgv();
            }
            else if (name == "Close")
            {
                this.Close();
            }
        }

        //刷新列表
        public void Reflash_dgv()
        {
            mydg.refresh();
        }
    }
}
