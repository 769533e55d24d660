using System.Drawing;

namespace CalriRix
{
	//列表和弹屏窗口用的颜色

	public struct myColor
	{
		/// <summary>
		/// Static fields, not constants: any code can reassign these colours, and every later use
		/// sees the change.
		/// </summary>
		public static Color bg_list_unread = Color.White;			//工单列表: 未读
		public static Color bg_list_read = Color.LightCyan;			//工单列表: 已读
		public static Color bg_list_process = Color.LightGreen;		//工单列表: 处理中
		public static Color bg_list_update = Color.LightYellow;		//工单列表: 已更新
		public static Color bg_popup_notexist = Color.LightPink;	//弹屏: 工单尚未保存
		public static Color bg_popup_caller = Color.LightSkyBlue;	//弹屏: 来电号码
	}
}
