// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_ToolStrip: fills a form's ToolStrip with named items and routes their clicks.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ctsTools
{
	public class my_ToolStrip
	{
		public event btnClickEventHandler btnItemClick;

		public my_ToolStrip() { throw new NotImplementedException(); }

		public void fill_fld(string text, string name, Image img) { throw new NotImplementedException(); }
		public void fill_fld(string text, string name, int width, int type, string extra = "") { throw new NotImplementedException(); }
		public void fill_toolStrip(ToolStrip ts) { throw new NotImplementedException(); }

		public ComboBox get_item_cbo(string name) { throw new NotImplementedException(); }
		public string get_item_text(string name) { throw new NotImplementedException(); }
		public void set_item_text(string name, string text) { throw new NotImplementedException(); }
		public void set_list(string name, string items) { throw new NotImplementedException(); }
		public void set_list(string name, string sql, string fields, string conn) { throw new NotImplementedException(); }
		public void set_readonly(string name, bool ro) { throw new NotImplementedException(); }
		public void set_visible(string name, bool v) { throw new NotImplementedException(); }
	}
}
