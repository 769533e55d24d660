/*
 * Lists orders in CRM_CASE2 and opens them for checking. Built without arguments, it queries cases
 * in the nCheck_unPass or nSigned status and offers Query, Show all and Close on the toolbar. In
 * that mode it runs Check_ReOrder before opening a clicked order, and that check may open a tab of
 * similar orders instead. Built with a DataSet and a case id, the form is that similar-orders tab:
 * it shows the given rows, has only Close, and opens clicked orders directly. pCaseid, set only by
 * the second constructor, selects between the two modes in every method.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
	/// <summary>
	/// frmDeliver_CheckOrder_list 的摘要说明。
	/// </summary>
	public class frmDeliver_CheckOrder_list : System.Windows.Forms.Form
	{

		#region 窗体自变量区...

		private string pTableName = "CRM_CASE2";
		/// <summary>
		/// Wraps dgvOrderList; its CASEID column is read to open orders.
		/// </summary>
		public ctsTools.my_dataGrid mydg = new ctsTools.my_dataGrid(40);
		private ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();

		private string pFilter = "";
        /// <summary>
        /// Empty for the main list; a case id marks a form showing orders similar to that case.
        /// </summary>
        private string pCaseid = "";

		#endregion

		#region Windows 窗体设计器生成的代码

		public frmDeliver_CheckOrder_list()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

        /// <summary>
        /// Called from Check_ReOrder: dsTemp holds the matching rows and strCaseid the case they
        /// were compared with.
        /// </summary>
        public frmDeliver_CheckOrder_list(DataSet dsTemp, string strCaseid)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            pCaseid = strCaseid;
            dsCase = dsTemp;
        }

		#endregion

		#region 窗体事件代码区...

		private void frmDeliver_CheckOrder_list_Load(object sender, EventArgs e)
		{
			this.Text = "订单列表";

			//居中显示
			this.StartPosition = FormStartPosition.CenterScreen;
			//最大化无效
			this.MaximizeBox = false;
			//控制按钮无效
			this.ControlBox = false;

			InitToolbar();
			Filldgv();
		}


        private DataSet dsCase;

		void Filldgv()
		{
            string strSQL;
			int nCols = 0;
			// The query runs in both modes, but its result ds is shown only when pCaseid is empty;
			// otherwise dsCase is shown.
			strSQL = string.Format("SELECT * FROM {0} WHERE STATUS='{1}' OR STATUS='{2}'  ORDER BY CASEID DESC", pTableName, e_Status_case.nCheck_unPass, e_Status_case.nSigned);
            DataSet ds = null;
            ctsTools.my_odbc db = new ctsTools.my_odbc(pmSys.conn_crm);
            int rows = db.my_odbc_find(strSQL, ref ds);
            db.my_odbc_disconnect();

			nCols=0;
			mydg.SetCaption="订单列表";
			mydg.SetConnStr=pmSys.conn_crm;
			// SetSelectStr is given the same status query that Reflash_dgv uses.
			mydg.SetSelectStr=strSQL;
			mydg.fill_fld(nCols++,"订单编号","CASEID",15);
			mydg.fill_fld(nCols++,"订单名称","CASENAME",10,e_DataGridColumnStyle.Date,"");
			mydg.fill_fld(nCols++,"订单状态","STATUS",12,e_DataGridColumnStyle.Combox_forList);
			mydg.set_cols_cbo_list("STATUS","SELECT STATUS_ID AS STATUS,STATUS_NAME AS STATUS_NAME FROM CRM_CASE_STATUS",
				"STATUS,STATUS_NAME",pmSys.conn_crm);
			mydg.fill_fld(nCols++,"客户名称","UNAME",12);
			mydg.fill_fld(nCols++,"详细地址","ADDRESS",30);
			mydg.fill_fld(nCols++,"购买数量","COUNTS",8);
			mydg.fill_fld(nCols++,"购买总价","PRICE_TOTAL",8);
			mydg.fill_fld(nCols++,"附加费","FEE_EXTRA",6);
			mydg.fill_fld(nCols++,"备注","MEMO",50);
			// The CHECK column shows an icon cell; clicking it raises CellLinkClicked with the row
			// index.
			mydg.fill_fld(nCols++,"审核","CHECK",6,e_DataGridColumnStyle.icon,@".\icon\solution.ico");

            if (pCaseid == "")
            {
                mydg.fill_header(dgvOrderList, ds);
            }
            else
            {
                mydg.fill_header(dgvOrderList, dsCase);
            }
            // The handler is attached once per Filldgv call, and Load makes that call once.
            mydg.CellLinkClicked += new ctsTools.CellLinkClickedEventHandler(dataGrid_CellLinkClicked);
		}

		private void dataGrid_CellLinkClicked(object sender, string text,int rows, int cols)
		{
			//
			//双击打开订单修改界面
			//
			string caseid;

            // rows is the clicked row index from the grid; an empty CASEID means there is nothing
            // to open.
            if (dgvOrderList.RowCount <= 0)
				return;

			caseid = mydg.get_cell(rows,"CASEID");
			if(caseid=="") return;

            if (pCaseid == "")
            {
                //检查是否有重复工单
                int ret = Check_ReOrder(pTableName, caseid);
                // Check_ReOrder returns 1 only when the user chose to view similar orders, and
                // then the edit form is not opened.
                if (ret < 1)
                {
                    fun_CRM.tabBody_AddForm(this, "订单-" + caseid, new frmDeliver_CheckOrder_edit(caseid));
                }
            }
            else
            {
                fun_CRM.tabBody_AddForm(this, "订单-" + caseid, new frmDeliver_CheckOrder_edit(caseid));
            }
		}


		#endregion

		#region 函数与方法区...

		void InitToolbar()
		{
            // The button names Query, Query_all and Close must match the strings compared in
            // myToorBar_btnItemClick; the similar-orders form gets only Close.
            if (pCaseid == "")
            {
                myToorBar.fill_fld("查询", "Query", CalriRix.Properties.Resources.myQueryItem_Image);
                myToorBar.fill_fld("Separator", "Separator1", 0, 3);
                myToorBar.fill_fld("显示全部", "Query_all", CalriRix.Properties.Resources.myRefreshItem_Image);
                myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            }
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
			myToorBar.fill_toolStrip(toolStrip1);
			myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
		}

		private void myToorBar_btnItemClick(object sender, string name,string parms,int nparms)
		{
			if(name == "Query")
			{
				//高级查询...
				string[,] queryTerms= new string[3,3]
					{				
						{"工单编号","CASEID","varchar"},
						{"工单名称","CASENAME","varchar"},
						{"客户名称","UNAME","varchar"}
					};
				// frmSearch reports its condition through pmSys.frmstrParams, so it is cleared
				// first. If it is still empty after the dialog, no condition was given and the
				// grid is left as it is.
				pmSys.frmstrParams="";
				frmSearch fs = new frmSearch(queryTerms,5);
				fs.ShowDialog();
				if(pmSys.frmstrParams!="")
				{
					string myStrSql;

                    // The user's condition is ANDed after the parenthesised status test, so it can
                    // only narrow the list within the two statuses.
                    myStrSql = string.Format("SELECT * FROM {0} WHERE (STATUS='{1}'  OR STATUS='{2}') AND {3} ORDER BY CASEID DESC",
                                              pTableName, e_Status_case.nCheck_unPass, e_Status_case.nSigned, pmSys.frmstrParams);
                    mydg.refresh(myStrSql);
				}

				return;
			}

			if(name == "Query_all")
			{
				Reflash_dgv();
				return;
			}

			if(name == "Close")
			{
				this.Close();
				return;
			}
		}

		/// <summary>
		/// Restores the default status query after a Query has narrowed the list.
		/// </summary>
		public void Reflash_dgv()
		{
            string strSql;
            strSql = string.Format("SELECT * FROM {0} WHERE STATUS='{1}' OR STATUS='{2}'  ORDER BY CASEID DESC", 
                                     pTableName, e_Status_case.nCheck_unPass,e_Status_case.nSigned);
            mydg.refresh(strSql);
		}


        /// <summary>
        /// 检查当前工单是否重复
        /// </summary>
        /// <param name="caseid"></param>
        /// <returns></returns>
        public int Check_ReOrder(string strTableName, string caseid)
        {
            // Returns 0 when the case is missing or the user declines, and 1 when a similar-orders
            // tab was opened.
            int ret = 0;
            string uname = "";
            string strWhere = "";
            DataSet ds = null;
            DataTable dt = null;

            ctsTools.my_odbc db = new ctsTools.my_odbc(pmSys.conn_crm);
            int nRows = db.my_odbc_find("SELECT * FROM " + strTableName + " WHERE CASEID = '" + (caseid ?? "").Replace("'", "''") + "'", ref dt);
            // No row for this case id means there is nothing to compare, so 0 is returned.
            if (nRows < 1)
            {
                db.my_odbc_disconnect();
                return ret;
            }
            db.my_odbc_disconnect();

            System.Collections.Hashtable myHT = Functions.dt_GetHashTable(dt, 0);

            // Builds a WHERE from the found row, joined by AND: the status test whenever a STATUS
            // column exists, UNAME when present, and ADDRESS and TEL only when non-empty. For
            // UNAME 'A', an empty ADDRESS and TEL '123', the result is the status test AND UNAME =
            // 'A' AND TEL = '123'.
            if (myHT.ContainsKey("STATUS"))
            {
                strWhere = string.Format("(STATUS = '{0}' OR (STATUS>='{1}' AND STATUS<='{2}'))", e_Status_case.nCheck_unPass, 
                                          e_Status_case.nSigned, e_Status_case.nDelivering); // 审核未通过，订单确认、发货中
            }
            if (myHT.ContainsKey("UNAME"))
            {
                uname = myHT["UNAME"].ToString();
                if (strWhere.Length > 0) strWhere += " AND ";
                strWhere += string.Format("UNAME = '{0}'", uname.Replace("'", "''"));
            }
            if (myHT.ContainsKey("ADDRESS") && myHT["ADDRESS"].ToString().Length > 0)
            {
                if (strWhere.Length > 0) strWhere += " AND ";
                strWhere += string.Format("ADDRESS = '{0}'", myHT["ADDRESS"].ToString().Replace("'", "''"));
            }
            if (myHT.ContainsKey("TEL") && myHT["TEL"].ToString().Length > 0)
            {
                if (strWhere.Length > 0) strWhere += " AND ";
                strWhere += string.Format("TEL = '{0}'", myHT["TEL"].ToString().Replace("'", "''"));
            }
 
            if (strWhere.Length > 0)
            {
                ctsTools.my_odbc odb = new ctsTools.my_odbc(pmSys.conn_crm);
                nRows = odb.my_odbc_find(strTableName, strWhere, ref ds);
                odb.my_odbc_disconnect();
                // A count above 1 is required because the case's own row can be among the matches.
                if (ds.Tables[0].Rows.Count > 1)
                {
                    if (ctsTools.Functions.MsgBox_OK("工单中有相同、或相近的记录，查看详细吗？"))
                    {
                        frmDeliver_CheckOrder_list frmSel = new frmDeliver_CheckOrder_list(ds, caseid);
                        fun_CRM.tabBody_AddForm(this, "与订单-" + caseid + "相似工单", frmSel);
                        // Setting 1 here tells dataGrid_CellLinkClicked not to open the edit form
                        // as well.
                        ret = 1;
                    }
                }
            }

            return ret;
        }

		#endregion

		#region 窗体设计器生成的代码
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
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
		private void InitializeComponent()
		{
            this.pList = new System.Windows.Forms.Panel();
            this.dgvOrderList = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.pList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOrderList)).BeginInit();
            this.SuspendLayout();
            // 
            // pList
            // 
            this.pList.Controls.Add(this.dgvOrderList);
            this.pList.Controls.Add(this.toolStrip1);
            this.pList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pList.Location = new System.Drawing.Point(0, 0);
            this.pList.Name = "pList";
            this.pList.Size = new System.Drawing.Size(955, 604);
            this.pList.TabIndex = 0;
            // 
            // dgvOrderList
            // 
            this.dgvOrderList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOrderList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOrderList.Location = new System.Drawing.Point(0, 25);
            this.dgvOrderList.Name = "dgvOrderList";
            this.dgvOrderList.RowTemplate.Height = 23;
            this.dgvOrderList.Size = new System.Drawing.Size(955, 579);
            this.dgvOrderList.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // frmDeliver_CheckOrder_list
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.pList);
            this.Name = "frmDeliver_CheckOrder_list";
            this.Text = "frmDeliver_CheckOrder_list";
            this.Load += new System.EventHandler(this.frmDeliver_CheckOrder_list_Load);
            this.pList.ResumeLayout(false);
            this.pList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOrderList)).EndInit();
            this.ResumeLayout(false);

		}

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pList;
        private System.Windows.Forms.DataGridView dgvOrderList;
        private System.Windows.Forms.ToolStrip toolStrip1;
		#endregion


		#endregion

    }
}
