/*
 * Drives the order-taking screens through a real frmMain and the database, one main window per
 * test instance. A test seeds rows through Sql, then opens an order form by a simulated call-in, a
 * callback task or a menu. It acts on the form's controls and reads the tables back to check
 * statuses, cart lines, outcome, deliver and detail rows, and customer points. Replies must be
 * called before the action that opens dialogs, because that action blocks until they close. The
 * texts it records in msgs are what the message assertions compare. Clean runs both on
 * construction and on disposal, so leftovers from a failed run are gone before seeding.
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
    // Order entry (frmCase_edit_order, tvs_submit_case_order), callback tasks and 工单分配, from the main window.
    // Rows: products 91400.., customers and cases 'T14%', phones '0109914%'.
    public class OrderEntryTests : IDisposable
    {
        /// <summary>
        /// Shown by the constructor and recorded in pmSys.mainForm, which is where the order form
        /// reaches the telephone control checked in PlaceCallDialsWithThePrefix.
        /// </summary>
        readonly frmMain main;
        /// <summary>
        /// Message texts of the answered dialogs, oldest first, across all Replies calls in a test.
        /// </summary>
        readonly List<string> msgs = new List<string>();
        /// <summary>
        /// Kept so Dispose can stop timers whose steps were never all used.
        /// </summary>
        readonly List<Timer> timers = new List<Timer>();
        /// <summary>
        /// Call-in cases get a CASEID the test does not choose, so they are also matched through
        /// the test phone prefix.
        /// </summary>
        const string Cases = "(SELECT CASEID FROM CRM_CASE2 WHERE CASEID LIKE 'T14%' OR TEL LIKE '0109914%')";

        public OrderEntryTests()
        {
            Program.LoadSettings();
            // Removes leftovers before seeding, so the fixed ids in the inserts below do not
            // collide.
            Clean();
            Sql("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PRICE,PRICE_MEM1,PRICE_MEM2,PRODUCT_TYPE,PROPERTY,CDATE) VALUES " +
                "(91400,'T14A','T14电饭锅',200,190,180,0,1,'2099'),(91401,'T14B','T14水杯',15,0,0,0,0,'2099'),(91402,'T14C','T14锅铲',5,0,0,0,0,'2099'),(91410,'T14S','T14套餐',60,0,50,1,0,'2099')");
            Sql("INSERT INTO CRM_PRODUCT_SET_DETIAL (PRODUCTSET_ID,PRODUCT_ID,COUNTS) VALUES (91410,91401,2)");
            Sql("INSERT INTO CRM_PRODUCT_STORAGE (FLOW_ID,PRODUCT_ID,COUNTS) VALUES ('T14S1',91400,3),('T14S2',91400,2)");
            Sql("INSERT INTO CRM_CUSTOMER (USERID,UNAME,TEL,ADDRESS,ZIP,VIPTYPE,TOTAL_POINT) VALUES ('T14U01','T14张三','01099140001','北京市海淀区一路1号','100080',1,100),('T14U02','T14李四','01099140002','上海市二路2号','200120',0,0)");
            main = new frmMain();
            // Set before Show, so code that runs while the window opens already finds this
            // instance.
            pmSys.mainForm = main;
            main.Show();
        }

        public void Dispose()
        {
            // Timers go first so no tick answers a form that is being disposed.
            timers.ForEach(t => t.Dispose());
            // Copied to an array because disposing a form removes it from OpenForms while it is
            // being enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
            Clean();
        }

        static void Clean()
        {
            // Child tables are cleared before CRM_CASE2 because their delete finds call-in cases
            // through the Cases subquery. Once those cases are gone, their child rows would no
            // longer match.
            foreach (string t in new[] { "CRM_CASE_ORDER_DETAIL", "CRM_PRODUCT_STORAGE_OUTCOME", "CRM_PRODUCT_DELIVER", "CRM_PRODUCT_PAYMENT", "CRM_CALLBACK_TASK" })
                Sql("DELETE FROM " + t + " WHERE CASEID IN " + Cases + " OR CASEID LIKE 'T14%'");
            Sql("DELETE FROM CRM_CASE2 WHERE CASEID LIKE 'T14%' OR TEL LIKE '0109914%'");
            Sql("DELETE FROM CRM_CUSTOMER_TELNO WHERE TEL LIKE '0109914%'");
            Sql("DELETE FROM CRM_CUSTOMER WHERE USERID LIKE 'T14%'");
            // Set details and storage rows are removed before the product rows they refer to.
            Sql("DELETE FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID BETWEEN 91400 AND 91499");
            Sql("DELETE FROM CRM_PRODUCT_STORAGE WHERE PRODUCT_ID BETWEEN 91400 AND 91499");
            Sql("DELETE FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID BETWEEN 91400 AND 91499");
        }

        // answers the coming modal windows in turn (a DialogResult, or an action on the dialog) and keeps their texts
        void Replies(params object[] steps)
        {
            int i = 0;
            // Each tick could see a dialog that is still closing, so answered forms are remembered
            // and skipped.
            var seen = new HashSet<Form>();
            var t = new Timer { Interval = 100 };
            timers.Add(t);
            t.Tick += delegate
            {
                // The tick runs inside the open dialog's modal loop while the action that showed
                // it is still blocked. The last unanswered modal form is the innermost one.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !seen.Contains(x));
                if (f == null) return;
                seen.Add(f);
                // Falls back to the window title when BoxText gives null.
                msgs.Add(BoxText(f) ?? f.Text);
                object step = steps[i++];
                // After the last step later dialogs are left alone. With fewer dialogs than steps
                // the timer runs on until Dispose.
                if (i == steps.Length) t.Stop();
                // Setting DialogResult on a modal form closes it. An Action step must close the
                // dialog itself, as the one in PickingACustomerLinksThePhone does.
                if (step is DialogResult) f.DialogResult = (DialogResult)step; else ((Action<Form>)step)(f);
            };
            t.Start();
        }

        static Action<Form> Choose(string value) => dlg =>
        {
            var g = Grid(dlg);
            g.CurrentCell = g.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == value).Cells[0];
            // Posted with BeginInvoke so the click runs after this tick has returned, from the
            // dialog's own message loop.
            dlg.BeginInvoke((Action)(() => Click(dlg, "Select")));
        };

        static void Push(Form f, string name) { ((Button)Ctl(f, name)).PerformClick(); Pump(); }
        static string[] Cart(Form f) => ((ListBox)Ctl(f, "lstCart")).Items.Cast<object>().Select(o => o.ToString()).ToArray();
        /// <summary>
        /// Joins each row's values with ':', so PRODUCT_ID 91400 with COUNTS 1 gives "91400:1".
        /// </summary>
        static string[] Rows(string sql) => Sql(sql).Rows.Cast<System.Data.DataRow>().Select(r => string.Join(":", r.ItemArray)).ToArray();

        static void Pick(Form f, int id, string count = "1")
        {
            var g = Grid(f, "dgvProduct");
            // Selecting the row fills the price and stock fields, as
            // CallInOpensTheCallersCaseAndSubmitsTheOrder checks.
            g.CurrentCell = Row(g, "PRODUCT_ID", id.ToString()).Cells["PRODUCT_NAME"];
            Pump();
            // The count is written after the pump so the selection handling has already run.
            Ctl(f, "txtProduct_cnt").Text = count;
        }

        void Menu(string text)
        {
            MenuItem(main, text).PerformClick();
            Pump();
        }

        frmCase_edit_order CallIn(string tel)
        {
            var bar = main.Controls.OfType<ToolStrip>().First(t => t.Name == "toolCall");
            bar.Items["txtCaller"].Text = tel;
            bar.Items["btnCallIn"].PerformClick();
            Pump(); Pump();
            // Takes the newest order form. Last throws if the call-in opened none.
            return Application.OpenForms.OfType<frmCase_edit_order>().Last();
        }

        // a case at 回访 (9) with one outcome row and its payment and deliver rows, and its callback task, opened from 回访任务
        frmCase_edit_order Callback(string caseid, int callbacks, int casetype = 1)
        {
            // The outcome, payment and deliver rows share FLOW_ID T14F1. The task starts at STATUS
            // 0 and names the case through TABLE_NAME and TABLE_KEY.
            Sql("INSERT INTO CRM_CASE2 (CASEID,CASETYPE,STATUS,USERID,UNAME,TEL,ADDRESS,ZIP,CALLB_CNT,FIRST_DATE,POINT_CASE) VALUES (?,?,9,'T14U01','T14张三','01099140001','北京一路1号','100080',?,?,0)",
                caseid, casetype, callbacks, DateTime.Now.ToString());
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,PRODUCT_ID,PRODUCT_NAME,COUNTS,PRICE_REAL,PRICE_TOTAL) VALUES ('T14F1',?,91401,'T14水杯',1,15,15)", caseid);
            Sql("INSERT INTO CRM_PRODUCT_PAYMENT (CASEID,TYPE,FLOW_ID) VALUES (?,2,'T14F1')", caseid);
            Sql("INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,CASEID,PRODUCT_ID) VALUES ('T14F1',?,91401)", caseid);
            Sql("INSERT INTO CRM_CALLBACK_TASK (FROM_TYPE,CASETYPE,TABLE_NAME,TABLE_KEY,CASEID,TEL,STATUS) VALUES (3,?,'CRM_CASE2','CASEID',?,'01099140001',0)", casetype, caseid);
            return OpenTask(caseid);
        }

        // the case's callback task, opened from 回访任务
        frmCase_edit_order OpenTask(string caseid)
        {
            Menu("回访任务");
            var list = Application.OpenForms.OfType<frmCallBack_Task_list>().Last();
            var g = Grid(list);
            // The task row is made current before CallBack is clicked, so the button acts on this
            // case.
            g.CurrentCell = Row(g, "CASEID", caseid).Cells["TEL"];
            Click(list, "CallBack");
            Pump();
            return Application.OpenForms.OfType<frmCase_edit_order>().Last();
        }

        /// <summary>
        /// Rows[0] throws if the case has no task, so a missing row fails the test.
        /// </summary>
        object[] Task(string caseid) => Sql("SELECT STATUS,SOLUTION FROM CRM_CALLBACK_TASK WHERE CASEID=?", caseid).Rows[0].ItemArray;
        object[] Case(string caseid) => Sql("SELECT STATUS,CALLB_CNT FROM CRM_CASE2 WHERE CASEID=?", caseid).Rows[0].ItemArray;
        static long Count(string table, string caseid) => Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + table + " WHERE CASEID=?", caseid));

        // a call-in: the caller's customer and member price; a wrong postcode stops the submit; the order's rows
        [Fact]
        public void CallInOpensTheCallersCaseAndSubmitsTheOrder()
        {
            var f = CallIn("01099140001");
            var fld = Fld(f);
            // The caller is matched by TEL to T14U01 (VIPTYPE 1). The new case starts at STATUS 9
            // with DISCOUNT 0.95.
            Assert.Equal(new[] { "T14U01", "T14张三", "01099140001", "9", "0.95" }, new[] { "USERID", "UNAME", "CALLER", "STATUS", "DISCOUNT" }.Select(fld.get_item_text));
            Assert.Equal("01099140001", Button(f, "Tel").Text);
            Assert.True(((ToolStripTextBox)Button(f, "Tel")).TextBox.Width > 100 && ((ToolStripTextBox)Button(main, "txtCaller")).TextBox.Width > 100);
            Pick(f, 91400, "2");
            // The real price shown is PRICE_MEM1, 190, and the stock is the two storage rows, 3 +
            // 2 = 5.
            Assert.Equal(new[] { "190.00", "5" }, new[] { "txtProduct_RealPrice", "txtCounts" }.Select(n => Ctl(f, n).Text));
            Push(f, "btnAdd_toCart");
            Pick(f, 91401, "2");
            Push(f, "btnAdd_toCart");
            // Each line is id-name-count-unit-total: 190 × 0.95 = 180.5 each, so 361 for two, and
            // 15 × 0.95 = 14.25, so 28.5 for two.
            Assert.Equal(new[] { "91400-T14电饭锅-2-180.5000-361.0000", "91401-T14水杯-2-14.2500-28.5000" }, Cart(f));
            string caseid = fld.get_item_text("CASEID");
            // A four-digit postcode is refused by the submit below.
            fld.set_item_text("ZIP", "1000");
            Replies(DialogResult.OK);
            Click(f, "Submit");
            Assert.Equal("邮编格式不正确！", msgs.Last());
            // The refused submit wrote no case row.
            Assert.Empty(Sql("SELECT * FROM CRM_CASE2 WHERE CASEID=?", caseid).Rows);
            fld.set_item_text("ZIP", "100080");
            Replies(DialogResult.OK);
            Click(f, "Submit");
            Assert.Equal("订单提交成功！", msgs.Last());
            // COUNTS is 2 + 2. POINT_CASE 389 sits against a cart sum of 361 + 28.5 = 389.5, and
            // PRICE_TOTAL 399.50 is that sum plus 10.
            Assert.Equal(new object[] { 10, 4, 399.50m, 389m }, Sql("SELECT STATUS,COUNTS,PRICE_TOTAL,POINT_CASE FROM CRM_CASE2 WHERE CASEID=?", caseid).Rows[0].ItemArray);
            // 91400, seeded with PROPERTY 1, gets one outcome row per unit. 91401 gets one row of
            // 2.
            Assert.Equal(new[] { "91400:1", "91400:1", "91401:2" }, Rows("SELECT PRODUCT_ID,COUNTS FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='" + caseid + "' ORDER BY PRODUCT_ID"));
            Assert.Equal(2L, Count("CRM_CASE_ORDER_DETAIL", caseid));
            // No carrier was chosen and no deliver rows are written. SubmitAgain sets GHID_SEND
            // and gets them.
            Assert.Equal(0L, Count("CRM_PRODUCT_DELIVER", caseid));
            // The customer's 100 points plus the case's 389.
            Assert.Equal(489m, Scalar("SELECT TOTAL_POINT FROM CRM_CUSTOMER WHERE USERID='T14U01'"));
            Assert.False(Button(f, "Hold").Available);
        }

        // an unknown caller gets a new customer id and the province of the number (a task without one, none);
        // find, add, remove, recalculate
        [Fact]
        public void CartAddsRemovesAndRecalculates()
        {
            Sql("INSERT INTO CRM_CASE2 (CASEID,STATUS,TEL,CALLER,PROV,CITY,SDATE) VALUES ('T14C03',10,'01099140009','','广东','广州','20990101')");
            Sql("INSERT INTO CRM_CALLBACK_TASK (FROM_TYPE,CASETYPE,CASEID) VALUES (2,1,'T14C04')");
            // The task's case has no CRM_CASE2 row, so there is nothing to fill PROV and CITY
            // from.
            Assert.Equal(new[] { "", "" }, new[] { "PROV", "CITY" }.Select(Fld(OpenTask("T14C04")).get_item_text));
            var f = CallIn("01099140009");
            var fld = Fld(f);
            // No customer has this TEL, so a new USERID is created.
            Assert.NotEqual("", fld.get_item_text("USERID"));
            // The province comes from T14C03, an earlier case with the same TEL.
            Assert.Equal("广东", fld.get_item_text("PROV"));
            Replies(DialogResult.OK);
            Push(f, "btnRemove_fromCart");
            // Removing with no cart line selected only shows this message.
            Assert.Equal("请从右侧已购产品清单中，选择要删除的产品信息！", msgs.Last());
            Ctl(f, "txtProduct_name").Text = "T14锅";
            Enter(Ctl(f, "txtProduct_name"));
            // Only T14锅铲 contains "T14锅" unbroken. In T14电饭锅 other characters come between.
            Assert.Equal(new[] { "T14锅铲" }, Column(Grid(f, "dgvProduct"), "PRODUCT_NAME"));
            Pick(f, 91402, "3");
            // Enter in the count field adds the picked product. With the later 91401 the cart
            // holds 3 + 1 = 4 units.
            Enter(Ctl(f, "txtProduct_cnt"));
            Ctl(f, "txtProduct_name").Text = "";
            Enter(Ctl(f, "txtProduct_name"));
            Pick(f, 91401);
            Push(f, "btnAdd_toCart");
            // 40.00 is 3 × 5 + 15 = 30 plus 10.
            Assert.Equal(new[] { "4", "40.00" }, new[] { "COUNTS", "PRICE_TOTAL" }.Select(fld.get_item_text));
            ((ListBox)Ctl(f, "lstCart")).SelectedIndex = 0;
            Push(f, "btnRemove_fromCart");
            // The new customer has no discount, so 水杯 stays 15.00.
            Assert.Equal(new[] { "91401-T14水杯-1-15.00-15.00" }, Cart(f));
            fld.set_item_text("FEE_EXTRA", "20");
            Enter(fld.get_item("FEE_EXTRA"));
            // With FEE_EXTRA 20 the total is 15 + 20 = 35.00.
            Assert.Equal(new[] { "1", "35.00" }, new[] { "COUNTS", "PRICE_TOTAL" }.Select(fld.get_item_text));
            ((ListBox)Ctl(f, "lstCart")).SelectedIndex = 0;
            Push(f, "btnRemove_fromCart");
            Pick(f, 91402, "2");
            Ctl(f, "txtProduct_RealPrice").Text = "100";
            Push(f, "btnAdd_toCart");
            // The typed real price counts for points: 2 × 100 = 200.
            Assert.Equal("200", fld.get_item_text("POINT_CASE"));
        }

        // the cart's rules: at most five products, a bundle's least count, the same product again replaces it on Yes
        [Fact]
        public void CartRefusesASixthProductTooFewBundlesAndAsksBeforeReplacing()
        {
            var f = CallIn("01099140002");
            var cart = (ListBox)Ctl(f, "lstCart");
            Pick(f, 91401);
            Push(f, "btnAdd_toCart");
            Pick(f, 91402);
            Push(f, "btnAdd_toCart");
            Pick(f, 91401, "4");
            Replies(DialogResult.Cancel);
            // Cancel on the replace prompt keeps the first line at count 1.
            Push(f, "btnAdd_toCart");
            Assert.Equal("该产品已添加，确定要替换原来的记录吗？", msgs.Last());
            Assert.Equal("91401-T14水杯-1-15.00-15.00", Cart(f)[0]);
            Replies(DialogResult.OK);
            Push(f, "btnAdd_toCart");
            // Yes removes the old line and appends the new one at the end, 4 × 15 = 60.00.
            Assert.Equal(new[] { "91402-T14锅铲-1-5.00-5.00", "91401-T14水杯-4-15.00-60.00" }, Cart(f));
            ((RadioButton)Ctl(f, "rdoProductGroup")).Checked = true;
            Pump();
            Pick(f, 91410);
            // The bundle shows its PRICE_MEM2, 50, not its PRICE, 60.
            Assert.Equal("50.00", Ctl(f, "txtProduct_RealPrice").Text);
            Replies(DialogResult.OK);
            Push(f, "btnAdd_toCart");
            Assert.StartsWith("购买该套餐时数量不得低于2", msgs.Last());
            // Three dummy lines bring the cart to five. The bundle count is still 1, and the
            // five-product message wins, so that limit is checked before the bundle's least count.
            cart.Items.AddRange(new object[] { "1-a-1-1-1", "2-b-1-1-1", "3-c-1-1-1" });
            Replies(DialogResult.OK);
            Push(f, "btnAdd_toCart");
            Assert.StartsWith("每个订单最多包含5种产品", msgs.Last());
            Assert.Equal(5, cart.Items.Count);
        }

        // a callback task: the large item's rows make one cart line; submitting keeps its units,
        // finishes the task as 回访完成 and closes the form; the task list refreshes
        [Fact]
        public void CallbackTaskSubmitFinishesTheTask()
        {
            // Two one-unit outcome rows of the same PROPERTY 1 product, which the form folds into
            // one cart line.
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,PRODUCT_ID,PRODUCT_NAME,PROPERTY,COUNTS,PRICE_REAL,PRICE_TOTAL) VALUES ('T14F3','T14C01',91400,'T14电饭锅',1,1,180,180),('T14F4','T14C01',91400,'T14电饭锅',1,1,180,180)");
            var f = Callback("T14C01", 1);
            Assert.Equal(new[] { "T14C01", "9" }, new[] { "CASEID", "STATUS" }.Select(Fld(f).get_item_text));
            // Count 2 at 180.00 each from the two 91400 rows. 91401 comes from the row Callback
            // seeded.
            Assert.Equal(new[] { "91400-T14电饭锅-2-180.00-360.00", "91401-T14水杯-1-15.00-15.00" }, Cart(f));
            Pick(f, 91402, "2");
            Push(f, "btnAdd_toCart");
            Replies(DialogResult.OK, DialogResult.OK);
            Click(f, "Submit");
            // Exactly two dialogs, in this order. The second confirms the task.
            Assert.Equal(new[] { "订单提交成功！", "确认该任务已完成吗？" }, msgs);
            Assert.True(f.IsDisposed);
            // Submitting raises CALLB_CNT from 1 to 2 and sets STATUS 10.
            Assert.Equal(new object[] { 10, 2 }, Case("T14C01"));
            // The loaded outcome rows stay as they were. Only 91402 is added, as one row of 2.
            Assert.Equal(new[] { "91400:1", "91400:1", "91401:1", "91402:2" }, Rows("SELECT PRODUCT_ID,COUNTS FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='T14C01' ORDER BY PRODUCT_ID"));
            // Products loaded from the case get no detail row. The newly added 91402 gets CTYPE 0.
            Assert.Equal(new[] { "91402:2:0" }, Rows("SELECT PRODUCT_ID,COUNTS,CTYPE FROM CRM_CASE_ORDER_DETAIL WHERE CASEID='T14C01'"));
            Assert.Equal(new object[] { 2, "回访完成" }, Task("T14C01"));
            var list = Application.OpenForms.OfType<frmCallBack_Task_list>().Last();
            Assert.DoesNotContain("T14C01", Column(Grid(list), "CASEID"));
        }

        // No keeps all; Yes holds (回访, one callback more, the sale's payment undone); the fourth hold makes the case 未成单
        [Fact]
        public void HoldCountsTheCallbacksAndFailsTheCasePastTheLimit()
        {
            var f = Callback("T14C01", 1);
            Replies(DialogResult.Cancel);
            Click(f, "Hold");
            Assert.Equal("工单<T14C01>暂时不能成单，下次再回访，挂起吗？", msgs.Last());
            // Cancel leaves STATUS and CALLB_CNT unchanged.
            Assert.Equal(new object[] { 9, 1 }, Case("T14C01"));
            Replies(DialogResult.OK, DialogResult.OK);
            Click(f, "Hold");
            Assert.Equal(new object[] { 9, 2 }, Case("T14C01"));
            // Holding removes the payment but keeps the outcome row.
            Assert.Equal(new long[] { 0, 1 }, new[] { "CRM_PRODUCT_PAYMENT", "CRM_PRODUCT_STORAGE_OUTCOME" }.Select(t => Count(t, "T14C01")));
            // The task moves from 0 to 1.
            Assert.Equal(1, Task("T14C01")[0]);

            f = Callback("T14C02", 3);
            Replies(DialogResult.OK, DialogResult.OK);
            Click(f, "Hold");
            // Second to last, because another dialog follows this message. CALLB_CNT 3 becomes 4
            // here.
            Assert.StartsWith("回访次数超过设定值", msgs[msgs.Count - 2]);
            // Past the limit the case becomes 20 and keeps the raised count of 4.
            Assert.Equal(new object[] { 20, 4 }, Case("T14C02"));
            Assert.Equal(new long[] { 0, 0, 0 }, new[] { "CRM_PRODUCT_PAYMENT", "CRM_PRODUCT_STORAGE_OUTCOME", "CRM_PRODUCT_DELIVER" }.Select(t => Count(t, "T14C02")));

            // a call-in held with points; its task, with only the case type and CASEID, opens the case, and the submit credits them
            f = CallIn("01099140002");
            Pick(f, 91401, "2");
            Push(f, "btnAdd_toCart");
            string caseid = Fld(f).get_item_text("CASEID");
            Replies(DialogResult.OK);
            Click(f, "Hold");
            // Holding sets POINT_CASE to 2 × 15 = 30 without a discount for T14U02.
            Assert.Equal(new object[] { 9, 30m }, Sql("SELECT STATUS,POINT_CASE FROM CRM_CASE2 WHERE CASEID=?", caseid).Rows[0].ItemArray);
            Sql("INSERT INTO CRM_CALLBACK_TASK (CASETYPE,CASEID) VALUES (1,?)", caseid);
            f = OpenTask(caseid);
            Assert.Equal(new[] { caseid, "T14李四" }, new[] { "CASEID", "UNAME" }.Select(Fld(f).get_item_text));
            Pick(f, 91401, "2");
            Push(f, "btnAdd_toCart");
            Replies(DialogResult.OK, DialogResult.OK);
            Click(f, "Submit");
            // The points reach the customer only at submit, 0 + 30, not at hold.
            Assert.Equal(30m, Scalar("SELECT TOTAL_POINT FROM CRM_CUSTOMER WHERE USERID='T14U02'"));
        }

        // No keeps the order; Yes makes it 未成单, removes its payment, deliver and outcome rows, and fails the task
        [Fact]
        public void CancelAbandonsTheOrderAndFailsTheTask()
        {
            var f = Callback("T14C01", 1);
            Replies(DialogResult.Cancel);
            Click(f, "Cancel");
            Assert.Equal("确认要放弃该订单吗？", msgs.Last());
            // No keeps the form open as well as the case.
            Assert.False(f.IsDisposed);
            Assert.Equal(9, Case("T14C01")[0]);
            Replies(DialogResult.OK, DialogResult.OK);
            Click(f, "Cancel");
            // Yes sets STATUS 20 whatever the earlier CALLB_CNT.
            Assert.Equal(20, Case("T14C01")[0]);
            Assert.Equal(new long[] { 0, 0, 0 }, new[] { "CRM_PRODUCT_PAYMENT", "CRM_PRODUCT_STORAGE_OUTCOME", "CRM_PRODUCT_DELIVER" }.Select(t => Count(t, "T14C01")));
            Assert.Equal(new object[] { 3, "回访未完成，放弃" }, Task("T14C01"));
        }

        // submitting again writes only the changes (CTYPE 1 more, 2 removed) and moves the customer's points by the difference;
        // a carrier gives one deliver row an outcome row
        [Fact]
        public void SubmitAgainWritesTheChangesAndTheCarriersDeliverRows()
        {
            Sql("INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,PRODUCT_ID,PRODUCT_NAME,COUNTS,PRICE_REAL,PRICE_TOTAL) VALUES ('T14F2','T14C01',91402,'T14锅铲',1,5,5)");
            var f = Callback("T14C01", 1);
            // Cleared so every deliver row checked below comes from this submit.
            Sql("DELETE FROM CRM_PRODUCT_DELIVER WHERE CASEID='T14C01'");
            // Stands for points already credited, which the submit must take back.
            Sql("UPDATE CRM_CASE2 SET POINT_CASE=15 WHERE CASEID='T14C01'");
            ((ListBox)Ctl(f, "lstCart")).SelectedIndex = 1;
            Push(f, "btnRemove_fromCart");
            Pick(f, 91401, "3");
            // Answers the replace prompt for 91401, count 1 → 3.
            Replies(DialogResult.OK);
            Push(f, "btnAdd_toCart");
            Pick(f, 91400, "2");
            Push(f, "btnAdd_toCart");
            Fld(f).set_item_value("GHID_SEND", "01");
            Replies(DialogResult.OK, DialogResult.OK);
            Click(f, "Submit");
            // Detail rows hold the change: 91400 is new with 2 (CTYPE 0), 91401 went 1 → 3, so 2
            // more (CTYPE 1), and 91402 lost 1 (CTYPE 2).
            Assert.Equal(new[] { "91400:2:0", "91401:2:1", "91402:1:2" }, Rows("SELECT PRODUCT_ID,COUNTS,CTYPE FROM CRM_CASE_ORDER_DETAIL WHERE CASEID='T14C01' ORDER BY PRODUCT_ID"));
            // 91400 gets one deliver row per unit and 91401 a single row, all with carrier 01.
            Assert.Equal(new[] { "91400:01", "91400:01", "91401:01" }, Rows("SELECT PRODUCT_ID,GHID_SEND FROM CRM_PRODUCT_DELIVER WHERE CASEID='T14C01' ORDER BY PRODUCT_ID"));
            // The customer's 100 lose the case's previous 15 and gain the new 445.
            Assert.Equal(100m - 15 + 445, Scalar("SELECT TOTAL_POINT FROM CRM_CUSTOMER WHERE USERID='T14U01'"));
        }

        // a gift (case type 2) submitted with an empty cart becomes 未成单 and an order (type 1)
        [Fact]
        public void EmptyGiftSubmitFailsTheCase()
        {
            var f = Callback("T14C01", 1, 2);
            ((ListBox)Ctl(f, "lstCart")).SelectedIndex = 0;
            // Removes the only cart line, leaving the cart empty.
            Push(f, "btnRemove_fromCart");
            Replies(DialogResult.OK, DialogResult.OK);
            Click(f, "Submit");
            // Besides failing, the empty gift submit changes CASETYPE from 2 to 1.
            Assert.Equal(new object[] { 20, 1 }, Sql("SELECT STATUS,CASETYPE FROM CRM_CASE2 WHERE CASEID='T14C01'").Rows[0].ItemArray);
        }

        // 通过审核 of an order without outcome rows opens the original order in the review's tabs, to view only
        [Fact]
        public void OrderReviewOpensTheOriginalOrderToView()
        {
            Sql("INSERT INTO CRM_CASE2 (CASEID,CASETYPE,STATUS,USERID,UNAME,TEL,ADDRESS,ZIP,COUNTS) VALUES ('T14C02',1,10,'T14U01','T14张三','01099140001','北京一路1号','100080',2)");
            Menu("订单审核");
            var host = Application.OpenForms.OfType<frmDeliver_CheckOrder>().Last();
            var g = Grid(host.tabBody_subForm("frmDeliver_CheckOrder_list"));
            // Double-clicking the case's row in the list tab loads it into the edit tab.
            DoubleClick(g, 0, Row(g, "CASEID", "T14C02").Index);
            Replies(DialogResult.OK);
            // Replies answers the dialog that Past raises before the order form opens.
            Click(host.tabBody_subForm("frmDeliver_CheckOrder_edit"), "Past");
            Pump();
            var f = Application.OpenForms.OfType<frmCase_edit_order>().Last();
            Assert.Equal(new[] { "T14C02", "T14张三", "10", "2" }, new[] { "CASEID", "UNAME", "STATUS", "COUNTS" }.Select(Fld(f).get_item_text));
            // The hidden Submit and the disabled cart make the opened order read-only.
            Assert.False(Button(f, "Submit").Available || Ctl(f, "gbCart").Enabled);
        }

        // 呼叫电话 dials the toolbar's number through the main window's telephone with the long-distance prefix
        [Fact]
        public void PlaceCallDialsWithThePrefix()
        {
            var f = CallIn("01099140001");
            Button(f, "Tel").Text = "";
            Replies(DialogResult.OK);
            Click(f, "PlaceCall");
            Assert.Equal("电话号码不能为空！", msgs.Last());
            Button(f, "Tel").Text = "01099140002";
            Replies(DialogResult.OK);
            Click(f, "PlaceCall");
            // The number is dialled with 9 in front, from seat 801.
            Assert.Equal(new[] { "901099140002", "801" }, new[] { main.ATOCX.strNumber, main.ATOCX.strSeat });
        }

        // the customer picker fills the name and address and links the phone; a phone linked to another opens its links
        [Fact]
        public void PickingACustomerLinksThePhone()
        {
            var f = CallIn("01099140009");
            var fld = Fld(f);
            Replies(Choose("T14U01"));
            fld.get_item_cbobtn("UNAME").PerformClick();
            Pump();
            Assert.Equal(new[] { "T14张三", "北京市海淀区一路1号" }, new[] { "UNAME", "ADDRESS" }.Select(fld.get_item_text));
            // Picking a customer writes the phone link to CRM_CUSTOMER_TELNO.
            Assert.Equal("T14U01", Scalar("SELECT USERID FROM CRM_CUSTOMER_TELNO WHERE TEL='01099140009'"));
            int rows = 0;
            // Three dialogs: the picker, the existing-link message, and the links list, whose row
            // count is read before it is closed.
            Replies(Choose("T14U02"), DialogResult.OK, (Action<Form>)(dlg => { rows = Grid(dlg).RowCount; dlg.Close(); }));
            fld.get_item_cbobtn("UNAME").PerformClick();
            Pump(); Pump();
            // msgs[0] and msgs[1] are the two picker windows.
            Assert.Equal("该关联电话已经存在， 查看相关信息！", msgs[2]);
            Assert.Equal(1, rows);
            // Picking T14U02 added no second link for the phone.
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM CRM_CUSTOMER_TELNO WHERE TEL='01099140009'"));
        }

        // the address link offers the addresses used with this phone and fills ADDRESS and ZIP
        [Fact]
        public void AddressLinkFillsAddressAndZip()
        {
            Sql("INSERT INTO CRM_CASE2 (CASEID,STATUS,TEL,ADDRESS,ZIP) VALUES ('T14C03',10,'01099140009','广州三路3号','510620')");
            var f = CallIn("01099140009");
            Replies(Choose("广州三路3号"));
            DoubleClick(Fld(f).get_item("ADDRESS"));
            Pump();
            Assert.Equal(new[] { "广州三路3号", "510620" }, new[] { "ADDRESS", "ZIP" }.Select(Fld(f).get_item_text));
        }

        frmCase_Auto_Assgin Assign()
        {
            // Three cases at STATUS 1 and SHOW_FLAG 2, with CALLIN_CNT 0, 3 and 0.
            Sql("INSERT INTO CRM_CASE2 (CASEID,STATUS,SHOW_FLAG,CALLIN_CNT,TEL) VALUES ('T14A1',1,2,0,'01099140011'),('T14A2',1,2,3,'01099140012'),('T14A3',1,2,0,'01099140013')");
            Menu("工单分配");
            return Application.OpenForms.OfType<frmCase_Auto_Assgin>().Last();
        }

        /// <summary>
        /// Ticks the SELECT cell of the row whose col equals value.
        /// </summary>
        static void Tick(Form f, string grid, string col, string value) =>
            Row(Grid(f, grid), col, value).Cells["SELECT"].Value = true;

        // agents with their group, the signed-in one coloured; or the groups
        [Fact]
        public void AutoAssignListsAgentsOrGroups()
        {
            var f = Assign();
            var uid = Grid(f, "dgvUid");
            var agent = Row(uid, "GHID", "8001");
            Assert.Equal("库房组", agent.Cells["MEMO"].FormattedValue);
            // Only 8001 gets the CadetBlue back colour.
            Assert.Equal(System.Drawing.Color.CadetBlue, agent.DefaultCellStyle.BackColor);
            Assert.NotEqual(System.Drawing.Color.CadetBlue, Row(uid, "GHID", "8002").DefaultCellStyle.BackColor);
            var rdo = (RadioButton)Ctl(f, "rdoGroup");
            rdo.Checked = true;
            // The click is raised as well as Checked being set, so a Click handler runs as well.
            rdo.PerformClick();
            Pump();
            Assert.Contains("库房组", Column(Grid(f, "dgvUid"), "GNAME"));
        }

        // without agents or cases it asks for them; the ticked cases go round the ticked agents, and leave the list
        [Fact]
        public void AutoAssignSpreadsTheCasesEvenly()
        {
            var f = Assign();
            var btn = (Button)Ctl(f, "btnAdd");
            Tick(f, "dgvAll", "CASEID", "T14A1");
            Replies(DialogResult.OK);
            // Only a case is ticked, so this click asks for agents.
            btn.PerformClick();
            Pump();
            Tick(f, "dgvAll", "CASEID", "T14A2");
            Tick(f, "dgvAll", "CASEID", "T14A3");
            Tick(f, "dgvUid", "GHID", "8001");
            Tick(f, "dgvUid", "GHID", "8002");
            Replies(DialogResult.OK);
            btn.PerformClick();
            Pump();
            // The confirmation lists the ticked agents, each after a comma.
            Assert.Equal(new[] { "请选择分配的坐席人员！", "确实要将这些工单资料平均分配给,8001,8002吗？" }, msgs);
            // The cases go round the agents by CASEID: A1 → 8001, A2 → 8002, A3 → 8001. SHOW_FLAG
            // becomes 0, CALLIN_CNT rises by one (0→1, 3→4), and GHID equals CURRENTGHID.
            Assert.Equal(new[] { "T14A1:0:1:8001:8001", "T14A2:0:4:8002:8002", "T14A3:0:1:8001:8001" },
                Rows("SELECT CASEID,SHOW_FLAG,CALLIN_CNT,GHID,CURRENTGHID FROM CRM_CASE2 WHERE CASEID LIKE 'T14A%' ORDER BY CASEID"));
            // Assigned cases leave the grid without the form being reopened.
            Assert.DoesNotContain("T14A1", Column(Grid(f, "dgvAll"), "CASEID"));
        }
    }
}
