using System;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Tests run one after another: Mono's WinForms aborts the run when forms are made on several threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalriRix.Tests
{
    // What the tests share: SQL with parameters, the message pump, finding controls, pressing buttons,
    // and answering modal dialogs from a timer.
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

        public static void Pump() { for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); } }

        public static Control Find(Control c, Func<Control, bool> match)
        {
            if (match(c)) return c;
            foreach (Control x in c.Controls) { var r = Find(x, match); if (r != null) return r; }
            return null;
        }

        // a toolbar item of the form by its name
        public static ToolStripItem Button(Form f, string name)
        {
            return ((ToolStrip)Find(f, c => c is ToolStrip)).Items[name];
        }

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
    }
}
