/*
 * Keeps process-wide state in static fields: connection strings, dial prefixes, defaults, the
 * callback call limit, the main form and the logged-in agent. The agent's clsLevels answers role
 * and permission checks by exact match of a number's text against comma-separated lists.
 */
using System;

namespace CalriRix
{
	//系统运行参数,启动时由 Program 从配置文件读入

	public struct pmSys
	{
		public static string conn_crm = "";			//CRM数据库连接串
		public static string conn_quanolia = "";	//坐席(CTS)数据库连接串
		public static string conn_callthink = "";	//坐席(CTS)数据库连接串
		public static string frmstrParams = "";		//查询窗口返回的查询条件
		public static string CaptionExport = "";	//输出Excel标题前缀
		public static string pre_DDD = "";			//长途拨号前缀
		public static string pre_Local = "";		//本地拨号前缀
		public static string Warning_Title = "警告";
		public static int casetype_default = 0;		//缺省工单类型
		public static int utype_default = 0;		//缺省客户类型
		public static frmMain mainForm;				//主窗口
	}

	//回访模块的参数,由 fun_CallBack.GetParaIni 从 crm_config 读入

	public struct pmSys_callback
	{
		public static int nMax_cnt = 3;			//回访任务最多呼叫次数
	}

	//当前登录的坐席

	public struct pmAgent
	{
		public static string uid = "";			//工号
		public static string seatNum = "";		//分机号
		public static clsLevels c_Levels = new clsLevels("", "");
	}

	//坐席的角色和权限

	public class clsLevels
	{
		private string[] pRoles;
		private string[] pLevels;

		public clsLevels(string strRoles, string strLevels)
		{
			// Split keeps spaces and empty entries, so "1, 2" holds " 2", which
			// check_authority_role(2) does not match. The default built from "" holds one empty
			// entry, which no number matches.
			pRoles = strRoles.Split(',');
			pLevels = strLevels.Split(',');
		}

		//坐席是否属于该角色
		public bool check_authority_role(int nRole)
		{
			return Array.IndexOf(pRoles, nRole.ToString()) >= 0;
		}

		//坐席是否有其中一项权限
		public bool check_authority(int nLevel1, int nLevel2)
		{
			return Array.IndexOf(pLevels, nLevel1.ToString()) >= 0 || Array.IndexOf(pLevels, nLevel2.ToString()) >= 0;
		}
	}
}
