// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_Field: the data-entry fields of a form, laid out in a GroupBox and addressed by column name.
// Each fill_fld makes a label and a control at once (callers hook the controls before fill_gpBox); fill_gpBox
// lays them out, n label/control pairs to a row (the constructor's n), a field spanning as many cells as its
// width asks. Field names are column names, matched without regard to case. Types: 0 text, 1 list, 5 date,
// 10 multi-line text, 11 list with a "…" button; a "-" field starts a new group line; width 0 hides a field.
// List values: "0-a,1-b" gives codes; a list without codes gives the zero-based position, or the text
// itself when the field's format is "varchar"; an SQL list gives its first column (the second is shown).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ctsTools
{
	public class my_Field
	{
		public event FieldLinkClickedEventHandler FieldLinkClicked;
		public event FieldKeyPressEventHandler FieldKeyPressed;

		//一个字段：标签和控件
		private class Field
		{
			public string label, name, defVal, format;
			public int width, type;
			public bool editable, separator;
			public Label lbl;
			public Control ctl;
			public Button btn;
			public Control embedded;
			public int embeddedHeight;
			public string relFields, relSql, relConn;
		}

		private List<Field> flds = new List<Field>();
		private Dictionary<string, Field> byName = new Dictionary<string, Field>(StringComparer.OrdinalIgnoreCase);
		private int nCols, nLabelWidth, nLoading, nSetting;
		private string strCaption = "", strConn = "", strTable = "";
		private GroupBox gbBox;
		private Panel pBody;

		public my_Field(int nCols) { this.nCols = Math.Max(1, nCols); }

		public string SetCaption { set { strCaption = value; if (gbBox != null) gbBox.Text = value; } }
		public string SetConnStr { set { strConn = value; } }
		public string SetTable { set { strTable = value; } }
		public int SetMaxLabelLenth { set { nLabelWidth = value; } }
		public string @readonly { set { set_readonly(value, true); } }

		public void fill_fld(string label, string name, int width, int type = 0, bool editable = true, bool flag6 = false, string defVal = "", string format = "")
		{
			Field f = new Field { label = label, name = name, width = width, type = type, editable = editable, defVal = defVal ?? "", format = format ?? "" };
			f.separator = label == "-" && name.StartsWith("-");
			if (!f.separator && byName.ContainsKey(name)) return;
			flds.Add(f);
			if (f.separator)
			{
				f.ctl = new Label { BorderStyle = BorderStyle.Fixed3D, Height = 2 };
				return;
			}
			byName[name] = f;
			f.lbl = new Label { Text = label, TextAlign = ContentAlignment.MiddleRight, AutoSize = false };
			if (type == 1 || type == 11)
			{
				ComboBox cbo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
				cbo.SelectedIndexChanged += delegate { list_changed(f); };
				f.ctl = cbo;
				if (type == 11)
				{
					f.btn = new Button { Text = "…", Padding = new Padding(0) };
					f.btn.Click += delegate { if (FieldLinkClicked != null) FieldLinkClicked(this, f.name, f.btn.Tag as string, 0, 11); };
				}
			}
			else if (type == 5)
			{
				f.ctl = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = date_format(f), ShowCheckBox = true, Checked = false };
			}
			else
			{
				TextBox txt = new TextBox { Text = f.defVal };
				if (type == 10)
				{
					txt.Multiline = true;
					txt.ScrollBars = ScrollBars.Vertical;
				}
				txt.MouseDoubleClick += delegate { if (FieldLinkClicked != null) FieldLinkClicked(this, f.name, txt.Text, 0, 0); };
				f.ctl = txt;
			}
			f.ctl.KeyPress += delegate (object sender, KeyPressEventArgs e)
			{
				if (FieldKeyPressed != null) FieldKeyPressed(this, f.name, f.ctl.Text, e.KeyChar, f.type);
			};
			set_readonly(f, !editable);
		}

		//嵌入一个现成的分组框，占整行
		public void fill_fld(string label, string name, Control embedded, bool b1, bool b2)
		{
			if (flds.Exists(delegate (Field x) { return x.embedded == embedded; })) return;
			embedded.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			flds.Add(new Field { label = label, name = name, embedded = embedded, embeddedHeight = embedded.Height });
		}

		public void fill_gpBox(GroupBox gb)
		{
			if (gbBox != gb)
			{
				gbBox = gb;
				pBody = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
				gb.Controls.Add(pBody);
				pBody.BringToFront();
				pBody.Resize += delegate { layout(); };
			}
			gb.Text = strCaption;
			int nTab = 0;
			foreach (Field f in flds)
			{
				foreach (Control c in new Control[] { f.lbl, f.ctl, f.btn, f.embedded })
				{
					if (c == null) continue;
					if (c.Parent != pBody) pBody.Controls.Add(c);
					c.TabIndex = nTab++;
				}
			}
			layout();
		}

		//排列：每行 nCols 组标签+控件，宽字段占多格
		private void layout()
		{
			if (pBody == null) return;
			const int nRowHeight = 26;
			int nWidth = Math.Max(200, pBody.ClientSize.Width - 8);
			int nLabel = nLabelWidth;
			if (nLabel <= 0)
			{
				foreach (Field f in flds)
					if (f.lbl != null) nLabel = Math.Max(nLabel, TextRenderer.MeasureText(f.label, pBody.Font).Width + 4);
			}
			int nCell = nWidth / nCols;
			int x0 = 4 + pBody.AutoScrollPosition.X, y = 6 + pBody.AutoScrollPosition.Y;
			int col = 0, rowHeight = nRowHeight;
			pBody.SuspendLayout();
			for (int i = 0; i < flds.Count; i++)
			{
				Field f = flds[i];
				if (f.separator || f.embedded != null)
				{
					if (col > 0) { y += rowHeight; col = 0; rowHeight = nRowHeight; }
					if (f.separator)
					{
						f.ctl.Bounds = new Rectangle(x0, y + 2, nWidth, 2);
						y += 8;
						continue;
					}
					int h = f.embeddedHeight;
					if (i == flds.Count - 1) h = Math.Max(h, pBody.ClientSize.Height - (y - pBody.AutoScrollPosition.Y) - 4);
					f.embedded.Bounds = new Rectangle(x0, y, nWidth, h);
					y += h + 4;
					continue;
				}
				bool bShow = f.width > 0;
				f.lbl.Visible = f.ctl.Visible = bShow;
				if (f.btn != null) f.btn.Visible = bShow;
				if (!bShow) continue;
				int nWant = f.width * 7 + 8 + (f.btn != null ? 24 : 0);
				int span = f.type == 10 ? nCols : Math.Min(nCols, (nWant + nLabel + 10 + nCell - 1) / nCell);
				if (col + span > nCols) { y += rowHeight; col = 0; rowHeight = nRowHeight; }
				int x = x0 + col * nCell;
				int w = span * nCell - nLabel - 10;
				int hCtl = f.type == 10 ? nRowHeight * 4 - 4 : 22;
				f.lbl.Bounds = new Rectangle(x, y, nLabel, 22);
				if (f.btn != null)
				{
					f.ctl.Bounds = new Rectangle(x + nLabel + 4, y, w - 24, hCtl);
					f.btn.Bounds = new Rectangle(x + nLabel + w - 18, y, 22, 22);
				}
				else f.ctl.Bounds = new Rectangle(x + nLabel + 4, y, w, hCtl);
				rowHeight = Math.Max(rowHeight, hCtl + 4);
				col += span;
				if (col >= nCols) { y += rowHeight; col = 0; rowHeight = nRowHeight; }
			}
			pBody.ResumeLayout();
		}

		private Field find(string name)
		{
			Field f;
			return name != null && byName.TryGetValue(name.Trim(), out f) ? f : null;
		}

		//日期格式：字段给出的，日期字段缺省 yyyy-MM-dd，文字字段为 ""(整个日期时间)
		private static string date_format(Field f)
		{
			return f.format.Contains("yy") ? f.format : (f.type == 5 ? "yyyy-MM-dd" : "");
		}

		public void set_list(string name, string items)
		{
			Field f = find(name);
			if (f == null || !(f.ctl is ComboBox)) return;
			fill_list(f, ListItems.FromString(items, f.format == "varchar"));
		}

		public void set_list(string name, string sql, string fields, string conn)
		{
			Field f = find(name);
			if (f == null || !(f.ctl is ComboBox)) return;
			fill_list(f, ListItems.FromSql(sql, fields, conn));
		}

		private void fill_list(Field f, ListItems items)
		{
			ComboBox cbo = (ComboBox)f.ctl;
			nSetting++;
			cbo.Items.Clear();
			cbo.Text = "";
			cbo.Items.AddRange(items.ToArray());
			nSetting--;
		}

		public void set_item_relation(string name, string fieldList, string sql, string conn, int mode)
		{
			Field f = find(name);
			if (f == null) return;
			f.relFields = fieldList;
			f.relSql = sql;
			f.relConn = conn;
		}

		//字段值改变后：按关联查询带出其它字段
		private void run_relation(Field f)
		{
			if (f.relSql == null || nLoading > 0) return;
			DataTable dt = null;
			my_odbc odbc = new my_odbc(f.relConn);
			odbc.my_odbc_find(f.relSql.Replace("[" + f.name + "]", value(f).Replace("'", "''")), ref dt);
			odbc.my_odbc_disconnect();
			if (dt == null || dt.Rows.Count == 0) return;
			foreach (string col in f.relFields.Split(','))
			{
				Field t = find(col);
				if (t != null && dt.Columns.Contains(col.Trim())) set(t, ValueToString(dt.Rows[0][col.Trim()], date_format(t)));
			}
		}

		//用户(或调用者直接操作下拉框)改变了选择
		private void list_changed(Field f)
		{
			if (nLoading > 0 || nSetting > 0) return;
			run_relation(f);
			if (FieldLinkClicked != null) FieldLinkClicked(this, f.name, value(f), 0, 1);
		}

		public string get_item_text(string name)
		{
			Field f = find(name);
			if (f == null) return "";
			DateTimePicker dtp = f.ctl as DateTimePicker;
			if (dtp != null) return dtp.Checked ? dtp.Value.ToString(date_format(f)) : "";
			return f.ctl.Text;
		}

		public string get_item_value(string name)
		{
			Field f = find(name);
			return f == null ? "" : value(f);
		}

		private string value(Field f)
		{
			ComboBox cbo = f.ctl as ComboBox;
			if (cbo == null) return get_item_text(f.name);
			int i = current_index(cbo);
			if (i < 0) return cbo.Text;
			return cbo.Items[i] is ListItem ? ((ListItem)cbo.Items[i]).Value : cbo.Items[i].ToString();
		}

		//当前项按文字定：Mono 的下拉框改写文字后不清除原来的选择
		private static int current_index(ComboBox cbo)
		{
			if (cbo.SelectedIndex >= 0 && cbo.SelectedItem.ToString() == cbo.Text) return cbo.SelectedIndex;
			return cbo.Text == "" ? -1 : cbo.FindStringExact(cbo.Text);
		}

		public bool isExist(string name)
		{
			return find(name) != null;
		}

		public Control get_item(string name)
		{
			Field f = find(name);
			return f == null ? null : f.ctl;
		}

		public TextBox get_item_txt(string name)
		{
			return get_item(name) as TextBox;
		}

		public ComboBox get_item_cbo(string name)
		{
			return get_item(name) as ComboBox;
		}

		public Button get_item_cbobtn(string name)
		{
			Field f = find(name);
			return f == null ? null : f.btn;
		}

		public int get_item_cbo_index(string name)
		{
			ComboBox cbo = get_item_cbo(name);
			return cbo == null ? -1 : current_index(cbo);
		}

		public void set_item_text(string name, string text)
		{
			Field f = find(name);
			if (f != null) set(f, text);
		}

		public void set_item_value(string name, string v)
		{
			Field f = find(name);
			if (f != null) set(f, v);
		}

		//列表按代码、再按文字选中；日期解析；其它直接写文字
		private void set(Field f, string v)
		{
			v = v ?? "";
			nSetting++;
			if (f.ctl is ComboBox)
			{
				ComboBox cbo = (ComboBox)f.ctl;
				int idx = -1;
				for (int i = 0; i < cbo.Items.Count && idx < 0 && v != ""; i++)
				{
					ListItem li = cbo.Items[i] as ListItem;
					if (li != null && li.Value.Trim() == v.Trim()) idx = i;
				}
				if (idx < 0 && v != "") idx = cbo.FindStringExact(v);
				cbo.SelectedIndex = idx;
				if (idx < 0) cbo.Text = v;
			}
			else if (f.ctl is DateTimePicker)
			{
				DateTimePicker dtp = (DateTimePicker)f.ctl;
				DateTime d;
				if (DateTime.TryParse(v, out d))
				{
					dtp.Value = d;
					dtp.Checked = true;
				}
				else dtp.Checked = false;
			}
			else f.ctl.Text = v;
			nSetting--;
			if (f.ctl is ComboBox) run_relation(f);
		}

		public void set_item_cbo_index(string name, int idx)
		{
			Field f = find(name);
			ComboBox cbo = f == null ? null : f.ctl as ComboBox;
			if (cbo == null || idx >= cbo.Items.Count) return;
			nSetting++;
			cbo.SelectedIndex = idx;
			nSetting--;
			run_relation(f);
		}

		public void set_readonly(string name, bool ro)
		{
			Field f = find(name);
			if (f != null) set_readonly(f, ro);
		}

		private static void set_readonly(Field f, bool ro)
		{
			if (f.ctl is TextBox) ((TextBox)f.ctl).ReadOnly = ro;
			else f.ctl.Enabled = !ro;
			if (f.btn != null) f.btn.Enabled = !ro;
		}

		public void set_MaxLenth(string name, int n)
		{
			Control c = get_item(name);
			if (c is TextBox) ((TextBox)c).MaxLength = n;
			else if (c is ComboBox) ((ComboBox)c).MaxLength = n;
		}

		//读一条记录；没有记录时清空各字段并填上缺省值。读到记录返回 1
		public int Load(string table, string where, string conn)
		{
			DataTable dt = null;
			my_odbc odbc = new my_odbc(conn);
			odbc.my_odbc_find("SELECT * FROM " + table + " WHERE " + where, ref dt);
			odbc.my_odbc_disconnect();
			return Load(dt);
		}

		public int Load(Hashtable ht)
		{
			Hashtable values = new Hashtable(StringComparer.OrdinalIgnoreCase);
			foreach (DictionaryEntry e in ht) values[e.Key.ToString()] = e.Value;
			nLoading++;
			try
			{
				foreach (Field f in byName.Values)
					if (values.ContainsKey(f.name)) set(f, ValueToString(values[f.name], date_format(f)));
			}
			finally { nLoading--; }
			return 1;
		}

		public int Load(DataTable dt)
		{
			nLoading++;
			try
			{
				if (dt == null || dt.Rows.Count == 0)
				{
					foreach (Field f in byName.Values) set(f, f.defVal);
					return 0;
				}
				foreach (Field f in byName.Values)
					if (dt.Columns.Contains(f.name)) set(f, ValueToString(dt.Rows[0][f.name], date_format(f)));
				return 1;
			}
			finally { nLoading--; }
		}

		//每个数据字段(含只读、隐藏的)的值
		public Hashtable Save()
		{
			Hashtable ht = new Hashtable();
			foreach (Field f in flds)
				if (!f.separator && f.embedded == null) ht[f.name] = value(f);
			return ht;
		}

		public void SaveEx(string key, Control ctl, ref Hashtable ht)
		{
			ht[key] = ctl;
		}

		//数据库值转为文字：空值为 ""，日期按格式
		internal static string ValueToString(object v, string dateFormat)
		{
			if (v == null || v == DBNull.Value) return "";
			if (v is DateTime) return ((DateTime)v).ToString(dateFormat != "" ? dateFormat : "yyyy-MM-dd HH:mm:ss");
			if (v is bool) return (bool)v ? "1" : "0";
			return v.ToString();
		}

		//列表的一项：代码和文字
		internal class ListItem
		{
			public string Value, Text;
			public override string ToString() { return Text; }
		}

		internal class ListItems : List<ListItem>
		{
			//"0-a,1-b" 带代码；否则代码为位置，或 bText 时为文字本身
			public static ListItems FromString(string items, bool bText)
			{
				ListItems list = new ListItems();
				string[] parts = (items ?? "").Split(',');
				for (int i = 0; i < parts.Length; i++)
				{
					int k = parts[i].IndexOf('-');
					if (k > 0) list.Add(new ListItem { Value = parts[i].Substring(0, k), Text = parts[i].Substring(k + 1) });
					else list.Add(new ListItem { Value = bText ? parts[i] : i.ToString(), Text = parts[i] });
				}
				return list;
			}

			//fields: "代码列,文字列" 或单列
			public static ListItems FromSql(string sql, string fields, string conn)
			{
				ListItems list = new ListItems();
				string[] cols = fields.Split(',');
				string colValue = cols[0].Trim(), colText = cols[cols.Length - 1].Trim();
				DataTable dt = null;
				my_odbc odbc = new my_odbc(conn);
				odbc.my_odbc_find(sql, ref dt);
				odbc.my_odbc_disconnect();
				if (dt == null) return list;
				foreach (DataRow r in dt.Rows)
					list.Add(new ListItem { Value = ValueToString(r[colValue], ""), Text = ValueToString(r[colText], "") });
				return list;
			}

			public string TextOf(string value)
			{
				ListItem li = Find(delegate (ListItem x) { return x.Value.Trim() == value.Trim(); });
				return li != null ? li.Text : value;
			}
		}
	}
}
