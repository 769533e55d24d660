// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// TabControl and TabPage: a tab host whose pages each hold a whole Form.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ctsTools.Common;

namespace ctsTools.Controls
{
	public class TabControl : System.Windows.Forms.Control
	{
		public event EventHandler ClosePressed;

		public TabControl() { throw new NotImplementedException(); }

		public TabPageCollection TabPages { get { throw new NotImplementedException(); } }
		public int SelectedIndex { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public TabPage SelectedTab { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public bool ShowClose { get; set; }
		public bool ShowArrows { get; set; }
		public bool ShowDropSelect { get; set; }
		public bool PositionTop { get; set; }
		public bool OfficeDockSides { get; set; }
		public bool TextTips { get; set; }
		public VisualStyle Style { get; set; }
		public IDE2005Style IDE2005Style { get; set; }

		public class TabPageCollection : IEnumerable
		{
			public int Count { get { throw new NotImplementedException(); } }
			public TabPage this[int index] { get { throw new NotImplementedException(); } }
			public void Add(TabPage page) { throw new NotImplementedException(); }
			public void AddRange(TabPage[] pages) { throw new NotImplementedException(); }
			public void Remove(TabPage page) { throw new NotImplementedException(); }
			public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
		}
	}

	public class TabPage : System.Windows.Forms.Panel
	{
		public TabPage() { throw new NotImplementedException(); }

		public string Title { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public string ToolTip { get; set; }
		public bool Selected { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public System.Windows.Forms.Control Control { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Color InactiveBackColor { get; set; }
		public Color InactiveTextBackColor { get; set; }
		public Color InactiveTextColor { get; set; }
		public Color SelectBackColor { get; set; }
		public Color SelectTextBackColor { get; set; }
		public Color SelectTextColor { get; set; }
	}
}
