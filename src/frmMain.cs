/*
 * Main window. It fills the three menus with items that each create a fresh form on click, and
 * shows the configured agent and seat in the status bar. It also opens the order editor for a
 * number typed into the caller box. ExtInfo holds a single entry for the configured agent, and the
 * telephony control ATOCX is docked at the bottom; both are public.
 */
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
		private ToolStripButton btnCallIn;
		private StatusStrip statusMain;
		private ToolStripStatusLabel lblAgent;
		public AxATOCXLib.AxATOCX ATOCX;		//电话控件
		public AxATOCXLib.ExtInfo[] ExtInfo;	//已登录的坐席

		public frmMain()
		{
			InitializeComponent();
			lblAgent.Text = "坐席: " + pmAgent.uid + "  分机: " + pmAgent.seatNum;
			// A one-element array holds only the configured agent's uid, so pmAgent must already
			// be loaded.
			ExtInfo = new AxATOCXLib.ExtInfo[] { new AxATOCXLib.ExtInfo() };
			ExtInfo[0].uid = pmAgent.uid;
			InitMenu();
		}

		//各个窗口的菜单
		private void InitMenu()
		{
			// Each item gets its own factory, so frmStorage and frmProduct_Info open in different
			// modes by their string argument.
			add_menu(mnuStorage, "入库列表", () => new frmStorage("1"));
			add_menu(mnuStorage, "库存列表", () => new frmStorage("2"));
			add_menu(mnuStorage, "出库管理", () => new frmStorage("3"));
			add_menu(mnuStorage, "退货/返厂处理", () => new frmStorage("4"));
			add_menu(mnuStorage, "库存盘点", () => new frmStorage("5"));
			add_menu(mnuStorage, "财务审核", () => new frmStorage("6"));
			add_menu(mnuStorage, "订单完成列表", () => new frmStorage("7"));
			add_menu(mnuStorage, "采购列表", () => new frmStorage("8"));
			add_menu(mnuProduct, "产品信息", () => new frmProduct_Info("0"));
			add_menu(mnuProduct, "产品套餐", () => new frmProduct_Info("1"));
			add_menu(mnuProduct, "供应商", () => new frmProduct_Supply());
			add_menu(mnuOrder, "订单审核", () => new frmDeliver_CheckOrder());
			add_menu(mnuOrder, "订单分检", () => new frmDeliver_Order_Assign());
			add_menu(mnuOrder, "完成订单", () => new frmFinish_order_list());
			add_menu(mnuOrder, "EC单号", () => new frmInput_order_ec());
			add_menu(mnuOrder, "工单分配", () => new frmCase_Auto_Assgin());
			add_menu(mnuOrder, "回访任务", () => new frmCallBack_Task_list());
		}

		//来电: 按输入的来电号码弹出工单
		private void btnCallIn_Click(object sender, EventArgs e)
		{
			// The trimmed text is passed even when it is empty, and each click opens another
			// modeless editor.
			new frmCase_edit_order(txtCaller.Text.Trim()).Show();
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
			this.btnCallIn = new System.Windows.Forms.ToolStripButton();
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
			this.toolCall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblCaller, this.txtCaller, this.btnCallIn });
			this.toolCall.Name = "toolCall";
			this.lblCaller.Text = "来电号码";
			this.txtCaller.Name = "txtCaller";
			this.txtCaller.TextBox.MinimumSize = new System.Drawing.Size(150, 0);
			this.txtCaller.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.btnCallIn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnCallIn.Name = "btnCallIn";
			this.btnCallIn.Text = "来电";
			this.btnCallIn.Click += new System.EventHandler(this.btnCallIn_Click);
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
			// The factory runs on every click, so each click opens a new, independent window
			// instead of reusing one.
			item.Click += delegate { newForm().Show(); };
			parent.DropDownItems.Add(item);
		}
	}
}
