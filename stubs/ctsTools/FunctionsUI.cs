// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// Functions: the message boxes and the making of a form by its type name.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ctsTools
{
	public partial class Functions
	{
		public static void MsgBox(string msg)
		{
			MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		//用户确认时返回 true
		public static bool MsgBox_OK(string msg)
		{
			return MsgBox_OK(msg, "请确认");
		}

		public static bool MsgBox_OK(string msg, string title)
		{
			return MessageBox.Show(msg, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
		}

		//按类型名在已载入的程序集中找到窗体，用给出的参数创建它
		public static Form newForm(string dllName, string typeName, params object[] args)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(typeName);
				if (t != null) return (Form)Activator.CreateInstance(t, args);
			}
			return null;
		}
	}
}
