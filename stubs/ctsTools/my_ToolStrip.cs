// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_ToolStrip: fills a form's ToolStrip with named items and routes their clicks.
// Item types: a button with an image; 1 a text box; 3 a separator; 4 a combo box, whose change of selection is
// routed like a click. Names may repeat (separators): a name addresses every item that carries it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ctsTools
{
	public class my_ToolStrip
	{
		public event btnClickEventHandler btnItemClick;

		private List<ToolStripItem> items = new List<ToolStripItem>();

		public my_ToolStrip() { }

		public void fill_fld(string text, string name, Image img)
		{
			ToolStripButton btn = new ToolStripButton(text, img);
			btn.Name = name;
			btn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			btn.Click += delegate { OnItemClick(name); };
			items.Add(btn);
		}

		//type: 1-文本框 3-分隔符 4-下拉列表
		public void fill_fld(string text, string name, int width, int type, string extra = "")
		{
			ToolStripItem item;
			if (type == 1)
			{
				//Mono 的工具栏排列不理会文本框的 Size, 只理会其中文本框的最小宽度
				ToolStripTextBox txt = new ToolStripTextBox { BorderStyle = BorderStyle.FixedSingle };
				txt.TextBox.MinimumSize = new Size(width * 7 + 8, 0);
				item = txt;
			}
			else if (type == 4)
			{
				ToolStripComboBox cbo = new ToolStripComboBox();
				cbo.Size = new Size(width * 7 + 24, cbo.Height);
				cbo.SelectedIndexChanged += delegate { OnItemClick(name); };
				item = cbo;
			}
			else
			{
				item = new ToolStripSeparator();
			}
			item.Name = name;
			item.ToolTipText = text;
			items.Add(item);
		}

		public void fill_toolStrip(ToolStrip ts)
		{
			ts.Items.AddRange(items.ToArray());
		}

		private void OnItemClick(string name)
		{
			if (btnItemClick != null) btnItemClick(this, name, "", 0);
		}

		private List<ToolStripItem> find(string name)
		{
			return items.FindAll(delegate (ToolStripItem it) { return it.Name == name; });
		}

		private ToolStripItem first(string name)
		{
			return items.Find(delegate (ToolStripItem it) { return it.Name == name; });
		}

		public ComboBox get_item_cbo(string name)
		{
			ToolStripComboBox cbo = first(name) as ToolStripComboBox;
			return cbo == null ? null : cbo.ComboBox;
		}

		public string get_item_text(string name)
		{
			ToolStripItem it = first(name);
			return it == null ? "" : it.Text;
		}

		public void set_item_text(string name, string text)
		{
			foreach (ToolStripItem it in find(name)) it.Text = text;
		}

		public void set_list(string name, string items)
		{
			ComboBox cbo = get_item_cbo(name);
			if (cbo == null || items == null) return;
			foreach (string s in items.Split(','))
			{
				if (s != "") cbo.Items.Add(s);
			}
		}

		//两列时显示为 "代码(名称)"
		public void set_list(string name, string sql, string fields, string conn)
		{
			ComboBox cbo = get_item_cbo(name);
			if (cbo == null) return;
			foreach (my_Field.ListItem li in my_Field.ListItems.FromSql(sql, fields, conn))
				cbo.Items.Add(fields.IndexOf(',') >= 0 ? li.Value + "(" + li.Text + ")" : li.Text);
		}

		public void set_readonly(string name, bool ro)
		{
			foreach (ToolStripItem it in find(name)) it.Enabled = !ro;
		}

		public void set_visible(string name, bool v)
		{
			foreach (ToolStripItem it in find(name)) it.Visible = v;
		}
	}
}
