/*
 * Starts the desktop app. It loads the shared static settings in pmSys and pmAgent from the
 * executable's config file, then builds the main window, keeps it in pmSys.mainForm and runs the
 * message loop on it.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace CalriRix
{
	public static class Program
	{
		/// <summary>
		/// 程序入口: 读入配置, 登录坐席, 打开主窗口
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// LoadSettings must run before frmMain is built, because the frmMain constructor reads
			// pmAgent.uid and pmAgent.seatNum.
			LoadSettings();
			pmSys.mainForm = new frmMain();
			Application.Run(pmSys.mainForm);
		}

		//从配置文件读入系统参数和坐席(登录由配置中的坐席代替,不需要密码)
		public static void LoadSettings()
		{
			// A missing connection string or app setting key gives a null entry, so the chained
			// .ConnectionString or .Value throws and startup stops.
			Configuration cfg = ConfigurationManager.OpenExeConfiguration(typeof(Program).Assembly.Location);
			pmSys.conn_crm = cfg.ConnectionStrings.ConnectionStrings["conn_crm"].ConnectionString;
			pmSys.conn_quanolia = cfg.ConnectionStrings.ConnectionStrings["conn_quanolia"].ConnectionString;
			pmSys.conn_callthink = cfg.ConnectionStrings.ConnectionStrings["conn_callthink"].ConnectionString;
			KeyValueConfigurationCollection app = cfg.AppSettings.Settings;
			pmAgent.uid = app["agent_uid"].Value;
			pmAgent.seatNum = app["agent_seat"].Value;
			pmAgent.c_Levels = new clsLevels(app["agent_roles"].Value, app["agent_levels"].Value);
			pmSys.pre_DDD = app["pre_DDD"].Value;
			pmSys.pre_Local = app["pre_Local"].Value;
			pmSys.CaptionExport = app["CaptionExport"].Value;
		}
	}
}
