/*
 * Drives the product, bundle and supplier screens (frmProduct_Info with type "0" or "1",
 * frmProduct_Supply) and checks what they write to CRM_PRODUCT_INFO, CRM_PRODUCT_SET_DETIAL and
 * CRM_PRODUCT_PROVIDER. Test data is kept to product ids 9900–9999 and supplier ids starting with
 * T9. The constructor clears these ranges through Dispose and adds suppliers T9S1 and T9S2; each
 * test adds its own products through Product. Message boxes are answered by Reply, which keeps the
 * last text in said for the assertion after the click. Search dialogs and the supplier picker are
 * answered by Answer handlers. Each host is shown, pumped, and disposed by a using block.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CalriRix;
using Xunit;
using static CalriRix.Tests.Ui;

namespace CalriRix.Tests
{
    // Products, bundles and suppliers (产品信息, 产品套餐, 供应商 of the main menu): frmProduct_Info, frmProduct_Supply.
    public class ProductTests : IDisposable
    {
        string said = "";	// the text of the last message box answered

        public ProductTests()
        {
            Program.LoadSettings();
            // Clears rows left by an earlier run that ended before Dispose, so the supplier INSERT
            // does not meet existing T9 keys.
            Dispose();
            Sql("INSERT INTO CRM_PRODUCT_PROVIDER (PROVIDER_ID,PROVIDER_NAME) VALUES ('T9S1','T9供应商一'),('T9S2','T9供应商二')");
        }

        public void Dispose()
        {
            // Bundle details are deleted before the products they name, by the same 9900–9999 id
            // range.
            Sql("DELETE FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID BETWEEN 9900 AND 9999");
            Sql("DELETE FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID BETWEEN 9900 AND 9999");
            Sql("DELETE FROM CRM_PRODUCT_PROVIDER WHERE PROVIDER_ID LIKE 'T9%'");
        }

        /// <summary>
        /// The defaults give no supplier, price 0 and PRODUCT_TYPE 0; bundles are added with type
        /// 1, which the type-0 list leaves out.
        /// </summary>
        static void Product(int id, string code, string name, string provider = null, decimal price = 0, int type = 0)
        {
            Sql("INSERT INTO CRM_PRODUCT_INFO (PRODUCT_ID,PRODUCT_CODE,PRODUCT_NAME,PROVIDER_ID,PRICE,PRODUCT_TYPE) VALUES (?,?,?,?,?,?)", id, code, name, provider, price, type);
        }

        static string[] Ids(Form list, string col)
        {
            // Cell values are turned into strings, with a null cell giving "", so the ids can be
            // compared with string literals.
            return Grid(list).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col].Value + "").ToArray();
        }

        static void Select(DataGridView g, string col, string value)
        {
            // Clearing the current cell first makes the change happen even when the wanted row is
            // already current, so the form's selection code runs every time.
            g.CurrentCell = null;
            // Selects the first row whose column equals value; First throws, and the test fails,
            // when no row matches.
            g.CurrentCell = g.Rows.Cast<DataGridViewRow>().First(r => r.Cells[col].Value + "" == value).Cells[0];
            Pump();
        }

        // answers the next message box with r and keeps its text
        void Reply(DialogResult r)
        {
            // Resetting said means a click that shows no box leaves it empty, not holding the text
            // of an earlier box.
            said = "";
            Answer(f =>
            {
                said = BoxText(f);
                f.DialogResult = r;
                return true;
            });
        }

        static object Cell(string sql)
        {
            DataTable dt = Sql(sql);
            // Returns null only when the query yields no row; an aggregate over no rows still
            // returns one row, whose value is DBNull.
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        // types T9 into the name box of the cart and presses Enter
        static void Search(Form edit)
        {
            var name = Ctl<TextBox>(edit, "txtProduct_name");
            name.Text = "T9";
            // Pressing Enter runs the cart's product search, which fills dgvProduct with the
            // products whose names match T9.
            Enter(name);
        }

        static frmProduct_Info Open(string type)
        {
            // The type string picks the list: "0" gives plain products and "1" gives bundles,
            // whose new records start with PRODUCT_TYPE 1.
            var host = new frmProduct_Info(type);
            host.Show();
            Pump();
            return host;
        }

        // 增加 opens 新建产品记录; 保存 writes the product with its PYM, agent, date and level 国际品牌 (3), and
        // the list, opened empty, shows it and opens it by its name link.
        [Fact]
        public void ProductIsAdded()
        {
            using (var host = Open("0"))
            {
                var list = host.tabBody_subForm("frmProduct_Info_list");
                Click(list, "AddNew");
                var edit = host.tabBody_subForm("frmProduct_Info_edit");
                var fld = Fld(edit);
                fld.get_item("PRODUCT_ID").Text = "9901";
                fld.get_item("PRODUCT_CODE").Text = "T9A01";
                fld.get_item("PRODUCT_NAME").Text = "T9电饭锅";
                // Focus leaves the name box as a user's would before the save; the PYM checked
                // below is T9DFG.
                fld.get_item("PRODUCT_NAME").Focus();
                fld.get_item("PRICE").Focus();
                fld.set_item_text("PROVIDER_ID", "T9S1");
                // 国际品牌 is stored as LEVELS 3 and shown again by name in the list.
                Pick((ComboBox)fld.get_item("LEVELS"), "国际品牌");
                Reply(DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("添加产品信息成功！", said);
                DataRow r = Sql("SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9901").Rows[0];
                Assert.Equal("T9DFG", r["PYM"]);
                Assert.Equal("T9S1", r["PROVIDER_ID"]);
                Assert.Equal("8001", r["GHID"]);
                Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), r["CDATE"]);
                Assert.Equal(0, r["PRODUCT_TYPE"]);
                Assert.Equal(3, r["LEVELS"]);
                Assert.Contains("9901", Ids(list, "PRODUCT_ID"));
                Assert.Equal("国际品牌", Row(Grid(list), "PRODUCT_ID", "9901").Cells["LEVELS"].FormattedValue);
                var tabs = Member<ctsTools.Controls.TabControl>(host, "tabBody");
                // Selects the list tab again, since the edit tab is still current after the save.
                tabs.SelectedIndex = 0;
                Select(Grid(list), "PRODUCT_ID", "9901");
                Link(Grid(list), "PRODUCT_NAME", Grid(list).CurrentCell.RowIndex);
                // The name link opens a tab titled with the product id, here 产品-9901.
                Assert.Equal("产品-9901", tabs.SelectedTab.Title);
            }
        }

        // What Check_Info refuses is not written: an empty code, a code of another product, a
        // minimum stock that is no number, an empty name.
        [Fact]
        public void ProductChecksRefuseTheSave()
        {
            Product(9901, "T9A01", "T9甲");
            using (var host = Open("0"))
            {
                Click(host.tabBody_subForm("frmProduct_Info_list"), "AddNew");
                var edit = host.tabBody_subForm("frmProduct_Info_edit");
                var fld = Fld(edit);
                fld.get_item("PRODUCT_ID").Text = "9902";
                fld.get_item("PRODUCT_NAME").Text = "T9乙";
                // Each case gives a code, a minimum stock and the message expected; a refused save
                // keeps the form open, so the next case edits the same form.
                foreach (var c in new[] { new[] { "", "0", "产品信息编号不能为空，请检查！" }, new[] { "T9A01", "0", "产品编号重复，请检查！" },
                    new[] { "T9B02", "x", "数量必须是0－9的数字！" } })
                {
                    fld.get_item("PRODUCT_CODE").Text = c[0];
                    fld.get_item("MINSTORE").Text = c[1];
                    Reply(DialogResult.OK);
                    Click(edit, "Save");
                    Assert.Equal(c[2], said);
                }
                // None of the three refused saves writes product 9902.
                Assert.Null(Cell("SELECT 1 FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9902"));
                Click(edit, "Close");

                var list = host.tabBody_subForm("frmProduct_Info_list");
                Select(Grid(list), "PRODUCT_ID", "9901");
                Click(list, "Modify");
                edit = host.tabBody_subForm("frmProduct_Info_edit");
                Fld(edit).get_item("PRODUCT_NAME").Text = "";
                Reply(DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("产品名称不能为空，请检查！", said);
                // The refused update leaves the stored name as it was.
                Assert.Equal("T9甲", Cell("SELECT PRODUCT_NAME FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9901"));
            }
        }

        // The name link opens 产品-<id>; the "…" button picks the supplier from 供应商列表 (cancel keeps it); 保存 updates.
        [Fact]
        public void ProductIsEditedAndGetsItsSupplierFromTheList()
        {
            Product(9901, "T9A01", "T9甲", "T9S1");
            using (var host = Open("0"))
            {
                var list = host.tabBody_subForm("frmProduct_Info_list");
                var g = Grid(list);
                Select(g, "PRODUCT_ID", "9901");
                Link(g, "PRODUCT_NAME", g.CurrentCell.RowIndex);
                var edit = host.tabBody_subForm("frmProduct_Info_edit");
                var fld = Fld(edit);
                Assert.Equal("T9甲", fld.get_item_text("PRODUCT_NAME"));

                foreach (string pick in new[] { "Cancel", "Select" })
                {
                    // The handler selects T9S2 in the picker and presses Cancel or Select; Cancel
                    // keeps the supplier of the loaded product.
                    Answer(f =>
                    {
                        Select(Grid(f), "PROVIDER_ID", "T9S2");
                        Button(f, pick).PerformClick();
                        return true;
                    });
                    fld.get_item_cbobtn("PROVIDER_ID").PerformClick();
                    Pump();
                    // The box shows the supplier's name while the saved value is its id, T9S2.
                    Assert.Equal(pick == "Cancel" ? "T9供应商一" : "T9供应商二", fld.get_item_text("PROVIDER_ID"));
                }
                fld.get_item("PRODUCT_NAME").Text = "T9甲改";
                Reply(DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("保存产品信息成功！", said);
                DataRow r = Sql("SELECT PRODUCT_NAME,PROVIDER_ID FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9901").Rows[0];
                Assert.Equal("T9甲改", r[0]);
                Assert.Equal("T9S2", r[1]);
            }
        }

        // 查询 by supplier finds the supplier's products within the type; 显示全部 shows them all again.
        [Fact]
        public void ProductsAreSearchedBySupplier()
        {
            Product(9901, "T9A01", "T9甲", "T9S1");
            Product(9902, "T9B02", "T9乙", "T9S2");
            Product(9903, "T9C03", "T9套", "T9S2", 0, 1);
            using (var host = Open("0"))
            {
                var list = host.tabBody_subForm("frmProduct_Info_list");
                Answer(f =>
                {
                    // Returning false leaves any form other than the search dialog to other
                    // handlers; the PROVIDER_ID box may be absent from the dialog.
                    if (!(f is frmSearch)) return false;
                    var box = Fld(f).get_item("PROVIDER_ID");
                    if (box != null) box.Text = "T9S2";
                    Button(f, "Query").PerformClick();
                    return true;
                });
                Click(list, "Query");
                // 9903 also belongs to T9S2 but is a bundle, so the type-0 query finds only 9902.
                Assert.Equal(new[] { "9902" }, Ids(list, "PRODUCT_ID"));
                Click(list, "Query_all");
                Assert.Contains("9901", Ids(list, "PRODUCT_ID"));
                // Query_all shows every product of the type, 9901 again, and still no bundle.
                Assert.DoesNotContain("9903", Ids(list, "PRODUCT_ID"));
            }
        }

        // 删除 in the list asks and deletes the row; in the edit tab 新添 gives the next id and
        // clears the form, so 删除 then deletes nothing; 删除 on a loaded product deletes it and closes the tab.
        [Fact]
        public void ProductsAreDeletedFromTheListAndFromTheEditTab()
        {
            Product(9901, "T9A01", "T9甲");
            Product(9902, "T9B02", "T9乙");
            using (var host = Open("0"))
            {
                var list = host.tabBody_subForm("frmProduct_Info_list");
                Select(Grid(list), "PRODUCT_ID", "9901");
                // Answering No to the delete question leaves the row in the table.
                Reply(DialogResult.No);
                Click(list, "Del");
                Assert.Equal("确定要删除此产品纪录吗？", said);
                Assert.NotNull(Cell("SELECT 1 FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9901"));
                Reply(DialogResult.Yes);
                Click(list, "Del");
                Assert.Null(Cell("SELECT 1 FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9901"));
                Assert.DoesNotContain("9901", Ids(list, "PRODUCT_ID"));

                Select(Grid(list), "PRODUCT_ID", "9902");
                Click(list, "Modify");
                var edit = host.tabBody_subForm("frmProduct_Info_edit");
                Click(edit, "AddNew");
                // AddNew in the edit tab proposes MAX(PRODUCT_ID) + 1 and clears the other fields,
                // such as the code.
                Assert.Equal(Convert.ToInt32(Cell("SELECT MAX(PRODUCT_ID) FROM CRM_PRODUCT_INFO")) + 1 + "", Fld(edit).get_item_text("PRODUCT_ID"));
                Assert.Equal("", Fld(edit).get_item_text("PRODUCT_CODE"));
                Reply(DialogResult.OK);
                // The cleared form is not stored, so Delete leaves 9902 in the table.
                Click(edit, "Delete");
                Assert.NotNull(Cell("SELECT 1 FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9902"));

                Select(Grid(list), "PRODUCT_ID", "9902");
                Click(list, "Modify");
                edit = host.tabBody_subForm("frmProduct_Info_edit");
                Reply(DialogResult.OK);
                Click(edit, "Delete");
                Assert.Equal("确实要删除该记录吗？", said);
                Assert.Null(Cell("SELECT 1 FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9902"));
                // Deleting a loaded product also closes its tab, which disposes the edit form.
                Assert.True(edit.IsDisposed);
                Assert.DoesNotContain("9902", Ids(list, "PRODUCT_ID"));
            }
        }

        // A bundle's cart lines (id-name-count, names may hold '-') become its CRM_PRODUCT_SET_DETIAL rows with
        // count × price; they load back into the cart; a line taken out is dropped; deleting the bundle drops them all.
        [Fact]
        public void BundleMembersAreSavedLoadedAndDropped()
        {
            Product(9911, "T9P1", "T9锅", null, 100m);
            Product(9912, "T9P2", "T9碗-大号", null, 12.5m);
            using (var host = Open("1"))
            {
                var list = host.tabBody_subForm("frmProduct_Info_list");
                Click(list, "AddNew");
                var edit = host.tabBody_subForm("frmProduct_Info_edit");
                var fld = Fld(edit);
                Assert.Equal("1", fld.get_item_value("PRODUCT_TYPE"));
                fld.get_item("PRODUCT_ID").Text = "9920";
                fld.get_item("PRODUCT_CODE").Text = "T9SET";
                fld.get_item("PRODUCT_NAME").Text = "T9套餐";
                Search(edit);
                var products = Ctl<DataGridView>(edit, "dgvProduct");
                Assert.Equal(new[] { "9911", "9912" }, products.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["PRODUCT_ID"].Value + ""));
                // 9912 is added before 9911, so the rows below are sorted by id rather than by
                // order of adding.
                foreach (var p in new[] { new[] { "9912", "3" }, new[] { "9911", "2" } })
                {
                    Select(products, "PRODUCT_ID", p[0]);
                    Ctl<TextBox>(edit, "txtProduct_cnt").Text = p[1];
                    Ctl<Button>(edit, "btnAdd_toCart").PerformClick();
                }
                Reply(DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("添加产品信息成功！", said);
                var rows = Sql("SELECT PRODUCT_ID,PRODUCT_NAME,COUNTS,PRICE_TOTAL,PRODUCTSET_NAME,PRODUCTSET_CODE FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID=9920 ORDER BY PRODUCT_ID")
                    .Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray));
                // PRICE_TOTAL is count × price: 2 × 100 gives 200.00 and 3 × 12.5 gives 37.50;
                // each row also carries the bundle's name and code.
                Assert.Equal(new[] { "9911,T9锅,2,200.00,T9套餐,T9SET", "9912,T9碗-大号,3,37.50,T9套餐,T9SET" }, rows);
                Click(edit, "Close");

                Select(Grid(list), "PRODUCT_ID", "9920");
                Click(list, "Modify");
                edit = host.tabBody_subForm("frmProduct_Info_edit");
                var cart = Ctl<ListBox>(edit, "lstCart");
                // A cart line is id-name-count, and a name holding '-' stays whole, as in
                // 9912-T9碗-大号-3.
                Assert.Equal(new[] { "9911-T9锅-2", "9912-T9碗-大号-3" }, cart.Items.Cast<string>());
                cart.SelectedIndex = 0;
                // Removes the first line, 9911, so the next save keeps only 9912 in the details.
                Ctl<Button>(edit, "btnRemove_fromCart").PerformClick();
                Reply(DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("9912", Cell("SELECT GROUP_CONCAT(PRODUCT_ID) FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID=9920") + "");
                Reply(DialogResult.OK);
                // Deleting the bundle removes its detail rows as well as its product row.
                Click(edit, "Delete");
                Assert.Null(Cell("SELECT 1 FROM CRM_PRODUCT_SET_DETIAL WHERE PRODUCTSET_ID=9920"));
                Assert.Null(Cell("SELECT 1 FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID=9920"));
            }
        }

        // The bundle cart's checks: no product, no count, removing with nothing selected; a product already in the cart is
        // replaced only when the user confirms.
        [Fact]
        public void BundleCartChecks()
        {
            Product(9911, "T9P1", "T9锅", null, 100m);
            using (var host = Open("1"))
            {
                Click(host.tabBody_subForm("frmProduct_Info_list"), "AddNew");
                var edit = host.tabBody_subForm("frmProduct_Info_edit");
                var name = Ctl<TextBox>(edit, "txtProduct_name");
                var count = Ctl<TextBox>(edit, "txtProduct_cnt");
                var add = Ctl<Button>(edit, "btnAdd_toCart");
                var cart = Ctl<ListBox>(edit, "lstCart");
                Search(edit);
                // After the search the name is cleared, so the next add finds no product chosen.
                name.Text = "";
                Reply(DialogResult.OK);
                add.PerformClick();
                Assert.Equal("请选择需要添加的产品！", said);
                Select(Ctl<DataGridView>(edit, "dgvProduct"), "PRODUCT_ID", "9911");
                count.Text = "";
                Reply(DialogResult.OK);
                add.PerformClick();
                Assert.Equal("请输入产品的数量！", said);
                Reply(DialogResult.OK);
                // Nothing is selected in the cart yet, so removal is refused.
                Ctl<Button>(edit, "btnRemove_fromCart").PerformClick();
                Assert.Equal("请从套餐产品中选择要删除的产品信息！", said);

                count.Text = "1";
                add.PerformClick();
                count.Text = "5";
                // The product is already in the cart with count 1; Cancel keeps that line, and OK
                // then replaces it with count 5.
                Reply(DialogResult.Cancel);
                add.PerformClick();
                Assert.Equal("该产品已添加，确定要替换原来的记录吗？", said);
                Assert.Equal(new[] { "9911-T9锅-1" }, cart.Items.Cast<string>());
                Reply(DialogResult.OK);
                add.PerformClick();
                Assert.Equal(new[] { "9911-T9锅-5" }, cart.Items.Cast<string>());
            }
        }

        // 供应商 lists the suppliers; 新添 adds one, 保存 on its number updates it, 删除 asks and deletes it.
        [Fact]
        public void SupplierIsAddedEditedAndDeleted()
        {
            using (var host = new frmProduct_Supply())
            {
                host.Show();
                Pump();
                var list = host.tabBody_subForm("frmProduct_Supply_list");
                Assert.Contains("T9S1", Ids(list, "PROVIDER_ID"));
                Click(list, "AddNew");
                var edit = host.tabBody_subForm("frmProduct_Supply_edit");
                var fld = Fld(edit);
                fld.get_item("PROVIDER_ID").Text = "T9S3";
                fld.get_item("PROVIDER_NAME").Text = "T9供应商三";
                fld.get_item("PERSON").Text = "张三";
                fld.get_item("ZIP").Text = "100000";
                fld.get_item("EMAIL").Text = "t9@example.com";
                Reply(DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("添加供应商信息成功！", said);
                Assert.Equal("T9供应商三,张三,100000,t9@example.com", string.Join(",", Sql("SELECT PROVIDER_NAME,PERSON,ZIP,EMAIL FROM CRM_PRODUCT_PROVIDER WHERE PROVIDER_ID='T9S3'").Rows[0].ItemArray));

                // The same form now holds the saved supplier, so this save updates T9S3 instead of
                // adding it.
                fld.get_item("PERSON").Text = "李四";
                Reply(DialogResult.OK);
                Click(edit, "Save");
                Assert.Equal("保存供应商信息成功！", said);
                Assert.Equal("李四", Cell("SELECT PERSON FROM CRM_PRODUCT_PROVIDER WHERE PROVIDER_ID='T9S3'"));

                Reply(DialogResult.Yes);
                Click(edit, "Delete");
                Assert.Equal("您确定要删除供应商编号为<T9S3>的资料吗？", said);
                Assert.Null(Cell("SELECT 1 FROM CRM_PRODUCT_PROVIDER WHERE PROVIDER_ID='T9S3'"));
                Assert.DoesNotContain("T9S3", Ids(list, "PROVIDER_ID"));
            }
        }

        // The supplier checks: a supplier without number or name is not written; answering No keeps the supplier; a
        // form closed in a background tab takes only its own tab away.
        [Fact]
        public void SupplierChecks()
        {
            using (var host = new frmProduct_Supply())
            {
                host.Show();
                Pump();
                var list = host.tabBody_subForm("frmProduct_Supply_list");
                Select(Grid(list), "PROVIDER_ID", "T9S1");
                Click(list, "Modify");
                var first = host.tabBody_subForm("frmProduct_Supply_edit");
                // Answering No to the delete question leaves T9S1 in the table.
                Reply(DialogResult.No);
                Click(first, "Delete");
                Assert.NotNull(Cell("SELECT 1 FROM CRM_PRODUCT_PROVIDER WHERE PROVIDER_ID='T9S1'"));

                Click(list, "AddNew");
                var tabs = Member<ctsTools.Controls.TabControl>(host, "tabBody");
                // The new supplier's form is taken from the selected tab, since a second edit
                // form, first, is open too.
                var edit = (Form)tabs.SelectedTab.Control;
                var fld = Fld(edit);
                // Each case gives an id, a name and the message expected; neither refused save
                // writes a row.
                foreach (var c in new[] { new[] { "", "T9无编号", "供应商编号不能为空，请检查！" }, new[] { "T9S3", "", "供应商名称不能为空，请检查！" } })
                {
                    fld.get_item("PROVIDER_ID").Text = c[0];
                    fld.get_item("PROVIDER_NAME").Text = c[1];
                    Reply(DialogResult.OK);
                    Click(edit, "Save");
                    Assert.Equal(c[2], said);
                }
                Assert.Null(Cell("SELECT 1 FROM CRM_PRODUCT_PROVIDER WHERE PROVIDER_ID IN ('','T9S3')"));

                // a form closing in a background tab drops its own tab, also while the list is selected
                Click(first, "Close");
                // Closing first in the background removes only its tab, and the new supplier's tab
                // stays selected.
                Assert.Equal(new[] { "供应商信息", "新添供应商" }, tabs.TabPages.Cast<ctsTools.Controls.TabPage>().Select(p => p.Title));
                Assert.Same(edit, tabs.SelectedTab.Control);
                tabs.SelectedIndex = 0;
                Click(edit, "Close");
                // Closing the last edit tab while the list is selected leaves the host open with
                // just the list.
                Assert.False(host.IsDisposed);
                Assert.Equal(new[] { "供应商信息" }, tabs.TabPages.Cast<ctsTools.Controls.TabPage>().Select(p => p.Title));
            }
        }
    }
}
