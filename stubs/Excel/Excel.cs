// Excel: a stand-in for Excel automation (Excel is a host program, not to be had here), with only the members
// that src/ calls. Its workbook is an NPOI workbook: Add(template) starts from the template file, and Save or
// SaveAs write a real .xls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }

	public interface _Application
	{
		bool DisplayAlerts { get; set; }
		Workbooks Workbooks { get; }
		void Quit();
	}

	public class Application : _Application
	{
		private Workbooks books = new Workbooks();
		public bool DisplayAlerts { get; set; }
		public Workbooks Workbooks { get { return books; } }
		/// <summary>
		/// Quit closes every workbook unsaved and without prompting, and DisplayAlerts is never
		/// read; Excel prompts for unsaved work unless DisplayAlerts is false.
		/// </summary>
		public void Quit() { books.Close(); }
	}

	public class ApplicationClass : Application { }

	public class Workbooks
	{
		private List<Workbook> books = new List<Workbook>();

		//新工作薄: 从模板文件开始, 没有模板时是一个空白工作表
		public Workbook Add(object template)
		{
			Workbook book = new Workbook(template as string, books.Count + 1);
			books.Add(book);
			return book;
		}

		public void Close()
		{
			foreach (Workbook book in books)
				book.Close(false, null, null);
			books.Clear();
		}
	}

	public class Workbook
	{
		internal IWorkbook book;
		internal Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();	//改过的格式, 同样的改动共用一个
		private string name;		//没有保存过时的名字
		private string path;		//保存过的文件

		internal Workbook(string template, int n)
		{
			if (template == null)
			{
				book = new HSSFWorkbook();
				book.CreateSheet("Sheet1");
				name = "Book" + n;
			}
			else
			{
				using (FileStream fs = File.OpenRead(template))
					book = new HSSFWorkbook(fs);
				name = Path.GetFileNameWithoutExtension(template) + n;
			}
		}

		public object ActiveSheet { get { return new Worksheet(this, book.GetSheetAt(book.ActiveSheetIndex)); } }

		//没有保存过的工作薄, 和 Excel 一样按名字存到当前目录
		public void Save() { Write(path ?? Path.Combine(Environment.CurrentDirectory, name + ".xls")); }

		public void SaveAs(object fileName, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup,
			XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local)
		{
			// The file is always written as .xls; fileFormat, password and the rest are ignored,
			// whereas Excel applies them.
			Write((string)fileName);
		}

		private void Write(string file)
		{
			using (FileStream fs = File.Create(file))
				book.Write(fs);
			path = file;
		}

		/// <summary>
		/// saveChanges is ignored and nothing is saved, unlike Excel, which saves when it is true.
		/// </summary>
		public void Close(object saveChanges, object fileName, object routeWorkbook) { book.Close(); }
	}

	public class Worksheet
	{
		internal Workbook book;
		internal ISheet sheet;

		internal Worksheet(Workbook book, ISheet sheet)
		{
			this.book = book;
			this.sheet = sheet;
		}

		//整个工作表
		public Range Cells { get { return new Range(this, 0, 0, -1, -1); } }
		public Range Columns { get { return Cells; } }

		//"C4" 或 ("A1","C4")
		public Range get_Range(object cell1, object cell2)
		{
			CellRangeAddress a = CellRangeAddress.ValueOf(cell2 is string ? cell1 + ":" + cell2 : (string)cell1);
			return new Range(this, a.FirstRow, a.FirstColumn, a.LastRow, a.LastColumn);
		}
	}

	public class Range
	{
		private Worksheet ws;
		private int row1, col1, row2, col2;		//从0起; row2为-1时是整个工作表

		internal Range(Worksheet ws, int row1, int col1, int row2, int col2)
		{
			this.ws = ws;
			this.row1 = row1;
			this.col1 = col1;
			this.row2 = row2;
			this.col2 = col2;
		}

		//行列从1起, 相对于区域左上角
		public object this[object row, object col]
		{
			// Every value is stored as text, unlike Excel, where numbers keep their type.
			set { Cell(row1 + Convert.ToInt32(row) - 1, col1 + Convert.ToInt32(col) - 1).SetCellValue(Convert.ToString(value)); }
		}

		public Borders Borders { get { return new Borders(this); } }
		public Font Font { get { return new Font(this); } }

		//按内容调整区域内各列的宽度
		public object AutoFit()
		{
			int last = col2;
			for (IEnumerator rows = ws.sheet.GetRowEnumerator(); row2 < 0 && rows.MoveNext(); )
				last = Math.Max(last, ((IRow)rows.Current).LastCellNum - 1);
			for (int c = col1; c <= last; c++)
				ws.sheet.AutoSizeColumn(c);
			return true;
		}

		private ICell Cell(int r, int c)
		{
			IRow row = ws.sheet.GetRow(r) ?? ws.sheet.CreateRow(r);
			return row.GetCell(c) ?? row.CreateCell(c);
		}

		//区域内每个单元格换用改过的格式
		internal void Restyle(string change, Action<ICellStyle, IFont> apply)
		{
			IWorkbook wb = ws.book.book;
			// A whole-sheet range has row2 -1, so no cell is visited and Borders or Font on Cells
			// change nothing, unlike Excel.
			for (int r = row1; r <= row2; r++)
			{
				for (int c = col1; c <= col2; c++)
				{
					ICell cell = Cell(r, c);
					ICellStyle style;
					string key = cell.CellStyle.Index + change;
					if (!ws.book.styles.TryGetValue(key, out style))
					{
						style = wb.CreateCellStyle();
						style.CloneStyleFrom(cell.CellStyle);
						IFont font = wb.CreateFont();
						font.CloneStyleFrom(cell.CellStyle.GetFont(wb));
						apply(style, font);
						style.SetFont(font);
						ws.book.styles[key] = style;
					}
					cell.CellStyle = style;
				}
			}
		}
	}

	public class Borders
	{
		private Range range;
		internal Borders(Range range) { this.range = range; }

		//1 = xlContinuous(细线), 其它为无边框
		public object LineStyle
		{
			set
			{
				BorderStyle line = Convert.ToInt32(value) == 1 ? BorderStyle.Thin : BorderStyle.None;
				range.Restyle("|border" + line, (s, f) => { s.BorderTop = s.BorderBottom = s.BorderLeft = s.BorderRight = line; });
			}
		}
	}

	public class Font
	{
		private Range range;
		internal Font(Range range) { this.range = range; }

		public object Size { set { range.Restyle("|size" + value, (s, f) => { f.FontHeightInPoints = Convert.ToDouble(value); }); } }
		public object Bold { set { range.Restyle("|bold" + value, (s, f) => { f.IsBold = Convert.ToBoolean(value); }); } }
	}
}
