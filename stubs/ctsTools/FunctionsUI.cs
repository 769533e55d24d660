// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// Functions: the message boxes and the making of a form by its type name.
using System;
using System.Windows.Forms;

namespace ctsTools
{
	public partial class Functions
	{
		public static void MsgBox(string msg) { throw new NotImplementedException(); }
		public static bool MsgBox_OK(string msg) { throw new NotImplementedException(); }
		public static bool MsgBox_OK(string msg, string title) { throw new NotImplementedException(); }
		public static Form newForm(string dllName, string typeName, params object[] args) { throw new NotImplementedException(); }
	}
}
