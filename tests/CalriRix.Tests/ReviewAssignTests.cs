/*
 * Drives three WinForms windows against the database and checks both their grids and the rows they
 * write: the order-checking window frmDeliver_CheckOrder, the picking window
 * frmDeliver_Order_Assign that hands orders to a carrier, and frmInput_order_ec that writes
 * carrier EC numbers back to orders. The constructor first calls Dispose to clear any 'T13' rows,
 * then seeds customers, a carrier department, orders, outgoing item rows, delivery rows and EC
 * rows. xUnit builds a new instance for each test and disposes it afterwards, so every test starts
 * from the same seed. Dialogs raised by a click are answered by handlers queued before that click:
 * Reply for message boxes and Search for the search form. Reply also records the text of each box
 * it answers in `said`, so a test can check which boxes appeared and how many.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CalriRix;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // Order review, picking and the carrier's EC numbers. Rows use keys 'T13%'.
    public class ReviewAssignTests : IDisposable
    {
        /// <summary>
        /// Text of every message box that a Reply handler matched and answered. Boxes no handler
        /// matched are not recorded, so a count on this list checks only the expected prompts.
        /// </summary>
        readonly List<string> said = new List<string>();

        public ReviewAssignTests()
        {
            Program.LoadSettings();
            // Runs the cleanup before seeding, so rows left by an aborted earlier run are not left
            // beside, or clashing with, the fresh inserts.
            Dispose();
            Sql("INSERT INTO CRM_PRODUCT_DELIVER_DEPT (DEPT_ID,DEPT_NAME,PERSON) VALUES ('T13','十三快递','赵六')");
            Sql("INSERT INTO CRM_CUSTOMER (USERID,UNAME,TOTAL_POINT) VALUES ('T13_U1','张三',500),('T13_U2','李四',300)");
            // Shared insert template: CASETYPE 1, COUNTS 1 and PRICE_TOTAL 199 are fixed. The
            // parameters are CASEID, CASENAME, STATUS, USERID, UNAME, PERSON, TEL, ADDRESS, ZIP
            // and POINT_CASE, in that order.
            string c = "INSERT INTO CRM_CASE2 (CASEID,CASETYPE,CASENAME,STATUS,USERID,UNAME,PERSON,TEL,ADDRESS,ZIP,COUNTS,PRICE_TOTAL,POINT_CASE) VALUES (?,1,?,?,?,?,?,?,?,?,1,199,?)";
            string bj = "北京市海淀区中关村大街1号", sh = "上海市徐汇区漕溪北路2号";
            // R orders, with status 10 or 21, are the ones the 订单审核 list shows. R1 and R3 share
            // name, customer, phone and address, which raises the similar-order warning. R4 gets
            // no items in the loop below.
            Sql(c, "T13_R1", "电饭煲订单", 10, "T13_U1", "张三", "张三", "01062345678", bj, "100080", 0);
            Sql(c, "T13_R2", "豆浆机订单", 21, "T13_U2", "李四", "李四", "13912345678", sh, "200030", 0);
            Sql(c, "T13_R3", "电饭煲订单", 10, "T13_U1", "张三", "张三", "01062345678", bj, "100080", 0);
            Sql(c, "T13_R4", "空订单", 10, "T13_U2", "王五", "王五", "02161234567", "上海市黄浦区南京东路3号", "200001", 0);
            // A orders, with status 12, are the ones the picking list shows. PERSON differs from
            // UNAME on A1 and A2 ("张三收"), so the tests can see PERSON, not UNAME, carried onto
            // delivery rows. A3 has no items.
            Sql(c, "T13_A1", "电饭煲订单", 12, "T13_U1", "张三", "张三收", "01062345678", bj, "100080", 0);
            Sql(c, "T13_A2", "豆浆机订单", 12, "T13_U2", "李四", "李四收", "13900000002", sh, "200030", 0);
            Sql(c, "T13_A3", "空订单", 12, "T13_U2", "赵六", "赵六", "13900000003", sh, "200030", 0);
            // E orders have status 16 and POINT_CASE 50, 120 and 100. The customers start at 500
            // and 300 points, and the write-back test expects 380 and 200, which are 500−120 and
            // 300−100.
            Sql(c, "T13_E1", "电饭煲订单", 16, "T13_U1", "张三", "张三", "13900000004", bj, "100080", 50);
            Sql(c, "T13_E2", "豆浆机订单", 16, "T13_U1", "张三", "张三", "13900000004", bj, "100080", 120);
            Sql(c, "T13_E3", "豆浆机订单", 16, "T13_U2", "李四", "李四", "13900000005", sh, "200030", 100);
            // Outgoing item template: USERID, PRODUCT_ID and SDATE are fixed. The parameters are
            // FLOW_ID, CASEID, PRODUCT_NAME, PRICE_REAL, COUNTS, PRICE_TOTAL and STATUS.
            string o = "INSERT INTO CRM_PRODUCT_STORAGE_OUTCOME (FLOW_ID,CASEID,USERID,PRODUCT_ID,PRODUCT_NAME,PRICE_REAL,COUNTS,PRICE_TOTAL,SDATE,STATUS) VALUES (?,?,'T13_U1',1,?,?,?,?,'2024-03-15 10:00:00',?)";
            // R4 and A3 are left out of this list, so they have no outgoing items.
            foreach (string id in new[] { "R1", "R2", "R3", "A1", "A2", "E1", "E2", "E3" })
            {
                // The item status depends on the key prefix: R gives 0, A gives 2, E gives 4. For
                // example, "A2" has 'A' first, so st is 2.
                int st = id[0] == 'R' ? 0 : id[0] == 'A' ? 2 : 4;
                // Every listed order gets item "<case>_1", one 电饭煲 at 199.
                Sql(o, "T13_" + id + "_1", "T13_" + id, "电饭煲", 199, 1, 199, st);
                // Only R1 and A1 get a second item "<case>_2", two 豆浆机 totalling 300. This is why
                // they show two rows in the item grid and why R1's payments read "199.00,300.00".
                if (id == "R1" || id == "A1") Sql(o, "T13_" + id + "_2", "T13_" + id, "豆浆机", 150, 2, 300, st);
                // Each E order also gets a delivery row for its first item, sent by carrier 'T13'
                // with status 4.
                if (id[0] == 'E') Sql("INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,CASEID,GHID_SEND,STATUS) VALUES (?,?,'T13',4)", "T13_" + id + "_1", "T13_" + id);
            }
            // EC rows all start with STATUS 0. T13_E9 names a customer and an order that are never
            // seeded; after write-back it alone ends with status 2.
            string ec = "INSERT INTO CRM_PRODUCT_DELIVER_RETURN_EC (CASEID,USERID,CASE_STATUS,UNAME,EC_NUM,STATUS) VALUES (?,?,?,'张三',?,0)";
            Sql(ec, "T13_E1", "T13_U1", "完成", "EC0001");
            Sql(ec, "T13_E2", "T13_U1", "退货", "EC0002");
            Sql(ec, "T13_E3", "T13_U2", "配送失败", "EC0003");
            Sql(ec, "T13_E9", "T13_U9", "完成", "EC0009");
        }

        /// <summary>
        /// Deletes every row keyed 'T13' in each table the tests touch. Income rows are matched on
        /// CONTRACT_ID and history rows on an OP_PARAMS text containing 'KEY=T13'. Customers and
        /// the carrier department are removed last.
        /// </summary>
        public void Dispose()
        {
            foreach (string t in new[] { "CRM_CASE2", "CRM_PRODUCT_STORAGE_OUTCOME", "CRM_PRODUCT_DELIVER", "CRM_PRODUCT_PAYMENT", "CRM_PRODUCT_DELIVER_RETURN_EC" })
                Sql("DELETE FROM " + t + " WHERE CASEID LIKE 'T13%'");
            Sql("DELETE FROM CRM_PRODUCT_STORAGE_INCOME WHERE CONTRACT_ID LIKE 'T13%'");
            Sql("DELETE FROM CRM_OP_HIST WHERE OP_PARAMS LIKE '%KEY=T13%'");
            Sql("DELETE FROM CRM_CUSTOMER WHERE USERID LIKE 'T13%'");
            Sql("DELETE FROM CRM_PRODUCT_DELIVER_DEPT WHERE DEPT_ID='T13'");
        }

        // answers the message box that holds this text and keeps what it said
        void Reply(string text, DialogResult result)
        {
            Answer(f =>
            {
                // Matching is by substring, so a short fragment such as "挂起吗" or "T13_A3" picks
                // out a box. A form without box text becomes "" and is passed over by returning
                // false.
                if (!(BoxText(f) ?? "").Contains(text)) return false;
                // Records the box text only when the handler matched it.
                said.Add(BoxText(f));
                // Setting DialogResult on a modal form closes it and returns this value to the
                // code that showed it.
                f.DialogResult = result;
                return true;
            });
        }

        static void Search(string label, string text)
        {
            // Queues a handler for the next frmSearch. With a null label it clicks Cancel, and the
            // tests show a cancelled search keeps the previous filter. Otherwise it fills the
            // field under the label and clicks Query.
            Answer(f =>
            {
                if (!(f is frmSearch)) return false;
                if (label == null) Click(f, "Cancel");
                else { Field(f, label).Text = text; Click(f, "Query"); }
                return true;
            });
        }

        // the first column of the rows, joined by commas
        static string Col(string sql) { return string.Join(",", Sql(sql).Rows.Cast<DataRow>().Select(r => r[0])); }
        /// <summary>
        /// Keeps only 'T13' keys, in grid order, so rows from other data in the shared database
        /// never affect the assertions.
        /// </summary>
        static string[] Ids(DataGridView g) { return Column(g, "CASEID").Where(s => s.StartsWith("T13")).ToArray(); }
        /// <summary>
        /// Moves the grid's current cell to the row whose col equals value, then calls Pump before
        /// the caller reads grids that follow this choice, such as the carrier's order lists.
        /// </summary>
        static void Select(DataGridView g, string col, string value) { g.CurrentCell = Row(g, col, value).Cells[col]; Pump(); }

        // the edit control after the label of a my_Field field
        static Control Field(Control f, string label)
        {
            // Finds the label by its exact text. The edit control is taken to be the next control
            // in the same parent's collection, so this depends on that ordering.
            var l = Find(f, c => c is Label && c.Text == label);
            return l.Parent.Controls[l.Parent.Controls.IndexOf(l) + 1];
        }

        static Form Tab(Form host, string title)
        {
            // Looks through the host's tab pages for the given title and returns the form hosted
            // in that page. The null result is what tests use to check that a tab was closed.
            foreach (ctsTools.Controls.TabPage p in ((ctsTools.Controls.TabControl)Find(host, c => c is ctsTools.Controls.TabControl)).TabPages)
                if (p.Title == title) return (Form)p.Control;
            return null;
        }

        static frmDeliver_CheckOrder OpenReview()
        {
            var host = new frmDeliver_CheckOrder();
            host.Show();
            Pump();
            return host;
        }

        static DataGridView List(Form host) { return Grid(Tab(host, "订单审核"), "dgvOrderList"); }

        // clicks the 审核 link of the order in a list
        static void Link(DataGridView g, string caseid)
        {
            // Written as Ui.Link because this class's own Link hides that name. The row index of
            // the order is passed as the link row.
            Ui.Link(g, "CHECK", Row(g, "CASEID", caseid).Index);
        }

        Form Review(Form host, string caseid)
        {
            // R1 and R3 raise a "相同" box before the order opens. Cancel opens the order itself,
            // while OK, as a later test shows, opens a similar-orders tab instead.
            if (caseid == "T13_R1" || caseid == "T13_R3")		// 工单中有相同、或相近的记录: open it all the same
                Answer(f => { f.DialogResult = DialogResult.Cancel; return (BoxText(f) ?? "").Contains("相同"); });
            Link(List(host), caseid);
            // The order tab is titled "订单-" plus the key; null means the order did not open.
            return Tab(host, "订单-" + caseid);
        }

        // opened while no order awaits review, the list shows and opens the orders that come later
        [Fact]
        public void ReviewListShowsSignedAndHeldOrdersAndSearchNarrowsIt()
        {
            // Shifts R statuses by 100, so the list is empty when the window opens. Then it
            // restores them to show that Query_all reloads from the database.
            Sql("UPDATE CRM_CASE2 SET STATUS=STATUS+100 WHERE CASEID LIKE 'T13_R%'");
            using (var host = OpenReview())
            {
                var list = Tab(host, "订单审核");
                Assert.Empty(Ids(List(host)));
                Sql("UPDATE CRM_CASE2 SET STATUS=STATUS-100 WHERE CASEID LIKE 'T13_R%'");
                Click(list, "Query_all");
                // Orders come back in descending CASEID order.
                Assert.Equal(new[] { "T13_R4", "T13_R3", "T13_R2", "T13_R1" }, Ids(List(host)));
                Search("客户名称", "李四");
                Click(list, "Query");
                Assert.Equal(new[] { "T13_R2" }, Ids(List(host)));
                // A cancelled search leaves the 客户名称 filter in force, so Query still shows only
                // R2. Query_all clears the filter again.
                Search(null, null);
                Click(list, "Query");
                Assert.Equal(new[] { "T13_R2" }, Ids(List(host)));
                Click(list, "Query_all");
                Assert.Equal(4, Ids(List(host)).Length);
                Assert.NotNull(Review(host, "T13_R2"));
            }
        }

        [Fact]
        public void OpeningAnOrderWarnsOfSimilarOrdersAndRecordsTheReviewer()
        {
            using (var host = OpenReview())
            {
                // Answering OK to the similar-order box opens the "与订单-T13_R1相似工单" tab instead of
                // the order. R3 matches on name, customer and address, and A1 on customer, phone
                // and address.
                Reply("相同", DialogResult.OK);
                Link(List(host), "T13_R1");
                var similar = Grid(Tab(host, "与订单-T13_R1相似工单"), "dgvOrderList");
                Assert.Contains("T13_R3", Ids(similar));
                Assert.Contains("T13_A1", Ids(similar));
                Link(similar, "T13_R1");
                var edit = Tab(host, "订单-T13_R1");
                Assert.Equal("T13_R1", Field(edit, "订单编号").Text);
                // Opening the order fills 审核人 with the current agent and puts the phone on the Tel
                // button. The item grid shows R1's two items.
                Assert.Equal(pmAgent.uid, Field(edit, "审核人").Text);
                Assert.Equal("01062345678", Button(edit, "Tel").Text);
                Assert.Equal(2, Grid(edit, "dgvList").RowCount);
                Click(edit, "Exit");
                Assert.Null(Tab(host, "订单-T13_R1"));
            }
        }

        [Fact]
        public void SaveChecksThePhoneAndWritesTheCorrectedOrder()
        {
            using (var host = OpenReview())
            {
                var edit = Review(host, "T13_R1");
                // An empty phone makes Save show the box and leave the database row as it was.
                Field(edit, "联系电话").Text = "";
                Reply("电话号码不能为空！", DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("01062345678", Col("SELECT TEL FROM CRM_CASE2 WHERE CASEID='T13_R1'"));
                Field(edit, "联系电话").Text = "13912345670";
                Field(edit, "订单名称").Text = "电饭煲订单(改)";
                Click(edit, "Save");
                // The second Save passes, so no further box is shown. The status stays 10 while
                // the new name and phone, and SH_PERSON as the current agent, are written, the tab
                // closes and the list row shows the new name.
                Assert.Single(said);
                var row = Sql("SELECT CASENAME,TEL,STATUS,SH_PERSON FROM CRM_CASE2 WHERE CASEID='T13_R1'").Rows[0];
                Assert.Equal(new object[] { "电饭煲订单(改)", "13912345670", 10, pmAgent.uid }, row.ItemArray);
                Assert.Null(Tab(host, "订单-T13_R1"));
                Assert.Equal("电饭煲订单(改)", Row(List(host), "CASEID", "T13_R1").Cells["CASENAME"].Value);
            }
        }

        [Fact]
        public void OrderValidityRules()
        {
            // Builds a checker over a Hashtable of six fields and returns judge_case_validity.
            // Each case row holds the six inputs and then the single message expected.
            Func<string, string, string, string, string, string, bool> valid = (tel, caller, address, uname, counts, total) =>
                new tvs_submit_check_order("T13_R1", new Hashtable { { "TEL", tel }, { "CALLER", caller }, { "ADDRESS", address }, { "UNAME", uname }, { "COUNTS", counts }, { "PRICE_TOTAL", total } }, "CRM_CASE2").judge_case_validity();
            // An empty TEL with CALLER set passes the phone check and fails on the address
            // instead. "1591234567" has 10 digits and is refused as a mobile number, while the
            // 8-digit "62345678" is accepted.
            var cases = new[]
            {
                new[] { "", "", "北京", "张三", "1", "199", "电话号码不能为空！" },
                new[] { "010-6234x", "", "北京", "张三", "1", "199", "电话号码格式不正确，包含非法字符！" },
                new[] { "1591234567", "", "北京", "张三", "1", "199", "手机号码必须是11位！" },
                new[] { "", "62345678", "", "张三", "1", "199", "详细地址不能为空！" },
                new[] { "62345678", "", "北京", "", "1", "199", "客户名称不能为空！" },
                new[] { "62345678", "", "北京", "张三", "0", "199", "购买数量不能为0！" },
                new[] { "62345678", "", "北京", "张三", "1", "0", "购买总价不能为0！" },
            };
            foreach (var c in cases)
            {
                // Cleared on every pass, so each case must raise exactly its own message and
                // nothing else.
                said.Clear();
                Reply(c[6], DialogResult.OK);
                Assert.False(valid(c[0], c[1], c[2], c[3], c[4], c[5]));
                Assert.Equal(new[] { c[6] }, said);
            }
            // This table has no COUNTS or PRICE_TOTAL keys, yet it still passes the check.
            var ht = new Hashtable { { "TEL", "13912345678" }, { "ADDRESS", "北京" }, { "UNAME", "张三" }, { "PERSON", "" } };
            Assert.True(new tvs_submit_check_order("T13_R1", ht, "CRM_CASE2").judge_case_validity());
            Assert.Equal("张三", ht["PERSON"]);		// the contact defaults to the customer
        }

        [Fact]
        public void ApprovingAnOrderPassesItsItemsOnToFinance()
        {
            using (var host = OpenReview())
            {
                // Past moves the order from 10 to 11, sets both outgoing items from 0 to 1 and
                // writes one payment of TYPE 2 for each item. Ordered by FLOW_ID, _1 comes before
                // _2, giving 199.00 then 300.00.
                Click(Review(host, "T13_R1"), "Past");
                Assert.Equal("11", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_R1'"));
                Assert.Equal("2", Col("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='T13_R1' AND STATUS=1"));
                Assert.Equal("199.00,300.00", Col("SELECT PRICE_TOTAL FROM CRM_PRODUCT_PAYMENT WHERE CASEID='T13_R1' AND TYPE=2 ORDER BY FLOW_ID"));
                Assert.Null(Tab(host, "订单-T13_R1"));
                Assert.DoesNotContain("T13_R1", Ids(List(host)));
            }
        }

        [Fact]
        public void AnOrderWithoutItemsOffersTheOriginalOrder()
        {
            using (var host = OpenReview())
            {
                // R4 has no outgoing items, so Past asks to open the original order. OK opens it
                // in a frmCase_edit_order tab and leaves the status at 10.
                Reply("注意：订单<T13_R4>没有产品出库清单，查看原始订单吗？", DialogResult.OK);
                Click(Review(host, "T13_R4"), "Past");
                Pump();
                var original = Tab(host, "原始订单-T13_R4");
                Assert.IsType<frmCase_edit_order>(original);
                Assert.Equal("T13_R4", Field(original, "订单编号").Text);		// the form of an order type, in view mode
                Assert.Equal("10", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_R4'"));
            }
        }

        [Fact]
        public void HoldCountsTheCallbackAndDropsThePayments()
        {
            // Seeds a payment for R2 so the test can see Hold delete it.
            Sql("INSERT INTO CRM_PRODUCT_PAYMENT (CASEID,TYPE,FLOW_ID) VALUES ('T13_R2',2,'T13_R2_1')");
            using (var host = OpenReview())
            {
                Reply("工单<T13_R2>暂时不能通过审核，下次再审，挂起吗？", DialogResult.OK);
                Click(Review(host, "T13_R2"), "Hold");
                var row = Sql("SELECT STATUS,CALLB_CNT,FIRST_DATE,LAST_DATE FROM CRM_CASE2 WHERE CASEID='T13_R2'").Rows[0];
                // R2 stays at 21, and CALLB_CNT goes from 0 to 1. After this first hold,
                // FIRST_DATE and LAST_DATE are equal.
                Assert.Equal(21, row[0]);
                Assert.Equal(1, row[1]);
                Assert.Equal(row[2], row[3]);
                Assert.Equal("0", Col("SELECT COUNT(*) FROM CRM_PRODUCT_PAYMENT WHERE CASEID='T13_R2'"));
                Assert.Null(Tab(host, "订单-T13_R2"));
            }
        }

        [Fact]
        public void HoldIsDeclinedOrTurnsIntoAFailedOrderPastItsLimits()
        {
            using (var host = OpenReview())
            {
                // Declining the hold leaves CALLB_CNT at 0 but still closes the order tab.
                Reply("挂起吗", DialogResult.Cancel);
                Click(Review(host, "T13_R2"), "Hold");
                Assert.Equal("0", Col("SELECT CALLB_CNT FROM CRM_CASE2 WHERE CASEID='T13_R2'"));
                Assert.Null(Tab(host, "订单-T13_R2"));		// closed all the same

                // With three callbacks already counted, Hold shows the over-limit box and sets the
                // order to 20.
                Sql("UPDATE CRM_CASE2 SET CALLB_CNT=3 WHERE CASEID='T13_R2'");
                Reply("回访次数超过设定值，自动进入‘未成单’状态", DialogResult.OK);
                Reply("挂起吗", DialogResult.OK);
                Click(Review(host, "T13_R2"), "Hold");
                Assert.Equal("20", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_R2'"));

                // Puts R2 back at 21 with one callback and a FIRST_DATE six days ago. Query_all is
                // needed because at 20 the order had left the list. Hold then shows the
                // over-deadline box and again sets 20.
                Sql("UPDATE CRM_CASE2 SET STATUS=21,CALLB_CNT=1,FIRST_DATE=? WHERE CASEID='T13_R2'", DateTime.Now.AddDays(-6).ToString());
                Click(Tab(host, "订单审核"), "Query_all");
                Reply("回访超过设定期限，自动进入‘未成单’状态", DialogResult.OK);
                Reply("挂起吗", DialogResult.OK);
                Click(Review(host, "T13_R2"), "Hold");
                Assert.Equal("20", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_R2'"));
                // Five boxes: the declined hold, the limit box and its hold, and the deadline box
                // and its hold.
                Assert.Equal(5, said.Count);
            }
        }

        [Fact]
        public void AbandoningAnOrderAsksAndRemovesItsItems()
        {
            using (var host = OpenReview())
            {
                var edit = Review(host, "T13_R3");
                // Cancel keeps the order at 10 with its tab open. OK sets 20, deletes its outgoing
                // items and closes the tab.
                Reply("确认要放弃该订单吗？", DialogResult.Cancel);
                Click(edit, "Cancel");
                Assert.Equal("10", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_R3'"));
                Assert.NotNull(Tab(host, "订单-T13_R3"));
                Reply("确认要放弃该订单吗？", DialogResult.OK);
                Click(edit, "Cancel");
                Assert.Equal("20", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_R3'"));
                Assert.Equal("0", Col("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='T13_R3'"));
                Assert.Null(Tab(host, "订单-T13_R3"));
            }
        }

        [Fact]
        public void PlaceCallDialsWithTheLongDistanceOrLocalPrefix()
        {
            using (var main = new frmMain())
            using (var host = OpenReview())
            {
                pmSys.mainForm = main;		// as Program.Main does
                // Each pair is the number on the Tel button and the number expected in ATOCX.
                // "01062345678" gets the "17909" prefix, the 8-digit "62345678" gets "9", and the
                // 4-digit "8002" is dialled unchanged. The seat is always the agent's.
                pmSys.pre_DDD = "17909";
                pmSys.pre_Local = "9";
                var edit = Review(host, "T13_R1");
                foreach (var call in new[] { new[] { "01062345678", "1790901062345678" }, new[] { "62345678", "962345678" }, new[] { "8002", "8002" } })
                {
                    Button(edit, "Tel").Text = call[0];
                    Reply("确实要拨打号码<" + call[0] + ">吗?", DialogResult.OK);
                    Click(edit, "PlaceCall");
                    Assert.Equal(call[1], main.ATOCX.strNumber);
                    Assert.Equal(pmAgent.seatNum, main.ATOCX.strSeat);
                }
                // An empty number only shows a box. ATOCX keeps "8002" from the last call, and
                // said holds three confirmations plus this box.
                Button(edit, "Tel").Text = "";
                Reply("电话号码不能为空！", DialogResult.OK);
                Click(edit, "PlaceCall");
                Assert.Equal(4, said.Count);
                Assert.Equal("8002", main.ATOCX.strNumber);
            }
        }

        [Fact]
        public void PreviousAndNextWalkTheListAndStopAtItsEnds()
        {
            using (var host = OpenReview())
            {
                // Filtering on "T13_R" makes the list R4, R3, R2, R1, which is the order Previous
                // and Next walk through.
                Search("工单编号", "T13_R");
                Click(Tab(host, "订单审核"), "Query");
                var edit = Review(host, "T13_R2");
                // Previous from R2 loads R3 into the same form, which is retitled "工单-T13_R3" and
                // refills 审核人 and Tel.
                Click(edit, "Previous");
                Assert.Equal("T13_R3", Field(edit, "订单编号").Text);
                Assert.Same(edit, Tab(host, "工单-T13_R3"));
                Assert.Equal(new[] { pmAgent.uid, "01062345678" }, new[] { Field(edit, "审核人").Text, Button(edit, "Tel").Text });
                Click(edit, "Next");
                Click(edit, "Next");
                Assert.Equal("T13_R1", Field(edit, "订单编号").Text);
                Assert.Equal(2, Grid(edit, "dgvList").RowCount);
                // Next past R1 shows the end box and stays put. Three Previous clicks then go
                // R1→R2→R3→R4, where the item grid is empty.
                Reply("已到记录尾，请按<上一条>查看！", DialogResult.OK);
                Click(edit, "Next");
                Click(edit, "Previous");
                Click(edit, "Previous");
                Click(edit, "Previous");
                Assert.Equal("T13_R4", Field(edit, "订单编号").Text);
                Assert.Equal(0, Grid(edit, "dgvList").RowCount);
                // Previous at R4 shows the start box and stays on R4, making two boxes in all.
                Reply("已到记录首，请按<下一条>查看！", DialogResult.OK);
                Click(edit, "Previous");
                Assert.Equal(2, said.Count);
                Assert.Equal("T13_R4", Field(edit, "订单编号").Text);
            }
        }

        [Fact]
        public void AddressLinkFillsAddressAndZip()
        {
            using (var host = OpenReview())
            {
                var edit = Review(host, "T13_R1");
                Control address = Field(edit, "详细地址"), zip = Field(edit, "邮编");
                // Cancelling the address search leaves the emptied address empty.
                Answer(f => { if (!(f is frmSearch_Address)) return false; Click(f, "Cancel"); return true; });
                address.Text = "";
                DoubleClick(address);
                Assert.Equal("", address.Text);
                zip.Text = "";
                // Picking the row with ZIP 100080 fills both the address and the zip, which the
                // test emptied first.
                Answer(f =>
                {
                    if (!(f is frmSearch_Address)) return false;
                    Select(Grid(f, "dgvAddress"), "ZIP", "100080");
                    Click(f, "Select");
                    return true;
                });
                DoubleClick(address);
                Assert.Equal("北京市海淀区中关村大街1号", address.Text);
                Assert.Equal("100080", zip.Text);
            }
        }

        static frmDeliver_Order_Assign OpenPicking()
        {
            var frm = new frmDeliver_Order_Assign();
            frm.Show();
            Pump();
            // Picks carrier T13, so the lists that follow are for that carrier.
            Select(Grid(frm, "dgD_Dept"), "DEPT_ID", "T13");
            return frm;
        }

        [Fact]
        public void PickingListsCarriersAndPaidOrdersAndSearchNarrowsThem()
        {
            // A delivery row with status 3 for carrier '01' appears in dgAssign as soon as the
            // window opens, before any carrier is chosen.
            Sql("INSERT INTO CRM_PRODUCT_DELIVER (FLOW_ID,CASEID,GHID_SEND,STATUS) VALUES ('T13_D1_1','T13_D1','01',3)");		// 同城快递, the first carrier
            using (var frm = new frmDeliver_Order_Assign())
            {
                frm.Show();
                Pump();
                Assert.Equal(new[] { "T13_D1" }, Ids(Grid(frm, "dgAssign")));
                Select(Grid(frm, "dgD_Dept"), "DEPT_ID", "T13");
                var orders = Grid(frm, "dgUnAssign");
                // After choosing T13, the status-12 orders A1 to A3 are listed with the order's
                // PERSON. Nothing is yet assigned to T13.
                Assert.Equal(new[] { "T13_A1", "T13_A2", "T13_A3" }, Ids(orders));
                Assert.Equal("张三收", orders.Rows[0].Cells["PERSON"].Value);
                Assert.Equal(0, Grid(frm, "dgAssign").RowCount);
                // "徐汇" matches only the Shanghai address shared by A2 and A3, and a cancelled
                // search keeps that filter.
                Search("地址", "徐汇");
                Click(frm, "Query");
                Assert.Equal(new[] { "T13_A2", "T13_A3" }, Ids(orders));
                Search(null, null);
                Click(frm, "Query");
                Assert.Equal(new[] { "T13_A2", "T13_A3" }, Ids(orders));
            }
        }

        [Fact]
        public void AssigningAnOrderHandsEachItemToTheCarrier()
        {
            // Gives A1 a MOBILE so the test can see it copied to the delivery rows.
            Sql("UPDATE CRM_CASE2 SET MOBILE='13900000001' WHERE CASEID='T13_A1'");
            using (var frm = OpenPicking())
            {
                Select(Grid(frm, "dgUnAssign"), "CASEID", "T13_A1");
                Click(frm, "Assign");
                // Assign sets the order to 15 with GHID_SEND 'T13', and both outgoing items to
                // status 3 for that carrier.
                Assert.Equal(new object[] { 15, "T13" }, Sql("SELECT STATUS,GHID_SEND FROM CRM_CASE2 WHERE CASEID='T13_A1'").Rows[0].ItemArray);
                Assert.Equal("2", Col("SELECT COUNT(*) FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='T13_A1' AND STATUS=3 AND GHID_SEND='T13'"));
                var deliver = Sql("SELECT PRODUCT_NAME,PERSON,TEL,MOBILE,ADDRESS,GHID_DELIVER,IFPRINT,STATUS FROM CRM_PRODUCT_DELIVER WHERE CASEID='T13_A1' AND GHID_SEND='T13' ORDER BY FLOW_ID");
                // Row 1 is item _2, the 豆浆机. It carries the order's PERSON, TEL, MOBILE and
                // ADDRESS, the current agent as GHID_DELIVER, IFPRINT 0 and status 3. dgAssign
                // shows one row per item, so two here.
                Assert.Equal(new object[] { "豆浆机", "张三收", "01062345678", "13900000001", "北京市海淀区中关村大街1号", pmAgent.uid, 0, 3 }, deliver.Rows[1].ItemArray);
                var assigned = Grid(frm, "dgAssign");
                Assert.Equal(2, assigned.RowCount);
                Assert.Equal("张三收", assigned.Rows[0].Cells["PERSON"].FormattedValue);
                Assert.DoesNotContain("T13_A1", Ids(Grid(frm, "dgUnAssign")));

                Select(Grid(frm, "dgUnAssign"), "CASEID", "T13_A3");		// no items: back to review
                // A3 has no items, so Assign asks about a fresh check instead. OK returns it to
                // 21.
                Reply("注意：订单<T13_A3>没有产品出库清单，需要重新审核吗？", DialogResult.OK);
                Click(frm, "Assign");
                Assert.Equal("21", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_A3'"));
            }
        }

        [Fact]
        public void AssignAllAndCancelAllNeedACarrierAndMoveEveryListedOrder()
        {
            using (var frm = OpenPicking())
            {
                Search("工单编号", "T13_A");
                Click(frm, "Query");
                // After the confirmation, A3's own box is matched by its key and answered Cancel,
                // so A3 stays unassigned. A1's two items and A2's one make three delivery rows at
                // status 3.
                Reply("是否将订单全部分拣给<十三快递>？", DialogResult.OK);
                Reply("T13_A3", DialogResult.Cancel);
                Click(frm, "Assign_All");
                Assert.Equal(new[] { "T13_A3" }, Ids(Grid(frm, "dgUnAssign")));
                Assert.Equal("3", Col("SELECT COUNT(*) FROM CRM_PRODUCT_DELIVER WHERE CASEID LIKE 'T13_A%' AND STATUS=3"));
                // Remove_All_Assign deletes those delivery rows and returns A1 and A2 to status 12
                // with an empty GHID_SEND.
                Reply("是否将分拣给<十三快递>订单全部取消？", DialogResult.OK);
                Click(frm, "Remove_All_Assign");
                Assert.Equal(0, Grid(frm, "dgAssign").RowCount);
                Assert.Equal("0", Col("SELECT COUNT(*) FROM CRM_PRODUCT_DELIVER WHERE CASEID LIKE 'T13_A%'"));
                Assert.Equal("2", Col("SELECT COUNT(*) FROM CRM_CASE2 WHERE CASEID IN ('T13_A1','T13_A2') AND STATUS=12 AND GHID_SEND=''"));

                // With no carrier selected, both buttons only ask for one. That makes five boxes
                // in all.
                Grid(frm, "dgD_Dept").CurrentCell = null;
                Reply("请从右列表中选择配送部门", DialogResult.OK);
                Click(frm, "Assign_All");
                Reply("请从右列表中选择配送部门", DialogResult.OK);
                Click(frm, "Remove_All_Assign");
                Assert.Equal(5, said.Count);
            }
        }

        [Fact]
        public void CancellingAnAssignmentAsksAndReturnsTheOrderToPicking()
        {
            using (var frm = OpenPicking())
            {
                Select(Grid(frm, "dgUnAssign"), "CASEID", "T13_A2");
                Click(frm, "Assign");
                // Cancel keeps A2's single assigned row. OK returns the order to 12 and its item
                // to 2 with GHID_SEND cleared, deletes the delivery row and lists the order for
                // picking again.
                Reply("是否要取消已分拣的订单？", DialogResult.Cancel);
                Click(frm, "Remove_Assign");
                Assert.Equal(1, Grid(frm, "dgAssign").RowCount);
                Reply("是否要取消已分拣的订单？", DialogResult.OK);
                Click(frm, "Remove_Assign");
                Assert.Equal("12", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID='T13_A2' AND GHID_SEND=''"));
                Assert.Equal("2", Col("SELECT STATUS FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID='T13_A2' AND GHID_SEND=''"));
                Assert.Equal("0", Col("SELECT COUNT(*) FROM CRM_PRODUCT_DELIVER WHERE CASEID='T13_A2'"));
                Assert.Contains("T13_A2", Ids(Grid(frm, "dgUnAssign")));
            }
        }

        static frmInput_order_ec OpenEc()
        {
            var frm = new frmInput_order_ec();
            frm.Show();
            Pump();
            return frm;
        }

        [Fact]
        public void EcWindowListsDeliveringOrdersAndFiltersTheCarrierRows()
        {
            // Marks E1's EC row 1 and E2's 2, so each refresh button has something to show.
            Sql("UPDATE CRM_PRODUCT_DELIVER_RETURN_EC SET STATUS=1 WHERE CASEID='T13_E1'");
            Sql("UPDATE CRM_PRODUCT_DELIVER_RETURN_EC SET STATUS=2 WHERE CASEID='T13_E2'");
            using (var frm = OpenEc())
            {
                var ec = Grid(frm, "dgvReturnEc");
                // dgvCase lists the status-16 orders. dgvReturnEc opens on status-0 rows, which
                // include E9 even though it has no order.
                Assert.Equal(new[] { "T13_E1", "T13_E2", "T13_E3" }, Ids(Grid(frm, "dgvCase")));
                Assert.Equal(new[] { "T13_E3", "T13_E9" }, Ids(ec));
                // Refresh_Success shows status-1 rows, with the status shown as "已导入".
                // Refresh_Fail shows status 2, and Refresh_NoInput status 0.
                Click(frm, "Refresh_Success");
                Assert.Equal(new[] { "T13_E1" }, Ids(ec));
                Assert.Equal("已导入", ec.Rows[0].Cells["STATUS"].FormattedValue);
                Click(frm, "Refresh_Fail");
                Assert.Equal(new[] { "T13_E2" }, Ids(ec));
                Click(frm, "Refresh_NoInput");
                Assert.Equal(new[] { "T13_E3", "T13_E9" }, Ids(ec));
            }
        }

        [Fact]
        public void WritingEcNumbersBackFinishesReturnsOrFailsEachOrder()
        {
            using (var frm = OpenEc())
            {
                // Update_ec handles every status-0 EC row, so both grids lose their T13 rows.
                Click(frm, "Update_ec");
                Assert.Empty(Ids(Grid(frm, "dgvCase")));
                Assert.Empty(Ids(Grid(frm, "dgvReturnEc")));
            }
            // For E1, E2 and E3, whose CASE_STATUS is 完成, 退货 and 配送失败, the orders become 18, 29
            // and 30 and take their EC numbers. Items and deliveries become 7, 5 and 8, and
            // payment types 4, 3 and 8.
            Assert.Equal("18,29,30", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID LIKE 'T13_E%' ORDER BY CASEID"));
            Assert.Equal("EC0001,EC0002,EC0003", Col("SELECT EC_NUM FROM CRM_CASE2 WHERE CASEID LIKE 'T13_E%' ORDER BY CASEID"));
            Assert.Equal("7,5,8", Col("SELECT STATUS FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE CASEID LIKE 'T13_E%' ORDER BY CASEID"));
            Assert.Equal("7,5,8", Col("SELECT STATUS FROM CRM_PRODUCT_DELIVER WHERE CASEID LIKE 'T13_E%' ORDER BY CASEID"));
            Assert.Equal("4,3,8", Col("SELECT TYPE FROM CRM_PRODUCT_PAYMENT WHERE CASEID LIKE 'T13_E%' ORDER BY CASEID"));
            // Only two income rows are written, with PTYPE 2 and 3.
            Assert.Equal("2,3", Col("SELECT PTYPE FROM CRM_PRODUCT_STORAGE_INCOME WHERE CONTRACT_ID LIKE 'T13_E%' ORDER BY CONTRACT_ID"));
            Assert.Equal("380.00,200.00", Col("SELECT TOTAL_POINT FROM CRM_CUSTOMER WHERE USERID LIKE 'T13%' ORDER BY USERID"));
            // The three matched EC rows become 1, while E9, which has no order, becomes 2.
            Assert.Equal("1,1,1,2", Col("SELECT STATUS FROM CRM_PRODUCT_DELIVER_RETURN_EC WHERE CASEID LIKE 'T13%' ORDER BY CASEID"));
        }

        [Fact]
        public void AnOrderNotOutForDeliveryIsSkippedAndTheRestWrittenBack()
        {
            // E1 at 15 is not handled. Its EC row stays 0 and listed, while E2 and E3 after it are
            // still written back.
            Sql("UPDATE CRM_CASE2 SET STATUS=15 WHERE CASEID='T13_E1'");		// the first row listed
            using (var frm = OpenEc())
            {
                Click(frm, "Update_ec");
                Assert.Equal(new[] { "T13_E1" }, Ids(Grid(frm, "dgvReturnEc")));
            }
            Assert.Equal("15,29,30", Col("SELECT STATUS FROM CRM_CASE2 WHERE CASEID LIKE 'T13_E%' ORDER BY CASEID"));
            Assert.Equal("0,1,1,2", Col("SELECT STATUS FROM CRM_PRODUCT_DELIVER_RETURN_EC WHERE CASEID LIKE 'T13%' ORDER BY CASEID"));
        }

        [Fact]
        public void DeletingEcRowsAsksFirstAndGoesByOrder()
        {
            // Only E9 has status 2, so Refresh_Fail lists just that row for the single Delete.
            Sql("UPDATE CRM_PRODUCT_DELIVER_RETURN_EC SET STATUS=2 WHERE CASEID='T13_E9'");
            using (var frm = OpenEc())
            {
                Click(frm, "Refresh_Fail");
                Reply("确实要删除该记录吗？", DialogResult.Cancel);
                Click(frm, "Delete");
                Assert.Equal(new[] { "T13_E9" }, Ids(Grid(frm, "dgvReturnEc")));
                Reply("确实要删除该记录吗？", DialogResult.OK);
                Click(frm, "Delete");
                Assert.Empty(Ids(Grid(frm, "dgvReturnEc")));
                // Marks every T13 EC row 1 so Refresh_Success lists them all for Delete_All. The
                // three boxes are the declined delete, the accepted delete and the delete-all
                // confirmation.
                Sql("UPDATE CRM_PRODUCT_DELIVER_RETURN_EC SET STATUS=1 WHERE CASEID LIKE 'T13%'");
                Click(frm, "Refresh_Success");
                Reply("确实要删除所有记录吗？", DialogResult.OK);
                Click(frm, "Delete_All");
                Assert.Equal("0", Col("SELECT COUNT(*) FROM CRM_PRODUCT_DELIVER_RETURN_EC WHERE CASEID LIKE 'T13%'"));
                Assert.Equal(3, said.Count);
            }
        }

        [Fact]
        public void ImportWithoutAFileSaysSoAndAddsNothing()
        {
            using (var frm = OpenEc())
            {
                // Inside the import dialog, the test clicks Next with no file chosen, expects the
                // 请选择一个Excel文件！ box, then cancels. The dialog must be gone afterwards and the four
                // seeded EC rows untouched.
                Answer(f =>
                {
                    if (!(f is frmTranExcelToSql)) return false;
                    Reply("请选择一个Excel文件！", DialogResult.OK);
                    Ctl<Button>(f, "btnNext").PerformClick();
                    Ctl<Button>(f, "btnCancel").PerformClick();
                    return true;
                });
                Click(frm, "Input_ec");
                Assert.Single(said);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is frmTranExcelToSql);
                Assert.Equal("4", Col("SELECT COUNT(*) FROM CRM_PRODUCT_DELIVER_RETURN_EC WHERE CASEID LIKE 'T13%'"));
            }
        }
    }
}
