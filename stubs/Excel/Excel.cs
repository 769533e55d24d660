// Excel: a stand-in for Excel automation (Excel is a host program, not to be had here), with only the members
// that src/ calls.
using System;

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
		public bool DisplayAlerts { get; set; }
		public Workbooks Workbooks { get { throw new NotImplementedException(); } }
		public void Quit() { throw new NotImplementedException(); }
	}

	public class ApplicationClass : Application { }

	public class Workbooks
	{
		public Workbook Add(object template) { throw new NotImplementedException(); }
		public void Close() { throw new NotImplementedException(); }
	}

	public class Workbook
	{
		public object ActiveSheet { get { throw new NotImplementedException(); } }
		public void Save() { throw new NotImplementedException(); }
		public void SaveAs(object fileName, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup,
			XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local) { throw new NotImplementedException(); }
		public void Close(object saveChanges, object fileName, object routeWorkbook) { throw new NotImplementedException(); }
	}

	public class Worksheet
	{
		public Range Cells { get { throw new NotImplementedException(); } }
		public Range Columns { get { throw new NotImplementedException(); } }
		public Range get_Range(object cell1, object cell2) { throw new NotImplementedException(); }
	}

	public class Range
	{
		public object this[object row, object col] { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public Borders Borders { get { throw new NotImplementedException(); } }
		public Font Font { get { throw new NotImplementedException(); } }
		public object AutoFit() { throw new NotImplementedException(); }
	}

	public class Borders
	{
		public object LineStyle { get; set; }
	}

	public class Font
	{
		public object Size { get; set; }
		public object Bold { get; set; }
	}
}
