/*
 * Lists product records from CRM_PRODUCT_INFO in a grid, split by PRODUCT_TYPE: a form built with
 * type 1 shows only rows where PRODUCT_TYPE=1, and any other type shows the remaining rows,
 * including those with no type. On Load the toolbar is built first and then the grid is filled
 * through the mydg wrapper. Later refreshes only pass a new SELECT string to mydg.refresh. Toolbar
 * clicks are sent by button name to add, modify, delete, search, show-all and close actions. The
 * search action reads its condition from the shared pmSys.frmstrParams value that frmSearch fills
 * in.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ctsTools;



namespace CalriRix
{
	public partial class frmProduct_Info_list: Form
	{
		/// <summary>
		/// Table that every list query and the delete action use.
		/// </summary>
		private string pTableName="CRM_PRODUCT_INFO";
		
		//工具栏
		private my_ToolStrip myToorBar = new my_ToolStrip();

		/// <summary>
		/// pType stays 0 here, so this form shows the rows that are not type 1.
		/// </summary>
		public frmProduct_Info_list()
		{
			InitializeComponent();
		}

		public frmProduct_Info_list(int nType)
		{
			InitializeComponent();
			pType = nType;
		}
		
		private void frmProduct_Info_list_Load(object sender, EventArgs e)
		{
			Text="产品列表";
			StartPosition=FormStartPosition.CenterScreen;
			MaximizeBox=false;
			MaximizeBox=false;
			
			InitToolbar();			//工具栏
			Filldgv();			//填充产品列表

		}

		public my_dataGrid mydg = new my_dataGrid(40);
		private int pType;
		private void Filldgv()
		{
			int i=0;
			string mSelectStr;	
			// The NULL test is needed because PRODUCT_TYPE!=1 is not true for NULL in SQL. Without
			// it, untyped rows would appear in neither list.
			if(pType==1)//TV-Shopping
			{
			 	mSelectStr=String.Format("SELECT * FROM {0} WHERE PRODUCT_TYPE=1 ORDER BY PRODUCT_ID",pTableName);	
			}
			else
			{
				mSelectStr=String.Format("SELECT * FROM {0} WHERE PRODUCT_TYPE!=1 OR PRODUCT_TYPE IS NULL ORDER BY PRODUCT_ID",pTableName);	
			}
	
			// The rows are fetched once into ds for fill_header, and the connection is closed
			// right after the fetch.
			DataSet ds=new DataSet ();
			my_odbc myodbc=new my_odbc(pmSys.conn_crm);
			myodbc.my_odbc_find(mSelectStr, ref ds);
			myodbc.my_odbc_disconnect();
	
			i=0;


			mydg.SetCaption="产品列表";
			mydg.SetConnStr=pmSys.conn_crm;
			mydg.SetSelectStr=mSelectStr;


			// i gives each column the next position in call order. Inserting a call here moves
			// every column after it.
			mydg.fill_fld(i++,"产品标识","PRODUCT_ID",8);
			mydg.fill_fld(i++,"产品编号","PRODUCT_CODE",20);
			mydg.fill_fld(i++,"产品全称","PRODUCT_NAME",20,4,"");
			mydg.fill_fld(i++,"产品简称","PRODUCT_SNAME",15);
			mydg.fill_fld(i++,"供应商","PROVIDER_ID",20,1);
			// The provider and class columns get lookup lists from queries. LEVELS gets a fixed
			// list of code-name pairs.
			mydg.set_cols_cbo_list("PROVIDER_ID","SELECT PROVIDER_ID,PROVIDER_NAME FROM CRM_PRODUCT_PROVIDER","PROVIDER_ID,PROVIDER_NAME",pmSys.conn_crm);
			mydg.fill_fld(i++,"产品类别","PRODUCT_CLASS",16,1);
			mydg.set_cols_cbo_list("PRODUCT_CLASS","SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS'","PRODUCT_CLASS,FLD_VALUE",pmSys.conn_crm);

			mydg.fill_fld(i++,"产品级别","LEVELS",16,1);
			mydg.set_cols_cbo_list("LEVELS","0-非品牌,1-一般品牌,2-国内品牌,3-国际品牌");

			mydg.fill_fld(i++,"最小库存数量","MINSTORE",0);
			mydg.fill_fld(i++,"产品类型","PRODUCT_TYPE",0);

			mydg.fill_header(dgvProduct_Info_list, ds);	
			// Filldgv is called only from Load, so this handler is subscribed once.
			mydg.CellLinkClicked +=new CellLinkClickedEventHandler(dataGrid_CellLinkClicked);
					
		}//private void Filldgv()
		
		#region DataGrid事件
		private void dataGrid_CellLinkClicked(Object sender, string text,int rows, int cols)
		{
			if(dgvProduct_Info_list.RowCount>0)
			{
				// An empty PRODUCT_ID from the clicked row means there is no record to open.
				string mProduct_ID=mydg.get_cell(rows,"PRODUCT_ID");
				if(mProduct_ID=="")
					return;
	
				//打开新页面显示单条记录的详细内容
				fun_CRM.tabBody_AddForm(this, "产品-"+mProduct_ID, new frmProduct_Info_edit(mProduct_ID, this,pType));
			}

		}	
		
		#endregion
		
		/// <summary>
		/// 初始化工具栏
		/// </summary>
		private void InitToolbar() 
		{
			myToorBar.fill_fld("增加", "AddNew", global::CalriRix.Properties.Resources.myAddNewItem_Image);
			myToorBar.fill_fld("删除", "Del",	global::CalriRix.Properties.Resources.myDeleteItem_Image);
			myToorBar.fill_fld("修改", "Modify", global::CalriRix.Properties.Resources.myUpdateItem_Image);
			myToorBar.fill_fld("Separator", "Separator2", 0, 3);

			myToorBar.fill_fld("查询", 	"Query",	global::CalriRix.Properties.Resources.myQueryItem_Image);
			myToorBar.fill_fld("显示全部", "Query_all", global::CalriRix.Properties.Resources.myRefreshItem_Image);

			myToorBar.fill_fld("Separator", "Separator3", 0, 3);
			myToorBar.fill_fld("关闭", "Close", global::CalriRix.Properties.Resources.myCloseItem_Image);
			
			myToorBar.fill_toolStrip(toolStrip1);
			myToorBar.btnItemClick+=new btnClickEventHandler(myToorBar_btnItemClick);
		}
	
		///<summary>
		///工具栏单击事件
		///<summary>
		private void myToorBar_btnItemClick(object sender,string name,string parms,int nparms)
		{
			// These names must match the second argument given to fill_fld in InitToolbar. Each
			// test is a separate if, and one name matches at most one branch.
			if(name == "AddNew") 
			{
				fun_CRM.tabBody_AddForm(this, "新建产品记录",new frmProduct_Info_edit(pType));
			}
			
			#region 处理产品删除
			if(name == "Del") 
			{
				if(dgvProduct_Info_list.RowCount>0)
				{
					if(MessageBox.Show("确定要删除此产品纪录吗？","产品管理", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// The row is taken from the grid's current cell, not from a link click.
						int nRow = dgvProduct_Info_list.CurrentCell.RowIndex;
						string mProduct_ID = mydg.get_cell(nRow,"PRODUCT_ID");
						if(mProduct_ID =="")
							return;
						int nProduct_ID;
						// A non-numeric id stops the delete, so only an integer ever reaches the
						// PRODUCT_ID filter.
						if(!int.TryParse(mProduct_ID, out nProduct_ID))
							return;
						
						my_odbc myODBC = new my_odbc(pmSys.conn_crm);
						myODBC.my_odbc_delete(pTableName,"PRODUCT_ID="+nProduct_ID);
						myODBC.my_odbc_disconnect();
						Reflash_dgv();
					}	
				}
			}
			#endregion
			
			#region 处理产品-修改产品记录
			if(name == "Modify") 
			{
				if(dgvProduct_Info_list.RowCount>0)
				{	
					int nRow = dgvProduct_Info_list.CurrentCell.RowIndex;
					string mProduct_ID=mydg.get_cell(nRow,"PRODUCT_ID");
					if(mProduct_ID=="")
						return;
	
					fun_CRM.tabBody_AddForm(this, "产品-"+mProduct_ID, new frmProduct_Info_edit(mProduct_ID, this,pType));

				}
			}
			#endregion

			if(name == "Query") 
			{
				// Each row holds a caption, a column and a type. PYM and VALIDITY_DAYS are
				// searchable even though the grid does not show them.
				string [,] fldArray = new string[8,3]{
					{"产品标识","PRODUCT_ID","int"},
					{"产品编号","PRODUCT_CODE","varchar"},
					{"产品全称","PRODUCT_NAME","varchar"},
					{"产品简称","PRODUCT_SNAME","varchar"},
					{"拼音助记码","PYM","varchar"},
					{"供应商","PROVIDER_ID","varchar"},
					{"产品级别","LEVELS","int"},
					{"保质期","VALIDITY_DAYS","int"}
				};
				
				// The shared value is cleared before the dialog opens. If it is still empty
				// afterwards, no condition was set and the grid stays as it is.
				pmSys.frmstrParams = "";
				frmSearch fSearch = new frmSearch(fldArray,5);
				fSearch.ShowDialog();
				if(pmSys.frmstrParams != "")
				{
					string mSelectStr="";
					if(pType==1)//TV-Shopping
					{
						mSelectStr = "SELECT * FROM "+pTableName+" WHERE PRODUCT_TYPE="+pType+" AND "+pmSys.frmstrParams+" ORDER BY PRODUCT_ID";
					}
					else
					{
						// The parentheses keep the appended AND condition applied to both sides of
						// the OR. Without them it would bind only to the IS NULL rows.
						mSelectStr = "SELECT * FROM "+pTableName+" WHERE (PRODUCT_TYPE!=1 OR PRODUCT_TYPE IS NULL) AND "+pmSys.frmstrParams+" ORDER BY PRODUCT_ID";
					
					}
					
					mydg.refresh(mSelectStr);
				}
			}
	
			// These are the same filters Reflash_dgv builds, and they drop any earlier search
			// condition.
			if(name == "Query_all") 
			{
				string  mSelectStr="";
				
				if(pType==1)//TV-Shopping
				{
					mSelectStr = "SELECT * FROM "+pTableName+" WHERE PRODUCT_TYPE="+pType+" ORDER BY PRODUCT_ID";
				}
				else
				{
					mSelectStr="SELECT * FROM "+pTableName+" WHERE PRODUCT_TYPE!=1 OR PRODUCT_TYPE IS NULL ORDER BY PRODUCT_ID";
				}
	
				mydg.refresh(mSelectStr);
			}
	
			if(name == "Close") 
			{
				Close();
			}
			
		}//private void myToorBar_btnItemClick(object sender,string name,string parms,int nparms)

		///<summary>
		///刷新产品列表
		///<summary>
		public void Reflash_dgv()
		{
			// Delete calls this to reload the grid with the plain type filter and no search
			// condition.
			string  mSelectStr="";

			if(pType==1)//TV-Shopping
			{
				mSelectStr = String.Format("SELECT * FROM {0} WHERE PRODUCT_TYPE=1 ORDER BY PRODUCT_ID",pTableName);	
			}
			else
			{
				mSelectStr = String.Format("SELECT * FROM {0} WHERE PRODUCT_TYPE!=1 OR PRODUCT_TYPE IS NULL ORDER BY PRODUCT_ID",pTableName);	
			}

			mydg.refresh(mSelectStr);
		}//public void Reflash_dgv()
	}//public partial class frmProduct_Info_list: Form
}//namespace UltraCRM
