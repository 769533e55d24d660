/*
 * Hosts the order review screen: a window filled by a panel whose tab control is wrapped by
 * my_tabControl, which opens the review list form as the first page when the window loads. Other
 * forms add, find and retitle tab pages through the three public tabBody methods, which pass
 * straight to that wrapper.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalriRix
{
	public class frmDeliver_CheckOrder : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created only in the Load handler, so the tabBody methods must not be called before the
		/// window has loaded.
		/// </summary>
		private my_tabControl myTabBody;
		
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel PanelBody;
        private ctsTools.Controls.TabControl tabBody;
    
		public frmDeliver_CheckOrder()
		{
			InitializeComponent();
		}

		private void frmDeliver_CheckOrder_Load(object sender, System.EventArgs e)
		{
			this.Text = "订单审核";
			
			myTabBody = new my_tabControl(this, this.tabBody);
			myTabBody.AddPage("订单审核", new frmDeliver_CheckOrder_list());
		}

		public void tabBody_AddForm(string Title, Form newForm)
		{
			myTabBody.AddPage(	Title, newForm);
		}

		public Form tabBody_subForm(string strFormName)
		{
			return myTabBody.GetPage(strFormName);
		}

		public void tabBody_setTitle(string strFormName, string strTitle)
		{
			myTabBody.SetPageTitle(strFormName,strTitle);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.PanelBody = new System.Windows.Forms.Panel();
            this.tabBody = new ctsTools.Controls.TabControl();
            this.PanelBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelBody
            // 
            this.PanelBody.Controls.Add(this.tabBody);
            this.PanelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelBody.Location = new System.Drawing.Point(0, 0);
            this.PanelBody.Name = "PanelBody";
            this.PanelBody.Size = new System.Drawing.Size(955, 604);
            this.PanelBody.TabIndex = 0;
            // 
            // tabBody
            // 
            this.tabBody.Location = new System.Drawing.Point(85, 50);
            this.tabBody.Name = "tabBody";
            this.tabBody.OfficeDockSides = false;
            this.tabBody.ShowDropSelect = false;
            this.tabBody.Size = new System.Drawing.Size(784, 504);
            this.tabBody.TabIndex = 1;
            this.tabBody.TextTips = true;
            // 
            // frmDeliver_CheckOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.PanelBody);
            this.Name = "frmDeliver_CheckOrder";
            this.Text = "frmDeliver_CheckOrder";
            this.Load += new System.EventHandler(this.frmDeliver_CheckOrder_Load);
            this.PanelBody.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
