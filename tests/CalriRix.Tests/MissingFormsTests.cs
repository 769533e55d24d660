/*
 * Tests forms that are opened from other windows: list search dialogs, pick dialogs, address
 * choice, relinking a phone, stock taking, the supplier editor and callback tasks. Open keeps each
 * shown form so that Dispose can dispose it, and Clean removes every T_H5 row before and after
 * each test. This class's own Answer and DoubleClick hide the statically imported ones. Answer
 * polls for the newest visible modal form and applies its steps in order, so steps must be listed
 * in the order the dialogs appear.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CalriRix;
using ctsTools;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // The seven forms the program opens from its own windows. Rows use keys 'T_H5_%' (ids 9905xx) and are removed.
    public class MissingFormsTests : IDisposable
    {
        readonly my_odbc db;
        readonly System.Collections.Generic.List<Form> forms = new System.Collections.Generic.List<Form>();
        const string Tel = "0109905001";

        public MissingFormsTests()
        {
            Program.LoadSettings();
            db = new my_odbc(pmSys.conn_crm);
            Clean();
        }

        public void Dispose()
        {
            Clean();
            db.my_odbc_disconnect();
            forms.ForEach(f => f.Dispose());
        }

        void Clean()
        {
            db.my_odbc_delete("CRM_PRODUCT_STORAGE_ORDER", "BATCH_NUM LIKE 'T_H5_%'");
            db.my_odbc_delete("CRM_PRODUCT_PROVIDER", "PROVIDER_ID LIKE 'T_H5_%'");
            // Test products use the id range 990500 to 990599.
            db.my_odbc_delete("CRM_PRODUCT_INFO", "PRODUCT_ID BETWEEN 990500 AND 990599");
            db.my_odbc_delete("CRM_PRODUCT_STORAGE", "BATCH_NUM LIKE 'T_H5_%'");
            // Cases are also matched by the test phone, whatever their CASEID.
            db.my_odbc_delete("CRM_CASE2", "CASEID LIKE 'T_H5_%' OR TEL='" + Tel + "'");
            db.my_odbc_delete("CRM_PRODUCT_DELIVER", "FLOW_ID LIKE 'T_H5_%'");
            db.my_odbc_delete("CRM_CUSTOMER", "USERID LIKE 'T_H5_%'");
            db.my_odbc_delete("CRM_CUSTOMER_TELNO", "TEL='" + Tel + "'");
            db.my_odbc_delete("CRM_CALLBACK_TASK", "CASEID LIKE 'T_H5_%'");
        }

        T Open<T>(T f) where T : Form
        {
            forms.Add(f);
            f.Show();
            Pump(); Pump();
            return f;
        }

        // Answers the modal windows as they come up, one step each (a message box step: null, answered OK).
        static void Answer(params Action<Form>[] steps)
        {
            int i = 0;
            Form last = null;
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while a modal
            // dialog runs its own message loop.
            var t = new Timer { Interval = 100 };
            t.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                // Remembering the last form keeps a dialog that is still open from getting a
                // second step.
                if (f == null || f == last) return;
                last = f;
                Action<Form> step = steps[i++];
                // The timer stops once the last step has been handed out. If fewer dialogs appear
                // than there are steps, it keeps polling.
                if (i == steps.Length) t.Stop();
                // BeginInvoke lets the tick return before the step runs, so a step that opens
                // another modal dialog does not block the timer. A null step closes the form with
                // OK.
                f.BeginInvoke((Action)delegate { if (step == null) f.DialogResult = DialogResult.OK; else step(f); });
            };
            t.Start();
        }

        // Picks the grid row whose column holds the value and presses the toolbar button.
        static void Choose(Form dlg, string col, string value, string button)
        {
            DataGridView dgv = Grid(dlg);
            dgv.CurrentCell = Row(dgv, col, value).Cells[col];
            Click(dlg, button);
        }

        static void DoubleClick(DataGridView dgv, string col, string value)
        {
            // Double-clicks the first non-link column at the row whose column holds the value.
            Ui.DoubleClick(dgv, dgv.Columns.Cast<DataGridViewColumn>().First(c => !(c is DataGridViewLinkColumn)).Index, Row(dgv, col, value).Index);
        }

        [Fact]
        public void SearchOfTheOrderListGivesLikeForTextEqualsForListCodesAndNothingOnCancel()
        {
            // 'O''B-1' is SQL for O'B-1; class 2 is the code that the search dialog lists as 数码产品.
            db.my_odbc_do("INSERT INTO CRM_PRODUCT_STORAGE_ORDER (BATCH_NUM,CONTRACT_ID,PRODUCT_CLASS) VALUES ('T_H5_1','O''B-1',2),('T_H5_2','O''B-2',3)");
            var host = Open(new frmStorage("8"));
            var list = (frmStorage_order_list)host.tabBody_subForm("frmStorage_order_list");
            Answer(dlg =>
            {
                var fld = Fld(dlg);
                fld.get_item("CONTRACT_ID").Text = "O'B";
                fld.get_item_cbo("PRODUCT_CLASS").SelectedIndex = fld.get_item_cbo("PRODUCT_CLASS").FindStringExact("数码产品");
                Click(dlg, "Query");
            });
            Click(list, "Query");
            // The text field becomes a LIKE with its quote doubled, and the list field compares
            // its code: 数码产品 → PRODUCT_CLASS=2.
            Assert.Equal("(CONTRACT_ID LIKE '%O''B%') AND (PRODUCT_CLASS=2)", pmSys.frmstrParams);
            Assert.Equal(new[] { "T_H5_1" }, Column(list.mydg.myDataGridView, "BATCH_NUM"));

            Answer(dlg => Click(dlg, "Cancel"));
            Click(list, "Query");
            // Cancel leaves the filter empty, and the grid keeps the rows of the previous search.
            Assert.Equal("", pmSys.frmstrParams);
            Assert.Equal(new[] { "T_H5_1" }, Column(list.mydg.myDataGridView, "BATCH_NUM"));
        }

        [Fact]
        public void SearchTakesADateRangeAndRefusesTextForANumber()
        {
            var host = Open(new frmStorage("3"));
            Form list = host.tabBody_subForm("frmStorage_Outcome_list");
            // Three steps: the search with text in the numeric PRODUCT_ID, the refusal box
            // answered OK, then the search again with that field cleared.
            Answer(dlg =>
            {
                var fld = Fld(dlg);
                fld.set_item_text("SDATE", "2024-03-01");
                fld.set_item_text("SDATE_END", "2024-03-05");
                fld.get_item("PRODUCT_ID").Text = "1' OR '1'='1";
                Click(dlg, "Query");
            }, null, dlg =>
            {
                Fld(dlg).get_item("PRODUCT_ID").Text = "";
                Click(dlg, "Query");
            });
            Click(list, "Query");
            // The end date 03-05 turns into < 03-06, so the whole last day is included; the
            // cleared PRODUCT_ID adds no condition.
            Assert.Equal("(SDATE>='2024-03-01' AND SDATE<'2024-03-06')", pmSys.frmstrParams);
        }

        [Fact]
        public void DirectPicksTheSupplierOfAProductAndTheProductOfAStockIn()
        {
            db.my_odbc_do("INSERT INTO CRM_PRODUCT_PROVIDER (PROVIDER_ID,PROVIDER_NAME) VALUES ('T_H5_P1','测试供应商')");
            db.my_odbc_do("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PRODUCT_CLASS) VALUES (990501,'T990501','测试产品甲',1)");
            var products = Open(new frmProduct_Info("0"));
            Click(products.tabBody_subForm("frmProduct_Info_list"), "AddNew");
            var fld = Fld(products.tabBody_subForm("frmProduct_Info_edit"));
            // The pick dialog opens from the field's button, so its answer is queued before the
            // click.
            Answer(dlg => Choose(dlg, "PROVIDER_ID", "T_H5_P1", "Select"));
            fld.get_item_cbobtn("PROVIDER_ID").PerformClick();
            Pump();
            Assert.Equal("T_H5_P1", fld.get_item_value("PROVIDER_ID"));

            // the stock-in product button carries only the caption 产品全称; cancel leaves the field
            var storage = Open(new frmStorage("1"));
            Click(storage.tabBody_subForm("frmStorage_income_list"), "AddNew");
            fld = Fld(storage.tabBody_subForm("frmStorage_income_edit"));
            Answer(dlg => Click(dlg, "Cancel"));
            fld.get_item_cbobtn("PRODUCT_NAME").PerformClick();
            Pump();
            Assert.Equal("", fld.get_item_text("PRODUCT_NAME"));
            Answer(dlg => Choose(dlg, "PRODUCT_ID", "990501", "Select"));
            fld.get_item_cbobtn("PRODUCT_NAME").PerformClick();
            Pump();
            Assert.Equal("测试产品甲", fld.get_item_text("PRODUCT_NAME"));
            Assert.Equal("990501", fld.get_item_text("PRODUCT_ID"));
        }

        [Fact]
        public void AddressOfAnOrderIsPickedFromTheAddressesOfItsPhone()
        {
            // One address comes from a case and one from a delivery, and both have the test phone.
            db.my_odbc_do("INSERT INTO CRM_CASE2 (CASEID,TEL,ADDRESS,ZIP) VALUES ('T_H5_C1','" + Tel + "','北京市海淀区1号','100080')");
            db.my_odbc_do("INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,TEL,ADDRESS,ZIP) VALUES ('T_H5_F1','" + Tel + "','北京市朝阳区2号','100020')");
            var order = Open(new frmCase_edit_order(Tel));
            var fld = Fld(order);
            fld.set_item_text("TEL", Tel);
            string[] seen = null;
            Answer(dlg =>
            {
                seen = Column(Grid(dlg), "ADDRESS");
                Choose(dlg, "ADDRESS", "北京市朝阳区2号", "Select");
            });
            Ui.DoubleClick(fld.get_item("ADDRESS"));
            Pump();
            // Both sources are offered; the addresses are sorted because their order in the grid
            // is not fixed.
            Assert.Equal(new[] { "北京市朝阳区2号", "北京市海淀区1号" }, seen.OrderBy(s => s).ToArray());
            Assert.Equal("北京市朝阳区2号", fld.get_item_text("ADDRESS"));
            // Picking an address also brings its ZIP.
            Assert.Equal("100020", fld.get_item_text("ZIP"));
        }

        [Fact]
        public void APhoneLinkedToAnotherCustomerIsShownAndRelinked()
        {
            db.my_odbc_do("INSERT INTO CRM_CUSTOMER (USERID,UNAME,ADDRESS) VALUES ('T_H5_U1','客户甲','甲地址'),('T_H5_U2','客户乙','乙地址')");
            db.my_odbc_do("INSERT INTO CRM_CUSTOMER_TELNO (TEL,USERID,UNAME,UTYPE) VALUES ('" + Tel + "','T_H5_U1','客户甲',1)");
            var order = Open(new frmCase_edit_order(Tel));
            var fld = Fld(order);
            fld.set_item_text("TEL", Tel);
            string shown = null;
            // Five steps: pick customer U2, answer a box, relink the phone in its editor
            // (recording the customer it showed) and save, answer the save box, then close the
            // editor.
            Answer(dlg => Choose(dlg, "USERID", "T_H5_U2", "Select"),
                null,
                dlg =>
                {
                    var telno = Fld(dlg);
                    shown = telno.get_item_text("USERID");
                    telno.get_item("USERID").Text = "T_H5_U2";
                    telno.get_item("UNAME").Text = "客户乙";
                    Click(dlg, "Save");
                },
                null,
                dlg => Click(dlg, "Close"));
            fld.get_item_cbobtn("UNAME").PerformClick();
            Pump();
            Assert.Equal("T_H5_U1", shown);
            Assert.Equal("客户乙", fld.get_item_text("UNAME"));
            // The phone still has a single row, now pointing at U2: relinked, not duplicated.
            Assert.Equal(1, db.my_odbc_find("CRM_CUSTOMER_TELNO", "TEL='" + Tel + "'"));
            string userid = "";
            db.my_odbc_result("USERID", ref userid);
            Assert.Equal("T_H5_U2", userid);
        }

        [Fact]
        public void StockTakeLineTakesTheCountedStockAndTheListShowsTheLoss()
        {
            // The report table is named after today's date. The finally block drops it and its
            // list entry even when an assertion fails.
            string report = "CRM_PRODUCT_STORAGE_REPORT_2_" + DateTime.Now.ToString("yyyyMMdd");
            db.my_odbc_do("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PRODUCT_CLASS) VALUES (990502,'T990502','测试产品乙',1)");
            db.my_odbc_do("INSERT INTO CRM_PRODUCT_STORAGE (FLOW_ID,BATCH_NUM,PRODUCT_ID,PRODUCT_NAME,STORE_HOUSE_ID,COUNTS,MONEY) VALUES ('T_H5_S1','T_H5_B1',990502,'测试产品乙',2,5,50)");
            try
            {
                var host = Open(new frmStorage("5"));
                var list = (frmStorage_Invent_list)host.tabBody_subForm("frmStorage_Invent_list");
                Combo(list, "Select_Storage_ID").SelectedIndex = 1;
                Click(list, "Start");
                DoubleClick(list.mydg.myDataGridView, "BATCH_NUM", "T_H5_B1");
                var edit = host.tabBody_subForm("frmStorage_Check_edit");
                var fld = Fld(edit);
                Assert.Equal("5", fld.get_item_text("STOCKNUM"));
                fld.get_item("REALSTOCKNUM").Text = "3";
                fld.get_item("REALSTOCKMONEY").Text = "30";
                Answer((Action<Form>)null);
                Click(edit, "Save");
                // The loss is counted minus stock: 3 − 5 = −2 pieces, and for money 30 − 50 = −20.
                Assert.Equal("-2", fld.get_item_text("WAXNUM"));
                Assert.Equal(1, db.my_odbc_find(report, "BATCH_NUM='T_H5_B1'"));
                decimal money = 0;
                db.my_odbc_result("WAXMONEY", ref money);
                Assert.Equal(-20m, money);
                // After the save the list row shows the counted stock.
                Assert.Equal("3", Row(list.mydg.myDataGridView, "BATCH_NUM", "T_H5_B1").Cells["REALSTOCKNUM"].Value.ToString());
            }
            finally
            {
                db.my_odbc_do("DROP TABLE IF EXISTS " + report);
                db.my_odbc_delete("CRM_PRODUCT_STORAGE_RLIST", "REPORT_NAME='" + report + "'");
            }
        }

        [Fact]
        public void SupplierListOpensTheEditorForNewAndChosenSuppliers()
        {
            var host = Open(new frmProduct_Supply());
            var list = host.tabBody_subForm("frmProduct_Supply_list");
            Click(list, "AddNew");
            var edit = host.tabBody_subForm("frmProduct_Supply_edit");
            var fld = Fld(edit);
            fld.get_item("PROVIDER_ID").Text = "T_H5_P2";
            fld.get_item("PROVIDER_NAME").Text = "新供应商";
            Answer((Action<Form>)null);
            Click(edit, "Save");
            Assert.Equal(1, db.my_odbc_find("CRM_PRODUCT_PROVIDER", "PROVIDER_ID='T_H5_P2'"));
            Click(edit, "Close");

            // Refresh is needed before the new supplier can be found in the grid.
            Click(list, "Refresh");
            DoubleClick(Member<DataGridView>(list, "dgvProvider"), "PROVIDER_ID", "T_H5_P2");
            Assert.Equal("新供应商", Fld(host.tabBody_subForm("frmProduct_Supply_edit")).get_item_text("PROVIDER_NAME"));
        }

        [Fact]
        public void CallbackTaskListOpensTheOrderAndDropsTheTaskOnceItIsDone()
        {
            db.my_odbc_do("INSERT INTO CRM_CASE2 (CASEID,CASETYPE,STATUS,TEL,UNAME) VALUES ('T_H5_C3',1,9,'" + Tel + "','客户丙')");
            db.my_odbc_do("INSERT INTO CRM_CALLBACK_TASK (FROM_TYPE,CASETYPE,TABLE_NAME,TABLE_KEY,CASEID,TEL,STATUS) VALUES "
                + "(3,1,'CRM_CASE2','CASEID','T_H5_C3','" + Tel + "',0),(3,1,'CRM_CASE2','CASEID','T_H5_C4','" + Tel + "'," + e_Status_task.nSucces + ")");
            var main = Open(new frmMain());
            MenuItem(main, "回访任务").PerformClick();
            var list = Open(Application.OpenForms["frmCallBack_Task_list"]);
            DataGridView dgv = Member<DataGridView>(list, "dgvTask");
            Assert.Contains("T_H5_C3", Column(dgv, "CASEID"));
            Assert.DoesNotContain("T_H5_C4", Column(dgv, "CASEID"));

            DoubleClick(dgv, "CASEID", "T_H5_C3");
            var order = Open(Application.OpenForms.OfType<frmCase_edit_order>().Last());
            Assert.Equal("T_H5_C3", Fld(order).get_item_text("CASEID"));
            // Cancel brings up two boxes, and both are answered OK.
            Answer(null, null);
            Click(order, "Cancel");
            Assert.DoesNotContain("T_H5_C3", Column(dgv, "CASEID"));
            // Once the order is cancelled the task is marked nFail, and the list no longer shows
            // it.
            Assert.Equal(1, db.my_odbc_find("CRM_CALLBACK_TASK", "CASEID='T_H5_C3' AND STATUS=" + e_Status_task.nFail));
        }
    }
}
