/*
 * Fills an Excel workbook, made from a template, with data through Office automation. The
 * constructor records the running Excel processes, starts Excel and opens a workbook from the
 * template. The caller then sets the public fields and fills cells on the active sheet with the
 * three output methods. Close_toExcelFile saves to excelFileName. Every failure path, and
 * Close_toExcelFile itself, ends in finally_toExcelFile, which shuts Excel down and kills at most
 * one Excel process that was not in the constructor's snapshot.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Data.SqlClient;

using ctsTools;
using ctsTools.Common;
using ctsTools.Controls;

using CalriRix;
using Excel = Microsoft.Office.Interop.Excel;

namespace Fun_Class
{
    public class Fun_Class
    {
        public Fun_Class() { }
    }
    /// <summary>
    /// Holds one Excel instance, workbook and sheet for the length of one export; dgInput,
    /// excelFileName, iRowNum and iColNum must be set before the output methods use them, and rows
    /// and columns are 1-based Excel indexes.
    /// </summary>
    public class Class_Excel
    {
        /// <summary>
        /// 输出数据的表格名
        /// </summary>
        public System.Windows.Forms.DataGrid dgInput;
        /// <summary>
        /// 输出文件的文件名
        /// </summary>
        public string excelFileName;
        /// <summary>
        /// 列名
        /// </summary>
        public ArrayList colsName;

        /// <summary>
        /// 输出的行
        /// </summary>
        public int iRowNum;
        /// <summary>
        /// 输出的列
        /// </summary>
        public int iColNum;
        /// <summary>
        /// 输出模板的文件名
        /// </summary>
        public string strXltFile;

        /// <summary>
        /// Excel对象
        /// </summary>
        private Excel.Application myExcel;
        /// <summary>
        /// Excel中的工作薄对象
        /// </summary>
        private Excel.Workbook myWorkBook;
        /// <summary>
        /// Excel中的工作表对象
        /// </summary>
        private Excel.Worksheet myWorkSheet;

        /// <summary>
        /// 打开前excel.exe进程
        /// </summary>
        private Process[] excelProcess_begin;
        /// <summary>
        /// 关闭后excel.exe进程
        /// </summary>
        private Process[] excelProcess_end;

        #region 第一步：初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="strXltFile">输出使用的模板文件,包含路径</param>
        public Class_Excel(string strXltFile, ref bool bState)
        {
            // bState starts true and is cleared on a missing template or any automation error, so
            // the caller must check it before any output.
            bState = true;
            // The snapshot is taken before Excel starts, so finally_toExcelFile can tell the
            // instance started here from Excel processes already running.
            excelProcess_begin = Process.GetProcessesByName("EXCEL");
            // A missing template returns before Excel is started, leaving myExcel and myWorkBook
            // null.
            if (!File.Exists(strXltFile))
            {
                bState = false;
                return;
            }
            try
            {
                // 生成Excel的实例
                myExcel = new Excel.Application();
                // 使用模板文件生成一个工作薄
                myWorkBook = myExcel.Workbooks.Add(strXltFile);
                myWorkSheet = (Excel.Worksheet)myWorkBook.ActiveSheet;
            }
            catch (Exception e)
            {
                bState = false;
                MessageBox.Show(e.Message);
                // Cleanup runs here so that an Excel started before the workbook failed is not
                // left running.
                finally_toExcelFile();
            }
        }
        #endregion

        #region 第二步：数据输出
        /// <summary>
        /// Excel文件的输出--DataGrid数据源的输出
        /// </summary>
        public void OutputDataGrid_toExcelFile(ref bool bFlag)
        {
            // The grid must be bound directly to a DataTable; this cast is outside the try block,
            // so any other data source throws to the caller instead of clearing bFlag.
            System.Data.DataTable dtOut = (DataTable)dgInput.DataSource;
            Excel.Range excelCell;
            Excel.Range onecells;
            Excel.Font xlFont;

            // iRow restarts at iRowNum for every exported column, while iCol advances only for
            // exported columns, so skipped columns leave no gaps.
            int iRow = iRowNum;
            int iCol = iColNum;
            bFlag = true;
            try
            {
                // 设置对excel表格进行操作的单元区域
                excelCell = myWorkSheet.Cells;

                // Columns come from the grid's table styles, in style order, not from the
                // DataTable; a grid with no table styles writes no data.
                for (int i = 0; i < dgInput.TableStyles.Count; i++)
                {
                    System.Windows.Forms.GridColumnStylesCollection dgStylecol;
                    System.Windows.Forms.DataGridColumnStyle dgStyle;
                    dgStylecol = dgInput.TableStyles[i].GridColumnStyles;
                    for (int j = 0; j < dgStylecol.Count; j++)
                    {
                        dgStyle = dgStylecol[j];
                        // The RATE column is always left out, as is any column with width 0 or an
                        // empty header.
                        if (dgStyle.MappingName != "RATE")
                        {
                            if (dgStyle.Width != 0 && dgStyle.HeaderText != "")
                            {
                                iRow = iRowNum;
                                // With iRowNum 3, iColNum 1, two exported columns and five rows,
                                // the data fills A3:A7 and B3:B7.
                                for (int k = 0; k < dtOut.Rows.Count; k++)
                                {
                                    excelCell[iRow, iCol] = dtOut.Rows[k][dgStyle.MappingName].ToString();

                                    onecells = myWorkSheet.get_Range(GetRange(iRow, iCol), System.Reflection.Missing.Value);
                                    onecells.Borders.LineStyle = 1;
                                    xlFont = onecells.Font;
                                    xlFont.Size = 10;
                                    xlFont.Bold = false;
                                    iRow++;
                                }
                                iCol++;
                            }
                        }
                    }
                }
                // AutoFit runs once, after all data is written, and applies to every column on the
                // sheet.
                myWorkSheet.Columns.AutoFit();
            }
            catch (Exception)
            {
                // On failure the workbook is closed unsaved and Excel is shut down, so a later
                // Close_toExcelFile has no workbook to save.
                bFlag = false;
                MessageBox.Show("输出到 " + excelFileName + " 失败！", "Output to Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                finally_toExcelFile();
            }
        }

        /// <summary>
        /// Excel文件的输出， 输出单条数据项
        /// </summary>
        /// <param name="iRow">输出行</param>
        /// <param name="iCol">输出列</param>
        public void OutputItem_toExcelFile(int iRow, int iCol, string strItem, ref bool bFlag)
        {
            Excel.Range excelCell = null;
            Excel.Range onecells = null;
            Excel.Font xlFont = null;
            // bFlag is only written on failure, so the caller must start it at true; unlike the
            // other output methods, this cell gets no border.
            try
            {
                // 设置对excel表格进行操作的单元区域
                excelCell = myWorkSheet.Cells;
                excelCell[iRow, iCol] = strItem;
                onecells = myWorkSheet.get_Range(GetRange(iRow, iCol), System.Reflection.Missing.Value);
                xlFont = onecells.Font;
                xlFont.Size = 10;
                xlFont.Bold = false;
            }
            catch
            {
                bFlag = false;
                MessageBox.Show("输出到 " + excelFileName + " 失败！", "Output to Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                finally_toExcelFile();
            }
        }

        /// <summary>
        /// Excel文件的输出， 输出单条数据项
        /// </summary>
        /// <param name="iRow">输出行</param>
        /// <param name="iCol">输出列</param>
        /// <param name="endRow">输出结束行</param>
        public void OutputSn_toExcelFile(int iRow, int iCol, int endRow, ref bool bFlag)
        {
            Excel.Range excelCell = null;
            Excel.Range onecells = null;
            Excel.Font xlFont = null;
            try
            {
                // Number counts from 1 while i runs from iRow to endRow - 1: for iRow 4 and endRow
                // 7, rows 4, 5 and 6 get 1, 2 and 3, and endRow <= iRow writes nothing.
                int Number = 1;
                // 设置对excel表格进行操作的单元区域
                for (int i = iRow; i < endRow; i++)
                {
                    excelCell = myWorkSheet.Cells;
                    excelCell[i, iCol] = Number.ToString();
                    onecells = myWorkSheet.get_Range(GetRange(i, iCol), System.Reflection.Missing.Value);
                    onecells.Borders.LineStyle = 1;
                    xlFont = onecells.Font;
                    xlFont.Size = 10;
                    xlFont.Bold = false;
                    Number = Number + 1;
                }
            }
            catch
            {
                bFlag = false;
                MessageBox.Show("输出到 " + excelFileName + " 失败！", "Output to Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                finally_toExcelFile();
            }
        }
        /// <summary>
        /// 数据输出结束，关闭工作薄
        /// </summary>
        public void Close_toExcelFile()
        {
            try
            {
                try
                {
                    // The workbook is made from the template, so it is always written with SaveAs to
                    // the chosen file; an existing file's overwrite was confirmed in getExcelFile.
                    myWorkBook.SaveAs(excelFileName, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                        Excel.XlSaveAsAccessMode.xlNoChange, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    // Success is shown only when SaveAs returns; a save error shows the failure
                    // message instead of propagating.
                    MessageBox.Show("输出到 " + excelFileName + " 成功！", "Output to Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch
                {
                    MessageBox.Show("输出到 " + excelFileName + " 失败！", "Output to Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                // Excel is shut down after every Close_toExcelFile call, whether or not the save
                // succeeded.
                finally_toExcelFile();
            }
        }

        /// <summary>
        /// 数据输出结束，关闭工作薄
        /// </summary>
        public void finally_toExcelFile()
        {
            // Closing with false discards unsaved changes; on the Close_toExcelFile path the
            // workbook has already been saved.
            if (myWorkBook != null)
            {
                myWorkBook.Close(false, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                // With the fields nulled, repeated calls skip closing and quitting and only repeat
                // the process scan.
                myWorkBook = null;
            }
            if (myExcel != null)
            {
                myExcel.Workbooks.Close();
                myExcel.Quit();
            }
            // The loop body runs once, dropping the reference and letting pending window messages
            // be processed.
            while (myExcel != null)
            {
                myExcel = null;
                Application.DoEvents();
            }
            // An EXCEL process whose Id is missing from the constructor snapshot counts as the one
            // started here; the first such process is killed and the scan stops.
            excelProcess_end = Process.GetProcessesByName("EXCEL");
            for (int i = 0; i < excelProcess_end.Length; i++)
            {
                int j;
                for (j = 0; j < excelProcess_begin.Length; j++)
                {
                    if (excelProcess_end[i].Id == excelProcess_begin[j].Id)
                    {
                        break;
                    }
                }
                // When no match is found, j equals excelProcess_begin.Length; with an empty
                // snapshot this is true at once, so the first Excel process found is killed.
                if (j >= excelProcess_begin.Length || excelProcess_begin.Length == 0)
                {
                    excelProcess_end[i].Kill();
                    break;
                }
            }
        }
        #endregion

        #region 其他方法

        //获取 输出文件的全名
        public static bool getExcelFile(ref string szFileName)
        {
            // szFileName supplies the initial name and is replaced only when the user presses OK;
            // cancelling returns false and leaves it unchanged, and .xls is added when no
            // extension is typed.
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.AddExtension = true;
            dlg.CheckPathExists = true;
            dlg.CreatePrompt = true;
            dlg.FileName = szFileName;
            dlg.DefaultExt = "xls";
            dlg.Filter = "Microsoft Excel Files (*.xls)|*.xls|All Files (*.*)|*.*";
            dlg.FilterIndex = 0;
            dlg.InitialDirectory = System.Windows.Forms.Application.ExecutablePath;
            dlg.OverwritePrompt = true;
            dlg.RestoreDirectory = true;
            dlg.ShowHelp = false;
            dlg.Title = "请选择输出的文件";
            dlg.ValidateNames = true;

            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }
            szFileName = dlg.FileName;
            return true;
        }

        /// <summary>
        /// 获取Range的 Column 和 Row
        /// </summary>
        private string GetRange(int iRow, int iCol)
        {
            // Columns start at 1, so 64 + iCol maps 1 to 'A' (65) and 26 to 'Z' (90).
            int i = 64 + iCol;
            string sRange = "";
            int si = 0;
            // Each 26 taken off counts one leading letter: for iCol 28, i starts at 92, drops once
            // to 66 ('B') with si 1 ('A'), giving "AB", or "AB3" for row 3.
            while (i > System.Convert.ToInt32('Z'))
            {
                i = i - 26;
                si = si + 1;
            }
            if (si > 0)
            {
                char c = System.Convert.ToChar(si + 64);
                sRange = c.ToString() + System.Convert.ToChar(i);
            }
            else
            {
                sRange = System.Convert.ToChar(i).ToString();
            }
            sRange = sRange.Trim();
            return sRange + iRow.ToString();
        }

        /// <summary>
        /// 是否是数字
        /// </summary>
        public static bool isNumber(string szInput)
        {
            // True only when every character passes Char.IsNumber, which also accepts Unicode
            // numerals beyond 0–9; an empty string returns false because the loop never runs.
            bool bOut = false;
            for (int i = 0; i < szInput.Length; i++)
            {
                if (Char.IsNumber(szInput, i))
                {
                    bOut = true;
                }
                else
                {
                    bOut = false;
                    break;
                }
            }
            return bOut;
        }

        #endregion

    }
}
