// ATOCX: a stand-in for the telephony ActiveX control on the main window (a device, not to be had here).
// ATPlaceCall makes no call: it records the number and the seat and shows the call on the control.
namespace AxATOCXLib
{
	public class AxATOCX : System.Windows.Forms.Label
	{
		public string strNumber = "";	//最后呼叫的号码
		public string strSeat = "";		//呼叫时的分机

		public int ATPlaceCall(string number, string seat)
		{
			strNumber = number;
			strSeat = seat;
			Text = "呼叫 " + number + " (分机 " + seat + ")";
			return 0;
		}
	}

	//已登录坐席的分机信息
	public class ExtInfo
	{
		public string uid = "";		//工号
	}
}
