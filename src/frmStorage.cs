/*
 * Hosts a single list view in a tab control and lets other forms open as extra closable tabs
 * beside it. The filter string passed to the constructor picks which list form fills the first tab
 * when the window loads. Other forms call tabBody_AddForm to open tabs, tabBody_subForm to find a
 * hosted form by its Name, and tabBody_setTitle to rename the selected one. The first tab is
 * permanent: neither the close button nor the control-removed handler removes index 0, and
 * disposing its form closes the whole window. Arrows and the close button are shown only while
 * more than one tab exists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ctsTools;
using ctsTools.Common;
using ctsTools.Controls;

namespace CalriRix
{
	public class frmStorage : Form
	{
        private Panel panelBody;
        private ctsTools.Controls.TabControl tabBody;
        /// <summary>
        /// Set to 1 whenever the tab close button is pressed.
        /// </summary>
        private int pageClosed;
        /// <summary>
        /// Chooses the first tab's content in frmStorage_Load; the default empty string matches no
        /// branch, so no tab is added.
        /// </summary>
        private string pFilter = "";
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmStorage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        /// <summary>
        /// Recognised filter values are "1" to "8"; any other value leaves the tab control empty
        /// after loading.
        /// </summary>
        public frmStorage(string strFilter)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            pFilter = strFilter;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.panelBody = new System.Windows.Forms.Panel();
            this.tabBody = new ctsTools.Controls.TabControl();
            this.panelBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabBody
            //
            this.tabBody.Location = new System.Drawing.Point(24, 16);
            this.tabBody.Name = "tabBody";
            this.tabBody.OfficeDockSides = false;
            this.tabBody.ShowDropSelect = false;
            this.tabBody.Size = new System.Drawing.Size(784, 504);
            this.tabBody.TabIndex = 0;
            this.tabBody.TextTips = true;
            // 
            // panelBody
            // 
            this.panelBody.Controls.Add(this.tabBody);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            this.panelBody.Location = new System.Drawing.Point(0, 0);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(952, 613);
            this.panelBody.TabIndex = 31;
            // 
            // frmStorage
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(952, 613);
            this.Controls.Add(this.panelBody);
            this.Load += new System.EventHandler(this.frmStorage_Load);
            this.Name = "frmStorage";
            this.Text = "库存管理";
            this.panelBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Styles the tab control, builds the first tab from pFilter, and only at the end attaches
        /// the close and control-removed handlers.
        /// </summary>
        private void frmStorage_Load(object sender, System.EventArgs e)
        {
            this.Text = "入库管理";
            fun_Main.fill_max_form_size(this);
            this.tabBody.Style = VisualStyle.Office2003;
            this.tabBody.PositionTop = true;
            this.tabBody.IDE2005Style = IDE2005Style.VerticalTab;
            tabBody.ShowArrows = false;
            tabBody.ShowClose = false;
            tabBody.ShowDropSelect = false;
            tabBody.Dock = DockStyle.Fill;
            ctsTools.Controls.TabPage newTab1 = new ctsTools.Controls.TabPage();
            // The page is marked selected before it is added, so it is the active tab as soon as
            // it appears.
            newTab1.Selected = true;

            if (pFilter=="1")
            {
                newTab1.Title = "入库列表-浏览";
                tabBody.TabPages.Add(newTab1);
                // The hosted form is assigned after the page is in the collection; each branch
                // follows the same order.
                newTab1.Control = new frmStorage_income_list();
            }
            else if (pFilter == "2")
            {
                newTab1.Title = "库存列表-浏览";
                tabBody.TabPages.Add(newTab1);
                newTab1.Control = new frmStorage_income_product_list();
            }
            else if (pFilter == "3")
            {
                newTab1.Title = "出库管理";
                tabBody.TabPages.Add(newTab1);
                newTab1.Control = new frmStorage_Outcome_list();
            }
            else if (pFilter == "4")
            {
                newTab1.Title = "退货/返厂处理列表-浏览";
                tabBody.TabPages.Add(newTab1);
                // Filters "4" and "7" both use frmStorage_return and pass the filter on, so that
                // form can tell the two lists apart.
                newTab1.Control = new frmStorage_return(pFilter);
            }
            else if (pFilter == "5")
            {
                newTab1.Title = "库存盘点信息";
                tabBody.TabPages.Add(newTab1);
                newTab1.Control = new frmStorage_Invent_list();
            }
            else if (pFilter == "6")
            {
                newTab1.Title = "财务审核";
                tabBody.TabPages.Add(newTab1);
                newTab1.Control = new frmStorage_Payment_list();
            }
            else if (pFilter == "7")
            {
                newTab1.Title = "订单完成列表-浏览";
                tabBody.TabPages.Add(newTab1);
                newTab1.Control = new frmStorage_return(pFilter);
            }
            else if (pFilter == "8")
            {
                newTab1.Title = "采购列表-浏览";
                tabBody.TabPages.Add(newTab1);
                newTab1.Control = new frmStorage_order_list();
            }


            this.tabBody.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.tabBody_Control_Removed);
            this.tabBody.ClosePressed += new System.EventHandler(this.tabBody_ClosePressed);
        }

        /// <summary>
        /// Removes the selected tab only when its index is above 0, so the first list tab stays.
        /// With two tabs, closing the second leaves a count of 1 and hides the arrows and close
        /// button again.
        /// </summary>
        private void tabBody_ClosePressed(object sender, EventArgs e)
        {
            pageClosed = 1;
            ctsTools.Controls.TabPage tp = tabBody.SelectedTab;
            if (tp != null)
            {
                if (tabBody.SelectedIndex > 0)
                {
                    tabBody.TabPages.Remove(tp);
                }
            }
            if (this.tabBody.TabPages.Count == 1)
            {
                this.tabBody.ShowArrows = false;
                this.tabBody.ShowClose = false;
            }
        }

        /// <summary>
        /// A tab whose title already exists is only selected, and newForm is not used. Otherwise
        /// the form goes into a new last tab, which becomes selected. For example, with only the
        /// list tab open, adding gives a count of 2, SelectedIndex 1, and shows the arrows and
        /// close button.
        /// </summary>
        public void tabBody_AddForm(string Title, Form newForm)
        {
            foreach (ctsTools.Controls.TabPage tal in this.tabBody.TabPages)
            {
                if (Title == tal.Title)
                {
                    this.tabBody.SelectedTab = tal;
                    return;
                }
            }
            this.SuspendLayout();
            ctsTools.Controls.TabPage newTab2 = new ctsTools.Controls.TabPage();
            newTab2.Title = Title;
            newTab2.Control = newForm;
            newTab2.Selected = true;
            this.tabBody.TabPages.Add(newTab2);
            int intCount = this.tabBody.TabPages.Count;
            this.tabBody.SelectedIndex = intCount - 1;
            if (intCount > 1)
            {
                this.tabBody.ShowArrows = true;
                this.tabBody.ShowClose = true;
            }
            this.ResumeLayout();
            return;
        }

        /// <summary>
        /// Runs when a hosted form is removed from the tab control. It acts only while that form is
        /// disposing, for example when the form closes itself.
        /// </summary>
        void tabBody_Control_Removed(object sender, ControlEventArgs e)
        {
            if (!e.Control.Disposing) return;

            // Disposing the form of the first tab, or of the only tab, closes the whole host window.
            if (tabBody.TabPages[0].Control == e.Control)
            {
                this.Close();
                Dispose(true);
            }
            else if (tabBody.TabPages.Count <= 1)
            {
                this.Close();
                Dispose(true);
            }
            else
            {
                // The tab removed is the one whose form is being disposed, not necessarily the
                // selected one.
                ctsTools.Controls.TabPage tp = null;
                // Finds the page by the disposed control rather than by selection; if several
                // pages matched, the last one found would win.
                foreach (ctsTools.Controls.TabPage tal in this.tabBody.TabPages)
                {
                    if (tal.Control == e.Control) tp = tal;
                }
                if (tp != null)
                {
                    // Repeats the rule in tabBody_ClosePressed that the first page is never
                    // removed.
                    if (tp != tabBody.TabPages[0])
                    {
                        tabBody.TabPages.Remove(tp);
                    }
                }
                if (this.tabBody.TabPages.Count == 1)
                {
                    this.tabBody.ShowArrows = false;
                    this.tabBody.ShowClose = false;
                }
            }
        }


        /// <summary>
        /// Returns the first tab whose control Name equals strFormName, or null if none does. The
        /// cast assumes that control is a Form.
        /// </summary>
        public Form tabBody_subForm(string strFormName)
        {
            for (int i = 0; i < this.tabBody.TabPages.Count; i++)
            {
                if (this.tabBody.TabPages[i].Control.Name == strFormName)
                {
                    return (Form)this.tabBody.TabPages[i].Control;
                }
            }
            return null;
        }

        /// <summary>
        /// Renames only a tab that both hosts a control with that Name and is currently selected;
        /// otherwise nothing changes.
        /// </summary>
        public void tabBody_setTitle(string strFormName, string strTitle)
        {
            for (int i = 0; i < this.tabBody.TabPages.Count; i++)
            {
                if (this.tabBody.TabPages[i].Control.Name == strFormName && this.tabBody.TabPages[i].Selected)
                {
                    this.tabBody.TabPages[i].Title = strTitle;
                    return;
                }
            }
            return;
        }
    }

}
