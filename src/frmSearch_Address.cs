/*
 * A picker that lists address and zip pairs found in CRM_CASE2 and CRM_PRODUCT_DELIVER for the
 * given phone or zip. Load clears Tag and sets up the grid with a query that returns no rows.
 * Fill_Address then loads the real rows through fun_CRM.odbc_select and hands them to the grid.
 * Choosing a row, by link click or the Select button, writes the pair into Tag and closes with OK;
 * Cancel leaves Tag null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// 查找地址: 列出该电话或邮编以前的订单和配送用过的地址, 选中后 Tag 为 "ADDRESS=...;ZIP=...",
    /// 取消时 Tag 为 null
    /// </summary>
    public partial class frmSearch_Address : Form
    {
        private string pTel = "";
        private string pZip = "";
        private my_ToolStrip myToorBar = new my_ToolStrip();
        private my_dataGrid mydg = new my_dataGrid(10);

        public frmSearch_Address(string tel, string zip, string parms)
        {
            InitializeComponent();
            pTel = tel;
            pZip = zip;
        }

        private void frmSearch_Address_Load(object sender, EventArgs e)
        {
            this.Text = "查找地址";
            this.Tag = null;
            InitToolbar();
            InitDataGridView();
            Fill_Address();
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("确定", "Select", CalriRix.Properties.Resources.mySelectItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("取消", "Cancel", CalriRix.Properties.Resources.myCancelItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void InitDataGridView()
        {
            mydg.SetTable = "CRM_CASE2";
            // WHERE 1<>1 matches nothing, so the grid's own query returns no rows; its data comes
            // from Fill_Address.
            mydg.SetSelectStr = "SELECT ADDRESS,ZIP FROM CRM_CASE2 WHERE 1<>1";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.fill_fld(0, "详细地址", "ADDRESS", 60, 4);
            mydg.fill_fld(1, "邮编", "ZIP", 10);
            mydg.fill_header(dgvAddress);
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(mydg_CellLinkClicked);
        }

        //订单和配送记录中该电话或邮编用过的地址
        private void Fill_Address()
        {
            // The condition appears in both halves of the UNION, so the four ? placeholders take
            // tel, zip, tel, zip in that order. The <>'' tests stop an empty phone or zip from
            // matching every blank row, and UNION drops repeated pairs.
            string strWhere = " WHERE ((TEL=? AND TEL<>'') OR (ZIP=? AND ZIP<>'')) AND ADDRESS<>''";
            DataTable dt = fun_CRM.odbc_select("CRM_CASE2", "SELECT ADDRESS,ZIP FROM CRM_CASE2" + strWhere
                + " UNION SELECT ADDRESS,ZIP FROM CRM_PRODUCT_DELIVER" + strWhere, pTel.Trim(), pZip.Trim(), pTel.Trim(), pZip.Trim());
            mydg.refresh(dt);
        }

        private void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            Select_Row(rows);
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "Select")
            {
                if (dgvAddress.CurrentCell == null)
                    return;
                Select_Row(dgvAddress.CurrentCell.RowIndex);
            }
            else if (name == "Cancel")
            {
                this.Tag = null;
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void Select_Row(int nRow)
        {
            // Rejects the header row (-1) and any index past the last row.
            if (nRow < 0 || nRow >= dgvAddress.RowCount)
                return;
            // For address A and zip Z, Tag becomes ADDRESS=A;ZIP=Z.
            this.Tag = "ADDRESS=" + mydg.get_cell(nRow, "ADDRESS") + ";ZIP=" + mydg.get_cell(nRow, "ZIP");
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
