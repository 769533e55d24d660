/*
 * Runs the stock-out (frmStorage "3"), delivery (filter "4"), return-list (filter "7") and
 * finished-order (frmFinish_order_list) screens against seeded database rows and checks the rows
 * they write. The constructor seeds two products, four storage rows, a customer, three orders, and
 * four outcome and delivery rows keyed T11. Each test opens its forms through helpers that record
 * them for Dispose. It answers each message box through Say or Search before the click that raises
 * it, then compares the recorded texts and the table contents. Dispose closes the recorded forms
 * and deletes every row in the T11 key range and the 91100–91199 product range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriRix;
using ctsTools;
using NPOI.HSSF.UserModel;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // Stock-out, returns and finished orders: frmStorage "3", "4", "7" and frmFinish_order_list.
    // Rows use keys T11..., products 91101 (小件) and 91102 (大件), and are removed.
    public class OutcomeReturnTests : IDisposable
    {
        /// <summary>
        /// Texts of the message boxes answered by Say, in the order they appeared; tests compare
        /// the whole list, so a missing or extra box fails the assertion.
        /// </summary>
        readonly List<string> said = new List<string>();
        /// <summary>
        /// Every host form opened through Open or OpenFinish, kept so Dispose can close it after
        /// the test.
        /// </summary>
        readonly List<Form> opened = new List<Form>();

        public OutcomeReturnTests()
        {
            Program.LoadSettings();
            // Clears leftovers from an earlier run that stopped before its own Dispose, so the
            // INSERTs below do not hit existing T11 keys; the opened list is still empty here, so
            // no form is closed.
            Dispose();
            // 91101 is seeded with PROPERTY 0 and 91102 with PROPERTY 1; the tests handle 91102 by
            // serial number and 91101 by count only.
            Sql("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PROVIDER_ID,PRODUCT_CLASS,PROPERTY,UNITS) VALUES (91101,'T11-1','T11小件','1001',1,0,'个'),(91102,'T11-2','T11大件','1001',1,1,'台')");
            // Batch T11B1 holds 5 serial-less units of 91101 in one row, and batch T11B2 holds
            // three rows of one unit each, serials T11S1–T11S3; all rows are in store house 1 and
            // cost 80 or 8.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE (FLOW_ID,BATCH_NUM,SERIAL_NO,PRODUCT_NAME,PRODUCT_ID,PROPERTY,COUNTS,STORE_HOUSE_ID,PRICE_REAL) VALUES "
                + "('T11F0','T11B1','','T11小件',91101,0,5,1,8),('T11F1','T11B2','T11S1','T11大件',91102,1,1,1,80),('T11F2','T11B2','T11S2','T11大件',91102,1,1,1,80),('T11F3','T11B2','T11S3','T11大件',91102,1,1,1,80)");
            Sql("INSERT INTO CRM_CUSTOMER (USERID,UNAME,TOTAL_POINT) VALUES ('T11U','T11客户',500)");
            // T11C1 and T11C2 start at status 16 and T11C3 at 15; T11C1 carries 50 and T11C2
            // carries 30 in POINT_CASE.
            Sql("INSERT INTO CRM_CASE2 (CASEID,CASENAME,STATUS,USERID,UNAME,POINT_CASE) VALUES ('T11C1','T11单一',16,'T11U','T11客户',50),('T11C2','T11单二',16,'T11U','T11客户',30),('T11C3','T11单三',15,'T11U','T11客户',0)");
            // flow, case, product, status, total, batch, serial
            foreach (var o in new[] { "T11O1,T11C1,91101,4,20,T11B1,", "T11O2,T11C1,91102,4,200,T11B2,T11S9", "T11O3,T11C2,91102,4,100,T11B2,T11S8", "T11O4,T11C3,91102,3,200,," })
            {
                // Each entry gives 7 fields even when the last ones are empty:
                // "T11O4,T11C3,91102,3,200,," splits into an empty batch and an empty serial, so
                // T11O4 waits for both to be filled in.
                var v = o.Split(',');
                // The arguments fill the ? marks in order; COUNTS is fixed at 1, so the total v[4]
                // is used as both PRICE_REAL and PRICE_TOTAL, and SDATE is today so the
                // month-based lists include the rows.
                Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,USERID,UNAME,PRODUCT_NAME,PRODUCT_ID,PROPERTY,PRICE_REAL,COUNTS,PRICE_TOTAL,SDATE,STATUS,BATCH_NUM,SERIAL_NO,DELIVERTYPE,OUTTYPE)"
                    + " VALUES (?,?,'T11U','T11客户',?,?,?,?,1,?,?,?,?,?,0,'')", v[0], v[1], v[2] == "91101" ? "T11小件" : "T11大件", v[2], v[2] == "91101" ? 0 : 1, v[4], v[4], DateTime.Now.ToString("yyyy-MM-dd"), v[3], v[5], v[6]);
                // The delivery row gets the same flow, order, product and status as its outcome
                // row; the tests check that both statuses move together.
                Sql("INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,CASEID,PRODUCT_ID,STATUS) VALUES (?,?,?,?)", v[0], v[1], v[2], v[3]);
            }
        }

        public void Dispose()
        {
            opened.ForEach(f => f.Close());
            // Runs before the outcome rows are deleted, because its subquery finds the history
            // keys of outcome rows through those rows, including flows the form generated that do
            // not start with T11.
            Sql("DELETE FROM CRM_OP_HIST WHERE OP_PARAMS LIKE '%KEY=T11%' OR OP_PARAMS IN (SELECT CONCAT('TABLE=CRM_PRODUCT_STORAGE_OUTCOME;KEY=',FLOW_ID) FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE PRODUCT_ID BETWEEN 91100 AND 91199)");
            // Every product table is cleared by the product-id range, which also catches rows the
            // form saved under generated flow ids.
            foreach (string t in new[] { "INFO", "STORAGE", "STORAGE_INCOME", "STORAGE_OUTCOME", "DELIVER" })
                Sql("DELETE FROM CRM_PRODUCT_" + t + " WHERE PRODUCT_ID BETWEEN 91100 AND 91199");
            Sql("DELETE FROM CRM_PRODUCT_PAYMENT WHERE PRODUCT_NAME LIKE 'T11%' OR CASEID LIKE 'T11%'");
            Sql("DELETE FROM CRM_CASE2 WHERE CASEID LIKE 'T11%'");
            Sql("DELETE FROM CRM_CUSTOMER WHERE USERID='T11U'");
        }

        /// <summary>
        /// Returns the status as text, so callers compare it with strings like "4", while direct
        /// Scalar reads of CRM_CASE2 are compared with numbers.
        /// </summary>
        static string Status(string table, string flow) { return Scalar("SELECT STATUS FROM " + table + " WHERE FLOW_ID=?", flow).ToString(); }

        // the T11 values of a column in the grid, top to bottom
        static string[] Col(my_dataGrid g, DataGridView dgv, string col)
        {
            // Keeps grid order and drops every value not starting with T11, so rows of other data
            // in the shared database do not change the result.
            return Enumerable.Range(0, dgv.RowCount).Select(i => g.get_cell(i, col)).Where(s => s.StartsWith("T11")).ToArray();
        }

        static void Link(DataGridView dgv, my_dataGrid g, string key, string value, string col)
        {
            // Clicks the link in column col of the first row whose key column equals value; First
            // throws when no row matches, which fails the test.
            Ui.Link(dgv, col, Enumerable.Range(0, dgv.RowCount).First(i => g.get_cell(i, key) == value));
        }

        // answers the next message box with r and keeps its text
        void Say(DialogResult r = DialogResult.OK)
        {
            // The handler records the box text, closes it with r, and returns true to mark the box
            // as handled.
            Answer(f =>
            {
                said.Add(BoxText(f));
                f.DialogResult = r;
                return true;
            });
        }

        // fills the search dialog (frmSearch) and presses 查询, or 取消 when fill is null
        static void Search(Action<my_Field> fill)
        {
            // With a fill action it sets the search fields and presses Query; with null it presses
            // Cancel, which the tests use to check that the previous results stay.
            Answer(f =>
            {
                if (fill != null) fill(Fld(f));
                Click(f, fill == null ? "Cancel" : "Query");
                return true;
            });
        }

        static HSSFWorkbook Export(Form f, string file)
        {
            // Deletes any file left from an earlier run, so the OpenRead below can only succeed on
            // the file this export writes.
            File.Delete(file);
            AnswerSave(file);
            Click(f, "Output_Excel");
            // Loads the saved file as an Excel 97 workbook, so a bad format throws here.
            using (var fs = File.OpenRead(file)) return new HSSFWorkbook(fs);
        }

        T Open<T>(string filter) where T : Form
        {
            // The filter string picks which page the storage host shows: "3" for stock-out and "4"
            // or "7" for the delivery and return lists.
            var host = new frmStorage(filter);
            opened.Add(host);
            host.Show();
            Pump();
            // Pump lets the host's load code run first; the page is then fetched from the host's
            // tabs by the type's name and cast, which throws if the tab holds another form.
            return (T)host.tabBody_subForm(typeof(T).Name);
        }

        frmFinish_order_list OpenFinish()
        {
            var f = new frmFinish_order_list();
            opened.Add(f);
            f.Show();
            Pump();
            return f;
        }

        frmStorage_Outcome_edit NewOutcome(out frmStorage_Outcome_list list)
        {
            // AddNew opens the edit page as a tab of the same host, which is why the edit form is
            // fetched through the list's ParentForm.
            list = Open<frmStorage_Outcome_list>("3");
            Click(list, "AddNew");
            return (frmStorage_Outcome_edit)((frmStorage)list.ParentForm).tabBody_subForm("frmStorage_Outcome_edit");
        }

        frmStorage_Outcome_edit OpenOutcome(string flow)
        {
            var list = Open<frmStorage_Outcome_list>("3");
            // Query_unOutcome lists the rows still awaiting dispatch, such as status 3, so the
            // flow asked for must be one of those or Link finds no row.
            Click(list, "Query_unOutcome");
            Link(Grid(list), list.mydgStorage_come, "FLOW_ID", flow, "FLOW_ID");
            return (frmStorage_Outcome_edit)((frmStorage)list.ParentForm).tabBody_subForm("frmStorage_Outcome_edit");
        }

        // class → product → count and price → batch (as the user picks them)
        static void Choose(my_Field f, string product, string batch, string counts)
        {
            Pick(f.get_item_cbo("PRODUCT_CLASS"), "家用电器");
            Pick(f.get_item_cbo("PRODUCT_NAME"), product);
            f.get_item("COUNTS").Text = counts;
            // The price is always 100 here, so a count of 2 gives the PRICE_TOTAL of 200 that one
            // test asserts.
            f.get_item("PRICE_REAL").Text = "100";
            Pick(f.get_item_cbo("BATCH_NUM"), batch);
        }

        frmStorage_return Select(string filter, string flow)
        {
            var ret = Open<frmStorage_return>(filter);
            var dgv = Grid(ret);
            int r = Enumerable.Range(0, dgv.RowCount).First(i => ret.mydg.get_cell(i, "FLOW_ID") == flow);
            // Making a cell of the row current is what selects the record for the page's buttons;
            // Pump lets the selection events finish before the test clicks.
            dgv.CurrentCell = dgv.Rows[r].Cells["CASEID"];
            Pump();
            return ret;
        }

        [Fact]
        public void StockOutListShowsRowsAwaitingPickingOrDispatch()
        {
            var list = Open<frmStorage_Outcome_list>("3");
            // Of the seeded rows only T11O4 has status 3; the other three are at 4 and are not in
            // the default list.
            Assert.Equal(new[] { "T11O4" }, Col(list.mydgStorage_come, Grid(list), "FLOW_ID"));
        }

        [Fact]
        public void StockOutFiltersAwaitingDispatchDispatchedAndRefresh()
        {
            var list = Open<frmStorage_Outcome_list>("3");
            Click(list, "Query_Outcome");
            // Query_Outcome lists the status-4 rows, shown in the order T11O3, T11O2, T11O1.
            Assert.Equal(new[] { "T11O3", "T11O2", "T11O1" }, Col(list.mydgStorage_come, Grid(list), "FLOW_ID"));
            Click(list, "Query_unOutcome");
            Assert.Equal(new[] { "T11O4" }, Col(list.mydgStorage_come, Grid(list), "FLOW_ID"));
            Click(list, "Query_Outcome");
            // Refresh after Query_Outcome returns to the default list, not to the last query.
            Click(list, "Refresh");
            Assert.Equal(new[] { "T11O4" }, Col(list.mydgStorage_come, Grid(list), "FLOW_ID"));
        }

        [Fact]
        public void StockOutSearchByNameAndStatusCancelLeavesTheList()
        {
            var list = Open<frmStorage_Outcome_list>("3");
            // The name "T11大" matches T11O2, T11O3 and T11O4; the status 配送中 leaves out T11O4,
            // which is at status 3.
            Search(f => { f.set_item_text("PRODUCT_NAME", "T11大"); Pick(f.get_item_cbo("STATUS"), "配送中"); });
            Click(list, "Query");
            Assert.Equal(new[] { "T11O3", "T11O2" }, Col(list.mydgStorage_come, Grid(list), "FLOW_ID"));
            // Cancelling the dialog followed by Query leaves the two earlier rows in place.
            Search(null);
            Click(list, "Query");
            Assert.Equal(new[] { "T11O3", "T11O2" }, Col(list.mydgStorage_come, Grid(list), "FLOW_ID"));
        }

        [Fact]
        public void ManualStockOutOfTwoUnitsGivesOneRowAndPaymentEach()
        {
            var edit = NewOutcome(out var list);
            var f = edit.myFld;
            // Batch T11B2 costs 80, so PRICE_COST shows 80.00, and 2 units at 100 give the
            // PRICE_TOTAL of 200 checked below.
            Choose(f, "T11大件", "T11B2", "2");
            Assert.Equal("80.00", f.get_item_text("PRICE_COST"));
            Pick(f.get_item_cbo("SERIAL_NO"), "T11S1");
            Pick(f.get_item_cbo("SERIAL_NO"), "T11S2");
            // Picking T11S1 a second time adds nothing, so the list stays "T11S1,T11S2," with one
            // entry for each unit.
            Pick(f.get_item_cbo("SERIAL_NO"), "T11S1");
            Assert.Equal("T11S1,T11S2,", f.get_item_text("SERIAL_NO_ALL"));
            Assert.Equal("200", f.get_item_text("PRICE_TOTAL"));
            Say();
            // The first save has no OUTTYPE and is refused with "请选择出库类型！"; the second save, after
            // the type is picked, succeeds.
            Click(edit, "Save");
            Pick(f.get_item_cbo("OUTTYPE"), "直接销售出库");
            Say();
            Click(edit, "Save");
            Assert.Equal(new[] { "请选择出库类型！", "增加成功！" }, said);

            // The one entry of 2 units is saved as 2 status-1 rows, one for each serial, each with
            // COUNTS 1 and half of the 200 total; Skip(1) leaves out the generated FLOW_ID.
            var rows = Sql("SELECT FLOW_ID,SERIAL_NO,STATUS,COUNTS,PRICE_TOTAL,PRICE_COST FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE PRODUCT_ID=91102 AND STATUS=1 ORDER BY SERIAL_NO").Rows;
            Assert.Equal(new object[] { "T11S1", 1, 1, 100m, 80m }, rows[0].ItemArray.Skip(1));
            Assert.Equal(new object[] { "T11S2", 1, 1, 100m, 80m }, rows[1].ItemArray.Skip(1));
            string first = f.get_item_text("FLOW_ID");
            // The form shows the flow id of one of the two new rows, not necessarily the first in
            // serial order.
            Assert.Contains(first, new[] { rows[0][0], rows[1][0] });
            var pay = Sql("SELECT CASEID,TYPE,IFPASS FROM CRM_PRODUCT_PAYMENT WHERE PRODUCT_NAME='T11大件'").Rows;
            Assert.Equal(2, pay.Count);
            // Both payments carry that shown flow id in CASEID, with TYPE 2 and IFPASS 0, so the
            // two rows share one key.
            Assert.All(pay.Cast<System.Data.DataRow>(), p => Assert.Equal(new object[] { first, 2, 0 }, p.ItemArray));
            Assert.False(Button(edit, "Outcome").Enabled);
            Assert.Contains(first, Enumerable.Range(0, Grid(list).RowCount).Select(i => list.mydgStorage_come.get_cell(i, "FLOW_ID")));
        }

        [Fact]
        public void CompletingAStockOutRecordSavesBatchAndSerials()
        {
            // The first save has no batch yet and is refused with the batch message recorded
            // below.
            var edit = OpenOutcome("T11O4");
            Say();
            Click(edit, "Save");
            // the batches of the row's product are offered; picking one brings its warehouse, price and serials
            var batch = edit.myFld.get_item_cbo("BATCH_NUM");
            // Only T11B2 is offered, because T11B1 holds the other product.
            Assert.Equal(new[] { "T11B2" }, batch.Items.Cast<object>().Select(i => i.ToString()));
            Pick(batch, "T11B2");
            Assert.Equal("80.00", edit.myFld.get_item_text("PRICE_COST"));
            Assert.Equal(new[] { "T11S1", "T11S2", "T11S3" }, edit.myFld.get_item_cbo("SERIAL_NO").Items.Cast<object>().Select(i => i.ToString()).OrderBy(i => i));
            // Typing the serial directly sets SERIAL_NO_ALL without going through the serial
            // combo.
            edit.myFld.get_item("SERIAL_NO_ALL").Text = "T11S3";
            Say();
            Click(edit, "Save");
            Assert.Equal(new[] { "请选择入库批次号！", "修改成功！" }, said);
            // STATUS stays 3 after the save, and STORE_HOUSE_ID 1 comes from the picked batch.
            Assert.Equal(new object[] { "T11B2", "T11S3", 3, 1 }, Sql("SELECT BATCH_NUM,SERIAL_NO,STATUS,STORE_HOUSE_ID FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE FLOW_ID='T11O4'").Rows[0].ItemArray);
        }

        [Fact]
        public void DispatchOfALargeItemRemovesTheStockOfItsSerialAndStartsDelivery()
        {
            Sql("UPDATE CRM_PRODUCT_STORAGE_OUTCOME SET BATCH_NUM='T11B2',SERIAL_NO='T11S3' WHERE FLOW_ID='T11O4'");
            var edit = OpenOutcome("T11O4");
            Assert.Equal("T11S3", edit.myFld.get_item_text("SERIAL_NO_ALL"));
            // Clears the serial loaded from the row, so the first Outcome is refused as empty and
            // the second, with T11S3 restored, goes through.
            edit.myFld.get_item("SERIAL_NO_ALL").Text = "";
            Say();
            Click(edit, "Outcome");
            edit.myFld.get_item("SERIAL_NO_ALL").Text = "T11S3";
            Say();
            Click(edit, "Outcome");
            Assert.Equal(new[] { "序列号不能为空，请检查！", "出库操作完成！" }, said);
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE WHERE SERIAL_NO='T11S3'")));
            // Of the three T11B2 stock rows, only the one holding serial T11S3 is removed, leaving
            // 2.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='T11B2'")));
            Assert.Equal("4", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O4"));
            Assert.Equal("4", Status("CRM_PRODUCT_DELIVER", "T11O4"));
            // Dispatch moves the order T11C3 from 15 to 16, the status the other two orders were
            // seeded with.
            Assert.Equal(16, Scalar("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T11C3'"));
            Assert.False(Button(edit, "Outcome").Enabled);
            // a batch received without serials, two units: the dispatch takes one of them
            Sql("INSERT INTO CRM_PRODUCT_STORAGE (FLOW_ID,BATCH_NUM,SERIAL_NO,PRODUCT_ID,PROPERTY,COUNTS) VALUES ('T11F4','T11B3','',91102,1,1),('T11F5','T11B3',NULL,91102,1,1)");
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,PRODUCT_NAME,PRODUCT_ID,PROPERTY,COUNTS,STATUS,BATCH_NUM,SERIAL_NO,OUTTYPE,DELIVERTYPE) VALUES ('T11O8','T11C3','T11大件',91102,1,1,3,'T11B3','T11S7','直接销售出库',0)");
            Say();
            Click(OpenOutcome("T11O8"), "Outcome");
            Assert.Equal("出库操作完成！", said.Last());
            // With no serial to match, the dispatch removes one of the two T11B3 rows: 2 rows
            // become 1.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='T11B3'")));
            Assert.Equal("4", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O8"));
        }

        [Fact]
        public void StockOutListExportsToExcel()
        {
            var list = Open<frmStorage_Outcome_list>("3");
            var sheet = Export(list, Path.Combine(Path.GetTempPath(), "T11出库.xls")).GetSheet("出库清单");
            Assert.Equal("出库清单", sheet.GetRow(0).GetCell(0).StringCellValue);
            // Row 0 holds the title and data starts at row 2; with LastRowNum 5, Range(2, 4)
            // checks rows 2 to 5, the last row included.
            Assert.Contains(Enumerable.Range(2, sheet.LastRowNum - 1), r => sheet.GetRow(r).GetCell(0).StringCellValue == "T11O4");
        }

        [Fact]
        public void ReturnAndFinishPagesListThisMonthsItemsOutForDelivery()
        {
            // Both filters list the same three status-4 rows dated this month; T11O4 at status 3
            // is not among them.
            foreach (string filter in new[] { "4", "7" })
            {
                var ret = Open<frmStorage_return>(filter);
                Assert.Equal(new[] { "T11O3", "T11O2", "T11O1" }, Col(ret.mydg, Grid(ret), "FLOW_ID"));
            }
        }

        [Fact]
        public void DeliverySearchFindsItemsAwaitingDispatchTooCancelLeavesTheList()
        {
            var ret = Open<frmStorage_return>("4");
            Search(f => f.set_item_text("CASEID", "T11C"));
            Click(ret, "Query_order");
            // Searching by order id also finds T11O4, which awaits dispatch and is missing from
            // the plain list.
            Assert.Equal(new[] { "T11O4", "T11O3", "T11O2", "T11O1" }, Col(ret.mydg, Grid(ret), "FLOW_ID"));
            Search(null);
            Click(ret, "Query_order");
            Assert.Equal(4, Col(ret.mydg, Grid(ret), "FLOW_ID").Length);
        }

        [Fact]
        public void ReturnOfEachItemCreditsAndRestocksAndTheLastClosesTheCase()
        {
            foreach (string flow in new[] { "T11O2", "T11O1" })
            {
                var ret = Select("4", flow);
                Say();
                Click(ret, "Return");
                Assert.Equal("5", Status("CRM_PRODUCT_STORAGE_OUTCOME", flow));
                Assert.Equal("5", Status("CRM_PRODUCT_DELIVER", flow));
                // After the first return T11C1 stays at 16 because T11O1 is still out; returning
                // T11O1, its last item, sets 29.
                Assert.Equal(flow == "T11O2" ? 16 : 29, Scalar("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T11C1'"));
            }
            Assert.Equal("该产品确定要退货吗？", said[0]);
            Assert.Equal("8001", Scalar("SELECT CLOSE_GHID FROM CRM_CASE2 WHERE CASEID='T11C1'"));
            // Both returns credit points: T11O2 is 200 and T11O1 is 20, so 220 × nPoint_rate is
            // taken off the 500 seeded.
            Assert.Equal(500 - 220 * pmSys_tvs.nPoint_rate, Scalar("SELECT TOTAL_POINT FROM CRM_CUSTOMER WHERE USERID='T11U'"));
            // Each returned item gets one TYPE 3 payment and one PTYPE 2 income row, so two of
            // each for T11C1.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_PAYMENT WHERE CASEID='T11C1' AND TYPE=3")));
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE_INCOME WHERE CONTRACT_ID='T11C1' AND PTYPE=2")));
        }

        [Fact]
        public void FailedDeliveryMarksTheOrderAndPutsItsGoodsBack()
        {
            // T11O8 of the same order was returned earlier: it keeps its state and gets no second credit
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,PRODUCT_NAME,PRODUCT_ID,COUNTS,STATUS) VALUES ('T11O8','T11C2','T11大件',91102,1,5)");
            // T11O8 is created at status 5 in both tables, so it can be checked as left unchanged.
            Sql("INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,CASEID,PRODUCT_ID,STATUS) VALUES ('T11O8','T11C2',91102,5)");
            // T11O3 is the only seeded item of T11C2, so its failure decides the order's status
            // 30.
            var ret = Select("4", "T11O3");
            Say();
            Click(ret, "DeliverFail");
            Assert.Equal(new[] { "确定要将该订单置为配送失败吗？" }, said);
            Assert.Equal("8", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O3"));
            Assert.Equal("8", Status("CRM_PRODUCT_DELIVER", "T11O3"));
            Assert.Equal(new object[] { 30, "8001" }, Sql("SELECT STATUS,CLOSE_GHID FROM CRM_CASE2 WHERE CASEID='T11C2'").Rows[0].ItemArray);
            Assert.Equal("5", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O8"));
            Assert.Equal("5", Status("CRM_PRODUCT_DELIVER", "T11O8"));
            // Only one payment, TYPE 8, is written, for T11O3; GROUP_CONCAT would show a second
            // value had T11O8 been credited too.
            Assert.Equal("8", Scalar("SELECT GROUP_CONCAT(TYPE) FROM CRM_PRODUCT_PAYMENT WHERE CASEID='T11C2'"));
            Assert.Equal("3", Scalar("SELECT GROUP_CONCAT(PTYPE) FROM CRM_PRODUCT_STORAGE_INCOME WHERE CONTRACT_ID='T11C2'"));
            // 470 is the 500 seeded less T11C2's POINT_CASE of 30.
            Assert.Equal(470m, Scalar("SELECT TOTAL_POINT FROM CRM_CUSTOMER WHERE USERID='T11U'"));
        }

        [Fact]
        public void FactoryReturnOfAnItemAddsARepairPayment()
        {
            var ret = Select("4", "T11O3");
            Say();
            Click(ret, "REPAIR");
            Assert.Equal("6", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O3"));
            Assert.Equal("6", Status("CRM_PRODUCT_DELIVER", "T11O3"));
            // The repair payment is TYPE 1 and keeps the item's flow id.
            Assert.Equal(new object[] { 1, "T11O3" }, Sql("SELECT TYPE,FLOW_ID FROM CRM_PRODUCT_PAYMENT WHERE CASEID='T11C2'").Rows[0].ItemArray);
        }

        [Fact]
        public void FinishingADeliveryFinishesEveryItemOfTheOrder()
        {
            // T11O8 was returned and T11O9 sent for repair: finishing the order leaves them as they are
            foreach (string flowStatus in new[] { "T11O8,5", "T11O9,6" })
                foreach (string t in new[] { "STORAGE_OUTCOME", "DELIVER" })
                    Sql("INSERT INTO CRM_PRODUCT_" + t + " (FLOW_ID,CASEID,PRODUCT_ID,STATUS) VALUES (?,'T11C1',91102,?)", flowStatus.Split(',')[0], flowStatus.Split(',')[1]);
            // CHECK on T11O1 acts on its whole order T11C1, so T11O2 is finished as well.
            var ret = Select("4", "T11O1");
            Say();
            Click(ret, "CHECK");
            Assert.Equal(new[] { "确定把订单<T11C1>转为完成状态吗？" }, said);
            foreach (string flow in new[] { "T11O1", "T11O2" })
            {
                Assert.Equal("7", Status("CRM_PRODUCT_STORAGE_OUTCOME", flow));
                Assert.Equal("7", Status("CRM_PRODUCT_DELIVER", flow));
                // Each finished item gets a TYPE 4 payment keyed by its own flow id.
                Assert.Equal(4, Scalar("SELECT TYPE FROM CRM_PRODUCT_PAYMENT WHERE FLOW_ID=?", flow));
            }
            // Reads outcome then delivery status for each flow, so the expected order is T11O8
            // twice and then T11O9 twice.
            Assert.Equal(new[] { "5", "5", "6", "6" }, new[] { "T11O8", "T11O9" }.SelectMany(f => new[] { Status("CRM_PRODUCT_STORAGE_OUTCOME", f), Status("CRM_PRODUCT_DELIVER", f) }));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_PAYMENT WHERE FLOW_ID IN ('T11O8','T11O9')")));
            // The order moves from 16 to 18, and its rows leave the delivery list.
            Assert.Equal(18, Scalar("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T11C1'"));
            Assert.Empty(Col(ret.mydg, Grid(ret), "CASEID").Where(c => c == "T11C1"));
        }

        [Fact]
        public void ReturnListExportsToExcel()
        {
            var ret = Open<frmStorage_return>("4");
            var sheet = Export(ret, Path.Combine(Path.GetTempPath(), "T11退货.xls")).GetSheet("退货清单");
            Assert.Equal("订单编号", sheet.GetRow(0).GetCell(0).StringCellValue);
            // Row 0 is the header; T11C1 appears once for each of its two items, T11O1 and T11O2.
            Assert.Equal(2, Enumerable.Range(1, sheet.LastRowNum).Count(r => sheet.GetRow(r).GetCell(0).StringCellValue == "T11C1"));
        }

        [Fact]
        public void FinishedOrdersListShowsPaidOpenOrdersWithTheirLinks()
        {
            var fin = OpenFinish();
            var dgv = Grid(fin);
            Click(fin, "Query_all");
            Assert.Equal(new[] { "T11C1", "T11C2", "T11C3" }, Col(fin.mydg, dgv, "CASEID"));
            // The first row is T11C1; its two link columns show the texts 完成 and 退货.
            Assert.Equal(new object[] { "完成", "退货" }, new[] { "CHECK", "REJECT" }.Select(c => dgv.Rows[0].Cells[c].FormattedValue));
        }

        [Fact]
        public void FinishedOrdersSearchCancelLeavesTheList()
        {
            var fin = OpenFinish();
            Search(f => f.set_item_text("CASENAME", "T11单二"));
            Click(fin, "Query");
            Assert.Equal(new[] { "T11C2" }, Col(fin.mydg, Grid(fin), "CASEID"));
            Search(null);
            Click(fin, "Query");
            Assert.Equal(new[] { "T11C2" }, Col(fin.mydg, Grid(fin), "CASEID"));
        }

        // the list opened while no order is paid takes the links of the orders that come later
        [Fact]
        public void FinishingAnOrderClosesItAndItsItems()
        {
            // Adding 100 keeps every T11 order out of what the list loads when it opens; the
            // statuses are put back before Query_all, so the orders then arrive as later rows.
            Sql("UPDATE CRM_CASE2 SET STATUS=STATUS+100 WHERE CASEID LIKE 'T11%'");
            var fin = OpenFinish();
            Sql("UPDATE CRM_CASE2 SET STATUS=STATUS-100 WHERE CASEID LIKE 'T11%'");
            Click(fin, "Query_all");
            // Cancelling the first confirmation leaves T11C1 at 16; both confirmations show the
            // same text.
            Say(DialogResult.Cancel);
            Link(Grid(fin), fin.mydg, "CASEID", "T11C1", "CHECK");
            Assert.Equal(16, Scalar("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T11C1'"));
            Say();
            Link(Grid(fin), fin.mydg, "CASEID", "T11C1", "CHECK");
            Assert.Equal(new[] { "确定把订单<T11C1>转为完成状态！", "确定把订单<T11C1>转为完成状态！" }, said);
            Assert.Equal(new object[] { 18, "8001" }, Sql("SELECT STATUS,CLOSE_GHID FROM CRM_CASE2 WHERE CASEID='T11C1'").Rows[0].ItemArray);
            Assert.Equal(new[] { "7", "7" }, new[] { "T11O1", "T11O2" }.Select(f => Status("CRM_PRODUCT_STORAGE_OUTCOME", f)));
            Assert.DoesNotContain("T11C1", Col(fin.mydg, Grid(fin), "CASEID"));
        }

        [Fact]
        public void MarkingAnOrderReturnedCancelsItsItemsAndPayments()
        {
            // Gives T11C2 a TYPE 2 payment for T11O3, which REJECT turns into TYPE 3 with STATUS
            // 5.
            Sql("INSERT INTO CRM_PRODUCT_PAYMENT (CASEID,TYPE,FLOW_ID,PRODUCT_NAME) VALUES ('T11C2',2,'T11O3','T11大件')");
            var fin = OpenFinish();
            Say();
            Link(Grid(fin), fin.mydg, "CASEID", "T11C2", "REJECT");
            Assert.Equal(new[] { "确定把订单<T11C2>转为退货状态！" }, said);
            // REJECT sets the order to 29, the same status as returning an order's last item.
            Assert.Equal(29, Scalar("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T11C2'"));
            Assert.Equal("5", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O3"));
            Assert.Equal("5", Status("CRM_PRODUCT_DELIVER", "T11O3"));
            Assert.Equal(new object[] { 3, 5 }, Sql("SELECT TYPE,STATUS FROM CRM_PRODUCT_PAYMENT WHERE CASEID='T11C2'").Rows[0].ItemArray);
            // As with a failed delivery, T11C2's 30 points come off the 500.
            Assert.Equal(470m, Scalar("SELECT TOTAL_POINT FROM CRM_CUSTOMER WHERE USERID='T11U'"));
        }

        [Fact]
        public void StockOutIsRefusedForLowStockTooFewSerialsAndASerialAlreadyOut()
        {
            var edit = NewOutcome(out _);
            var f = edit.myFld;
            Say();
            // The first Say answers a box raised while choosing: 4 units exceed the 3 of T11B2.
            Choose(f, "T11大件", "T11B2", "4");
            Pick(f.get_item_cbo("OUTTYPE"), "内部领用");
            Say();
            Click(edit, "Save");
            f.get_item("COUNTS").Text = "3";
            f.get_item("SERIAL_NO_ALL").Text = "T11S1,";
            Say();
            Click(edit, "Save");
            f.get_item("COUNTS").Text = "1";
            // T11S9 is already out with T11O2, so the save is refused as a repeated serial.
            f.get_item("SERIAL_NO_ALL").Text = "T11S9,";
            Say();
            Click(edit, "Save");
            f.get_item("COUNTS").Text = "2";
            // With 2 units, one serial is too few; T11S9 and T11S8 are both already out and are
            // refused as repeats.
            foreach (string serials in new[] { "T11S1,", "T11S9,T11S8," })
            {
                f.get_item("SERIAL_NO_ALL").Text = serials;
                Say();
                Click(edit, "Save");
            }
            Assert.Equal(new[] { "该批次的产品库存量不足以满足本次出库，请检查！", "该批次的产品库存不足，请检查！", "序列号的数目小于出库产品的数量，请检查！", "序列号重复，请检查！",
                "序列号的数目小于出库产品的数量，请检查！", "序列号重复，请检查！" }, said);
            // None of the six attempts writes a status-1 row for the product.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE PRODUCT_ID=91102 AND STATUS=1")));
        }

        [Fact]
        public void DispatchFinishesInternalUseAndSelfPickupAndReducesOrRemovesTheBatch()
        {
            // internal use of 2 of 5, then a sale picked up by the customer (DELIVERTYPE 1) of the remaining 3
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,PRODUCT_NAME,PRODUCT_ID,PROPERTY,COUNTS,STATUS,BATCH_NUM,OUTTYPE,DELIVERTYPE) VALUES "
                + "('T11O5','T11小件',91101,0,2,3,'T11B1','内部领用',0),('T11O6','T11小件',91101,0,3,3,'T11B1','直接销售出库',1)");
            // Neither row has a delivery step, so each goes straight to 7 on Outcome instead of 4.
            foreach (string flow in new[] { "T11O5", "T11O6" })
            {
                Say();
                Click(OpenOutcome(flow), "Outcome");
                Assert.Equal("7", Status("CRM_PRODUCT_STORAGE_OUTCOME", flow));
                // After T11O5 the 5-unit row of T11B1 holds 3; T11O6 takes those 3 and no such row
                // is left.
                Assert.Equal(flow == "T11O5" ? 1 : 0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='T11B1' AND COUNTS=3")));
            }
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='T11B1'")));
        }

        [Fact]
        public void DeliveryButtonsPassOverItemsNotOutOrWithoutOrderAndFinishSuchAnItemAlone()
        {
            // T11O7 has no CASEID and status 4, so it appears in the delivery list without an
            // order.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,PRODUCT_ID,STATUS,SDATE) VALUES ('T11O7',91101,4,?)", DateTime.Now.ToString("yyyy-MM-dd"));
            var ret = Open<frmStorage_return>("4");
            var dgv = Grid(ret);
            Action<string> select = flow => dgv.CurrentCell = dgv.Rows[Enumerable.Range(0, dgv.RowCount).First(i => ret.mydg.get_cell(i, "FLOW_ID") == flow)].Cells["CASEID"];
            // T11O7 has no order: return, failure and factory return pass it by; finish closes only its own row
            select("T11O7");
            // No box is raised, so none of these three buttons changes the row.
            foreach (string b in new[] { "Return", "DeliverFail", "REPAIR" }) Click(ret, b);
            Assert.Empty(said);
            Say();
            Click(ret, "CHECK");
            Assert.Equal(new[] { "确定把该出库记录转为完成状态吗？" }, said);
            Assert.Equal("7", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O7"));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_PAYMENT WHERE FLOW_ID='T11O7'")));
            // T11O4 awaits dispatch (3): no button asks anything or changes it
            Search(f => f.set_item_text("CASEID", "T11C3"));
            Click(ret, "Query_order");
            select("T11O4");
            // Only the box answered earlier for T11O7 is recorded, so none of the four buttons
            // asked anything for T11O4.
            foreach (string b in new[] { "Return", "DeliverFail", "REPAIR", "CHECK" }) Click(ret, b);
            Assert.Single(said);
            Assert.Equal("3", Status("CRM_PRODUCT_STORAGE_OUTCOME", "T11O4"));
        }
    }
}
