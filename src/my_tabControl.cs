/*
 * Hosts forms as pages of a tab control in a host form. The constructor styles the tab control and
 * hooks its close button and its ControlRemoved event. AddPage adds a page, or reselects one with
 * the same title, and shows the arrows and close button once there are two pages. The close button
 * removes the selected page unless it is the first. A hosted form being disposed removes its own
 * page, or closes the host if it is on the first or only page.
 */
using System;
using System.Windows.Forms;
using ctsTools;
using ctsTools.Common;

namespace CalriRix
{
	//标签页主窗口: 每页放一个窗口, 第一页不能关闭, 关闭第一页的窗口时关闭主窗口

	public class my_tabControl
	{
		private Form myHost;
		private ctsTools.Controls.TabControl tabBody;

		public my_tabControl(Form host, ctsTools.Controls.TabControl tab)
		{
			myHost = host;
			tabBody = tab;
			tabBody.Style = VisualStyle.Office2003;
			tabBody.PositionTop = true;
			tabBody.IDE2005Style = IDE2005Style.VerticalTab;
			tabBody.ShowArrows = false;
			tabBody.ShowClose = false;
			tabBody.ShowDropSelect = false;
			tabBody.Dock = DockStyle.Fill;
			tabBody.ControlRemoved += new ControlEventHandler(tabBody_Control_Removed);
			tabBody.ClosePressed += new EventHandler(tabBody_ClosePressed);
		}

		//标题是关键字: 已打开同一标题的页时只选中该页
		public void AddPage(string Title, Form newForm)
		{
			foreach (ctsTools.Controls.TabPage tal in tabBody.TabPages)
			{
				if (Title == tal.Title)
				{
					tabBody.SelectedTab = tal;
					return;
				}
			}
			ctsTools.Controls.TabPage newTab = new ctsTools.Controls.TabPage();
			newTab.Title = Title;
			newTab.Selected = true;
			tabBody.TabPages.Add(newTab);
			newTab.Control = newForm;
			int nCount = tabBody.TabPages.Count;
			// The new page is last, so Count - 1 selects it; a third page gives index 2.
			tabBody.SelectedIndex = nCount - 1;
			if (nCount > 1)
			{
				tabBody.ShowArrows = true;
				tabBody.ShowClose = true;
			}
		}

		public Form GetPage(string strFormName)
		{
			for (int i = 0; i < tabBody.TabPages.Count; i++)
			{
				// Matches the hosted form's Name, not the page title; the first match wins.
				if (tabBody.TabPages[i].Control.Name == strFormName)
					return (Form)tabBody.TabPages[i].Control;
			}
			return null;
		}

		//只改选中的页的标题
		public void SetPageTitle(string strFormName, string strTitle)
		{
			for (int i = 0; i < tabBody.TabPages.Count; i++)
			{
				if (tabBody.TabPages[i].Control.Name == strFormName && tabBody.TabPages[i].Selected)
				{
					tabBody.TabPages[i].Title = strTitle;
					return;
				}
			}
		}

		//关闭按钮: 第一页不能关闭
		private void tabBody_ClosePressed(object sender, EventArgs e)
		{
			ctsTools.Controls.TabPage tp = tabBody.SelectedTab;
			if (tp != null && tabBody.SelectedIndex > 0)
				tabBody.TabPages.Remove(tp);
			if (tabBody.TabPages.Count == 1)
			{
				tabBody.ShowArrows = false;
				tabBody.ShowClose = false;
			}
		}

		//页中的窗口关闭: 第一页或唯一的页的窗口关闭时关闭主窗口, 否则移去该窗口的页(不一定是选中的页)
		private void tabBody_Control_Removed(object sender, ControlEventArgs e)
		{
			// Removals of controls that are not being disposed are ignored, so only a control
			// being torn down closes its page or the host.
			if (!e.Control.Disposing) return;
			if (tabBody.TabPages[0].Control == e.Control || tabBody.TabPages.Count <= 1)
			{
				myHost.Close();
				return;
			}
			ctsTools.Controls.TabPage tp = null;
			foreach (ctsTools.Controls.TabPage tal in tabBody.TabPages)
				if (tal.Control == e.Control) tp = tal;
			tabBody.TabPages.Remove(tp);
			if (tabBody.TabPages.Count == 1)
			{
				tabBody.ShowArrows = false;
				tabBody.ShowClose = false;
			}
		}
	}
}
