// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_Field: the data-entry fields of a form, laid out in a GroupBox and addressed by column name.
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace ctsTools
{
	public class my_Field
	{
		public event FieldLinkClickedEventHandler FieldLinkClicked;
		public event FieldKeyPressEventHandler FieldKeyPressed;

		public my_Field(int nCols) { throw new NotImplementedException(); }

		public string SetCaption { set { throw new NotImplementedException(); } }
		public string SetConnStr { set { throw new NotImplementedException(); } }
		public string SetTable { set { throw new NotImplementedException(); } }
		public int SetMaxLabelLenth { set { throw new NotImplementedException(); } }
		public string @readonly { set { throw new NotImplementedException(); } }

		public void fill_fld(string label, string name, int width, int type = 0, bool editable = true, bool flag6 = false, string defVal = "", string format = "") { throw new NotImplementedException(); }
		public void fill_fld(string label, string name, Control embedded, bool b1, bool b2) { throw new NotImplementedException(); }
		public void fill_gpBox(GroupBox gb) { throw new NotImplementedException(); }
		public void set_list(string name, string items) { throw new NotImplementedException(); }
		public void set_list(string name, string sql, string fields, string conn) { throw new NotImplementedException(); }
		public void set_item_relation(string name, string fieldList, string sql, string conn, int mode) { throw new NotImplementedException(); }

		public string get_item_text(string name) { throw new NotImplementedException(); }
		public string get_item_value(string name) { throw new NotImplementedException(); }
		public bool isExist(string name) { throw new NotImplementedException(); }
		public Control get_item(string name) { throw new NotImplementedException(); }
		public TextBox get_item_txt(string name) { throw new NotImplementedException(); }
		public ComboBox get_item_cbo(string name) { throw new NotImplementedException(); }
		public Button get_item_cbobtn(string name) { throw new NotImplementedException(); }
		public int get_item_cbo_index(string name) { throw new NotImplementedException(); }

		public void set_item_text(string name, string text) { throw new NotImplementedException(); }
		public void set_item_value(string name, string v) { throw new NotImplementedException(); }
		public void set_item_cbo_index(string name, int idx) { throw new NotImplementedException(); }
		public void set_readonly(string name, bool ro) { throw new NotImplementedException(); }
		public void set_MaxLenth(string name, int n) { throw new NotImplementedException(); }

		public int Load(string table, string where, string conn) { throw new NotImplementedException(); }
		public int Load(Hashtable ht) { throw new NotImplementedException(); }
		public int Load(DataTable dt) { throw new NotImplementedException(); }
		public Hashtable Save() { throw new NotImplementedException(); }
		public void SaveEx(string key, Control ctl, ref Hashtable ht) { throw new NotImplementedException(); }
	}
}
