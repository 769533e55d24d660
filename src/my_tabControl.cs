using System;
using System.Windows.Forms;

namespace CalriRix
{
	//标签页主窗口: 每页放一个窗口, 第一页不能关闭, 关闭第一页的窗口时关闭主窗口

	public class my_tabControl
	{
		private Form myHost;
		private ctsTools.Controls.TabControl tabBody;

		public my_tabControl(Form host, ctsTools.Controls.TabControl tab) { throw new NotImplementedException(); }
		public void AddPage(string Title, Form newForm) { throw new NotImplementedException(); }
		public Form GetPage(string strFormName) { throw new NotImplementedException(); }
		public void SetPageTitle(string strFormName, string strTitle) { throw new NotImplementedException(); }
	}
}
