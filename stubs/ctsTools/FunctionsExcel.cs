// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// Functions: export of a list to an Excel file, and import of an Excel file (.xls, through NPOI).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ctsTools
{
	public partial class Functions
	{
		//列表输出到Excel文件: 先选文件名, 再写标题(bTitle为true时)、列名和各行, 只输出看得见的列, 按显示的样子
		public static void OutputDataGrid_toExcelFile(DataGridView dgv, string sheetName, string title, bool bTitle)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Microsoft Excel Files (*.xls)|*.xls|All Files (*.*)|*.*";
			dlg.DefaultExt = "xls";
			dlg.FileName = sheetName + ".xls";
			dlg.Title = "请选择输出的文件";
			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn col in dgv.Columns)
				if (col.Visible)
					cols.Add(col);
			cols.Sort((a, b) => a.DisplayIndex - b.DisplayIndex);

			HSSFWorkbook book = new HSSFWorkbook();
			ISheet sheet = book.CreateSheet(sheetName);
			int r = 0;
			if (bTitle)
				sheet.CreateRow(r++).CreateCell(0).SetCellValue(title);
			IRow row = sheet.CreateRow(r++);
			foreach (DataGridViewColumn col in cols)
				row.CreateCell(row.Cells.Count).SetCellValue(col.HeaderText);
			foreach (DataGridViewRow dgvRow in dgv.Rows)
			{
				if (dgvRow.IsNewRow)
					continue;
				row = sheet.CreateRow(r++);
				foreach (DataGridViewColumn col in cols)
					row.CreateCell(row.Cells.Count).SetCellValue(Convert.ToString(dgvRow.Cells[col.Index].FormattedValue));
			}
			using (FileStream fs = File.Create(dlg.FileName))
				book.Write(fs);
		}

		//读入Excel文件的第一个工作表, 第一行是列名
		public static DataSet inputDataSet_fromExcelFile(string path)
		{
			IWorkbook book;
			using (FileStream fs = File.OpenRead(path))
				book = new HSSFWorkbook(fs);
			ISheet sheet = book.GetSheetAt(0);
			DataFormatter fmt = new DataFormatter();
			DataTable dt = new DataTable(sheet.SheetName);
			IRow head = sheet.GetRow(sheet.FirstRowNum);
			for (int c = 0; head != null && c < head.LastCellNum; c++)
				dt.Columns.Add(fmt.FormatCellValue(head.GetCell(c)));
			for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
			{
				IRow row = sheet.GetRow(r);
				if (row == null)
					continue;
				DataRow dr = dt.NewRow();
				for (int c = 0; c < dt.Columns.Count; c++)
					dr[c] = fmt.FormatCellValue(row.GetCell(c));
				dt.Rows.Add(dr);
			}
			DataSet ds = new DataSet();
			ds.Tables.Add(dt);
			return ds;
		}
	}
}
