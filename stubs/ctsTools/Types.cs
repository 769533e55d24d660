// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// The delegate, enum and constant types the callers name.
namespace ctsTools
{
	public delegate void btnClickEventHandler(object sender, string name, string parms, int nparms);
	public delegate void CellLinkClickedEventHandler(object sender, string text, int rows, int cols);
	public delegate void FieldLinkClickedEventHandler(object sender, string name, string parms, int nparms, int ntype);
	public delegate void FieldKeyPressEventHandler(object sender, string name, string parms, char cKeyChar, int ntype);

	//字段类型
	public enum FldType
	{
		m_txt = 0,
		m_cmb = 1,
		m_date = 5,
	}

	//列表列的显示方式: 0-变量 1-下拉列表 2-日期 3-小数 4-数字 5-日期时间 6-连接 7-图像 8-选择框
	public enum e_DataGridColumnStyle
	{
		Combox_forList = 1,
		Date = 2,
		icon = 7,
		CheckBox = 8,
	}

	//操作类型
	public struct e_Code_OpType
	{
		public static int nNewAdd = 1;
	}

	public enum IDE2005Style
	{
		ActiveTab,
		WindowsOffice,
		VerticalTab,
	}
}

namespace ctsTools.Common
{
	public enum VisualStyle
	{
		IDE,
		IDE2005,
		Office2003,
	}
}
