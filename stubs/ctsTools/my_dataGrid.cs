// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_dataGrid: binds a DataGridView to a query, with columns addressed by column name.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ctsTools
{
	public class my_dataGrid
	{
		public event CellLinkClickedEventHandler CellLinkClicked;

		public my_dataGrid(int nCols) { throw new NotImplementedException(); }

		public string SetTable { set { throw new NotImplementedException(); } }
		public string SetSelectStr { set { throw new NotImplementedException(); } }
		public string SetConnStr { set { throw new NotImplementedException(); } }
		public string SetCaption { set { throw new NotImplementedException(); } }
		public int SetRowHeaderWidth { set { throw new NotImplementedException(); } }
		public bool AllowRowsNumVisibale { set { throw new NotImplementedException(); } }
		public bool isFilled { get { throw new NotImplementedException(); } }
		public DataGridView myDataGridView { get { throw new NotImplementedException(); } }

		public void fill_fld(int index, string caption, string name, int width = 10, int style = 0, string param = "") { throw new NotImplementedException(); }
		public void fill_fld(int index, string caption, string name, int width, e_DataGridColumnStyle style, string param = "") { throw new NotImplementedException(); }
		public void set_cols_cbo_list(string name, string items) { throw new NotImplementedException(); }
		public void set_cols_cbo_list(string name, string sql, string fields, string conn) { throw new NotImplementedException(); }
		public void set_rows_color(string col, string cond, Color c) { throw new NotImplementedException(); }

		public void fill_header(DataGridView dgv) { throw new NotImplementedException(); }
		public void fill_header(DataGridView dgv, DataSet ds) { throw new NotImplementedException(); }
		public void fill_header(DataGridView dgv, string keyCol, string where) { throw new NotImplementedException(); }
		public void refresh() { throw new NotImplementedException(); }
		public void refresh(string sql) { throw new NotImplementedException(); }
		public void refresh(string keyCol, string where) { throw new NotImplementedException(); }
		public void refresh(DataTable dt) { throw new NotImplementedException(); }

		public string get_cell(int row, string col) { throw new NotImplementedException(); }
		public void set_cell(int row, string col, string v) { throw new NotImplementedException(); }
		public bool isExist(string col) { throw new NotImplementedException(); }
		public bool isSelected(int row) { throw new NotImplementedException(); }
		public int set_rows_pos(string col, string value) { throw new NotImplementedException(); }
		public void Clear() { throw new NotImplementedException(); }
	}
}
