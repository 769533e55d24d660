/*
 * Shows a pick list built from a query and returns the chosen row to the caller through Tag and
 * DialogResult. The constructor parses a NAME/TABLE/SQL parameter string, first swapping a bare
 * name listed in pDirect_byName for its full string. Load runs the query once and builds one grid
 * column per result column. Choosing a row, by link click or the Select button, writes every
 * column of that row into Tag and closes with OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// 数据字典窗口: 列出参数中 SQL 的记录(参数形如 "NAME=供应商列表;TABLE=CRM_PRODUCT_PROVIDER;SQL=SELECT ..."),
    /// 选中一条后 Tag 为该记录的 "字段=值;字段=值;...", 取消时 Tag 为 null
    /// </summary>
    public partial class frmDirect : Form
    {
        private string pName = "";
        private string pTableName = "";
        private string pSql = "";
        private my_ToolStrip myToorBar = new my_ToolStrip();
        private my_dataGrid mydg = new my_dataGrid(20);
        /// <summary>
        /// The query result; its columns set both the grid layout and the Tag string built in
        /// Select_Row.
        /// </summary>
        private DataSet pDs = null;

        //只给出名称的数据字典(字段的按钮 Tag 只写了名称)
        private static string[,] pDirect_byName = {
            {"产品全称", "NAME=产品列表;TABLE=CRM_PRODUCT_INFO;SQL=SELECT PRODUCT_NAME,PRODUCT_ID,PRODUCT_CODE,PRODUCT_SNAME,PYM FROM CRM_PRODUCT_INFO ORDER BY PRODUCT_ID"}
        };

        public frmDirect(string parms)
        {
            InitializeComponent();
            // A short name is replaced by its full definition; for example, "产品全称" becomes the
            // product list query.
            for (int i = 0; i < pDirect_byName.GetLength(0); i++)
            {
                if (parms == pDirect_byName[i, 0])
                    parms = pDirect_byName[i, 1];
            }
            pName = Functions.Substring(parms, "NAME", 1);
            pTableName = Functions.Substring(parms, "TABLE", 1);
            pSql = Functions.Substring(parms, "SQL", 1);
            // With no SQL part the whole table is listed; "NAME=X;TABLE=T" gives SELECT * FROM T.
            if (pSql == "")
                pSql = "SELECT * FROM " + pTableName;
        }

        private void frmDirect_Load(object sender, EventArgs e)
        {
            this.Text = "数据字典-" + pName;
            // Tag starts as null, so closing by any path other than Select_Row returns no value.
            this.Tag = null;
            InitToolbar();
            InitDataGridView();
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("确定", "Select", CalriRix.Properties.Resources.mySelectItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("取消", "Cancel", CalriRix.Properties.Resources.myCancelItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        //列表的列就是 SQL 查出的列
        private void InitDataGridView()
        {
            my_odbc myOdbc = new my_odbc(pmSys.conn_crm);
            // The grid columns below are read from pDs.Tables[0], so this query's result must be
            // in place before they are built.
            myOdbc.my_odbc_find(pSql, ref pDs);
            myOdbc.my_odbc_disconnect();

            mydg.SetCaption = pName;
            mydg.SetTable = pTableName;
            mydg.SetSelectStr = pSql;
            mydg.SetConnStr = pmSys.conn_crm;
            int i = 0;
            foreach (DataColumn col in pDs.Tables[0].Columns)
            {
                // Only the first query column gets width 20 and option 4, the rest 15 and 0, so
                // the column order in the SQL decides which column gets the first setting.
                mydg.fill_fld(i, col.ColumnName, col.ColumnName, i == 0 ? 20 : 15, i == 0 ? 4 : 0);
                i++;
            }
            mydg.fill_header(dgvDirect, pDs);
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(mydg_CellLinkClicked);
        }

        //双击选中
        private void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            Select_Row(rows);
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "Select")
            {
                if (dgvDirect.CurrentCell == null)
                    return;
                Select_Row(dgvDirect.CurrentCell.RowIndex);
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
            if (nRow < 0 || nRow >= dgvDirect.RowCount)
                return;
            string strValue = "";
            // Each column becomes "name=value;" with a trailing semicolon. For example, a product
            // row gives "PRODUCT_NAME=A;PRODUCT_ID=7;..." in the query's column order.
            foreach (DataColumn col in pDs.Tables[0].Columns)
                strValue += col.ColumnName + "=" + mydg.get_cell(nRow, col.ColumnName) + ";";
            this.Tag = strValue;
            // Setting DialogResult ends a dialog opened with ShowDialog; the explicit Close also
            // ends a window opened with Show.
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
