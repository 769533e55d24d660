/*
 * Tests Excel export and import and the printing of delivery slips in the delivery windows, and
 * the template writer Fun_Class.Class_Excel, reading and writing .xls files with NPOI. The
 * constructor makes a private temporary folder, clears the T_H4 rows, and inserts one carrier with
 * two delivery lines for order T_H4_1. Dispose clears the rows again, closes the connection and
 * deletes the folder. OpenAssignWithTheCarrier opens the assignment window with that carrier
 * selected, which is where the export and slip tests start.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalriRix;
using ctsTools;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // Excel export and import and the delivery slips. Rows use keys 'T_H4%' and are removed.
    public class ExcelPrintTests : IDisposable
    {
        readonly my_odbc db;
        /// <summary>
        /// The GUID in the name keeps repeated or parallel runs apart; Dispose deletes the folder
        /// with everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "T_H4_" + Guid.NewGuid().ToString("N"));

        public ExcelPrintTests()
        {
            Program.LoadSettings();
            Directory.CreateDirectory(dir);
            db = new my_odbc(pmSys.conn_crm);
            Clean();
            db.my_odbc_do("INSERT INTO CRM_PRODUCT_DELIVER_DEPT (DEPT_ID,DEPT_NAME,PERSON) VALUES ('T_H4','测试物流','王五')");
            // The placeholders take the flow suffix, product name, price, count and line total,
            // for example 150 × 2 = 300 for the second line. Both lines share CASEID T_H4_1, so
            // they form one order.
            string sql = "INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,CASEID,UNAME,PERSON,TEL,MOBILE,ADDRESS,ZIP,VIPTYPE,PREMONEY,GHID_SALES,"
                + "GHID_DELIVER,SDATE,GHID_SEND,IFPRINT,STATUS,PRODUCT_NAME,PRICE_REAL,COUNTS,PRICE_TOTAL) VALUES ('T_H4_1_{0}','T_H4_1','张三',"
                + "'张三','010-62345678','13912345678','北京市海淀区中关村大街1号','100080',2,100,'8001','8002','20240315','T_H4',0,3,'{1}',{2},{3},{4})";
            db.my_odbc_do(string.Format(sql, 1, "电饭煲", 199, 1, 199));
            db.my_odbc_do(string.Format(sql, 2, "豆浆机", 150, 2, 300));
        }

        void Clean()
        {
            db.my_odbc_delete("CRM_PRODUCT_DELIVER", "CASEID LIKE 'T_H4%'");
            db.my_odbc_delete("CRM_PRODUCT_DELIVER_DEPT", "DEPT_ID='T_H4'");
            db.my_odbc_delete("CRM_PRODUCT_DELIVER_RETURN_EC", "CASEID LIKE 'T_H4%'");
        }

        public void Dispose()
        {
            Clean();
            db.my_odbc_disconnect();
            Directory.Delete(dir, true);
        }

        frmDeliver_Order_Assign OpenAssignWithTheCarrier()
        {
            var frm = new frmDeliver_Order_Assign();
            frm.Show();
            // DoEvents lets Load and grid binding finish before the carrier grid is read.
            Application.DoEvents();
            var dept = Grid(frm, "dgD_Dept");
            // Setting CurrentCell moves the selection to the T_H4 carrier row, and the following
            // DoEvents lets the window react to that selection.
            dept.CurrentCell = Row(dept, "DEPT_ID", "T_H4").Cells["DEPT_NAME"];
            Application.DoEvents();
            return frm;
        }

        [Fact]
        public void AssignedItemsExportToAnXlsWithTitleHeadersAndTheVisibleColumns()
        {
            string file = Path.Combine(dir, "已分拣.xls");
            using (var frm = OpenAssignWithTheCarrier())
            {
                // The save dialog is answered with the target path before the click that opens it.
                AnswerSave(file);
                Button(frm, "Output").PerformClick();
            }
            HSSFWorkbook book;
            using (var fs = File.OpenRead(file)) book = new HSSFWorkbook(fs);
            ISheet sheet = book.GetSheet("已分拣商品清单");
            Assert.Equal("已分拣商品清单", sheet.GetRow(0).GetCell(0).StringCellValue);
            var head = sheet.GetRow(1).Cells.Select(c => c.StringCellValue).ToArray();
            Assert.Equal(new[] { "订单号", "客户名称", "会员级别", "联系人", "是否打印", "产品名称", "计量单位", "购买数量", "购买总价", "附加费", "配送公司" }, head);
            // LastRowNum is zero-based: row 0 holds the title, row 1 the headers, and rows 2 and 3
            // the two lines.
            Assert.Equal(3, sheet.LastRowNum);
            var line = sheet.GetRow(2).Cells.Select(c => c.StringCellValue).ToArray();
            Assert.Equal("T_H4_1", line[0]);
            Assert.Contains("电饭煲", line);
            Assert.Contains("测试物流", line);
        }

        [Fact]
        public void DeliverySlipsPrintToTheDefaultPrinterAndAreMarkedPrinted()
        {
            // Slips go to the default printer. The test expects that printer to write PDF files
            // into a PDF folder under the user's documents.
            string pdfDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
            // Starting one second early still counts a file stamped in the same second as the
            // click.
            DateTime start = DateTime.Now.AddSeconds(-1);
            using (var frm = OpenAssignWithTheCarrier())
                Button(frm, "Output_order").PerformClick();
            string pdf = null;
            // Polls up to 60 times at 500 ms, about 30 seconds in all; the sleep sits in the
            // increment part, so it runs after each failed check.
            for (int i = 0; i < 60 && pdf == null; i++, Thread.Sleep(500))
                pdf = Directory.Exists(pdfDir) ? Directory.GetFiles(pdfDir, "*.pdf").FirstOrDefault(f => File.GetLastWriteTime(f) > start) : null;
            Assert.NotNull(pdf);
            // A file can appear before the printer has finished writing it, hence the extra wait.
            Thread.Sleep(1000);
            // pdftotext writes the text to standard output ("-"), and the output is read to the
            // end before WaitForExit so that a full pipe cannot stall the process.
            var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            foreach (string s in new[] { "发货单", "T_H4_1", "银卡会员", "张三", "010-62345678", "2024年03月15日", "北京市海淀区中关村大街1号", "电饭煲", "豆浆机", "货到付款", "399.00" })
                Assert.Contains(s, text);
            // Both delivery lines of the order must be flagged IFPRINT=1 after printing.
            Assert.Equal(2, db.my_odbc_find("CRM_PRODUCT_DELIVER", "CASEID='T_H4_1' AND IFPRINT=1"));
        }

        [Fact]
        public void CarrierSheetImportsIntoTheReturnList()
        {
            string file = Path.Combine(dir, "ec.xls");
            string[] head = { "工单编号", "客户代码", "工单状态", "工单名称", "客户名称", "联系电话", "手机号码", "&详细地址", "邮政编码", "备注", "购买总价", "订单编号", "建立日期", "配送公司", "配送失败原因" };
            var book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("EC");
            IRow h = sheet.CreateRow(0), v = sheet.CreateRow(1);
            for (int c = 0; c < head.Length; c++)
            {
                h.CreateCell(c).SetCellValue(head[c]);
                // Column 0 gets the case id, 2 the status and 11 the order number, and every other
                // column gets "x" plus its index, so the address column 7 holds "x7".
                v.CreateCell(c).SetCellValue(c == 0 ? "T_H4_2" : c == 2 ? "退货" : c == 11 ? "EC123456" : "x" + c);
            }
            sheet.CreateRow(2).CreateCell(10).SetCellValue(88.5);		// a row without 工单编号 is skipped
            using (var fs = File.Create(file)) book.Write(fs);

            using (var frm = new frmInput_order_ec())
            {
                frm.Show();
                Application.DoEvents();
                // Only a frmTranExcelToSql window is handled. For it the path is typed in, the
                // completion box is answered in advance, and Next starts the import.
                Answer(f =>
                {
                    if (!(f is frmTranExcelToSql)) return false;
                    Ctl(f, "txtFile").Text = file;
                    Answer(box => Press(box, "OK"));		// 数据导入完成！
                    Ctl<Button>(f, "btnNext").PerformClick();
                    return true;
                });
                Button(frm, "Input_ec").PerformClick();
            }
            DataTable dt = null;
            db.my_odbc_find("SELECT * FROM CRM_PRODUCT_DELIVER_RETURN_EC WHERE CASEID LIKE 'T_H4%'", ref dt);
            // Only one row is imported, because the sheet's third row has no 工单编号.
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("退货", dt.Rows[0]["CASE_STATUS"]);
            Assert.Equal("EC123456", dt.Rows[0]["EC_NUM"]);
            Assert.Equal("x7", dt.Rows[0]["ADDRESS"]);
            Assert.Equal(0, Convert.ToInt32(dt.Rows[0]["STATUS"]));
            // Each imported row starts at STATUS 0 and carries the agent's uid as GHID.
            Assert.Equal(pmAgent.uid, dt.Rows[0]["GHID"]);
        }

        [Fact]
        public void TemplateExportKeepsTheTemplateAndWritesBorderedCells()
        {
            string xlt = Path.Combine(dir, "模板.xlt"), file = Path.Combine(dir, "出库单.xls");
            var template = new HSSFWorkbook();
            template.CreateSheet("出库单").CreateRow(0).CreateCell(0).SetCellValue("出库单模板");
            using (var fs = File.Create(xlt)) template.Write(fs);

            bool ok = false;
            // With no template file the constructor reports failure through ok.
            new Fun_Class.Class_Excel(Path.Combine(dir, "无.xlt"), ref ok);
            Assert.False(ok);		// no template
            var excel = new Fun_Class.Class_Excel(xlt, ref ok);
            Assert.True(ok);
            var dt = new DataTable("T");
            dt.Columns.Add("NAME"); dt.Columns.Add("RATE"); dt.Columns.Add("COUNTS");
            dt.Rows.Add("电饭煲", "0.1", "2");
            dt.Rows.Add("豆浆机", "0.2", "3");
            // A DataGrid whose table style maps to table "T" supplies the columns and headers that
            // the export reads.
            var grid = new System.Windows.Forms.DataGrid { DataSource = dt };
            var style = new DataGridTableStyle { MappingName = "T" };
            foreach (string col in new[] { "NAME", "RATE", "COUNTS" })
                style.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = col, HeaderText = col, Width = 50 });
            grid.TableStyles.Add(style);
            excel.dgInput = grid;
            excel.excelFileName = file;
            File.WriteAllText(file, "");		// an existing file, its overwrite confirmed in getExcelFile
            // Grid data starts at the third row and the second column. Positions are one-based:
            // OutputItem_toExcelFile(2, 1, …) lands in sheet row 1, column 0.
            excel.iRowNum = 3;
            excel.iColNum = 2;
            excel.OutputItem_toExcelFile(2, 1, "2024-03-15", ref ok);
            // Serial numbers go down column 0 from row 2, one per grid row, so cells (2,0) and
            // (3,0) hold 1 and 2.
            excel.OutputSn_toExcelFile(3, 1, 5, ref ok);
            excel.OutputDataGrid_toExcelFile(ref ok);
            Assert.True(ok);
            // Close_toExcelFile shows a success box, so the answer is queued before the call.
            Answer(box => Press(box, "OK"));		// 输出到 <file> 成功！
            excel.Close_toExcelFile();

            HSSFWorkbook book;
            using (var fs = File.OpenRead(file)) book = new HSSFWorkbook(fs);
            ISheet sheet = book.GetSheetAt(0);
            Func<int, int, string> cell = (r, c) => sheet.GetRow(r).GetCell(c).StringCellValue;
            Assert.Equal("出库单模板", cell(0, 0));
            Assert.Equal("2024-03-15", cell(1, 0));
            // NAME goes into column 1 and COUNTS into column 2, so the skipped RATE leaves no gap.
            Assert.Equal(new[] { "1", "电饭煲", "2" }, new[] { cell(2, 0), cell(2, 1), cell(2, 2) });
            Assert.Equal(new[] { "2", "豆浆机", "3" }, new[] { cell(3, 0), cell(3, 1), cell(3, 2) });
            Assert.Null(sheet.GetRow(2).GetCell(3));		// RATE is not written
            // Cells written from the grid get a thin bottom border and a 10-point font, while the
            // cell written by OutputItem_toExcelFile has no border.
            Assert.Equal(NPOI.SS.UserModel.BorderStyle.Thin, sheet.GetRow(3).GetCell(2).CellStyle.BorderBottom);
            Assert.Equal(NPOI.SS.UserModel.BorderStyle.None, sheet.GetRow(1).GetCell(0).CellStyle.BorderBottom);
            Assert.Equal(10, sheet.GetRow(3).GetCell(1).CellStyle.GetFont(book).FontHeightInPoints);
        }
    }
}
