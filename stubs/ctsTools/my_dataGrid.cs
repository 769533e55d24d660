// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_dataGrid: binds a DataGridView to a query, with columns addressed by column name.
// The grid shows a DataTable through a BindingSource (dgv.DataSource). Columns are declared by index with
// fill_fld; a list column shows the text of its code (set_cols_cbo_list) while get_cell gives the code.
// A double click on a row, or a click on a link column, raises CellLinkClicked with the column's field name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ctsTools
{
	public class my_dataGrid
	{
		public event CellLinkClickedEventHandler CellLinkClicked;

		//列定义
		private class GridColumn
		{
			public string caption, name, param;
			public int width, style;
			public my_Field.ListItems list;
		}

		private List<GridColumn> cols = new List<GridColumn>();
		private List<KeyValuePair<string[], Color>> rowColors = new List<KeyValuePair<string[], Color>>();
		private string strTable = "", strSelect = "", strConn = "", strCurrent = "";
		private bool bRowsNum = true, bFilled;
		private int nRowHeaderWidth = -1;
		private DataGridView dgv;
		private BindingSource bs = new BindingSource();

		public my_dataGrid(int nCols) { }

		public string SetTable { set { strTable = value; } }
		public string SetSelectStr { set { strSelect = value; } }
		public string SetConnStr { set { strConn = value; } }
		public string SetCaption { set { } }
		public int SetRowHeaderWidth { set { nRowHeaderWidth = value; } }
		public bool AllowRowsNumVisibale { set { bRowsNum = value; } }
		public bool isFilled { get { return bFilled; } }
		public DataGridView myDataGridView { get { return dgv; } }

		//style: 0-变量 1-下拉列表 2-日期 3-小数 4-数字 5-日期时间 6-连接 7-图像 8-选择框
		public void fill_fld(int index, string caption, string name, int width = 10, int style = 0, string param = "")
		{
			GridColumn c = new GridColumn { caption = caption, name = name.Trim(), width = width, style = style, param = param ?? "" };
			while (cols.Count <= index) cols.Add(null);
			cols[index] = c;
		}

		public void fill_fld(int index, string caption, string name, int width, e_DataGridColumnStyle style, string param = "")
		{
			fill_fld(index, caption, name, width, (int)style, param);
		}

		private GridColumn column(string name)
		{
			return cols.Find(delegate (GridColumn c) { return c != null && string.Equals(c.name, name.Trim(), StringComparison.OrdinalIgnoreCase); });
		}

		public void set_cols_cbo_list(string name, string items)
		{
			GridColumn c = column(name);
			if (c != null) c.list = my_Field.ListItems.FromString(items, false);
		}

		public void set_cols_cbo_list(string name, string sql, string fields, string conn)
		{
			GridColumn c = column(name);
			if (c != null) c.list = my_Field.ListItems.FromSql(sql, fields, conn);
		}

		//cond: "$=0" ($ 代表列 col)，或完整的过滤条件
		public void set_rows_color(string col, string cond, Color c)
		{
			rowColors.Add(new KeyValuePair<string[], Color>(new string[] { col, cond }, c));
		}

		public void fill_header(DataGridView dgv)
		{
			strCurrent = SelectStr();
			fill_header(dgv, query(strCurrent));
		}

		public void fill_header(DataGridView dgv, DataSet ds)
		{
			strCurrent = SelectStr();
			fill_header(dgv, ds.Tables[0]);
		}

		public void fill_header(DataGridView dgv, string keyCol, string where)
		{
			strCurrent = "SELECT * FROM " + strTable + " WHERE " + where;
			fill_header(dgv, query(strCurrent));
		}

		private string SelectStr()
		{
			return strSelect != "" ? strSelect : "SELECT * FROM " + strTable;
		}

		private void fill_header(DataGridView grid, DataTable dt)
		{
			if (dgv != grid)
			{
				dgv = grid;
				dgv.CellDoubleClick += dgv_CellDoubleClick;
				dgv.CellContentClick += dgv_CellContentClick;
				dgv.CellFormatting += dgv_CellFormatting;
				dgv.DataBindingComplete += delegate { paint_rows(); };
				dgv.RowPostPaint += dgv_RowPostPaint;
			}
			dgv.AutoGenerateColumns = false;
			dgv.AllowUserToAddRows = false;
			dgv.AllowUserToDeleteRows = false;
			dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgv.RowHeadersVisible = nRowHeaderWidth != 0;
			dgv.DataSource = null;
			dgv.Columns.Clear();
			foreach (GridColumn c in cols)
			{
				if (c == null) continue;
				DataGridViewColumn gc;
				if (c.style == 8) gc = new DataGridViewCheckBoxColumn();
				else if (c.style == 4 || c.style == 6 || c.style == 7) gc = new DataGridViewLinkColumn();
				else gc = new DataGridViewTextBoxColumn();
				gc.Name = c.name;
				gc.DataPropertyName = c.name;
				gc.HeaderText = c.caption;
				gc.ReadOnly = c.style != 8;
				gc.SortMode = DataGridViewColumnSortMode.Automatic;
				if (c.width == 0) gc.Visible = false;
				else if (c.width < 0)
				{
					gc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
					gc.MinimumWidth = 100;
				}
				else gc.Width = c.width * 8 + 8;
				dgv.Columns.Add(gc);
				//图像、连接列显示标题文字(Mono 要在列加入表格之后才能设置)
				if (c.style == 6 || c.style == 7)
				{
					((DataGridViewLinkColumn)gc).Text = c.caption;
					((DataGridViewLinkColumn)gc).UseColumnTextForLinkValue = true;
				}
			}
			bind(dt);
			bFilled = true;
		}

		private DataTable query(string sql)
		{
			DataTable dt = null;
			my_odbc odbc = new my_odbc(strConn);
			odbc.my_odbc_find(sql, ref dt);
			odbc.my_odbc_disconnect();
			return dt ?? new DataTable();
		}

		//数据里没有的列(选择框、连接等)补为空列
		private void bind(DataTable dt)
		{
			foreach (GridColumn c in cols)
			{
				if (c == null || dt.Columns.Contains(c.name)) continue;
				DataColumn dc = dt.Columns.Add(c.name, c.style == 8 ? typeof(bool) : typeof(string));
				if (c.style == 8) foreach (DataRow r in dt.Rows) r[dc] = false;
			}
			bs.DataSource = dt;
			if (dgv == null) return;
			if (dgv.DataSource != bs) dgv.DataSource = bs;
			paint_rows();
		}

		public void refresh()
		{
			refresh(strCurrent != "" ? strCurrent : SelectStr());
		}

		public void refresh(string sql)
		{
			strCurrent = sql;
			bind(query(sql));
		}

		public void refresh(string keyCol, string where)
		{
			refresh("SELECT * FROM " + strTable + " WHERE " + where);
		}

		public void refresh(DataTable dt)
		{
			bind(dt);
		}

		private DataRow row(int nRow)
		{
			if (nRow < 0 || nRow >= bs.Count) return null;
			DataRowView v = bs[nRow] as DataRowView;
			return v == null ? null : v.Row;
		}

		public string get_cell(int nRow, string col)
		{
			DataRow r = row(nRow);
			if (r == null || !r.Table.Columns.Contains(col.Trim())) return "";
			return my_Field.ValueToString(r[col.Trim()], "");
		}

		public void set_cell(int nRow, string col, string v)
		{
			DataRow r = row(nRow);
			if (r == null || !r.Table.Columns.Contains(col.Trim())) return;
			DataColumn dc = r.Table.Columns[col.Trim()];
			r[dc] = (v == "" && dc.DataType != typeof(string)) ? (object)DBNull.Value : Convert.ChangeType(v, dc.DataType);
		}

		public bool isExist(string col)
		{
			return column(col) != null;
		}

		public bool isSelected(int nRow)
		{
			if (dgv != null) dgv.EndEdit();
			GridColumn c = cols.Find(delegate (GridColumn x) { return x != null && x.style == 8; });
			DataRow r = row(nRow);
			if (c == null || r == null) return false;
			return r[c.name] is bool && (bool)r[c.name];
		}

		public int set_rows_pos(string col, string value)
		{
			for (int i = 0; i < bs.Count; i++)
			{
				if (get_cell(i, col) != value) continue;
				bs.Position = i;
				return i;
			}
			return -1;
		}

		public void Clear()
		{
			cols.Clear();
			rowColors.Clear();
			strCurrent = "";
			bFilled = false;
			if (dgv == null) return;
			dgv.DataSource = null;
			dgv.Columns.Clear();
		}

		//按条件给行着色
		private void paint_rows()
		{
			DataTable dt = bs.DataSource as DataTable;
			if (dgv == null || dt == null || rowColors.Count == 0) return;
			Dictionary<DataRow, Color> colors = new Dictionary<DataRow, Color>();
			foreach (KeyValuePair<string[], Color> rc in rowColors)
			{
				string col = rc.Key[0], cond = rc.Key[1].Trim();
				if (cond == "") continue;
				if (cond.StartsWith("$="))
				{
					if (!dt.Columns.Contains(col)) continue;
					foreach (DataRow r in dt.Rows)
						if (my_Field.ValueToString(r[col], "").Trim() == cond.Substring(2).Trim()) colors[r] = rc.Value;
					continue;
				}
				DataRow[] found;
				try { found = dt.Select(cond.Replace("$", col)); }
				catch (Exception) { continue; }
				foreach (DataRow r in found) colors[r] = rc.Value;
			}
			foreach (DataGridViewRow gr in dgv.Rows)
			{
				DataRowView v = gr.DataBoundItem as DataRowView;
				Color c;
				gr.DefaultCellStyle.BackColor = (v != null && colors.TryGetValue(v.Row, out c)) ? c : Color.Empty;
			}
		}

		private void dgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
			GridColumn c = column(dgv.Columns[e.ColumnIndex].Name);
			//连接、图像列显示标题文字(Mono 的连接格不按 UseColumnTextForLinkValue 显示)
			if (c != null && (c.style == 6 || c.style == 7)) { e.Value = c.caption; e.FormattingApplied = true; return; }
			if (c == null || e.Value == null || e.Value == DBNull.Value) return;
			if (c.list != null)
			{
				e.Value = c.list.TextOf(e.Value.ToString());
				e.FormattingApplied = true;
			}
			else if ((c.style == 2 || c.style == 5) && e.Value is DateTime)
			{
				string fmt = c.param != "" ? c.param.Replace(",", " ") : (c.style == 2 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
				e.Value = ((DateTime)e.Value).ToString(fmt);
				e.FormattingApplied = true;
			}
		}

		private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			if (!bRowsNum || !dgv.RowHeadersVisible) return;
			Rectangle r = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
			TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), dgv.Font, r, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
		}

		private void OnCellLinkClicked(int nRow, int nCol)
		{
			if (nRow < 0 || nCol < 0 || CellLinkClicked == null) return;
			CellLinkClicked(this, dgv.Columns[nCol].Name, nRow, nCol);
		}

		private void dgv_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex >= 0 && dgv.Columns[e.ColumnIndex] is DataGridViewLinkColumn) OnCellLinkClicked(e.RowIndex, e.ColumnIndex);
		}

		private void dgv_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex >= 0 && dgv.Columns[e.ColumnIndex] is DataGridViewLinkColumn) return;
			if (e.ColumnIndex >= 0 && dgv.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) return;
			OnCellLinkClicked(e.RowIndex, e.ColumnIndex);
		}
	}
}
