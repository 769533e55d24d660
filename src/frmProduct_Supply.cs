/*
 * Hosts supplier pages in one tab control. The load handler creates a first page holding
 * frmProduct_Supply_list, and other code adds forms as further pages through tabBody_AddForm, then
 * finds or renames them by form name. A page leaves either through the tab's close button or when
 * its hosted form is disposed, which raises ControlRemoved. Disposing the first page's form, or
 * the form of the only page left, closes this whole window. Arrows and the close button are shown
 * only while more than one page is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ctsTools;
using ctsTools.Controls; // TabControl
using TabPage = ctsTools.Controls.TabPage;

namespace CalriRix
{
    public partial class frmProduct_Supply : Form
    {
        int pageClosed = 0;

        public frmProduct_Supply()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Styling is set here at load time. Dock Fill makes the tab fill panel1, whatever location
        /// and size the designer gave it.
        /// </summary>
        private void frmProduct_Supply_Load(object sender, EventArgs e)
        {
            tabBody.Style = ctsTools.Common.VisualStyle.IDE;
            tabBody.PositionTop = true;
            tabBody.IDE2005Style = IDE2005Style.WindowsOffice;
            tabBody.ShowArrows = false;	// 显示前后箭头
            tabBody.ShowClose = false;		// 显示关闭按钮
            tabBody.ShowDropSelect = false;	// 显示下拉选择框
            tabBody.Dock = DockStyle.Fill;
            TabPage uMidTabPage = new TabPage();
            uMidTabPage.Title = "供应商信息";
            uMidTabPage.Selected = true;
            tabBody.TabPages.Add(uMidTabPage);

            // The list form sits at index 0, which both close paths treat as the permanent page.
            uMidTabPage.Control = new frmProduct_Supply_list();

            //加子窗体close事件
            tabBody.ControlRemoved += new ControlEventHandler(tabBody_Control_Removed);

            tabBody.ClosePressed += new System.EventHandler(this.tabBody_ClosePressed);
        }

        /// <summary>
        /// Index 0 is never removed here, so the list page stays. With two pages open and the
        /// second selected, closing leaves one page and hides the arrows and the close button
        /// again.
        /// </summary>
        private void tabBody_ClosePressed(object sender, EventArgs e)
        {
            pageClosed = 1;
            TabPage selPg = tabBody.SelectedTab;
            if (selPg != null && tabBody.SelectedIndex > 0)
            {
                tabBody.TabPages.Remove(selPg);
            }
            int count = tabBody.TabPages.Count;//返回或设置选项卡页中的数量
            if (count == 1)
            {
                tabBody.ShowArrows = false;
                tabBody.ShowClose = false;
            }
        }

        /// <summary>
        /// Titles act as keys. Asking for a title that is already open only selects that page, and
        /// the newForm passed in is not added.
        /// </summary>
        public void tabBody_AddForm(string Title, Form newForm)
        {

            foreach (TabPage tp in tabBody.TabPages)
            {
                if (Title == tp.Title)
                {
                    tabBody.SelectedTab = tp;
                    return;
                }
            }

            this.SuspendLayout();
            TabPage uMidTabPage = new TabPage();
            uMidTabPage.Title = Title;
            uMidTabPage.Control = newForm;
            uMidTabPage.Selected = true;
            tabBody.TabPages.Add(uMidTabPage);
            int count = tabBody.TabPages.Count;
            // The new page is last, so count - 1 selects it. With the list page and one new page,
            // count is 2 and index 1 is selected, which also turns on arrows and close.
            tabBody.SelectedIndex = count - 1;
            if (count > 1)
            {
                tabBody.ShowArrows = true;
                tabBody.ShowClose = true;
            }
            // 恢复布局显示
            this.ResumeLayout();
        }
        private void tabBody_Control_Removed(object sender, ControlEventArgs e)
        {
            // ControlRemoved is raised for any removed control. Only a hosted form that is being
            // disposed, such as one that closed itself, is acted on.
            if (!e.Control.Disposing)
            {
                return;
            }

            // Disposing the list page's form, or the last page left, ends the whole supplier window.
            if (tabBody.TabPages[0].Control == e.Control)
            {
                this.Close();
                this.Dispose(true);
                return;
            }
            if (tabBody.TabPages.Count <= 1)
            {
                this.Close();
                this.Dispose(true);
                return;
            }

            // The page removed is the one whose form is being disposed, which need not be the
            // selected page.
            TabPage closedPg = tabBody.TabPages.Cast<TabPage>().FirstOrDefault(tp => tp.Control == e.Control);
            if (closedPg != null)
            {
                tabBody.TabPages.Remove(closedPg);
            }
            int count = tabBody.TabPages.Count;//返回或设置选项卡页中的数量
            if (count == 1)
            {
                tabBody.ShowArrows = false;
                tabBody.ShowClose = false;
            }
        }
        /// <summary>
        /// Matches on the hosted control's Name, not the tab title. Returns the first match, or
        /// null when no page holds such a form.
        /// </summary>
        public Form tabBody_subForm(string strFormName)
        {
            for (int i = 0; i < tabBody.TabPages.Count; i++)
            {
                if (tabBody.TabPages[i].Control.Name == strFormName)
                {
                    return (Form)tabBody.TabPages[i].Control;
                }
            }
            return null;
        }
        /// <summary>
        /// Only a matching page that is currently selected is renamed. An unselected match is
        /// passed over, and nothing changes when no selected page matches.
        /// </summary>
        public void tabBody_setTitle(string strFormName, string strTitle)
        {
            for (int i = 0; i < tabBody.TabPages.Count; i++)
            {
                if (tabBody.TabPages[i].Control.Name == strFormName)
                {
                    if (tabBody.TabPages[i].Selected)
                    {
                        tabBody.TabPages[i].Title = strTitle;
                        return;
                    }
                }
            }
        }
    }
}
