// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// Functions: export of a list to an Excel file, and import of an Excel file.
using System;
using System.Data;
using System.Windows.Forms;

namespace ctsTools
{
	public partial class Functions
	{
		public static void OutputDataGrid_toExcelFile(DataGridView dgv, string sheetName, string title, bool flag) { throw new NotImplementedException(); }
		public static DataSet inputDataSet_fromExcelFile(string path) { throw new NotImplementedException(); }
	}
}
