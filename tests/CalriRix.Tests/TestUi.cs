using System;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Tests run one after another: Mono's WinForms aborts the run when forms are made on several threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalriRix.Tests
{
    // What the tests share: SQL with parameters, the message pump, finding controls, pressing buttons,
    // clicking grids, reading what the forms keep to themselves, and answering modal dialogs from a timer.
    static class Ui
    {
        public static DataTable Sql(string sql, params object[] args)
        {
            using (var conn = new OdbcConnection(pmSys.conn_crm))
            using (var cmd = new OdbcCommand(sql, conn))
            {
                conn.Open();
                foreach (object a in args) cmd.Parameters.Add(ctsTools.my_odbc.my_odbc_param(a));
                return ctsTools.my_odbc.my_odbc_fill(cmd, new DataTable());
            }
        }

        // the first value of the first row
        public static object Scalar(string sql, params object[] args) { return Sql(sql, args).Rows[0][0]; }

        public static void Pump() { for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); } }

        public static Control Find(Control c, Func<Control, bool> match)
        {
            if (match(c)) return c;
            foreach (Control x in c.Controls) { var r = Find(x, match); if (r != null) return r; }
            return null;
        }

        // a control of the form by its name
        public static Control Ctl(Control f, string name) { return Find(f, c => c.Name == name); }

        public static T Ctl<T>(Control f, string name) where T : Control { return (T)Ctl(f, name); }

        // the first grid of the form, or the grid of this name
        public static DataGridView Grid(Control f) { return (DataGridView)Find(f, c => c is DataGridView); }

        public static DataGridView Grid(Control f, string name) { return Ctl<DataGridView>(f, name); }

        // the first row of the grid whose column holds the value
        public static DataGridViewRow Row(DataGridView g, string col, string value)
        {
            return g.Rows.Cast<DataGridViewRow>().First(r => r.Cells[col].Value.ToString() == value);
        }

        // the values of a column, top to bottom
        public static string[] Column(DataGridView g, string col)
        {
            return g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col].Value.ToString()).ToArray();
        }

        // clicks the link of a cell, as the user does, and lets the form react
        public static void Link(DataGridView g, string col, int row)
        {
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(g, new object[] { new DataGridViewCellEventArgs(g.Columns[col].Index, row) });
            Pump();
        }

        // double-clicks a cell and lets the form react
        public static void DoubleClick(DataGridView g, int col, int row)
        {
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(g, new object[] { new DataGridViewCellEventArgs(col, row) });
            Pump();
        }

        // double-clicks a control (a modal dialog it opens runs meanwhile)
        public static void DoubleClick(Control c)
        {
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0) });
        }

        // presses Enter in a control and lets the form react
        public static void Enter(Control c)
        {
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyPressEventArgs('\r') });
            Pump();
        }

        // picks the item of a list by its text and lets the form react
        public static void Pick(ComboBox cbo, string text)
        {
            cbo.SelectedIndex = cbo.FindStringExact(text);
            Pump();
        }

        // a field of an object, also one it keeps to itself
        public static T Member<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        // the fields of a form (its myFld)
        public static ctsTools.my_Field Fld(Form f) { return Member<ctsTools.my_Field>(f, "myFld"); }

        // the text of a message box (Mono keeps it in msgbox_text); null for another window
        public static string BoxText(Form f)
        {
            return f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string;
        }

        // an entry of the main window's menus by its text
        public static ToolStripItem MenuItem(Form main, string text)
        {
            return main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Text == text);
        }

        // a toolbar item of the form by its name
        public static ToolStripItem Button(Form f, string name)
        {
            return ((ToolStrip)Find(f, c => c is ToolStrip)).Items[name];
        }

        // the combo box of a toolbar item
        public static ComboBox Combo(Form f, string name) { return ((ToolStripComboBox)Button(f, name)).ComboBox; }

        // presses a toolbar item and lets the form react
        public static void Click(Form f, string name)
        {
            Button(f, name).PerformClick();
            Pump();
        }

        // presses the button with this text on a dialog
        public static bool Press(Form f, string text)
        {
            var b = (Button)Find(f, c => c is Button && c.Text.Replace("&", "") == text);
            if (b == null) return false;
            b.PerformClick();
            return true;
        }

        // runs act on the next modal window that it accepts, from a timer, while the code under test waits on it
        public static void Answer(Func<Form, bool> act)
        {
            var t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.Modal && act(f)) { t.Stop(); return; }
            };
            t.Start();
        }

        // answers the next modal window with this result (message boxes: OK, Yes, Cancel)
        public static void Answer(DialogResult result)
        {
            Answer(f => { f.DialogResult = result; return true; });
        }

        // answers the save dialog: types the file name and presses 保存 (Mono's file dialog says "Save")
        public static void AnswerSave(string file)
        {
            Answer(f =>
            {
                var name = Find(f, c => c is ComboBox && c.Text.EndsWith(".xls"));
                if (name == null) return false;
                name.Text = file;
                return Press(f, "Save");
            });
        }
    }
}
