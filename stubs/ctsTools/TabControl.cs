// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// TabControl and TabPage: a tab host whose pages each hold a whole Form.
// The tab strip is drawn by the control itself; the close glyph (ShowClose) raises ClosePressed, the arrows
// (ShowArrows) step to the previous or next page. A page hosts its Control (often a Form, made a child window);
// when that control is disposed (a hosted form closing itself), the page hands the removal on to the
// TabControl, so that the host's ControlRemoved handler sees the disposing form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ctsTools.Common;

namespace ctsTools.Controls
{
	public class TabControl : System.Windows.Forms.Control
	{
		public event EventHandler ClosePressed;

		private const int nStripHeight = 24;
		private const int nButtonWidth = 18;
		private TabPageCollection pages;
		private TabPage pSelected;
		private bool bShowClose, bShowArrows, bPositionTop = true;

		public TabControl()
		{
			pages = new TabPageCollection(this);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}

		public TabPageCollection TabPages { get { return pages; } }

		public int SelectedIndex
		{
			get { return pages.IndexOf(pSelected); }
			set { if (value >= 0 && value < pages.Count) SelectedTab = pages[value]; }
		}

		public TabPage SelectedTab
		{
			get { return pSelected; }
			set
			{
				if (value == null || !pages.Contains(value) || value == pSelected) return;
				TabPage old = pSelected;
				pSelected = value;
				value.Visible = true;
				value.BringToFront();
				if (old != null) old.Visible = false;
				Invalidate();
			}
		}

		public bool ShowClose { get { return bShowClose; } set { bShowClose = value; Invalidate(); } }
		public bool ShowArrows { get { return bShowArrows; } set { bShowArrows = value; Invalidate(); } }
		public bool ShowDropSelect { get; set; }
		public bool PositionTop { get { return bPositionTop; } set { bPositionTop = value; PerformLayout(); Invalidate(); } }
		public bool OfficeDockSides { get; set; }
		public bool TextTips { get; set; }
		public VisualStyle Style { get; set; }
		public IDE2005Style IDE2005Style { get; set; }

		//页面区域：去掉标签条
		public override Rectangle DisplayRectangle
		{
			get
			{
				int h = Math.Max(0, ClientSize.Height - nStripHeight);
				return new Rectangle(0, bPositionTop ? nStripHeight : 0, ClientSize.Width, h);
			}
		}

		private Rectangle StripRect
		{
			get { return new Rectangle(0, bPositionTop ? 0 : ClientSize.Height - nStripHeight, ClientSize.Width, nStripHeight); }
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			foreach (TabPage p in pages) p.Bounds = DisplayRectangle;
		}

		internal void PageControlRemoved(ControlEventArgs e)
		{
			OnControlRemoved(e);
		}

		//标签、关闭和箭头的位置
		private List<Rectangle> TabRects()
		{
			List<Rectangle> rects = new List<Rectangle>();
			Rectangle strip = StripRect;
			int x = 2;
			foreach (TabPage p in pages)
			{
				int w = TextRenderer.MeasureText(p.Title ?? "", Font).Width + 16;
				rects.Add(new Rectangle(x, strip.Y + 2, w, strip.Height - 2));
				x += w;
			}
			return rects;
		}

