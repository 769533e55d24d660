/*
 * Product or package management window that hosts forms as pages of a tab control. On load, the
 * first page holds a frmProduct_Info_list built with pType. Other forms are added later through
 * tabBody_AddForm, found by name with tabBody_subForm and renamed with tabBody_setTitle. Pages
 * leave through the close button or when their hosted form is disposed. Disposing the first page's
 * form closes the whole window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ctsTools;
using ctsTools.Common;
using ctsTools.Controls;

namespace CalriRix   {
    public class frmProduct_Info :System.Windows.Forms.Form {
        private ctsTools.Controls.TabControl tabBody;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmProduct_Info() {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        private int pType;
        private int pageClosed;
        public frmProduct_Info(string strType) {
            InitializeComponent();
            // pType 1 selects the package titles and any other value the product titles; the
            // parameterless constructor leaves pType at 0.
            this.pType = ctsTools.Functions.atoi(strType);
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabBody = new ctsTools.Controls.TabControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabBody);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(955, 604);
            this.panel1.TabIndex = 0;
            // 
            // tabBody
            // 
            this.tabBody.Location = new System.Drawing.Point(85, 50);
            this.tabBody.Name = "tabBody";
            this.tabBody.OfficeDockSides = false;
            this.tabBody.ShowDropSelect = false;
            this.tabBody.Size = new System.Drawing.Size(784, 504);
            this.tabBody.TabIndex = 2;
            this.tabBody.TextTips = true;
            // 
            // frmProduct_Info
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.panel1);
            this.Name = "frmProduct_Info";
            this.Text = "frmProduct_Info";
            this.Load += new System.EventHandler(this.frmProduct_Info_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void frmProduct_Info_Load(object sender, EventArgs e)
        {
            if (pType == 1)
            {//套餐
                this.Text = "产品套餐管理";
            }
            else
            {
                this.Text = "产品信息管理";
            }
            // 初始化 TabPage 界面参数
            this.tabBody.Style = ctsTools.Common.VisualStyle.IDE2005;
            this.tabBody.PositionTop = true;
            this.tabBody.IDE2005Style = IDE2005Style.ActiveTab;
            this.tabBody.ShowArrows = false;
            this.tabBody.ShowClose = false;
            this.tabBody.ShowDropSelect = false;
            // Fill docking overrides the designer's fixed location and size, so the tabs take the
            // whole panel.
            this.tabBody.Dock = DockStyle.Fill;

            ctsTools.Controls.TabPage tpg;
            tpg = new ctsTools.Controls.TabPage();
            //根据进来的窗口类型加载相关的页面
            if (pType == 1)
            {
                tpg.Title = "产品套餐信息";
            }
            else {
                tpg.Title = "产品信息";
            }
            tpg.Selected = true;
            this.tabBody.TabPages.Add(tpg);
            // The list form gets the same pType, and its page stays at index 0, which the close
            // and removal handlers treat as the permanent page.
            tpg.Control = new frmProduct_Info_list(pType);
            this.tabBody.ControlRemoved += new ControlEventHandler(this.tabBody_Control_Removed);
            this.tabBody.ClosePressed += new EventHandler(this.tabBody_ClosePressed);
            
        }
        private void tabBody_ClosePressed(object sender, EventArgs e)
        {
            this.pageClosed = 1;
            ctsTools.Controls.TabPage tPage;
            tPage = this.tabBody.SelectedTab;
            // The SelectedIndex > 0 test stops the close button from ever removing the first page.
            if (tPage != null && this.tabBody.SelectedIndex > 0)
            {
                this.tabBody.TabPages.Remove(tPage);
            }
            int TabCount = this.tabBody.TabPages.Count;
            // Arrows and the close button are hidden once only the first page remains;
            // tabBody_AddForm shows them again when there are two or more pages.
            if (TabCount == 1)
            {
                this.tabBody.ShowArrows = false;
                this.tabBody.ShowClose = false;
            }
        }
        public void tabBody_AddForm(string Title, Form newForm)
        {
            // Titles act as keys: if a page with this title exists, it is selected and newForm is
            // not added.
            foreach (ctsTools.Controls.TabPage tPage in this.tabBody.TabPages)
            {
                if (Title == tPage.Title)
                {
                    this.tabBody.SelectedTab = tPage;
                    return;
                }
            }
            this.SuspendLayout();
            {
                ctsTools.Controls.TabPage newTPage = new ctsTools.Controls.TabPage();
                newTPage.Title = Title;
                newTPage.Control = newForm;
                newTPage.Selected = true;
                this.tabBody.TabPages.Add(newTPage);
                {
                    int TabCount = this.tabBody.TabPages.Count;
                    // The new page, added last, is also selected by index.
                    this.tabBody.SelectedIndex = TabCount - 1;
                    if (TabCount > 1)
                    {
                        this.tabBody.ShowArrows = true;
                        this.tabBody.ShowClose = true;
                    }
                    this.ResumeLayout();
                }
            }
        }
        private void tabBody_Control_Removed(object sender, ControlEventArgs e)
        {
            // Only removals caused by a hosted form being disposed are handled; any other removal
            // returns here.
            if (!e.Control.Disposing)
            {
                return;
            }
            // Disposing the list page's form, or when at most one page remains, closes the whole
            // window.
            if (this.tabBody.TabPages[0].Control == e.Control)
            {
                this.Close();
                this.Dispose(true);
                return;
            }
            if (this.tabBody.TabPages.Count <= 1)
            {
                this.Close();
                this.Dispose(true);
                return;
            }
            // The page removed is the one whose form is being disposed, not necessarily the
            // selected one.
            ctsTools.Controls.TabPage tPage = null;
            // Index 0 is skipped because the first page's form was handled above; if several pages
            // match, the last one is removed.
            for (int m = 1; m < this.tabBody.TabPages.Count; m++)
            {
                if (tabBody.TabPages[m].Control == e.Control) tPage = tabBody.TabPages[m];
            }
            if (tPage != null)
            {
                this.tabBody.TabPages.Remove(tPage);
            }
            int TabCount = this.tabBody.TabPages.Count;
            if (TabCount == 1)
            {
                this.tabBody.ShowArrows = false;
                this.tabBody.ShowClose = false;
            }
        }
        public Form tabBody_subForm(string strFormName)
        {
            // Lookup is by the hosted control's Name, not the tab title, and returns the first
            // match or null.
            for (int m = 0; m < this.tabBody.TabPages.Count; m++)
            {
                if (tabBody.TabPages[m].Control.Name == strFormName)
                {
                    return (Form)this.tabBody.TabPages[m].Control;
                }
            }
            return null;
        }
        public void tabBody_setTitle( string strFormName, string strTitle)
        {
            // Only a selected page whose form has this name is renamed; a matching page in the
            // background keeps its title.
            for (int m = 0; m < this.tabBody.TabPages.Count; m++)
            {
                if (tabBody.TabPages[m].Control.Name == strFormName && tabBody.TabPages[m].Selected)
                {
                    tabBody.TabPages[m].Title = strTitle;
                    return;
                }
            }
        }


    }
}
