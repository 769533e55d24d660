using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace CalriRix
{
	//CRM 的公用函数: 标签页窗口, 工单表, 客户, 操作日志

	public class fun_CRM
	{
		public static void tabBody_AddForm(Form myForm, string strTitle, Form newForm) { throw new NotImplementedException(); }
		public static void fill_fit_form_size(Form myForm) { throw new NotImplementedException(); }
		public static void addnew_op_hist(int nType, string strTitle, string strContent, string strParams) { throw new NotImplementedException(); }
		public static int get_group_by_type(int nType) { throw new NotImplementedException(); }
		public static void Select_CaseTable(int nType, ref string strTableName, ref string strTableKey) { throw new NotImplementedException(); }
		public static int Fill_Field(DataTable dtDes, ref ctsTools.my_Field myFld, int nLevel, int nGroup) { throw new NotImplementedException(); }
		public static int Fill_Grid(DataTable dtDes, ref ctsTools.my_dataGrid mydg, int nLevel, int nGroup) { throw new NotImplementedException(); }
		public static int UpdateCaseRecord(string strCaseid, Hashtable htCase, string strTableName) { throw new NotImplementedException(); }
		public static int AddCaseRecord(string strCaseid, Hashtable htCase, string strTableName) { throw new NotImplementedException(); }
		public static int get_user_by_caller(string strCaller, ref DataSet ds) { throw new NotImplementedException(); }
		public static int get_user_by_userid(string strUserid, ref DataSet ds) { throw new NotImplementedException(); }
		public static void change_fld_to_dt(DataSet ds, ctsTools.my_Field myFld, string strTableName, string strConn) { throw new NotImplementedException(); }
		public static string gfnGetCaseid(string strCaseid, int nType) { throw new NotImplementedException(); }
		public static string gfnGetUserid(string strUserid, int nType) { throw new NotImplementedException(); }
		public static string get_prov_by_caller(string strCaller) { throw new NotImplementedException(); }
	}

	//主程序的公用函数

	public class fun_Main
	{
		public static void tabBody_AddForm(Form myForm, string strTitle, Form newForm) { throw new NotImplementedException(); }
		public static void fill_max_form_size(Form myForm) { throw new NotImplementedException(); }
	}

	//回访模块的公用函数

	public class fun_CallBack
	{
		public static void GetParaIni() { throw new NotImplementedException(); }
	}

	public class clsFuns
	{
		public static string GetFile(string strFilter, int nMode) { throw new NotImplementedException(); }
	}
}
