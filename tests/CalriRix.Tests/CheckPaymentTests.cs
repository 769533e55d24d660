/*
 * Drives the stock-take form (frmStorage "5") and the finance-confirmation form (frmStorage "6")
 * against the live database through the Ui helpers, and checks grid cells, message-box texts and
 * table rows. Each test instance builds its own warehouse and rows in the constructor and removes
 * them in Dispose. Every row is keyed by the House name, product ids 91201/91202, or FLOW_IDs and
 * CASEIDs starting with T12. Each test opens a host form into the shared host field, takes a
 * sub-form by name with tabBody_subForm, and drives it by control names. Said captures the text of
 * a message box a click raises.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriRix;
using NPOI.HSSF.UserModel;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // Stock-take (frmStorage "5") and finance confirmation (frmStorage "6"), in a warehouse of their own.
    public class CheckPaymentTests : IDisposable
    {
        /// <summary>
        /// Dispose finds this run's warehouses by this name alone, so it must not be the name of
        /// any other warehouse.
        /// </summary>
        const string House = "T12仓库";
        /// <summary>
        /// The FLD_INDEX given to the new warehouse. It is used as STORE_HOUSE_ID and inside report
        /// table names such as CRM_PRODUCT_STORAGE_REPORT_{house}_{yyyyMMdd}.
        /// </summary>
        readonly int house;
        /// <summary>
        /// yesterday is yyyy-MM-dd so it can be joined with a time in datetime values; with the
        /// dashes removed it becomes a report-name suffix. today is already yyyyMMdd, the suffix of
        /// the report a new stock-take creates.
        /// </summary>
        readonly string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"), today = DateTime.Now.ToString("yyyyMMdd");
        /// <summary>
        /// The form the current test opened. Dispose closes it, and OpenStockTake and OpenFinance
        /// overwrite it.
        /// </summary>
        frmStorage host;

        public CheckPaymentTests()
        {
            Program.LoadSettings();
            // Clears rows left by a run that never reached its own Dispose, so the inserts below
            // do not meet existing FLOW_IDs or CASEIDs. host is still null here, so no form is
            // closed.
            Dispose();
            // One past the highest warehouse index, so the new warehouse gets an index no other
            // warehouse has.
            house = Convert.ToInt32(Scalar("SELECT MAX(FLD_INDEX)+1 FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'"));
            Sql("INSERT INTO CRM_DIRECT_COMMON (FLD_NAME,FLD_INDEX,FLD_VALUE) VALUES ('STORE_HOUSE',?,?)", house, House);
            Sql("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PRODUCT_CLASS) VALUES (91201,'T12-01','T12产品甲',1),(91202,'T12-02','T12产品乙',2)");
            // Stock-take: yesterday's report counted 10 of batch T12B1; since then 4 of T12B2 came in and 3 of T12B1 went out.
            string past = "CRM_PRODUCT_STORAGE_REPORT_" + house + "_" + yesterday.Replace("-", "");
            // Copies the structure of the report table. The name ends in yesterday's date, which
            // is why the stock-take date combo later lists exactly that one date.
            Sql("CREATE TABLE " + past + " LIKE CRM_PRODUCT_STORAGE_REPORT");
            Sql("INSERT INTO " + past + " (BATCH_NUM,PRODUCT_ID,PRODUCT_NAME,STOCKNUM) VALUES ('T12B1',91201,'T12产品甲',10)");
            // No column list is given, so the values follow the table's column order. This row is
            // what makes the past table count as a report of this warehouse.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_RLIST VALUES (?,?,?,'8001')", past, yesterday + " 12:00:00", house);
            // T12I1 is dated long before the past report and is not a movement since it. T12I2 (4
            // of T12B2) comes after it and is expected as INNUM 4.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_INCOME (FLOW_ID,BATCH_NUM,PRODUCT_ID,STORE_HOUSE_ID,COUNTS,SDATE_IN,ISINCOME) VALUES ('T12I1','T12B1',91201,?,10,'2020-01-01 10:00:00',1),('T12I2','T12B2',91202,?,4,?,1)", house, house, yesterday + " 13:00:00");
            // The 3 units out of T12B1 after the report. Together with today's 2 in the first
            // test, they give OUTNUM 5.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,BATCH_NUM,PRODUCT_ID,STORE_HOUSE_ID,COUNTS,SDATE_OUT,STATUS) VALUES ('T12O1','T12B1',91201,?,3,?,4)", house, yesterday + " 14:00:00");
            // Book stock matching the movements: 10 - 3 = 7 of T12B1 at 10 (70), and 4 of T12B2 at
            // 20 (80).
            Sql("INSERT INTO CRM_PRODUCT_STORAGE (FLOW_ID,BATCH_NUM,PRODUCT_ID,STORE_HOUSE_ID,COUNTS,PRICE_REAL,MONEY) VALUES ('T12S1','T12B1',91201,?,7,10,70),('T12S2','T12B2',91202,?,4,20,80)", house, house);
            // Finance: orders with two lines each (outcome rows of their own FLOW_IDs, copied to payments), and stock-outs of two units.
            Sql("INSERT INTO CRM_CASE2 (CASEID,STATUS,UNAME,GHID_SEND) VALUES ('T12A',11,'T12客户甲','T12D'),('T12B',11,'T12客户乙',NULL),('T12C',11,'T12客户丙',NULL),('T12E',18,'T12客户丁',NULL)");
            // T12A and T12B differ only in GHID_SEND. T12C uses DELIVERTYPE 1. T12M and T12U lines
            // have no CASEID and are reached through payment FLOW_IDs. T12E lines have STATUS 7
            // under an order in STATUS 18. T12F1 keeps STATUS 6 and has no CASE2 row.
            Sql(@"INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,PRODUCT_ID,PRODUCT_NAME,COUNTS,PRICE_TOTAL,DELIVERTYPE,STATUS) VALUES
                ('T12A1','T12A',91201,'T12产品甲',1,100,0,1),('T12A2','T12A',91202,'T12产品乙',2,40,0,1),('T12B1','T12B',91201,'T12产品甲',1,100,0,1),('T12B2','T12B',91202,'T12产品乙',1,20,0,1),
                ('T12C1','T12C',91201,'T12产品甲',1,100,1,1),('T12C2','T12C',91202,'T12产品乙',1,20,1,1),('T12M1',NULL,91201,'T12产品甲',1,100,0,1),('T12M2',NULL,91201,'T12产品甲',1,100,0,1),
                ('T12U1',NULL,91201,'T12产品甲',1,100,0,1),('T12U2',NULL,91201,'T12产品甲',1,100,0,1),('T12E1','T12E',91201,'T12产品甲',1,100,0,7),('T12E2','T12E',91202,'T12产品乙',1,20,0,7),('T12F1','T12F',91201,'T12产品甲',1,100,0,6)");
            // Only T12A and T12B get delivery rows, the only ones whose delivery status is
            // asserted.
            Sql("INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,CASEID,PRODUCT_ID,STATUS) VALUES ('T12A1','T12A',91201,1),('T12A2','T12A',91202,1),('T12B1','T12B',91201,1),('T12B2','T12B',91202,1)");
            // One payment row per order line. The finance list shows T12A as a single row
            // totalling 100 + 40 = 140.00.
            Sql("INSERT INTO CRM_PRODUCT_PAYMENT (CASEID,TYPE,FLOW_ID,PRODUCT_NAME,PRICE_TOTAL,DELIVERTYPE) SELECT CASEID,2,FLOW_ID,PRODUCT_NAME,PRICE_TOTAL,DELIVERTYPE FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID IN ('T12A','T12B','T12C')");
            // Here CASEID is often a FLOW_ID: T12M1 (TYPE 2) and T12U1 (TYPE 5) each cover two
            // outcome lines. The TYPE values 0, 1, 3, 4 and 5 select the purchase, factory-return,
            // return-credit, completion and internal-use cases of the confirmation tests.
            Sql(@"INSERT INTO CRM_PRODUCT_PAYMENT (CASEID,TYPE,FLOW_ID,PRODUCT_NAME,PRICE_TOTAL,DELIVERTYPE) VALUES ('T12M1',2,'T12M1','T12产品甲',100,0),('T12M1',2,'T12M2','T12产品甲',100,0),
                ('T12U1',5,'T12U1','T12产品甲',100,0),('T12U1',5,'T12U2','T12产品甲',100,0),('T12E',4,'T12E1','T12产品甲',100,0),('T12E',4,'T12E2','T12产品乙',20,0),
                ('T12P',0,'T12P','T12产品甲',450,NULL),('T12R',3,'T12R1','T12产品甲',100,0),('T12F',1,'T12F1','T12产品甲',100,0)");
            // A purchase batch, and the stock-in row a return writes: a new batch number, the order in CONTRACT_ID.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_INCOME (FLOW_ID,BATCH_NUM,PRODUCT_ID,CONTRACT_ID,PTYPE,ISINCOME,IFPASS) VALUES ('T12P','T12P',91201,NULL,0,0,0),('T12X','T12X',91201,'T12R',2,0,NULL)");
        }

        public void Dispose()
        {
            // Closed first, before its rows are deleted.
            if (host != null) host.Close();
            // Loops over every warehouse with this name, so warehouses left by several earlier
            // runs are all cleared.
            foreach (DataRow r in Sql("SELECT FLD_INDEX FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE' AND FLD_VALUE=?", House).Rows)
            {
                // The trailing underscore keeps the prefix exact: for warehouse 9,
                // CRM_PRODUCT_STORAGE_REPORT_9_ does not match the tables of warehouse 91.
                string prefix = "CRM_PRODUCT_STORAGE_REPORT_" + r[0] + "_";
                // In LIKE, _ matches any character, so the query only narrows the list. The
                // StartsWith test does the exact match.
                foreach (DataRow t in Sql("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME LIKE 'CRM_PRODUCT_STORAGE_REPORT_%'").Rows)
                    if (t[0].ToString().StartsWith(prefix)) Sql("DROP TABLE " + t[0]);
                // Removes the operation history written for this warehouse's report tables; the
                // payment history is removed below by its own prefix.
                Sql("DELETE FROM CRM_OP_HIST WHERE OP_PARAMS LIKE CONCAT('TABLE=',?,'%')", prefix);
                Sql("DELETE FROM CRM_PRODUCT_STORAGE_RLIST WHERE STORAGEHOUSE_ID=?", r[0]);
            }
            Sql("DELETE FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE' AND FLD_VALUE=?", House);
            Sql("DELETE FROM CRM_OP_HIST WHERE OP_PARAMS LIKE 'TABLE=CRM_PRODUCT_PAYMENT;KEY=T12%'");
            foreach (string t in new[] { "CRM_PRODUCT_INFO", "CRM_PRODUCT_STORAGE_INCOME", "CRM_PRODUCT_STORAGE_OUTCOME", "CRM_PRODUCT_STORAGE", "CRM_PRODUCT_DELIVER" })
                Sql("DELETE FROM " + t + " WHERE PRODUCT_ID IN (91201,91202)");
            // The T12 prefix covers every CASEID inserted above, including the ones that are
            // FLOW_IDs such as T12M1 and T12U1.
            Sql("DELETE FROM CRM_PRODUCT_PAYMENT WHERE CASEID LIKE 'T12%'");
            Sql("DELETE FROM CRM_CASE2 WHERE CASEID LIKE 'T12%'");
        }

        // the text of the message box that act opens, answered with OK
        static string Said(Action act)
        {
            // Stays null if no message box reached the handler while act ran.
            string text = null;
            // Set before act, since the box opens during act. OK closes it so act can return.
            Answer(f => { text = BoxText(f); f.DialogResult = DialogResult.OK; return true; });
            act();
            return text;
        }

        /* ---------------------------------------------------------------- stock-take */
        frmStorage_Invent_list OpenStockTake()
        {
            host = new frmStorage("5");
            host.Show();
            // Lets the form finish loading before its sub-form is taken.
            Pump();
            var list = (frmStorage_Invent_list)host.tabBody_subForm("frmStorage_Invent_list");
            // Picking the warehouse fills the date combo that the tests read next.
            Pick(Combo(list, "Select_Storage_ID"), House);
            return list;
        }

        static string Line(frmStorage_Invent_list list, string batch, params string[] cols)
        {
            // Single throws unless exactly one row has the batch, so a missing or duplicated line
            // fails the test.
            int r = Enumerable.Range(0, list.mydg.myDataGridView.RowCount).Single(i => list.mydg.get_cell(i, "BATCH_NUM") == batch);
            // Joins the cells with commas, so one assertion checks a whole line, e.g.
            // "T12产品甲,10,0,5,5,50.00".
            return string.Join(",", cols.Select(c => list.mydg.get_cell(r, c)));
        }

        [Fact]
        public void TodaysStockTakeCountsTheMovementsSinceTheLastReportAndExports()
        {
            // 2 more of T12B1 go out today for internal use (confirmed by finance), dispatched through 出库管理
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,BATCH_NUM,PRODUCT_ID,PRODUCT_NAME,STORE_HOUSE_ID,COUNTS,OUTTYPE,DELIVERTYPE,STATUS) VALUES ('T12O2','T12B1',91201,'T12产品甲',?,2,'内部领用',0,3)", house);
            // Outcome management ("3"). The stock-out is made through the form so that book stock
            // and money change as the program changes them.
            host = new frmStorage("3");
            host.Show();
            Pump();
            var outs = ((frmStorage_Outcome_list)host.tabBody_subForm("frmStorage_Outcome_list")).mydgStorage_come;
            // Following the FLOW_ID link of the T12O2 row opens its edit sub-form, where "Outcome"
            // dispatches it.
            Link(outs.myDataGridView, "FLOW_ID", Enumerable.Range(0, outs.myDataGridView.RowCount).Single(i => outs.get_cell(i, "FLOW_ID") == "T12O2"));
            Assert.Equal("出库操作完成！", Said(() => Click(host.tabBody_subForm("frmStorage_Outcome_edit"), "Outcome")));
            host.Close();
            // batch T12B3 came in by two stock-ins, 2 and 1
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_INCOME (FLOW_ID,BATCH_NUM,PRODUCT_ID,STORE_HOUSE_ID,COUNTS,SDATE_IN,ISINCOME) VALUES ('T12I3','T12B3',91202,?,2,?,1),('T12I4','T12B3',91202,?,1,?,1)", house, yesterday + " 15:00:00", house, yesterday + " 16:00:00");
            // 3 units at 20 = 60, matching the two stock-ins above.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE (FLOW_ID,BATCH_NUM,PRODUCT_ID,STORE_HOUSE_ID,COUNTS,PRICE_REAL,MONEY) VALUES ('T12S3','T12B3',91202,?,3,20,60)", house);
            // the 5 left of T12B1 keep their money at its unit price of 10
            Assert.Equal(50m, Scalar("SELECT MONEY FROM CRM_PRODUCT_STORAGE WHERE FLOW_ID='T12S1'"));
            // the report counts what went out before the second it starts in
            System.Threading.Thread.Sleep(1000);

            var list = OpenStockTake();
            // Only existing reports are listed (yesterday's), while the text defaults to today for
            // a new count.
            Assert.Equal(new[] { yesterday.Replace("-", "") }, Combo(list, "Select_Storage_Date").Items.Cast<string>());
            Assert.Equal(today, Combo(list, "Select_Storage_Date").Text);
            Click(list, "Start");

            string[] cols = { "PRODUCT_NAME", "LASTSTOCKNUM", "INNUM", "OUTNUM", "STOCKNUM", "STOCKMONEY" };
            // T12B1: 10 at the last report, 3 + 2 out, 10 - 5 = 5 left, worth 50.00. T12B2 and
            // T12B3 were not in that report, so they start from 0.
            Assert.Equal("T12产品甲,10,0,5,5,50.00", Line(list, "T12B1", cols));
            Assert.Equal("T12产品乙,0,4,0,4,80.00", Line(list, "T12B2", cols));
            Assert.Equal("T12产品乙,0,3,0,3,60.00", Line(list, "T12B3", cols));
            Assert.True(Button(list, "ModifyStock").Enabled);
            // Starting today's count registers exactly one report row under today's name.
            Assert.Equal(1, Sql("SELECT * FROM CRM_PRODUCT_STORAGE_RLIST WHERE REPORT_NAME=?", "CRM_PRODUCT_STORAGE_REPORT_" + house + "_" + today).Rows.Count);

            string file = Path.Combine(Path.GetTempPath(), "t12_report.xls");
            AnswerSave(file);
            Click(list, "Output");
            HSSFWorkbook book;
            using (var fs = File.OpenRead(file)) book = new HSSFWorkbook(fs);
            File.Delete(file);
            var sheet = book.GetSheet("库存盘点信息列表" + today);
            // LastRowNum is zero-based, so 4 means five rows (0 to 4).
            Assert.Equal(4, sheet.LastRowNum);
            // Either row 2 or row 3 may hold T12B2, so the check accepts both.
            Assert.Contains("T12B2", new[] { 2, 3 }.SelectMany(i => sheet.GetRow(i).Cells.Select(c => c.StringCellValue)));
        }

        [Fact]
        public void PastReportIsShownReadOnlyAndItsLinesOpenItsOwnRows()
        {
            var list = OpenStockTake();
            var date = Combo(list, "Select_Storage_Date");
            // An empty date, then a date with no report, each give their own message and load
            // nothing.
            date.Text = "";
            Assert.Equal("请先选择需要盘点的日期！", Said(() => Click(list, "Start")));
            date.Text = "20200101";
            Assert.Equal("没有当前日期的盘点记录！", Said(() => Click(list, "Start")));

            date.Text = yesterday.Replace("-", "");
            Click(list, "Start");
            // A past report shows its stored counts: 10, not today's 5.
            Assert.Equal("10", Line(list, "T12B1", "STOCKNUM"));
            Assert.False(Button(list, "ModifyStock").Enabled);
            Assert.True(Button(list, "Output").Enabled);
            // The past report has only the T12B1 line, so row 0 is that line.
            Link(list.mydg.myDataGridView, "PRODUCT_NAME", 0);
            var line = host.tabBody_subForm("frmStorage_Check_edit");
            var fld = Fld(line);
            Assert.Equal("T12B1", fld.get_item_text("BATCH_NUM"));

            // With no warehouse selected, Start is refused before any date check.
            Combo(list, "Select_Storage_ID").SelectedIndex = -1;
            Pump();
            Assert.Equal("请先选择所要盘点的仓库编号！", Said(() => Click(list, "Start")));
        }

        [Fact]
        public void CountedStockOfALineGivesItsLossAndBecomesTheBookStock()
        {
            var list = OpenStockTake();
            Click(list, "Start");
            // Without today's stock-out there are only two lines, T12B1 and T12B2.
            Link(list.mydg.myDataGridView, "BATCH_NUM", Enumerable.Range(0, 2).Single(i => list.mydg.get_cell(i, "BATCH_NUM") == "T12B1"));
            var line = host.tabBody_subForm("frmStorage_Check_edit");
            var fld = Fld(line);
            // With no stock-out since the book stock of 7, the line shows that stock.
            Assert.Equal("7", fld.get_item_text("STOCKNUM"));
            string report = "CRM_PRODUCT_STORAGE_REPORT_" + house + "_" + today;

            fld.get_item("REALSTOCKNUM").Text = "6件";
            // The count must be numeric. On refusal nothing is written, and REALSTOCKNUM stays
            // NULL in the report table.
            Assert.Equal("实际库存量请输入数字！", Said(() => Click(line, "Save")));
            Assert.Equal(DBNull.Value, Scalar("SELECT REALSTOCKNUM FROM " + report + " WHERE BATCH_NUM='T12B1'"));

            fld.get_item("REALSTOCKNUM").Text = "6";
            fld.get_item("REALSTOCKMONEY").Text = "60";
            Assert.Equal("保存库存盘点记录成功！", Said(() => Click(line, "Save")));
            // Loss is counted minus book: 6 - 7 = -1 units and 60 - 70 = -10.00.
            Assert.Equal("6,60.00,-1,-10.00", Line(list, "T12B1", "REALSTOCKNUM", "REALSTOCKMONEY", "WAXNUM", "WAXMONEY"));

            // Only counted lines take the count; the stock itself is not touched. It is the report shown that is
            // corrected, whichever warehouse is picked since.
            Combo(list, "Select_Storage_ID").SelectedIndex = 0;
            Pump();
            Click(list, "ModifyStock");
            // The counted 6 replaces 7, and the uncounted T12B2 keeps its 4.
            Assert.Equal("6", Line(list, "T12B1", "STOCKNUM"));
            Assert.Equal("4", Line(list, "T12B2", "STOCKNUM"));
            Assert.Equal(7, Scalar("SELECT COUNTS FROM CRM_PRODUCT_STORAGE WHERE FLOW_ID='T12S1'"));
        }

        /* ---------------------------------------------------------------- finance confirmation */
        frmStorage_Payment_list OpenFinance()
        {
            // Finance confirmation. The list starts with unconfirmed records.
            host = new frmStorage("6");
            host.Show();
            Pump();
            return (frmStorage_Payment_list)host.tabBody_subForm("frmStorage_Payment_list");
        }

        static int[] Rows(frmStorage_Payment_list list, string caseid)
        {
            // Returns every grid row of the CASEID, so a merged order gives one index and an
            // unmerged record several.
            return Enumerable.Range(0, list.mydgStorage.myDataGridView.RowCount).Where(i => list.mydgStorage.get_cell(i, "CASEID") == caseid).ToArray();
        }

        // opens the record by its order-number link and confirms it with a memo
        frmStorage_Payment_list Confirm(string caseid)
        {
            var list = OpenFinance();
            Link(list.mydgStorage.myDataGridView, "CASEID", Rows(list, caseid)[0]);
            var edit = (frmStorage_Payment_edit)host.tabBody_subForm("frmStorage_Payment_edit");
            edit.myFld.get_item("MEMO").Text = "T12备注";
            // Pass must report success and then disable itself.
            Assert.Equal("财务信息已确认！", Said(() => Click(edit, "Pass")));
            Assert.False(Button(edit, "Pass").Enabled);
            // Every payment row of the record takes the confirmation, the "8001" GHID and the
            // memo.
            Assert.All(Sql("SELECT IFPASS,GHID,MEMO FROM CRM_PRODUCT_PAYMENT WHERE CASEID=?", caseid).Rows.Cast<DataRow>(),
                r => Assert.Equal(new object[] { 1, "8001", "T12备注" }, r.ItemArray));
            // Returns the list so callers can check how it looks after confirmation.
            Click(edit, "Close");
            return list;
        }

        static object[] Status(string table, params string[] flows)
        {
            // One STATUS per FLOW_ID, in the order given, so results can be concatenated and
            // compared as one array.
            return flows.Select(f => Scalar("SELECT STATUS FROM " + table + " WHERE FLOW_ID=?", f)).ToArray();
        }

        static object CaseStatus(string caseid) { return Scalar("SELECT STATUS FROM CRM_CASE2 WHERE CASEID=?", caseid); }

        [Fact]
        public void FinanceListMergesOrderLinesFiltersSearchesAndExports()
        {
            // Confirmed beforehand, so T12P is missing from the default list and appears under
            // Fresh_pass.
            Sql("UPDATE CRM_PRODUCT_PAYMENT SET IFPASS=1 WHERE CASEID='T12P'");
            var list = OpenFinance();
            var dg = list.mydgStorage.myDataGridView;
            Assert.Equal("140.00", list.mydgStorage.get_cell(Rows(list, "T12A").Single(), "PRICE_TOTAL"));
            Assert.Equal(2, Rows(list, "T12U1").Length);
            Assert.Empty(Rows(list, "T12P"));
            // Unconfirmed rows are yellow and confirmed ones green.
            Assert.Equal(System.Drawing.Color.Yellow, dg.Rows[Rows(list, "T12A")[0]].DefaultCellStyle.BackColor);
            Click(list, "Fresh_pass");
            Assert.Empty(Rows(list, "T12A"));
            Assert.Equal(System.Drawing.Color.Green, dg.Rows[Rows(list, "T12P").Single()].DefaultCellStyle.BackColor);
            // Fresh shows confirmed and unconfirmed records together, one row each.
            Click(list, "Fresh");
            Assert.Single(Rows(list, "T12P"));
            Assert.Single(Rows(list, "T12A"));

            Answer(f =>
            {
                var fld = Fld(f);
                fld.get_item("CASEID").Text = "T12";
                // Filtering on CASEID "T12" and TYPE index 2 is expected to leave the four TYPE 2
                // records, ordered by CASEID descending.
                fld.get_item_cbo("TYPE").SelectedIndex = 2;
                Click(f, "Query");
                return true;
            });
            Click(list, "Query");
            Assert.Equal(new[] { "T12M1", "T12C", "T12B", "T12A" }, Enumerable.Range(0, dg.RowCount).Select(i => list.mydgStorage.get_cell(i, "CASEID")));
            // Cancelling the query dialog keeps the last result of four rows.
            Answer(f => { Click(f, "Cancel"); return true; });
            Click(list, "Query");
            Assert.Equal(4, dg.RowCount);

            string asked = null;
            // The proposed file name is read from the save dialog, which is then cancelled.
            Answer(f => { asked = Find(f, c => c is ComboBox && c.Text.EndsWith(".xls"))?.Text; return Press(f, "Cancel"); });
            Click(list, "Output");
            Assert.Equal("财务确认列表.xls", asked);
            Answer(f => { Click(f, "Cancel"); return true; });
            Click(list, "Query");
            // A CASEID that matches nothing empties the list, after which Output refuses to
            // export.
            Answer(f => { Fld(f).get_item("CASEID").Text = "T12无"; Click(f, "Query"); return true; });
            Click(list, "Query");
            Assert.Equal(0, dg.RowCount);
            Assert.Equal("请先生成输出内容！", Said(() => Click(list, "Output")));
        }

        [Fact]
        public void ConfirmingAPurchaseApprovesItsBatchAndLocksTheRecord()
        {
            var list = Confirm("T12P");
            // Confirming a purchase sets IFPASS on the stock-in batch with the same number.
            Assert.Equal(1, Scalar("SELECT IFPASS FROM CRM_PRODUCT_STORAGE_INCOME WHERE BATCH_NUM='T12P'"));
            Assert.Empty(Rows(list, "T12P"));
            Assert.NotEmpty(Rows(list, "T12A"));

            Click(list, "Fresh_pass");
            var dg = list.mydgStorage.myDataGridView;
            dg.CurrentCell = dg.Rows[Rows(list, "T12P").Single()].Cells["CASEID"];
            Click(list, "Modify");
            var edit = (frmStorage_Payment_edit)host.tabBody_subForm("frmStorage_Payment_edit");
            // The record reopened from the confirmed list shows its total of 450.00 and can't be
            // confirmed again.
            Assert.Equal("450.00", edit.myFld.get_item_text("MONEY_TOTAL"));
            Assert.False(Button(edit, "Pass").Enabled);
        }

        [Fact]
        public void ConfirmingASaleReleasesItsLinesByCarrierOrSelfPickup()
        {
            Confirm("T12A");
            // T12A has GHID_SEND: order 15, and its outcome and delivery lines go to 3.
            Assert.Equal(15, CaseStatus("T12A"));
            Assert.Equal(new object[] { 3, 3, 3, 3 }, Status("CRM_PRODUCT_STORAGE_OUTCOME", "T12A1", "T12A2").Concat(Status("CRM_PRODUCT_DELIVER", "T12A1", "T12A2")));
            Confirm("T12B");
            // T12B has no GHID_SEND: order 12, and its lines go to 2.
            Assert.Equal(12, CaseStatus("T12B"));
            Assert.Equal(new object[] { 2, 2, 2, 2 }, Status("CRM_PRODUCT_STORAGE_OUTCOME", "T12B1", "T12B2").Concat(Status("CRM_PRODUCT_DELIVER", "T12B1", "T12B2")));
            Confirm("T12C");
            // T12C has DELIVERTYPE 1 and no GHID_SEND, yet reaches 15 and 3, like T12A.
            Assert.Equal(15, CaseStatus("T12C"));
            Assert.Equal(new object[] { 3, 3 }, Status("CRM_PRODUCT_STORAGE_OUTCOME", "T12C1", "T12C2"));
            // Both lines named by the FLOW_IDs of T12M1's payment rows are released, though they
            // have no CASEID.
            Confirm("T12M1");
            Assert.Equal(new object[] { 3, 3 }, Status("CRM_PRODUCT_STORAGE_OUTCOME", "T12M1", "T12M2"));
        }

        [Fact]
        public void ConfirmingInternalUseReleasesEveryUnit()
        {
            var list = Confirm("T12U1");
            Assert.Equal(new object[] { 3, 3 }, Status("CRM_PRODUCT_STORAGE_OUTCOME", "T12U1", "T12U2"));
            Assert.Empty(Rows(list, "T12U1"));
        }

        [Fact]
        public void ConfirmingAReturnCreditApprovesItsReturnStockIn()
        {
            Confirm("T12R");
            // The stock-in whose CONTRACT_ID is the confirmed record T12R gets IFPASS 1, though
            // its batch number is T12X.
            Assert.Equal(1, Scalar("SELECT IFPASS FROM CRM_PRODUCT_STORAGE_INCOME WHERE BATCH_NUM='T12X'"));
        }

        [Fact]
        public void ConfirmingCompletionClosesTheOrder()
        {
            Confirm("T12E");
            var c = Sql("SELECT STATUS,CLOSE_GHID,CLOSE_DATE FROM CRM_CASE2 WHERE CASEID='T12E'").Rows[0];
            // Completion sets the order to 100 and records who closed it and when.
            Assert.Equal(new object[] { 100, "8001" }, new[] { c[0], c[1] });
            Assert.NotEqual("", c[2].ToString());
        }

        [Fact]
        public void ConfirmingAnOrderFactoryReturnOnlyMarksThePayment()
        {
            Confirm("T12F");
            // Status 6 is left as it was: only the payment is marked.
            Assert.Equal(new object[] { 6 }, Status("CRM_PRODUCT_STORAGE_OUTCOME", "T12F1"));
        }
    }
}
