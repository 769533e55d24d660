/*
 * Drives the purchasing, stock-in and stock-item screens through a frmStorage host against the
 * live database, and checks both the grids and the table rows behind them. Every fixture row uses
 * product IDs 91000–91099 or names and keys starting with T10, so Clean can remove exactly these
 * rows before and after each test. A test opens a host with a filter code, takes the sub-form of
 * the wanted type from its tab, and presses buttons through the Ui helpers. A timer running for
 * the whole test answers each modal message box with OK and appends its text to said, so a test
 * can assert the exact sequence of messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalriRix;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // Purchasing (frmStorage "8"), stock-in (frmStorage "1") and stock items (frmStorage "2").
    public class PurchaseStockTests : IDisposable
    {
        /// <summary>
        /// Tv becomes product 91001 with PROPERTY 1, which takes a serial range on stock-in. Phones
        /// becomes product 91002 with PROPERTY 0, which takes none.
        /// </summary>
        const string Tv = "T10大件电视", Phones = "T10小件耳机";
        /// <summary>
        /// Message box texts in the order they appeared. xUnit builds a new instance for every
        /// test, so the list starts empty each time.
        /// </summary>
        readonly List<string> said = new List<string>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread. It still fires while a modal box runs its own
        /// message loop, which is how boxes opened by a Click get answered.
        /// </summary>
        readonly Timer boxes = new Timer { Interval = 100 };
        /// <summary>
        /// The host opened last by Open, closed in Dispose.
        /// </summary>
        frmStorage host;

        public PurchaseStockTests()
        {
            // Dispose calls this again after the test, so a test may change pmAgent (as the
            // stock-in role test does) without tidying up.
            Program.LoadSettings();
            // Runs before the inserts, so rows left by an aborted run cannot collide with products
            // 91001 and 91002.
            Clean();
            // The order matters to Income, which derives PRODUCT_ID as 91002 - property: property
            // 1 gives 91001 (Tv) and 0 gives 91002 (Phones).
            Sql("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PRODUCT_SNAME,PROVIDER_ID,PRODUCT_CLASS,PROPERTY,UNITS) VALUES (91001,'T10-1',?,'T10电视','1001',1,1,'台'),(91002,'T10-2',?,'T10耳机','1001',1,0,'个')", Tv, Phones);
            // every message box is answered with OK and its text kept in said
            boxes.Tick += (s, e) =>
            {
                // ToArray takes a snapshot, because setting DialogResult closes a modal form and
                // changes OpenForms during the loop. Only forms for which BoxText yields text are
                // answered.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.Modal && BoxText(f) != null) { said.Add(BoxText(f)); f.DialogResult = DialogResult.OK; }
            };
            boxes.Start();
        }

        public void Dispose()
        {
            // Stopping the timer first keeps a tick from running while the host closes.
            boxes.Stop();
            // Null when the test never called Open.
            host?.Close();
            Program.LoadSettings();
            Clean();
        }

        static void Clean()
        {
            // History rows are matched on the text after the last 'KEY='. This must run before the
            // income rows are deleted, since the subquery reads their batch numbers. It is the
            // only way history of batches not starting with T10, such as Batch, is found.
            Sql("DELETE FROM CRM_OP_HIST WHERE SUBSTRING_INDEX(OP_PARAMS,'KEY=',-1) LIKE 'T10%' OR SUBSTRING_INDEX(OP_PARAMS,'KEY=',-1) IN (SELECT BATCH_NUM FROM CRM_PRODUCT_STORAGE_INCOME WHERE PRODUCT_ID BETWEEN 91000 AND 91099)");
            // The tables are cleared in this fixed order, with the product rows themselves last.
            foreach (string t in new[] { "STORAGE_ORDER", "STORAGE_INCOME", "STORAGE_INCOME_DETAIL", "STORAGE", "INFO" })
                Sql("DELETE FROM CRM_PRODUCT_" + t + " WHERE PRODUCT_ID BETWEEN 91000 AND 91099");
            // Payment rows carry no PRODUCT_ID, so they are matched by product name.
            Sql("DELETE FROM CRM_PRODUCT_PAYMENT WHERE PRODUCT_NAME LIKE 'T10%'");
        }

        // a saved purchase: the order, its pending intake row (finance flag ifpass) and its payment row
        static void Purchase(string batch, string product, string sdate, int ifpass)
        {
            // An order for 2 units at 50, totalling 100. SNAME is "代理" plus the batch, which the
            // list test reads back as shown text.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_ORDER (BATCH_NUM,PRODUCT_CLASS,PRODUCT_NAME,PRODUCT_ID,PROVIDER_ID,COUNTS,PRICE_REAL,MONEY,SNAME,SDATE) VALUES (?,1,?,91001,'1001',2,50,100,?,?)", batch, product, "代理" + batch, sdate);
            // FLOW_ID equals the batch, ISINCOME 0 marks the intake as not yet stocked, and IFPASS
            // decides whether the purchase may be deleted.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_INCOME (BATCH_NUM,FLOW_ID,PRODUCT_CLASS,PRODUCT_NAME,PRODUCT_ID,COUNTS,ISINCOME,IFPASS) VALUES (?,?,1,?,91001,2,0,?)", batch, batch, product, ifpass);
            // CASEID and FLOW_ID both hold the batch. The delete test finds payment rows through
            // FLOW_ID.
            Sql("INSERT INTO CRM_PRODUCT_PAYMENT (CASEID,FLOW_ID,TYPE,PRODUCT_NAME,PRICE_TOTAL) VALUES (?,?,0,?,100)", batch, batch, product);
        }

        /// <summary>
        /// Writes one intake row. For example, Income("T10I1", Tv, 1, 2, 0, 0, "9999") gives
        /// PRODUCT_ID 91001, MONEY 100 and GHID 9999. A null ifpass or ghid is stored as DBNull,
        /// and PTYPE is always 1.
        /// </summary>
        static void Income(string batch, string product, int property, int counts, int isincome, object ifpass, string ghid = null)
        {
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_INCOME (BATCH_NUM,FLOW_ID,PRODUCT_CLASS,PRODUCT_NAME,PRODUCT_SNAME,PRODUCT_ID,PROPERTY,PROVIDER_ID,COUNTS,PRICE_REAL,MONEY,PTYPE,ISINCOME,IFPASS,GHID) VALUES (?,?,1,?,'T10',?,?,'1001',?,50,?,1,?,?,?)",
                batch, batch, product, 91002 - property, property, counts, counts * 50, isincome, ifpass ?? DBNull.Value, ghid ?? (object)DBNull.Value);
        }

        // a unit of a stocked large batch, in the detail and the stock table
        static void Unit(string batch, string flow, string serial)
        {
            // The same row goes into both the detail and the stock table, with COUNTS 1.
            // PRODUCT_ID 91001 and PROPERTY 1 are fixed, so Unit always makes Tv units.
            foreach (string t in new[] { "CRM_PRODUCT_STORAGE_INCOME_DETAIL", "CRM_PRODUCT_STORAGE" })
                Sql("INSERT INTO " + t + " (FLOW_ID,BATCH_NUM,SERIAL_NO,PRODUCT_CLASS,PRODUCT_NAME,PRODUCT_ID,PROPERTY,COUNTS,SDATE_IN) VALUES (?,?,?,1,?,91001,1,1,?)", flow, batch, serial, Tv, flow);
        }

        /// <summary>
        /// Pump lets the host's load handlers fill the tab before the sub-form is fetched. host is
        /// replaced on each call.
        /// </summary>
        T Open<T>(string filter) where T : Form
        {
            host = new frmStorage(filter);
            host.Show();
            Pump();
            return Tab<T>();
        }

        /// <summary>
        /// Looks the sub-form up by its type name. A missing tab comes back as null, which the
        /// unit-list test asserts.
        /// </summary>
        T Tab<T>() where T : Form { return (T)host.tabBody_subForm(typeof(T).Name); }

        // the values of a column on my rows, in grid order (shown text when shown is true)
        static string[] Mine(DataGridView dg, string col, bool shown = false)
        {
            // When the grid has a PRODUCT_NAME column, only rows whose name starts with T10 are
            // kept; otherwise every row is. Prefixing "" turns a null value into "".
            return dg.Rows.Cast<DataGridViewRow>().Where(r => dg.Columns.Contains("PRODUCT_NAME") ? ("" + r.Cells["PRODUCT_NAME"].Value).StartsWith("T10") : true)
                .Select(r => "" + (shown ? r.Cells[col].FormattedValue : r.Cells[col].Value)).ToArray();
        }

        static int Row(DataGridView dg, string col, string key)
        {
            // Single throws when the key is missing or appears twice, so a bad fixture fails here.
            return dg.Rows.Cast<DataGridViewRow>().Single(r => "" + r.Cells[col].Value == key).Index;
        }

        static void Select(DataGridView dg, string col, string key)
        {
            // Making a cell current selects its row, which Modify and Delete act on.
            dg.CurrentCell = dg.Rows[Row(dg, col, key)].Cells[col];
        }

        static void Link(DataGridView dg, string col, string key)
        {
            // Ui.Link is given the row index that Row found for the key.
            Ui.Link(dg, col, Row(dg, col, key));
        }

        // presses 查询 and fills one condition of the search dialog, or cancels it when text is null
        static void Search(Form list, string field, string text)
        {
            // The handler is set up before Query is pressed, because that click opens the search
            // dialog. It handles only frmSearch forms and returns false for others.
            Answer(f =>
            {
                if (!(f is frmSearch)) return false;
                if (text == null) Click(f, "Cancel");
                else
                {
                    Fld(f).set_item_text(field, text);
                    Click(f, "Query");
                }
                return true;
            });
            Click(list, "Query");
        }

        [Fact]
        public void PurchasesShowNewestFirstWithTheirAgentAndSearchNarrowsThem()
        {
            // SDATE values put T10P2 a month after T10P1, and the list shows it first.
            Purchase("T10P1", Tv, "2024-01-01", 0);
            Purchase("T10P2", Phones, "2024-02-01", 0);
            var list = Open<frmStorage_order_list>("8");
            var dg = Grid(list);
            Assert.Equal(new[] { "T10P2", "T10P1" }, Mine(dg, "BATCH_NUM"));
            Assert.Equal(new[] { "代理T10P2", "代理T10P1" }, Mine(dg, "SNAME", true));

            // Only Phones has this name prefix, so one row is left. RowCount 1 also proves no
            // other rows appear.
            Search(list, "PRODUCT_NAME", "T10小件");
            Assert.Equal(new[] { "T10P2" }, Mine(dg, "BATCH_NUM"));
            Assert.Equal(1, dg.RowCount);
            // Cancelling the dialog keeps the previous filter, while Query_all drops it.
            Search(list, "PRODUCT_NAME", null);
            Assert.Equal(1, dg.RowCount);
            Click(list, "Query_all");
            Assert.Equal(2, Mine(dg, "BATCH_NUM").Length);
        }

        [Fact]
        public void APurchaseNeedsAProductAndACountThenWritesOrderIntakeAndPayment()
        {
            var list = Open<frmStorage_order_list>("8");
            // Nothing of this test exists yet, so the list opens empty.
            Assert.Equal(0, Grid(list).RowCount);
            Click(list, "AddNew");
            var edit = Tab<frmStorage_order_edit>();
            var fld = edit.myFld;
            // The first save has no product and raises the first message. The second save, with a
            // product but no count, raises the second.
            Click(edit, "Save");
            Pick(fld.get_item_cbo("PRODUCT_CLASS"), "家用电器");
            Pick(fld.get_item_cbo("PRODUCT_NAME"), Tv);
            Click(edit, "Save");
            Assert.Equal(new[] { "请选择产品名称！", "请输入购买数量！" }, said);

            // 2 units at 1500 make the payment total of 3000 checked below.
            fld.get_item("COUNTS").Text = "2";
            fld.get_item("PRICE_REAL").Text = "1500";
            Assert.True(((TextBox)fld.get_item("FIRSTPAYMONEY")).ReadOnly);
            // The first payment field becomes editable only once partial payment is chosen, and
            // the order stores that choice as ISPAY 2.
            Pick(fld.get_item_cbo("ISPAY"), "部分结");
            Assert.False(((TextBox)fld.get_item("FIRSTPAYMONEY")).ReadOnly);
            string batch = fld.get_item_text("BATCH_NUM");
            Click(edit, "Save");
            Assert.Equal("采购信息添加成功！", said.Last());
            Assert.Equal(new object[] { "8001", 0, 2 }, Sql("SELECT GHID,IFPASS,ISPAY FROM CRM_PRODUCT_STORAGE_ORDER WHERE BATCH_NUM=?", batch).Rows[0].ItemArray);
            // The intake row waits as not stocked (ISINCOME 0). PTYPE is 1 for this 2-unit batch,
            // and GHID is left empty.
            Assert.Equal(new object[] { batch, 0, 1, DBNull.Value }, Sql("SELECT FLOW_ID,ISINCOME,PTYPE,GHID FROM CRM_PRODUCT_STORAGE_INCOME WHERE BATCH_NUM=?", batch).Rows[0].ItemArray);
            Assert.Equal(new object[] { batch, 0, 0, 3000m }, Sql("SELECT FLOW_ID,TYPE,IFPASS,PRICE_TOTAL FROM CRM_PRODUCT_PAYMENT WHERE CASEID=?", batch).Rows[0].ItemArray);

            // 新添 on the edit tab starts another batch and waits for its save; a single unit is a single-item intake
            Click(edit, "AddNew");
            // The new batch number must differ from the saved one. AddNew stays disabled until
            // this batch is saved.
            Assert.NotEqual(batch, fld.get_item_text("BATCH_NUM"));
            Assert.False(Button(edit, "AddNew").Enabled);
            Pick(fld.get_item_cbo("PRODUCT_CLASS"), "家用电器");
            Pick(fld.get_item_cbo("PRODUCT_NAME"), Phones);
            fld.get_item("COUNTS").Text = "1";
            fld.get_item("PRICE_REAL").Text = "80";
            Click(edit, "Save");
            Assert.True(Button(edit, "AddNew").Enabled);
            // With COUNTS 1 the intake gets PTYPE 0.
            Assert.Equal(0, Scalar("SELECT PTYPE FROM CRM_PRODUCT_STORAGE_INCOME WHERE BATCH_NUM=?", fld.get_item_text("BATCH_NUM")));
            Assert.Equal(2, Mine(Grid(list), "BATCH_NUM").Length);
            // the list opened empty offers 删除 and 输出到Excel once it has rows
            Assert.True(Button(list, "Delete").Enabled && Button(list, "Output_Excel").Enabled);
        }

        [Fact]
        public void EditingAnApprovedPurchaseLocksItsGoodsAndUpdatesOrderAndIntakeButNotThePaymentNorTheApproval()
        {
            // IFPASS 1 marks the purchase as finance-approved.
            Purchase("T10P1", Tv, "2024-01-01", 1);
            var list = Open<frmStorage_order_list>("8");
            Select(Grid(list), "BATCH_NUM", "T10P1");
            Click(list, "Modify");
            var edit = Tab<frmStorage_order_edit>();
            // Count and product are locked, but other fields stay editable.
            Assert.True(((TextBox)edit.myFld.get_item("COUNTS")).ReadOnly);
            Assert.False(edit.myFld.get_item("PRODUCT_NAME").Enabled);
            Assert.Equal("代理T10P1", edit.myFld.get_item_text("SNAME"));
            edit.myFld.get_item("CONTRACT_ID").Text = "T10C";
            Click(edit, "Save");
            Assert.Equal(new[] { "采购信息修改成功！" }, said);
            Assert.Equal("T10C", Scalar("SELECT CONTRACT_ID FROM CRM_PRODUCT_STORAGE_ORDER WHERE BATCH_NUM='T10P1'"));
            // The new contract reaches the intake row while IFPASS stays 1. The payment row stays
            // single and its contract empty.
            Assert.Equal(new object[] { "T10C", 1 }, Sql("SELECT CONTRACT_ID,IFPASS FROM CRM_PRODUCT_STORAGE_INCOME WHERE BATCH_NUM='T10P1'").Rows[0].ItemArray);
            Assert.Equal(new object[] { 1L, DBNull.Value }, Sql("SELECT COUNT(*),MAX(CONTRACT_ID) FROM CRM_PRODUCT_PAYMENT WHERE CASEID='T10P1'").Rows[0].ItemArray);
            // opened as a window of its own (tabBody_AddForm's way without a host) it saves as well
            var lone = new frmStorage_order_edit("T10P1");
            lone.Show();
            Pump();
            Click(lone, "Save");
            lone.Close();
            Assert.Equal("采购信息修改成功！", said.Last());
        }

        [Fact]
        public void APurchaseFinanceApprovedStaysOthersGoWithTheirIntakeAndPayment()
        {
            Purchase("T10P1", Tv, "2024-01-01", 1);
            Purchase("T10P2", Phones, "2024-02-01", 0);
            var list = Open<frmStorage_order_list>("8");
            var dg = Grid(list);
            Select(dg, "BATCH_NUM", "T10P1");
            // Each Delete first asks for confirmation. The timer answers OK, so the approval check
            // and the deletion both run.
            Click(list, "Delete");
            Select(dg, "BATCH_NUM", "T10P2");
            Click(list, "Delete");
            Assert.Equal(new[] { "确实要删除这条记录吗？", "该条纪录财务已经审核，不能删除！", "确实要删除这条记录吗？", "记录删除成功！" }, said);
            Assert.Equal(new[] { "T10P1" }, Mine(dg, "BATCH_NUM"));
            // Three T10P1 entries are left, one each in order, intake and payment, and none for
            // T10P2.
            Assert.Equal("T10P1,T10P1,T10P1", Scalar("SELECT GROUP_CONCAT(B) FROM (SELECT BATCH_NUM B FROM CRM_PRODUCT_STORAGE_ORDER UNION ALL SELECT BATCH_NUM FROM CRM_PRODUCT_STORAGE_INCOME UNION ALL SELECT FLOW_ID FROM CRM_PRODUCT_PAYMENT) x WHERE B LIKE 'T10P%'"));
        }

        [Fact]
        public void StockInListsPendingBatchesByRoleFiltersAndSearchesApprovedOnes()
        {
            // I1 is pending and unapproved but carries GHID 9999, I2 is pending and approved, and
            // I3 is already stocked.
            Income("T10I1", Tv, 1, 2, 0, 0, "9999");
            Income("T10I2", Tv, 1, 2, 0, 1);
            Income("T10I3", Phones, 0, 2, 1, 1);
            var list = Open<frmStorage_income_list>("1");
            var dg = Grid(list);
            // The default view lists pending batches only, with every pending batch shown in the
            // warehouse role.
            Assert.Equal(new[] { "T10I1", "T10I2" }, Mine(dg, "BATCH_NUM"));
            Click(list, "Query_Income");
            Assert.Equal(new[] { "T10I3" }, Mine(dg, "BATCH_NUM"));
            Click(list, "Refresh");
            // Refresh shows all three, in the order asserted here.
            Assert.Equal(new[] { "T10I3", "T10I2", "T10I1" }, Mine(dg, "BATCH_NUM"));
            Search(list, "BATCH_NUM", "T10I");
            // The search matches I1 too by its text, yet only I2 and I3 come back, so only
            // approved batches are searched. Their order is not fixed, hence the sort.
            Assert.Equal(new[] { "T10I2", "T10I3" }, Mine(dg, "BATCH_NUM").OrderBy(b => b));
            Search(list, "BATCH_NUM", null);
            Assert.Equal(2, dg.RowCount);

            // outside the warehouse role only approved batches and one's own show
            pmAgent.c_Levels = new clsLevels("", "");
            Click(list, "Query_unIncome");
            Assert.Equal(new[] { "T10I2" }, Mine(dg, "BATCH_NUM"));
            // I1 has GHID 9999, so setting uid to 9999 makes it one of the user's own batches.
            pmAgent.uid = "9999";
            Click(list, "Query_unIncome");
            Assert.Equal(new[] { "T10I1", "T10I2" }, Mine(dg, "BATCH_NUM"));
        }

        [Fact]
        public void ABatchRecordedAsStockedNeedsAProductAndACountAndPutsASmallItemIntoStock()
        {
            var list = Open<frmStorage_income_list>("1");
            Click(list, "AddNew");
            var edit = Tab<frmStorage_income_edit>();
            var fld = edit.myFld;
            Click(edit, "Save");
            Pick(fld.get_item_cbo("PRODUCT_CLASS"), "家用电器");
            // a large item takes a serial range, a small one none
            Pick(fld.get_item_cbo("PRODUCT_NAME"), Tv);
            // Tv has PROPERTY 1, so both serial fields are editable. Switching to Phones (PROPERTY
            // 0) locks them again.
            Assert.False(fld.get_item_txt("STARTSERIALNO").ReadOnly || fld.get_item_txt("ENDSERIALNO").ReadOnly);
            Pick(fld.get_item_cbo("PRODUCT_NAME"), Phones);
            Assert.True(fld.get_item_txt("STARTSERIALNO").ReadOnly && fld.get_item_txt("ENDSERIALNO").ReadOnly);
            // Saving with a product but no count raises the count message. The two success
            // messages come from the final save.
            Click(edit, "Save");
            fld.get_item("COUNTS").Text = "4";
            fld.get_item("PRICE_REAL").Text = "60";
            Pick(fld.get_item_cbo("ISINCOME"), "已入库");
            string batch = fld.get_item_text("BATCH_NUM");
            Click(edit, "Save");
            Assert.Equal(new[] { "请选择产品名称！", "请输入产品数量！", "库存信息添加成功！", "增加成功！" }, said);
            // MONEY is 4 × 60 = 240, and both GHID fields hold the user 8001.
            Assert.Equal(new object[] { batch, 1, "8001", "8001", 240m }, Sql("SELECT FLOW_ID,ISINCOME,GHID,GHID_RECV,MONEY FROM CRM_PRODUCT_STORAGE_INCOME WHERE BATCH_NUM=?", batch).Rows[0].ItemArray);
            foreach (string t in new[] { "CRM_PRODUCT_STORAGE_INCOME_DETAIL", "CRM_PRODUCT_STORAGE" })
                Assert.Equal(new object[] { batch, 4, 240m }, Sql("SELECT FLOW_ID,COUNTS,MONEY FROM " + t + " WHERE BATCH_NUM=?", batch).Rows.Cast<System.Data.DataRow>().Single().ItemArray);
        }

        /// <summary>
        /// The batch was seeded with IFPASS 1 and 3 units.
        /// </summary>
        [Fact]
        public void AnApprovedLargeBatchIsReceivedOneUnitPerSerialOfAnOrderedRange()
        {
            Income("T10R1", Tv, 1, 3, 0, 1);
            var list = Open<frmStorage_income_list>("1");
            Link(Grid(list), "BATCH_NUM", "T10R1");
            var edit = Tab<frmStorage_income_edit>();
            // Detail stays disabled until the batch is stocked.
            Assert.False(Button(edit, "Detail").Enabled);
            Pick(edit.myFld.get_item_cbo("ISINCOME"), "已入库");
            edit.myFld.get_item("STARTSERIALNO").Text = "5003";
            // The start is greater than the end, so the save is refused and no stock rows are
            // written.
            edit.myFld.get_item("ENDSERIALNO").Text = "5001";
            Click(edit, "Save");
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='T10R1'"));
            edit.myFld.get_item("STARTSERIALNO").Text = "5001";
            edit.myFld.get_item("ENDSERIALNO").Text = "5003";
            Click(edit, "Save");
            Assert.Equal(new[] { "开始序列号不能大于结束序列号！", "成功保存入库信息！" }, said);
            Assert.Equal(1, Scalar("SELECT ISINCOME FROM CRM_PRODUCT_STORAGE_INCOME WHERE BATCH_NUM='T10R1'"));
            foreach (string t in new[] { "CRM_PRODUCT_STORAGE_INCOME_DETAIL", "CRM_PRODUCT_STORAGE" })
                Assert.Equal("5001/1/50.00,5002/1/50.00,5003/1/50.00", Scalar("SELECT GROUP_CONCAT(SERIAL_NO,'/',COUNTS,'/',MONEY ORDER BY SERIAL_NO) FROM " + t + " WHERE BATCH_NUM='T10R1'"));
            // The stocked batch leaves the pending view, which is still the list's current view.
            Assert.Empty(Mine(Grid(list), "BATCH_NUM"));

            Assert.True(Button(edit, "Detail").Enabled);
            Click(edit, "Detail");
            var units = Tab<frmStorage_income_product_list>();
            Assert.Equal(new[] { "5001", "5002", "5003" }, Mine(Grid(units), "SERIAL_NO").OrderBy(s => s));
            // with no unit listed 修改 opens nothing
            Search(units, "SERIAL_NO", "T10-无");
            Assert.Equal(0, Grid(units).RowCount);
            Click(units, "Modify");
            Assert.Null(Tab<frmStorage_income_product_edit>());

            // a range written with leading zeros keeps them and ends at its end
            edit.myFld.get_item("STARTSERIALNO").Text = "0098";
            edit.myFld.get_item("ENDSERIALNO").Text = "0099";
            Click(edit, "Save");
            // The expected value starts with an empty entry, so besides 0098 and 0099 one stock
            // row has an empty SERIAL_NO. The 5001–5003 rows are gone.
            Assert.Equal(",0098,0099", Scalar("SELECT GROUP_CONCAT(SERIAL_NO ORDER BY SERIAL_NO) FROM CRM_PRODUCT_STORAGE WHERE BATCH_NUM='T10R1'"));
        }

        [Fact]
        public void ASmallBatchIsReceivedIntoOneStockRowAlsoWhenSavedAgain()
        {
            Income("T10R2", Phones, 0, 5, 0, 1);
            var list = Open<frmStorage_income_list>("1");
            Select(Grid(list), "BATCH_NUM", "T10R2");
            Click(list, "Modify");
            var edit = Tab<frmStorage_income_edit>();
            Pick(edit.myFld.get_item_cbo("ISINCOME"), "已入库");
            // The second save must not add a second stock row, as the Single check below shows.
            Click(edit, "Save");
            Click(edit, "Save");
            // A small item has no units, so Detail stays disabled even once stocked.
            Assert.False(Button(edit, "Detail").Enabled);
            // also from a window of its own
            var lone = new frmStorage_income_edit("T10R2", "Modify");
            lone.Show();
            Pump();
            Click(lone, "Save");
            lone.Close();
            Assert.Equal("成功保存入库信息！", said.Last());
            foreach (string t in new[] { "CRM_PRODUCT_STORAGE_INCOME_DETAIL", "CRM_PRODUCT_STORAGE" })
                Assert.Equal(new object[] { "T10R2", 5 }, Sql("SELECT FLOW_ID,COUNTS FROM " + t + " WHERE BATCH_NUM='T10R2'").Rows.Cast<System.Data.DataRow>().Single().ItemArray);
        }

        [Fact]
        public void StockFiltersByClassThenProductAndSearchesBySerial()
        {
            Unit("T10B", "T10S1", "T10-A");
            Unit("T10B", "T10S2", "T10-B");
            // A stock row for Phones with COUNTS 5 and no serial, in another batch.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE (FLOW_ID,BATCH_NUM,PRODUCT_CLASS,PRODUCT_NAME,PRODUCT_ID,COUNTS) VALUES ('T10S3','T10C',1,?,91002,5)", Phones);
            var list = Open<frmStorage_income_product_list>("2");
            var dg = Grid(list);
            Assert.Equal(3, Mine(dg, "FLOW_ID").Length);
            // The product combo is filled from the class chosen here, so the class comes first.
            Pick(Combo(list, "Select_product_class"), "1(家用电器)");
            Pick(Combo(list, "Select_product"), Tv);
            Assert.Equal(new[] { "T10S1", "T10S2" }, Mine(dg, "FLOW_ID"));
            Assert.Equal(2, dg.RowCount);
            // The serial search applies on top of the class and product filter, and Fresh clears
            // both.
            Search(list, "SERIAL_NO", "T10-B");
            Assert.Equal(new[] { "T10S2" }, Mine(dg, "FLOW_ID"));
            Click(list, "Fresh");
            Assert.Equal(3, Mine(dg, "FLOW_ID").Length);
        }

        // the units of a stocked large batch (numbered as the program numbers them), opened from the stock-in list and
        // its 产品序列号管理 button; then the unit of this flow
        const string Batch = "201001010000001010";

        /// <summary>
        /// Builds a stocked, approved 3-unit Tv batch with units T10U1–T10U3. It then goes list,
        /// edit, Detail, unit list and finally the unit whose FLOW_ID is flow. Query_Income is
        /// needed because the list opens on pending batches only.
        /// </summary>
        frmStorage_income_product_edit OpenUnit(string flow)
        {
            Income(Batch, Tv, 1, 3, 1, 1);
            Unit(Batch, "T10U1", "T10-1");
            Unit(Batch, "T10U2", "T10-2");
            Unit(Batch, "T10U3", "T10-3");
            var list = Open<frmStorage_income_list>("1");
            Click(list, "Query_Income");
            Link(Grid(list), "BATCH_NUM", Batch);
            Click(Tab<frmStorage_income_edit>(), "Detail");
            Link(Grid(Tab<frmStorage_income_product_list>()), "FLOW_ID", flow);
            return Tab<frmStorage_income_product_edit>();
        }

        [Fact]
        public void ASerialIsSavedToUnitAndStockUnlessEmptyOrTakenAndTheBatchStaysListed()
        {
            var unit = OpenUnit("T10U2");
            var serial = unit.myFld.get_item("SERIAL_NO");
            Assert.Equal("T10-2", serial.Text);
            // T10-1 already belongs to T10U1, so this save is refused as a duplicate, and an empty
            // serial is refused next.
            serial.Text = "T10-1";
            Click(unit, "Save");
            serial.Text = "";
            Click(unit, "Save");
            serial.Text = "T10-9";
            Click(unit, "Save");
            Assert.Equal(new[] { "产品序列号存在重复，请重新输入！", "请输入产品序列号！", "保存成功！" }, said);
            foreach (string t in new[] { "CRM_PRODUCT_STORAGE_INCOME_DETAIL", "CRM_PRODUCT_STORAGE" })
                Assert.Equal("T10-1,T10-9,T10-3", Scalar("SELECT GROUP_CONCAT(SERIAL_NO ORDER BY FLOW_ID) FROM " + t + " WHERE BATCH_NUM=?", Batch));
            // The unit list reloads after a save, so it shows the new serial.
            Assert.Equal(new[] { "T10-1", "T10-3", "T10-9" }, Mine(Grid(Tab<frmStorage_income_product_list>()), "SERIAL_NO").OrderBy(n => n));
            // also from a window of its own
            var lone = new frmStorage_income_product_edit("T10U3");
            lone.Show();
            Pump();
            lone.myFld.get_item("SERIAL_NO").Text = "T10-8";
            Click(lone, "Save");
            lone.Close();
            Assert.Equal("T10-8", Scalar("SELECT SERIAL_NO FROM CRM_PRODUCT_STORAGE WHERE FLOW_ID='T10U3'"));
        }

        [Fact]
        public void PreviousAndNextStepThroughTheBatchAndStopAtItsEnds()
        {
            var unit = OpenUnit("T10U2");
            // Shows the flow, serial and whether Pre and Next are enabled, as one string.
            Func<string> shown = () => unit.myFld.get_item_text("FLOW_ID") + " " + unit.myFld.get_item_text("SERIAL_NO") + " " + Button(unit, "Pre").Enabled + " " + Button(unit, "Next").Enabled;
            // T10U2 is in the middle of T10U1–T10U3, so both directions are open.
            Assert.Equal("T10U2 T10-2 True True", shown());
            Click(unit, "Next");
            Assert.Equal("T10U3 T10-3 True False", shown());
            Click(unit, "Pre");
            Click(unit, "Pre");
            Assert.Equal("T10U1 T10-1 False True", shown());
            // a saved serial is what the unit shows when stepped back to
            unit.myFld.get_item("SERIAL_NO").Text = "T10-5";
            Click(unit, "Save");
            Click(unit, "Next");
            Click(unit, "Pre");
            // Stepping reloads the unit, so T10-5 shows that the earlier save reached the table.
            Assert.Equal("T10U1 T10-5 False True", shown());
            // a batch of a single unit has nothing to step to
            Click(unit, "Close");
            // Only the detail rows go; the stock rows of T10U2 and T10U3 are left, yet both
            // buttons end up disabled.
            Sql("DELETE FROM CRM_PRODUCT_STORAGE_INCOME_DETAIL WHERE FLOW_ID IN ('T10U2','T10U3')");
            var units = Tab<frmStorage_income_product_list>();
            Click(units, "Fresh");
            Link(Grid(units), "FLOW_ID", "T10U1");
            unit = Tab<frmStorage_income_product_edit>();
            Assert.Equal("T10U1 T10-5 False False", shown());
        }
    }
}
