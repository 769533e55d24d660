using System.Drawing;

namespace CalriRix.Properties
{
	//工具栏按钮的图标: 原图标不在首次提交中, 这里用空白的占位图(16x16, 透明)

	internal class Resources
	{
		private static Bitmap blank_Image()
		{
			return new Bitmap(16, 16);
		}

		internal static Bitmap myAddNewItem_Image { get { return blank_Image(); } }
		internal static Bitmap myCancelItem_Image { get { return blank_Image(); } }
		internal static Bitmap myCloseItem_Image { get { return blank_Image(); } }
		internal static Bitmap myDeleteItem_Image { get { return blank_Image(); } }
		internal static Bitmap myDownItem_Image { get { return blank_Image(); } }
		internal static Bitmap myExcelItem_Image { get { return blank_Image(); } }
		internal static Bitmap myExpandDownItem_Image { get { return blank_Image(); } }
		internal static Bitmap myExpandUpItem_Image { get { return blank_Image(); } }
		internal static Bitmap myFindItem_Image { get { return blank_Image(); } }
		internal static Bitmap myModifyItem_Image { get { return blank_Image(); } }
		internal static Bitmap myMoveNextItem_Image { get { return blank_Image(); } }
		internal static Bitmap myMovePreviousItem_Image { get { return blank_Image(); } }
		internal static Bitmap myPhoneItem_Image { get { return blank_Image(); } }
		internal static Bitmap myQueryItem_Image { get { return blank_Image(); } }
		internal static Bitmap myRefreshItem_Image { get { return blank_Image(); } }
		internal static Bitmap myRemindItem_Image { get { return blank_Image(); } }
		internal static Bitmap mySaveItem_Image { get { return blank_Image(); } }
		internal static Bitmap mySelectItem_Image { get { return blank_Image(); } }
		internal static Bitmap myStartTelItem_Image { get { return blank_Image(); } }
		internal static Bitmap myUpItem_Image { get { return blank_Image(); } }
		internal static Bitmap myUpdateItem_Image { get { return blank_Image(); } }
		internal static Bitmap myWordItem_Image { get { return blank_Image(); } }
	}
}
