/*
 * Opens the main window and clicks each drop-down item of its menus plus the incoming-call button,
 * expecting 18 entries. After each click messages are pumped, and the test fails if the click
 * raised an unhandled UI-thread exception or opened no new form. Each new form is closed before
 * the next entry is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalriRix;
using Xunit;

namespace CalriRix.Tests
{
    public class MainMenuTests
    {
        // Each entry of the main menu, and the 来电 button, opens its window and lets Load (and timers) run without an exception.
        [Fact]
        public void EveryEntryOfTheMainWindowOpensItsWindow()
        {
            Program.LoadSettings();
            var errors = new List<string>();
            // Unhandled exceptions on the UI thread are collected here, so each failure is
            // reported against the entry that caused it.
            ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception.ToString());
            Application.ThreadException += onError;
            using (var main = new frmMain())
            {
                pmSys.mainForm = main;
                main.Show();
                var entries = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).ToList();
                var toolCall = main.Controls.OfType<ToolStrip>().First(t => t.Name == "toolCall");
                // The caller number has to be filled before btnCallIn is pressed.
                toolCall.Items["txtCaller"].Text = "13900000000";
                entries.Add(toolCall.Items["btnCallIn"]);
                // Adding or removing a menu entry changes this count.
                Assert.Equal(18, entries.Count);
                foreach (var item in entries)
                {
                    var before = Application.OpenForms.Cast<Form>().ToList();
                    item.PerformClick();
                    // About 300 ms of pumping lets Load and early timer ticks run.
                    for (int i = 0; i < 30; i++) { Application.DoEvents(); Thread.Sleep(10); }
                    // New windows are found by comparing with the snapshot taken before the click.
                    var opened = Application.OpenForms.Cast<Form>().Except(before).ToList();
                    Assert.True(errors.Count == 0, item.Text + ": " + string.Join("\n", errors));
                    Assert.True(opened.Count > 0, item.Text + " opened no window");
                    opened.ForEach(f => f.Close());
                }
            }
            Application.ThreadException -= onError;
        }
    }
}
