using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalriRix
{
	//主窗口: 菜单打开本模块的各个窗口
	public class frmMain : Form
	{
		private MenuStrip menuMain;
		private ToolStripMenuItem mnuStorage;
		private ToolStripMenuItem mnuProduct;
		private ToolStripMenuItem mnuOrder;
		private ToolStrip toolCall;
		private ToolStripLabel lblCaller;
		private ToolStripTextBox txtCaller;
		private StatusStrip statusMain;
		private ToolStripStatusLabel lblAgent;
		public AxATOCXLib.AxATOCX ATOCX;		//电话控件
		public AxATOCXLib.ExtInfo[] ExtInfo;	//已登录的坐席

		public frmMain()
		{
			InitializeComponent();
			add_menu(mnuOrder, "回访任务", () => new frmCallBack_Task_list());
			lblAgent.Text = "坐席: " + pmAgent.uid + "  分机: " + pmAgent.seatNum;
			ExtInfo = new AxATOCXLib.ExtInfo[] { new AxATOCXLib.ExtInfo() };
			ExtInfo[0].uid = pmAgent.uid;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.menuMain = new System.Windows.Forms.MenuStrip();
			this.mnuStorage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuProduct = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOrder = new System.Windows.Forms.ToolStripMenuItem();
			this.toolCall = new System.Windows.Forms.ToolStrip();
			this.lblCaller = new System.Windows.Forms.ToolStripLabel();
			this.txtCaller = new System.Windows.Forms.ToolStripTextBox();
			this.statusMain = new System.Windows.Forms.StatusStrip();
			this.lblAgent = new System.Windows.Forms.ToolStripStatusLabel();
			this.ATOCX = new AxATOCXLib.AxATOCX();
			this.menuMain.SuspendLayout();
			this.toolCall.SuspendLayout();
			this.statusMain.SuspendLayout();
			this.SuspendLayout();
			//
			// menuMain
			//
			this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuStorage, this.mnuProduct, this.mnuOrder });
			this.menuMain.Name = "menuMain";
			this.mnuStorage.Name = "mnuStorage";
			this.mnuStorage.Text = "库房管理";
			this.mnuProduct.Name = "mnuProduct";
			this.mnuProduct.Text = "产品管理";
			this.mnuOrder.Name = "mnuOrder";
			this.mnuOrder.Text = "订单管理";
			//
			// toolCall
			//
			this.toolCall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblCaller, this.txtCaller });
			this.toolCall.Name = "toolCall";
			this.lblCaller.Text = "来电号码";
			this.txtCaller.Name = "txtCaller";
			this.txtCaller.Size = new System.Drawing.Size(150, 25);
			//
			// statusMain
			//
			this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblAgent });
			this.statusMain.Name = "statusMain";
			this.lblAgent.Name = "lblAgent";
			//
			// ATOCX
			//
			this.ATOCX.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ATOCX.Name = "ATOCX";
			this.ATOCX.Size = new System.Drawing.Size(800, 20);
			//
			// frmMain
			//
			this.ClientSize = new System.Drawing.Size(800, 500);
			this.Controls.Add(this.ATOCX);
			this.Controls.Add(this.toolCall);
			this.Controls.Add(this.menuMain);
			this.Controls.Add(this.statusMain);
			this.MainMenuStrip = this.menuMain;
			this.Name = "frmMain";
			this.Text = "电视购物 - 库房、采购、配送和订单";
			this.menuMain.ResumeLayout(false);
			this.menuMain.PerformLayout();
			this.toolCall.ResumeLayout(false);
			this.toolCall.PerformLayout();
			this.statusMain.ResumeLayout(false);
			this.statusMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		//菜单项: 点击时建立并打开窗口
		private void add_menu(ToolStripMenuItem parent, string text, Func<Form> newForm)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.Click += delegate { newForm().Show(); };
			parent.DropDownItems.Add(item);
		}
	}
}
