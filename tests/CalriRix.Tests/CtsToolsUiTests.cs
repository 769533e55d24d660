/*
 * Drives the purchase window frmStorage("8") and the list and edit forms hosted in its tabs
 * against the real database. The tests check that list fields store codes but show text, that
 * related and computed fields fill in, that a save refreshes the list, and when closing a hosted
 * form takes only its tab or the whole host. The constructor first runs Dispose to clear leftovers
 * and then inserts one test product. Dispose removes every row the tests leave: history first,
 * then orders, income and payments found by the product name, then the product itself.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalriRix;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // The ctsTools UI rules (fields, grid, toolbar, tab host) through the purchase window frmStorage("8").
    public class CtsToolsUiTests : IDisposable
    {
        const string ProductId = "99201", ProductName = "H2测试产品";

        public CtsToolsUiTests()
        {
            Program.LoadSettings();
            // Clearing first removes rows left by a run that stopped before its cleanup, so the
            // INSERT below does not hit an existing PRODUCT_ID.
            Dispose();
            Sql("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PROVIDER_ID,PRODUCT_CLASS,PROPERTY,UNITS) VALUES (?,'H2-01',?,'1001',3,1,'台')", ProductId, ProductName);
        }

        public void Dispose()
        {
            // History rows are found through the batch numbers of the orders, so they must be
            // deleted while those orders still exist; once the orders are gone this subquery
            // matches nothing.
            Sql("DELETE FROM CRM_OP_HIST WHERE OP_PARAMS IN (SELECT CONCAT('TABLE=CRM_PRODUCT_STORAGE_ORDER;KEY=',BATCH_NUM) FROM CRM_PRODUCT_STORAGE_ORDER WHERE PRODUCT_NAME=?)", ProductName);
            foreach (string t in new[] { "CRM_PRODUCT_STORAGE_ORDER", "CRM_PRODUCT_STORAGE_INCOME", "CRM_PRODUCT_PAYMENT" })
                Sql("DELETE FROM " + t + " WHERE PRODUCT_NAME=?", ProductName);
            Sql("DELETE FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=?", ProductId);
        }

        /// <summary>
        /// Gives the host's tabBody control, which the tests use to read the selected tab and to
        /// press its tabs.
        /// </summary>
        static ctsTools.Controls.TabControl Tabs(frmStorage host)
        {
            return Member<ctsTools.Controls.TabControl>(host, "tabBody");
        }

        [Fact]
        public void PurchaseOrderSavesListCodesAndTextAndLoadsBackUnchanged()
        {
            var host = new frmStorage("8");
            host.Show();
            Pump();
            // The list form sits in the host's first tab; the cast fails if another form is hosted
            // under that name.
            var list = (frmStorage_order_list)host.tabBody_subForm("frmStorage_order_list");
            Click(list, "AddNew");
            var edit = (frmStorage_order_edit)host.tabBody_subForm("frmStorage_order_edit");
            // The edit form is expected to open inside the host, not as a window of its own.
            Assert.Same(host, edit.ParentForm);
            var fld = edit.myFld;

            // The class list (SQL, codes) fills the product list; the product's relation fills its details.
            Pick(fld.get_item_cbo("PRODUCT_CLASS"), "办公用品");
            Pick(fld.get_item_cbo("PRODUCT_NAME"), ProductName);
            Assert.Equal(ProductId, fld.get_item_text("PRODUCT_ID"));
            Assert.Equal("本地供应商", fld.get_item_cbo("PROVIDER_ID").Text);
            Assert.Equal("大件产品", fld.get_item_text("PROPERTY"));
            fld.get_item("COUNTS").Text = "3";
            fld.get_item("PRICE_REAL").Text = "12.50";
            // MONEY is derived from the two fields above: 3 × 12.50 = 37.50.
            Assert.Equal("37.50", fld.get_item_text("MONEY"));
            Pick(fld.get_item_cbo("PAYWAY"), "现结");
            Pick(fld.get_item_cbo("PURPOSE"), "工程用");
            // The edit form produces the batch number before saving, and it is the key used to
            // read the row back.
            string batch = fld.get_item_text("batch_num");
            // The answer is queued before the click because the box it answers comes up during
            // Save and blocks until closed.
            Answer(DialogResult.OK);
            Click(edit, "Save");

            var row = Sql("SELECT * FROM CRM_PRODUCT_STORAGE_ORDER WHERE BATCH_NUM=?", batch).Rows[0];
            // The row holds codes where the form showed text: 现结 is stored as PAYWAY 1, 办公用品 as
            // PRODUCT_CLASS 3 and 大件产品 as PROPERTY 1. PURPOSE keeps its text 工程用, and IFPASS and
            // ISPAY are 0 on a new order.
            Assert.Equal(new object[] { 1, "工程用", 99201, "1001", 37.50m, 1, 0, 0, 3 },
                new[] { "PAYWAY", "PURPOSE", "PRODUCT_ID", "PROVIDER_ID", "MONEY", "PROPERTY", "IFPASS", "ISPAY", "PRODUCT_CLASS" }.Select(c => row[c]).ToArray());

            // The list was refreshed by the save: the grid shows the text, get_cell the code.
            var dg = Grid(list, "dgOrder");
            // Single throws unless exactly one row has the batch, so this also proves that the
            // refresh added the order once.
            int r = Enumerable.Range(0, dg.RowCount).Single(i => list.mydg.get_cell(i, "Batch_Num") == batch);
            Assert.Equal("1", list.mydg.get_cell(r, "payway"));
            Assert.Equal("现结", dg.Rows[r].Cells["PAYWAY"].FormattedValue);

            // The batch link opens the saved order; saving it unchanged leaves the row as it was.
            Link(dg, "BATCH_NUM", r);
            Assert.Equal("采购记录明细" + batch, Tabs(host).SelectedTab.Title);
            var again = (frmStorage_order_edit)Tabs(host).SelectedTab.Control;
            Assert.Equal("现结", again.myFld.get_item_text("PAYWAY"));
            // For PURPOSE the value is the text itself, matching what was stored.
            Assert.Equal("工程用", again.myFld.get_item_value("PURPOSE"));
            Assert.Equal(ProductName, again.myFld.get_item_text("PRODUCT_NAME"));
            Answer(DialogResult.OK);
            Click(again, "Save");
            // Comparing the whole ItemArray catches any column that a save without edits would
            // change.
            Assert.Equal(row.ItemArray, Sql("SELECT * FROM CRM_PRODUCT_STORAGE_ORDER WHERE BATCH_NUM=?", batch).Rows[0].ItemArray);
            host.Close();
        }

        [Fact]
        public void FinanceCheckShowsAListWithoutCodesByPositionAndColoursUnconfirmedRows()
        {
            // An unconfirmed payment (IFPASS 0) of TYPE 2 and DELIVERTYPE 1, totalling 10.50.
            Sql("INSERT INTO CRM_PRODUCT_PAYMENT (CASEID,TYPE,IFPASS,FLOW_ID,DELIVERTYPE,PRODUCT_NAME,PRICE_TOTAL) VALUES ('H2PAY1',2,0,'H2PAY1',1,?,10.50)", ProductName);
            var host = new frmStorage("6");
            host.Show();
            Pump();
            var list = (frmStorage_Payment_list)host.tabBody_subForm("frmStorage_Payment_list");
            var dg = Grid(list, "dgvStorage");
            int r = Enumerable.Range(0, dg.RowCount).Single(i => list.mydgStorage.get_cell(i, "CASEID") == "H2PAY1");
            // A yellow back colour marks the unconfirmed row.
            Assert.Equal(System.Drawing.Color.Yellow, dg.Rows[r].DefaultCellStyle.BackColor);
            // TYPE 2 is shown as 销售, taken by its position in a list that has no codes.
            Assert.Equal("销售", dg.Rows[r].Cells["TYPE"].FormattedValue);

            // Double-clicking a plain column of the row opens the payment editor in a new tab.
            DoubleClick(dg, dg.Columns["CONTRACT_ID"].Index, r);
            var edit = (frmStorage_Payment_edit)Tabs(host).SelectedTab.Control;
            Assert.Equal("自提", edit.myFld.get_item_text("DELIVERTYPE"));
            Assert.Equal("1", edit.myFld.get_item_value("DELIVERTYPE"));
            // PRICE_TOTAL of the payment row appears in the editor as MONEY_TOTAL.
            Assert.Equal("10.50", edit.myFld.get_item_text("MONEY_TOTAL"));
            host.Close();
        }

        [Fact]
        public void HostedFormsCloseTheirTabButTheFirstOneClosesTheHost()
        {
            var host = new frmStorage("8");
            host.Show();
            Pump();
            var tabs = Tabs(host);
            var list = host.tabBody_subForm("frmStorage_order_list");
            // OnMouseDown is protected, so it is called through reflection to simulate left clicks
            // on the tab strip at y = 12.
            MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            Action<int> press = x => mouseDown.Invoke(tabs, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 12, 0) });
            // The close mark is expected at the right end of the strip, 12 pixels in.
            Action pressClose = () => press(tabs.Width - 12);

            Click(list, "AddNew");
            Assert.Equal(2, tabs.TabPages.Count);
            Assert.True(tabs.ShowClose);
            // A press at x = 10 selects the first tab. Pressing close while that tab is selected
            // must leave both pages in place.
            press(10);
            Assert.Equal(0, tabs.SelectedIndex);
            pressClose();
            Assert.Equal(2, tabs.TabPages.Count);
            tabs.SelectedIndex = 1;
            pressClose();
            Assert.Equal(1, tabs.TabPages.Count);
            // With a single page left, the close mark is hidden.
            Assert.False(tabs.ShowClose);

            Click(list, "AddNew");
            var edit = host.tabBody_subForm("frmStorage_order_edit");
            // The form's own Close disposes it and removes its tab while the host stays open.
            Click(edit, "Close");
            Assert.True(edit.IsDisposed);
            Assert.Equal(1, tabs.TabPages.Count);
            Assert.False(host.IsDisposed);

            // a form closing in a background tab, while the list is selected, takes only its own tab
            Click(list, "AddNew");
            tabs.SelectedIndex = 0;
            Click(host.tabBody_subForm("frmStorage_order_edit"), "Close");
            Assert.False(host.IsDisposed);
            Assert.Equal(1, tabs.TabPages.Count);

            // Closing the form in the first tab closes the host itself.
            Click(list, "Close");
            Assert.True(host.IsDisposed);
        }
    }
}
