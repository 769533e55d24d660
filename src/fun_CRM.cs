/*
 * Static helpers shared by the forms. Direct queries go through odbc_select or odbc_do, which open
 * a fresh ODBC connection from pmSys.conn_crm and bind values to ? placeholders in argument order.
 * On top of these sit case-record saving, customer lookup by phone or id, and id generation that
 * probes the target table. Builders turn CRM_CASE_DES rows into edit fields or grid columns,
 * filtered by level and group bitmasks. tabBody_AddForm finds a hosting form by reflection; the
 * smaller classes forward to it, resize forms, read a callback setting or ask for a file name.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Reflection;
using System.Windows.Forms;

namespace CalriRix
{
	//CRM 的公用函数: 标签页窗口, 工单表, 客户, 操作日志

	public class fun_CRM
	{
		//在调用窗口所在的标签页主窗口(frmStorage, frmProduct_Info, frmProduct_Supply, frmDeliver_CheckOrder, frmCase_Auto_Assgin)中打开新页;
		//没有主窗口时单独显示
		public static void tabBody_AddForm(Form myForm, string strTitle, Form newForm)
		{
			// Walks up ParentForm from the calling form; the first form with a public
			// tabBody_AddForm(string, Form) method receives the new form, and the search stops
			// there.
			for (Form host = myForm; host != null; host = host.ParentForm)
			{
				MethodInfo mi = host.GetType().GetMethod("tabBody_AddForm", new Type[] { typeof(string), typeof(Form) });
				if (mi != null)
				{
					mi.Invoke(host, new object[] { strTitle, newForm });
					return;
				}
			}
			// No host was found, so the form opens as a separate window.
			newForm.Show();
		}

		//编辑窗口充满所在的页
		public static void fill_fit_form_size(Form myForm)
		{
			// Uses Parent, the containing control, not ParentForm, so a top-level form keeps its
			// size.
			if (myForm.Parent != null)
				myForm.Size = myForm.Parent.ClientSize;
		}

		//写操作日志 CRM_OP_HIST, strParams 为 "TABLE=表名;KEY=关键字"
		public static void addnew_op_hist(int nType, string strTitle, string strContent, string strParams)
		{
			odbc_do("INSERT INTO CRM_OP_HIST (GHID, OP_TYPE, OP_TITLE, OP_CONTENT, OP_PARAMS, SDATE) VALUES (?, ?, ?, ?, ?, ?)",
				pmAgent.uid, nType, strTitle, strContent, strParams, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		}

		//工单类型对应的字段组(CRM_CASE_DES.FLD_GROUP 的位): 类型0-第1位, 类型1-第2位, ...
		public static int get_group_by_type(int nType)
		{
			// Each type maps to one bit: type 0 gives 1, and type 2 gives 4.
			return 1 << nType;
		}

		//工单类型对应的工单表和关键字: 订单(类型0,1)为 CRM_CASE2; 其它类型不改变表名
		public static void Select_CaseTable(int nType, ref string strTableName, ref string strTableKey)
		{
			if (nType == 0 || nType == 1)
				strTableName = "CRM_CASE2";
			// The key is CASEID for every type; the table name is left as the caller set it,
			// except for types 0 and 1.
			strTableKey = "CASEID";
		}

		//按 CRM_CASE_DES 的定义建立编辑字段, 返回字段数
		public static int Fill_Field(DataTable dtDes, ref ctsTools.my_Field myFld, int nLevel, int nGroup)
		{
			int nCnt = 0;
			foreach (DataRow dr in dtDes.Rows)
			{
				// A row is kept only when FLD_VLEVELS shares a bit with nLevel and FLD_GROUP
				// shares a bit with nGroup. For example, FLD_VLEVELS 6 with nLevel 2 passes (6 & 2
				// = 2), but with nLevel 1 it is skipped.
				if ((ctsTools.Functions.atoi(des_value(dr, "FLD_VLEVELS")) & nLevel) == 0 || (ctsTools.Functions.atoi(des_value(dr, "FLD_GROUP")) & nGroup) == 0)
					continue;
				string name = des_value(dr, "FLD_VALUE");
				int nType = ctsTools.Functions.atoi(des_value(dr, "FLD_CBO"));
				string strList = des_value(dr, "FLD_CBO_LIST");
				myFld.fill_fld(des_value(dr, "FLD_NAME"), name, ctsTools.Functions.atoi(des_value(dr, "FLD_WIDTH")), nType,
					des_value(dr, "FLD_RDONLY") != "1", false, des_value(dr, "FLD_DEFAULT"), des_value(dr, "FLD_FORMAT"));
				// Types 11 and 12 keep the list text on the field's button Tag instead of loading
				// it as a list.
				if (nType == 11 || nType == 12)		//数据字典按钮的参数
					myFld.get_item_cbobtn(name).Tag = strList;
				else if (strList.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
					myFld.set_list(name, strList, list_fields(strList), pmSys.conn_crm);
				else if (strList != "")
					myFld.set_list(name, strList);
				nCnt++;
			}
			return nCnt;
		}

		//按 CRM_CASE_DES 的定义建立列表的列(接在第0列之后), 返回列数
		public static int Fill_Grid(DataTable dtDes, ref ctsTools.my_dataGrid mydg, int nLevel, int nGroup)
		{
			// nCols is raised before fill_fld, so the first added column is 1 and column 0 stays
			// free for the caller.
			int nCols = 0;
			foreach (DataRow dr in dtDes.Rows)
			{
				if ((ctsTools.Functions.atoi(des_value(dr, "FLD_VLEVELS")) & nLevel) == 0 || (ctsTools.Functions.atoi(des_value(dr, "FLD_GROUP")) & nGroup) == 0)
					continue;
				string name = des_value(dr, "FLD_VALUE");
				// Only rows with FLD_CBO "1" get a drop-down list in the grid; every other type
				// becomes a plain column.
				string strList = des_value(dr, "FLD_CBO") == "1" ? des_value(dr, "FLD_CBO_LIST") : "";
				nCols++;
				mydg.fill_fld(nCols, des_value(dr, "FLD_NAME"), name, ctsTools.Functions.atoi(des_value(dr, "FLD_WIDTH")), strList == "" ? 0 : 1);
				if (strList.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
					mydg.set_cols_cbo_list(name, strList, list_fields(strList), pmSys.conn_crm);
				else if (strList != "")
					mydg.set_cols_cbo_list(name, strList);
			}
			return nCols;
		}

		//更新工单, htCase 中不是该表的列的项(如 CART_LIST)不写入
		public static int UpdateCaseRecord(string strCaseid, Hashtable htCase, string strTableName)
		{
			return save_record(strTableName, htCase, strCaseid, false);
		}

		public static int AddCaseRecord(string strCaseid, Hashtable htCase, string strTableName)
		{
			// Adds CASEID to the caller's own hashtable when it is absent, so a CASEID already
			// present wins over strCaseid.
			if (!htCase.ContainsKey("CASEID"))
				htCase["CASEID"] = strCaseid;
			return save_record(strTableName, htCase, strCaseid, true);
		}

		//按来电号码找客户: 客户资料中的电话或手机, 或 CRM_CUSTOMER_TELNO 中关联的客户; 没有客户资料时给出关联记录; 找不到返回-1
		public static int get_user_by_caller(string strCaller, ref DataSet ds)
		{
			DataTable dt = odbc_select("CRM_CUSTOMER", "SELECT * FROM CRM_CUSTOMER WHERE TEL=? OR MOBILE=?", strCaller, strCaller);
			if (dt.Rows.Count < 1)
				dt = odbc_select("CRM_CUSTOMER_TELNO", "SELECT * FROM CRM_CUSTOMER_TELNO WHERE TEL=?", strCaller);
			if (dt.Rows.Count < 1)
				return -1;
			// odbc_select names its result table, so a name other than CRM_CUSTOMER means the
			// match came from CRM_CUSTOMER_TELNO. Its USERID is then used to load the full
			// customer record, and only if that fails are the link rows returned.
			if (dt.TableName != "CRM_CUSTOMER" && get_user_by_userid(dt.Rows[0]["USERID"].ToString(), ref ds) > 0)
				return ds.Tables[0].Rows.Count;
			ds = new DataSet();
			ds.Tables.Add(dt);
			return dt.Rows.Count;
		}

		public static int get_user_by_userid(string strUserid, ref DataSet ds)
		{
			// Returns -1 without touching ds when no customer has this USERID.
			DataTable dt = odbc_select("CRM_CUSTOMER", "SELECT * FROM CRM_CUSTOMER WHERE USERID=?", strUserid);
			if (dt.Rows.Count < 1)
				return -1;
			ds = new DataSet();
			ds.Tables.Add(dt);
			return dt.Rows.Count;
		}

		//先按工单表清空字段, 再填入客户(或任务)资料
		public static void change_fld_to_dt(DataSet ds, ctsTools.my_Field myFld, string strTableName, string strConn)
		{
			// The 1<>1 load reads no rows from the case table, which empties the fields before the
			// customer table is loaded into them.
			myFld.Load(strTableName, "1<>1", strConn);
			myFld.Load(ds.Tables[0]);
		}

		//新工单号: 年月日时分秒+两位序号, 工单表中没有的
		public static string gfnGetCaseid(string strCaseid, int nType)
		{
			string strTableName = "CRM_CASE2";
			string strKey = "";
			// Starts from CRM_CASE2, and Select_CaseTable only ever sets CRM_CASE2, so every type
			// probes that table.
			Select_CaseTable(nType, ref strTableName, ref strKey);
			return new_id(strCaseid, strTableName, "CASEID");
		}

		//新客户编号: 年月日时分秒+两位序号, 客户表中没有的
		public static string gfnGetUserid(string strUserid, int nType)
		{
			return new_id(strUserid, "CRM_CUSTOMER", "USERID");
		}

		//来电号码所在的省市: 该号码最近一张工单上的省市, 格式 "PROV_NAME=省;CITY_NAME=市"
		public static string get_prov_by_caller(string strCaller)
		{
			// Rows are ordered newest first by SDATE, then STIME, and blank provinces are skipped;
			// no match returns "".
			DataTable dt = odbc_select("CRM_CASE2", "SELECT PROV, CITY FROM CRM_CASE2 WHERE (TEL=? OR CALLER=?) AND PROV<>'' ORDER BY SDATE DESC, STIME DESC", strCaller, strCaller);
			if (dt.Rows.Count < 1)
				return "";
			return "PROV_NAME=" + dt.Rows[0]["PROV"] + ";CITY_NAME=" + dt.Rows[0]["CITY"];
		}

		//CRM_CASE_DES 一行中某列的值, 没有该列或为空时返回 ""
		private static string des_value(DataRow dr, string strCol)
		{
			// A missing column and a database null both give "", so definition tables that lack
			// some columns are still read.
			if (!dr.Table.Columns.Contains(strCol) || dr[strCol] == DBNull.Value)
				return "";
			return dr[strCol].ToString().Trim();
		}

		//SQL 列表的值列和显示列: "SELECT A AS X, B FROM ..." 得到 "X,B"
		private static string list_fields(string strSql)
		{
			// Substring(6) drops SELECT, and the text up to " FROM " holds the columns. Only
			// spaces split words, so a prefixed name like t.B stays whole; SELECT A AS X, B FROM T
			// gives X,B.
			int nFrom = strSql.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
			string[] cols = strSql.Substring(6, nFrom - 6).Split(',');
			for (int i = 0; i < cols.Length; i++)
			{
				string[] words = cols[i].Trim().Split(' ');
				cols[i] = words[words.Length - 1];
			}
			return string.Join(",", cols);
		}

		private static string new_id(string strSeed, string strTableName, string strKey)
		{
			string strId = "";
			for (int i = 1; i < 100; i++)
			{
				// Suffixes 01 to 99 are tried, with the current time read on each pass; seed C
				// gives C, then 14 timestamp digits, then 01. If all 99 exist, the last one tried
				// is returned.
				strId = strSeed + DateTime.Now.ToString("yyyyMMddHHmmss") + i.ToString("00");
				if (odbc_select(strTableName, "SELECT " + strKey + " FROM " + strTableName + " WHERE " + strKey + "=?", strId).Rows.Count == 0)
					break;
			}
			return strId;
		}

		//把 ht 中属于该表的列写入: 插入一行, 或更新 CASEID 为 strCaseid 的行; 非字符列的空值写为 NULL
		private static int save_record(string strTableName, Hashtable ht, string strCaseid, bool bNew)
		{
			// The empty query only supplies the table's column names and types.
			DataTable dt = odbc_select(strTableName, "SELECT * FROM " + strTableName + " WHERE 1<>1");
			string strCols = "", strValues = "";
			ArrayList values = new ArrayList();
			foreach (DictionaryEntry de in ht)
			{
				string strCol = de.Key.ToString().Trim();
				// Keys that are not columns, such as CART_LIST, are dropped; on update, CASEID is
				// left out of SET because it is the WHERE key.
				if (!dt.Columns.Contains(strCol) || (!bNew && strCol.ToUpper() == "CASEID"))
					continue;
				object value = de.Value ?? DBNull.Value;
				// An empty value for a non-string column is stored as NULL; for example, "" for a
				// numeric column.
				if (value.ToString() == "" && dt.Columns[strCol].DataType != typeof(string))
					value = DBNull.Value;
				// An insert builds "A, B" with "?, ?"; an update builds "A=?, B=?" and ignores
				// strValues.
				strCols += (strCols == "" ? "" : ", ") + strCol + (bNew ? "" : "=?");
				strValues += (strValues == "" ? "?" : ", ?");
				values.Add(value);
			}
			if (bNew)
				return odbc_do("INSERT INTO " + strTableName + " (" + strCols + ") VALUES (" + strValues + ")", values.ToArray());
			// No key matched a column, so no UPDATE is sent and 0 is returned.
			if (strCols == "")
				return 0;
			// Added last so it lines up with the final ? in WHERE CASEID=?.
			values.Add(strCaseid);
			return odbc_do("UPDATE " + strTableName + " SET " + strCols + " WHERE CASEID=?", values.ToArray());
		}

		//带参数(?)的查询, 结果表以 strTableName 命名
		internal static DataTable odbc_select(string strTableName, string strSql, params object[] values)
		{
			using (OdbcConnection conn = new OdbcConnection(pmSys.conn_crm))
			using (OdbcCommand cmd = new OdbcCommand(strSql, conn))
			{
				// Parameters are bound in argument order, matching the ? positions in strSql.
				foreach (object v in values)
					cmd.Parameters.Add(ctsTools.my_odbc.my_odbc_param(v));
				// The result DataTable carries strTableName, which get_user_by_caller checks.
				return ctsTools.my_odbc.my_odbc_fill(cmd, new DataTable(strTableName));
			}
		}

		//带参数(?)的 INSERT/UPDATE, 返回影响的行数
		internal static int odbc_do(string strSql, params object[] values)
		{
			using (OdbcConnection conn = new OdbcConnection(pmSys.conn_crm))
			using (OdbcCommand cmd = new OdbcCommand(strSql, conn))
			{
				foreach (object v in values)
					cmd.Parameters.Add(ctsTools.my_odbc.my_odbc_param(v));
				// The connection is opened just before executing; both using blocks dispose the
				// command and connection afterwards.
				conn.Open();
				return cmd.ExecuteNonQuery();
			}
		}
	}

	//主程序的公用函数

	public class fun_Main
	{
		//主窗口没有标签页, 新窗口放到调用窗口所在的标签页主窗口中
		public static void tabBody_AddForm(Form myForm, string strTitle, Form newForm)
		{
			fun_CRM.tabBody_AddForm(myForm, strTitle, newForm);
		}

		//窗口充满屏幕的工作区
		public static void fill_max_form_size(Form myForm)
		{
			myForm.Bounds = Screen.GetWorkingArea(myForm);
		}
	}

	//回访模块的公用函数

	public class fun_CallBack
	{
		//读入回访参数: crm_config 中的 CALLBACK_MAX_CNT(最多呼叫次数), 没有时用缺省值
		public static void GetParaIni()
		{
			DataTable dt = fun_CRM.odbc_select("CRM_CONFIG", "SELECT VARVALUE FROM CRM_CONFIG WHERE VARNAME=?", "CALLBACK_MAX_CNT");
			// With no CALLBACK_MAX_CNT row, pmSys_callback.nMax_cnt keeps whatever value it
			// already held.
			if (dt.Rows.Count > 0)
				pmSys_callback.nMax_cnt = ctsTools.Functions.atoi(dt.Rows[0]["VARVALUE"].ToString());
		}
	}

	public class clsFuns
	{
		//选择文件: nMode 0-打开 其它-保存; 取消时返回 ""
		public static string GetFile(string strFilter, int nMode)
		{
			// Mode 0 shows an open dialog; any other value shows a save dialog.
			FileDialog dlg = nMode == 0 ? (FileDialog)new OpenFileDialog() : new SaveFileDialog();
			dlg.Filter = strFilter;
			if (dlg.ShowDialog() != DialogResult.OK)
				return "";
			return dlg.FileName;
		}
	}
}