		private Rectangle ButtonRect(int nFromRight)
		{
			Rectangle strip = StripRect;
			return new Rectangle(strip.Right - nFromRight * (nButtonWidth + 2), strip.Y + 3, nButtonWidth, strip.Height - 6);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle strip = StripRect;
			g.FillRectangle(SystemBrushes.Control, strip);
			List<Rectangle> rects = TabRects();
			for (int i = 0; i < pages.Count; i++)
			{
				bool bSel = pages[i] == pSelected;
				g.FillRectangle(bSel ? SystemBrushes.Window : SystemBrushes.ControlLight, rects[i]);
				g.DrawRectangle(SystemPens.ControlDark, rects[i]);
				TextRenderer.DrawText(g, pages[i].Title ?? "", Font, rects[i], SystemColors.ControlText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
			int n = 1;
			if (bShowClose) DrawButton(g, ButtonRect(n++), "×");
			if (bShowArrows)
			{
				DrawButton(g, ButtonRect(n++), ">");
				DrawButton(g, ButtonRect(n++), "<");
			}
		}

		private void DrawButton(Graphics g, Rectangle r, string glyph)
		{
			g.DrawRectangle(SystemPens.ControlDark, r);
			TextRenderer.DrawText(g, glyph, Font, r, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int n = 1;
			if (bShowClose && ButtonRect(n++).Contains(e.Location))
			{
				if (ClosePressed != null) ClosePressed(this, EventArgs.Empty);
				return;
			}
			if (bShowArrows)
			{
				if (ButtonRect(n++).Contains(e.Location)) { SelectedIndex = SelectedIndex + 1; return; }
				if (ButtonRect(n++).Contains(e.Location)) { SelectedIndex = SelectedIndex - 1; return; }
			}
			List<Rectangle> rects = TabRects();
			for (int i = 0; i < rects.Count; i++)
			{
				if (rects[i].Contains(e.Location)) { SelectedIndex = i; return; }
			}
		}

		public class TabPageCollection : IEnumerable
		{
			private TabControl owner;
			private List<TabPage> list = new List<TabPage>();

			internal TabPageCollection(TabControl tc) { owner = tc; }

			public int Count { get { return list.Count; } }
			public TabPage this[int index] { get { return list[index]; } }
			internal int IndexOf(TabPage page) { return page == null ? -1 : list.IndexOf(page); }
			internal bool Contains(TabPage page) { return list.Contains(page); }

			public void Add(TabPage page)
			{
				list.Add(page);
				page.Visible = false;
				page.Bounds = owner.DisplayRectangle;
				owner.Controls.Add(page);
				if (page.bWantSelected || owner.pSelected == null) owner.SelectedTab = page;
				owner.Invalidate();
			}

			public void AddRange(TabPage[] pages)
			{
				foreach (TabPage p in pages) Add(p);
			}

			//移除标签页：选中前一页，页面连同它的窗体一起释放
			public void Remove(TabPage page)
			{
				int i = list.IndexOf(page);
				if (i < 0) return;
				list.RemoveAt(i);
				if (owner.pSelected == page)
				{
					owner.pSelected = null;
					if (list.Count > 0) owner.SelectedTab = list[Math.Max(0, i - 1)];
				}
				owner.Controls.Remove(page);
				owner.Invalidate();
				page.Dispose();
			}

			public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
		}
	}

	public class TabPage : System.Windows.Forms.Panel
	{
		private string strTitle = "";
		private System.Windows.Forms.Control pControl;
		internal bool bWantSelected;

		public TabPage() { }

		public string Title
		{
			get { return strTitle; }
			set { strTitle = value; if (Parent != null) Parent.Invalidate(); }
		}

		public string ToolTip { get; set; }

		public bool Selected
		{
			get { TabControl tc = Parent as TabControl; return tc != null ? tc.SelectedTab == this : bWantSelected; }
			set
			{
				bWantSelected = value;
				TabControl tc = Parent as TabControl;
				if (value && tc != null) tc.SelectedTab = this;
			}
		}

		//页面承载的控件：窗体变为子窗口，填满页面
		public System.Windows.Forms.Control Control
		{
			get { return pControl; }
			set
			{
				if (pControl != null && pControl != value) Controls.Remove(pControl);
				pControl = value;
				if (value == null) return;
				Form frm = value as Form;
				if (frm != null)
				{
					frm.TopLevel = false;
					frm.FormBorderStyle = FormBorderStyle.None;
				}
				value.Dock = DockStyle.Fill;
				Controls.Add(value);
				value.Show();
			}
		}

		public Color InactiveBackColor { get; set; }
		public Color InactiveTextBackColor { get; set; }
		public Color InactiveTextColor { get; set; }
		public Color SelectBackColor { get; set; }
		public Color SelectTextBackColor { get; set; }
		public Color SelectTextColor { get; set; }

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			TabControl tc = Parent as TabControl;
			if (tc != null) tc.PageControlRemoved(e);
		}
	}
}
