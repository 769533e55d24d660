/*
 * Lets a user hand out call-in cases that match a SHOW_FLAG filter to chosen agents or business
 * groups. On load, list_agent fills the left grid with agents or groups depending on the radio
 * buttons. InitDataGrid fills the right grid with cases, using SHOW_FLAG=2 instead of SHOW_FLAG=1
 * when the user holds role 16. btnAdd_Click deals the checked cases round-robin over the checked
 * agents or groups, writes each one through Modify_Case_order, and reloads the case grid with the
 * same filter. The tab helpers keep the first tab fixed and close extra pages, and pageClosed
 * marks a removal that the close button already handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ctsTools;
using ctsTools.Controls;

namespace CalriRix
{
    public class frmCase_Auto_Assgin : Form
    {
		private Hashtable pTable_plan = new Hashtable();
		/// <summary>
		/// Default case filter. InitDataGrid, btnAdd_Click and Modify_Case_order each replace it
		/// with pSelect_admin for role 16, so all three must stay in step.
		/// </summary>
		private string pSelect = "SHOW_FLAG=1"; // 可能已分配
		private string pSelect_admin = "SHOW_FLAG=2"; // 已分配给您，需要重新分配
		private string pTableName = "CRM_CASE2";
		/// <summary>
		/// Case grid on the right; its checked rows are the cases btnAdd_Click assigns.
		/// </summary>
		my_dataGrid mydg_all = new my_dataGrid(60);

		/// <summary>
		/// Left grid, rebuilt by list_agent as either the agent list or the group list;
		/// btnAdd_Click reads GHID or GROUPS from it according to which radio button is checked.
		/// </summary>
		my_dataGrid mydg_uid = new my_dataGrid(20);


		public frmCase_Auto_Assgin()
		{
			InitializeComponent();
		}

		private void frmCase_Auto_Assgin_Load(object sender, EventArgs e)
		{
			list_agent();
			InitDataGrid();
		}

		private void list_agent()
		{
			int nCols = 0;
			string uids = "";
			string groups = "";

			if (rdoUid.Checked)
			{
				// Clearing first lets the grid be rebuilt when the user switches between agents
				// and groups.
				if (mydg_uid.isFilled)
					mydg_uid.Clear();

				mydg_uid.SetTable = "CTS_OPIDK";
				mydg_uid.SetSelectStr = "SELECT * FROM CTS_OPIDK ";
				mydg_uid.SetConnStr = pmSys.conn_quanolia;
				mydg_uid.fill_fld(nCols++, "选择", "SELECT", 4, e_DataGridColumnStyle.CheckBox);
				mydg_uid.fill_fld(nCols++, "姓名", "LOGIN_NAME", 8);
				mydg_uid.fill_fld(nCols++, "工号", "GHID", 5);
				mydg_uid.fill_fld(nCols++, "角色", "ROLES", 8, e_DataGridColumnStyle.Combox_forList);
				mydg_uid.set_cols_cbo_list("ROLES", "SELECT * FROM CTS_OPIDK_ROLES", "ROLES,RNAME", pmSys.conn_quanolia);
				mydg_uid.fill_fld(nCols++, "业务组", "MEMO", 6, e_DataGridColumnStyle.Combox_forList);
				mydg_uid.set_cols_cbo_list("MEMO", "SELECT * FROM CTS_OPGROUP", "GROUPS,GNAME", pmSys.conn_quanolia);

				// Builds an OR of GHID equalities over the extension entries, so ids 1001 and 1002
				// give (GHID='1001') OR (GHID='1002'); the matching agent rows are tinted
				// CadetBlue.
				string condStrs = "";
				for (nCols = 0; nCols < pmSys.mainForm.ExtInfo.Length; nCols++)
				{
					if (condStrs.Length > 0) condStrs += " OR ";
					condStrs += "(GHID='" + pmSys.mainForm.ExtInfo[nCols].uid + "')";
				}
				mydg_uid.set_rows_color("GHID", condStrs, Color.CadetBlue);
				mydg_uid.fill_header(this.dgvUid);

				// nCols is reused as a row index here. Each agent's group is looked up separately
				// in CTS_OPGP_MEMBER and written into MEMO; when the lookup does not return 1,
				// MEMO is set to an empty string.
				BindingSource bs = (BindingSource)dgvUid.DataSource;
				DataTable dt = (DataTable)bs.DataSource;
				for (nCols = 0; nCols < dt.Rows.Count; nCols++)
				{
					groups = "";
					uids = mydg_uid.get_cell(nCols, "GHID");
					ctsTools.my_odbc sdb = new ctsTools.my_odbc(pmSys.conn_quanolia);
					int myRet = sdb.my_odbc_find("SELECT * FROM CTS_OPGP_MEMBER where GHID='" + (uids ?? "").Replace("'", "''") + "'");
					if (myRet == 1)
						sdb.my_odbc_result("GROUPS", ref groups);
					sdb.my_odbc_disconnect();

					mydg_uid.set_cell(nCols, "MEMO", groups);
				}

				return;
			}

			if (rdoGroup.Checked)
			{
				if (mydg_uid.isFilled)
					mydg_uid.Clear();
				mydg_uid.SetTable = "CTS_OPGROUP";
				mydg_uid.SetSelectStr = "SELECT * FROM CTS_OPGROUP WHERE GROUPS<>'' ORDER BY GROUPS";
				mydg_uid.SetConnStr = pmSys.conn_quanolia;
				mydg_uid.fill_fld(nCols++, "选择", "SELECT", 4, e_DataGridColumnStyle.CheckBox);
				mydg_uid.fill_fld(nCols++, "组号", "GROUPS", 4);
				mydg_uid.fill_fld(nCols++, "组名", "GNAME");
				mydg_uid.fill_fld(nCols++, "部门类别", "UTYPE", 12, e_DataGridColumnStyle.Combox_forList);
				mydg_uid.set_cols_cbo_list("UTYPE", "0-未定,1-可以登录CTI,2-可以登录MCI");
				mydg_uid.fill_header(dgvUid);
			}
		}

		private void InitDataGrid()
		{
			DataTable dt = null;
			int nCols = 0;
			// nUseStyleSet is used as a bit mask: only field descriptions in CRM_CASE_DES whose
			// FLD_GROUP shares a bit with it are loaded, in FLD_GP_DISP_ORDER.
			int nUseStyleSet = fun_CRM.get_group_by_type(0);

			string strSQL = string.Format("SELECT * FROM {0} WHERE (FLD_GROUP&{1})<>0 ORDER BY FLD_GP_DISP_ORDER", "CRM_CASE_DES", nUseStyleSet);

			ctsTools.my_odbc odb = new ctsTools.my_odbc(pmSys.conn_crm);
			nCols = odb.my_odbc_find(strSQL, ref dt);
			odb.my_odbc_disconnect();

			// The case grid is built only when the description lookup returns 1; otherwise dgvAll
			// stays empty.
			if (nCols == 1)
			{
				mydg_all.SetTable = pTableName;
				mydg_all.SetSelectStr = "SELECT * FROM " + pTableName + " WHERE " + pSelect;
				if (pmAgent.c_Levels.check_authority_role(16))
				{
					mydg_all.SetSelectStr = "SELECT * FROM " + pTableName + " WHERE " + pSelect_admin;
				}
				mydg_all.SetCaption = "分配超时的接Call工单";
				mydg_all.SetConnStr = pmSys.conn_crm;
				mydg_all.SetRowHeaderWidth = 0;
				// Column 0 is the check box that btnAdd_Click tests with isSelected; Fill_Grid
				// adds the described fields after it.
				mydg_all.fill_fld(0, "选择", "SELECT", 5, e_DataGridColumnStyle.CheckBox);

				nCols = fun_CRM.Fill_Grid(dt, ref mydg_all, 2, nUseStyleSet);

				mydg_all.set_rows_color("STATUS", "$=0", myColor.bg_list_unread);
				mydg_all.set_rows_color("STATUS", "$=2", myColor.bg_list_read);
				mydg_all.set_rows_color("STATUS", "$=3", myColor.bg_list_process);
				mydg_all.set_rows_color("STATUS", "$=4", myColor.bg_list_update);

				mydg_all.fill_header(dgvAll);
			}
		}

		private void rdoGroup_Click(object sender, EventArgs e)
		{
			// Both radio buttons share this handler, and either one rebuilds the left grid;
			// list_agent reads the Checked states itself.
			RadioButton rd = (RadioButton)sender;

			if (rd == rdoUid)
			{
				list_agent();
				return;
			}

			if (rd == rdoGroup)
			{
				list_agent();
				return;
			}
		}

		private void tabBody_ClosePressed(object sender, EventArgs e)
		{
			// Tells tabBody_Control_Removed that this removal is already handled, so it returns
			// without removing a second page.
			pageClosed = 1;
			ctsTools.Controls.TabPage selectedPage = tabBody.SelectedTab;

			if (selectedPage != null)
			{
				// Get rid of the page that the close was clicked on
				if (tabBody.SelectedIndex > 0) tabBody.TabPages.Remove(selectedPage);
			}
		}


		/// <summary>
		/// 添加一个窗体到Tab选项卡，参数为窗体的Title和要载入的窗体对象。
		/// </summary>
		/// <param name="Title"></param>
		/// <param name="newForm"></param>
		public void tabBody_AddForm(string Title, Form newForm)
		{
			// A title that is already open is reselected instead of added twice, so titles act as
			// page keys.
			foreach (ctsTools.Controls.TabPage p in tabBody.TabPages)
			{
				if (Title == p.Title)
				{
					tabBody.SelectedTab = p;
					return;
				}
			}

			this.SuspendLayout();

			ctsTools.Controls.TabPage tabP = new ctsTools.Controls.TabPage();
			tabP.Title = Title;
			tabP.Control = newForm;
			tabP.Selected = true;
			this.tabBody.TabPages.Add(tabP);

			// The new page is always last, so it becomes the selected one; arrows and close
			// buttons appear once there is more than one page.
			int cnt = tabBody.TabPages.Count;
			tabBody.SelectedIndex = cnt - 1;

			// show arrows if more than one carrier
			if (cnt > 1)
			{
				tabBody.ShowArrows = true;
				tabBody.ShowClose = true;
			}

			this.ResumeLayout();
		}

		private void tabBody_Control_Removed(object sender, ControlEventArgs e)
		{
			// Consumes the flag set by tabBody_ClosePressed and resets it, so only the next
			// removal is skipped.
			if (pageClosed == 1)
			{
				pageClosed = 0;
				return;
			}

			// Index 0 is the assignment page itself and is never removed here.
			ctsTools.Controls.TabPage selectedPage = tabBody.SelectedTab;

			if (selectedPage != null)
			{
				// Get rid of the page that the close was clicked on
				if (tabBody.SelectedIndex > 0)
					tabBody.TabPages.Remove(selectedPage);
			}

			int cnt = tabBody.TabPages.Count;

			// hide arrows when only one page is left
			if (cnt == 1)
			{
				tabBody.ShowArrows = false;
				tabBody.ShowClose = false;
			}
		}

		int pageClosed = 0;
		/// <summary>
		/// Closes the whole window when only one page is left or the first page is selected;
		/// otherwise it closes only the given form.
		/// </summary>
		public void tabBody_RemoveForm(Form myForm)
		{
			if (tabBody.TabPages.Count <= 1)
			{
				this.Close();
				return;
			}

			if (tabBody.SelectedIndex == 0)
			{
				this.Close();
			}
			else
			{
				myForm.Close();
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			string msg = "";
			string gid = "";
			int nCols = 0;
			int nRows = 0;
			int nCount = 0;
			int i, j;
			int nSelect = 0;

			// nCount counts checked agent or group rows, and msg lists their ids for the confirm
			// text, each with a leading comma. gid ends as the id of the last checked row, so an
			// empty gid means nothing usable was checked.
			for (i = 0; i < dgvUid.RowCount; i++)
			{
				if (mydg_uid.isSelected(i))
				{
					nCount++;
					if (rdoUid.Checked)
					{
						gid = mydg_uid.get_cell(i, "GHID");
					}
					else
					{
						gid = mydg_uid.get_cell(i, "GROUPS");
					}

					msg = msg + "," + gid;
				}
			}

			// Only needs to know whether at least one case is checked, so the loop stops at the
			// first hit.
			for (i = 0; i < dgvAll.RowCount; i++)
			{
				if (nSelect > 0) break;
				if (mydg_all.isSelected(i))
					nSelect = 1;
			}

			if (gid == "")
			{
				ctsTools.Functions.MsgBox("请选择分配的坐席人员！");
				return;
			}

			if (nSelect == 0)
			{
				ctsTools.Functions.MsgBox("请选择被分配的工单！");
				return;
			}

			if (!ctsTools.Functions.MsgBox_OK("确实要将这些工单资料平均分配给" + msg + "吗？"))
			{
				return;
			}

			nRows = 0;

			string caseid = "";
			// Round-robin: the nth checked case (counting from 0) goes to the checked agent row at
			// position n % nCount. With agents A, B, C and five checked cases, the owners are A,
			// B, C, A, B.
			for (i = 0; i < dgvAll.RowCount; i++)
			{
				if (mydg_all.isSelected(i))
				{
					j = nRows % nCount;
					nRows++;
					nCols = 0;
					// nCols counts checked rows only, so unchecked rows between them do not shift
					// the positions.
					for (int k = 0; k < dgvUid.RowCount; k++)
					{
						if (mydg_uid.isSelected(k))
						{
							if (j == nCols)
							{
								caseid = mydg_all.get_cell(i, "CASEID");

								if (rdoUid.Checked)
								{
									gid = mydg_uid.get_cell(k, "GHID");
								}
								else
								{
									gid = mydg_uid.get_cell(k, "GROUPS");
								}

								Modify_Case_order(caseid, gid);
							}
							nCols++;
						}
					}
				}
			}

			// Reloads with the same role-based filter as InitDataGrid; assigned cases now have
			// SHOW_FLAG 0 and drop out of the list.
			string myStrSql = "SELECT * FROM " + this.pTableName + " WHERE " + pSelect;
			if (pmAgent.c_Levels.check_authority_role(16))
			{
				myStrSql = "SELECT * FROM " + this.pTableName + " WHERE " + pSelect_admin;
			}
			mydg_all.refresh(myStrSql);
		}

		/// <summary>
		/// 修改工单资料
		/// </summary>
		private void Modify_Case_order(string pCaseID, string pUid)
		{
			int callin_count = 0;
			// Quotes are doubled before the id is placed in SQL.
			string caseidSql = (pCaseID ?? "").Replace("'", "''");
			ctsTools.my_odbc odb = new ctsTools.my_odbc(pmSys.conn_crm);
			Hashtable found_fld = new Hashtable();
			// The case is changed only if it still matches the current filter, so a case that
			// already has SHOW_FLAG 0 is left alone.
			string sWhere = " caseid ='" + caseidSql + "' and " + this.pSelect;
			if (pmAgent.c_Levels.check_authority_role(16))
			{
				sWhere = " caseid ='" + caseidSql + "' and " + this.pSelect_admin;
			}
			int ret = odb.my_odbc_find(pTableName, sWhere);
			if (ret > 0)
			{
				// Increments CALLIN_CNT, clears SHOW_FLAG, sets both GHID and CURRENTGHID to the
				// new owner, and stamps LAST_CO_DATE with the local time as text.
				odb.my_odbc_result("CALLIN_CNT", ref callin_count);
				found_fld.Add("CALLIN_CNT", callin_count + 1);
				found_fld.Add("SHOW_FLAG", 0);
				found_fld.Add("GHID", pUid);
				found_fld.Add("CURRENTGHID", pUid);
				found_fld.Add("LAST_CO_DATE", DateTime.Now.ToString());

				odb.my_odbc_update(pTableName, found_fld, "caseid='" + caseidSql + "'");
			}
			odb.my_odbc_disconnect();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// rdoUid starts checked, so the first list_agent call shows agents; both radio buttons are
		/// wired to the same click handler here.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabBody = new ctsTools.Controls.TabControl();
			this.tabPage1 = new ctsTools.Controls.TabPage();
			this.dgvUid = new System.Windows.Forms.DataGridView();
			this.rdoGroup = new System.Windows.Forms.RadioButton();
			this.rdoUid = new System.Windows.Forms.RadioButton();
			this.dgvAll = new System.Windows.Forms.DataGridView();
			this.btnAdd = new System.Windows.Forms.Button();
			this.tabBody.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvUid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvAll)).BeginInit();
			this.SuspendLayout();
			// 
			// tabBody
			// 
			this.tabBody.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabBody.Location = new System.Drawing.Point(0, 0);
			this.tabBody.Name = "tabBody";
			this.tabBody.OfficeDockSides = false;
			this.tabBody.PositionTop = true;
			this.tabBody.SelectedIndex = 0;
			this.tabBody.ShowDropSelect = false;
			this.tabBody.Size = new System.Drawing.Size(952, 613);
			this.tabBody.TabIndex = 0;
			this.tabBody.TabPages.AddRange(new ctsTools.Controls.TabPage[] {
			this.tabPage1});
			this.tabBody.TextTips = true;
			// 
			// tabPage1
			// 
			this.tabPage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.tabPage1.Controls.Add(this.dgvUid);
			this.tabPage1.Controls.Add(this.rdoGroup);
			this.tabPage1.Controls.Add(this.rdoUid);
			this.tabPage1.Controls.Add(this.dgvAll);
			this.tabPage1.Controls.Add(this.btnAdd);
			this.tabPage1.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabPage1.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabPage1.InactiveTextColor = System.Drawing.Color.Empty;
			this.tabPage1.Location = new System.Drawing.Point(1, 24);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.SelectBackColor = System.Drawing.Color.Empty;
			this.tabPage1.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabPage1.SelectTextColor = System.Drawing.Color.Empty;
			this.tabPage1.Size = new System.Drawing.Size(950, 588);
			this.tabPage1.TabIndex = 4;
			this.tabPage1.Title = "接Call分配";
			this.tabPage1.ToolTip = "接Call分配";
			// 
			// dgvUid
			// 
			this.dgvUid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvUid.Location = new System.Drawing.Point(6, 32);
			this.dgvUid.Name = "dgvUid";
			this.dgvUid.RowTemplate.Height = 23;
			this.dgvUid.Size = new System.Drawing.Size(285, 549);
			this.dgvUid.TabIndex = 25;
			// 
			// rdoGroup
			// 
			this.rdoGroup.AutoSize = true;
			this.rdoGroup.Location = new System.Drawing.Point(140, 10);
			this.rdoGroup.Name = "rdoGroup";
			this.rdoGroup.Size = new System.Drawing.Size(83, 16);
			this.rdoGroup.TabIndex = 24;
			this.rdoGroup.Text = "选择业务组";
			this.rdoGroup.UseVisualStyleBackColor = true;
			this.rdoGroup.Click += new System.EventHandler(this.rdoGroup_Click);
			// 
			// rdoUid
			// 
			this.rdoUid.AutoSize = true;
			this.rdoUid.Checked = true;
			this.rdoUid.Location = new System.Drawing.Point(28, 10);
			this.rdoUid.Name = "rdoUid";
			this.rdoUid.Size = new System.Drawing.Size(83, 16);
			this.rdoUid.TabIndex = 23;
			this.rdoUid.TabStop = true;
			this.rdoUid.Text = "选择座席员";
			this.rdoUid.UseVisualStyleBackColor = true;
			this.rdoUid.Click += new System.EventHandler(this.rdoGroup_Click);
			// 
			// dgvAll
			// 
			this.dgvAll.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvAll.Location = new System.Drawing.Point(297, 32);
			this.dgvAll.Name = "dgvAll";
			this.dgvAll.RowTemplate.Height = 23;
			this.dgvAll.Size = new System.Drawing.Size(642, 549);
			this.dgvAll.TabIndex = 21;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(297, 6);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(150, 24);
			this.btnAdd.TabIndex = 18;
			this.btnAdd.Text = "分配选中的接Call工单";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// frmCase_Auto_Assgin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(952, 613);
			this.Controls.Add(this.tabBody);
			this.Name = "frmCase_Auto_Assgin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmCase_Auto_Assign";
			this.Load += new System.EventHandler(this.frmCase_Auto_Assgin_Load);
			this.tabBody.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvUid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvAll)).EndInit();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;
		private ctsTools.Controls.TabControl tabBody;
		private ctsTools.Controls.TabPage tabPage1;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.DataGridView dgvAll;
		private System.Windows.Forms.RadioButton rdoUid;
		private System.Windows.Forms.DataGridView dgvUid;
		private System.Windows.Forms.RadioButton rdoGroup;
    }
}
