/*
 * Checks that the settings log in agent 8001 with role 16, and that the main window then shows
 * exactly three top menus in this order.
 */
using System.Linq;
using System.Windows.Forms;
using CalriRix;
using Xunit;

namespace CalriRix.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensWithTheAgentOfTheSettingsAndOffersItsEntries()
        {
            Program.LoadSettings();
            Assert.Equal("8001", pmAgent.uid);
            Assert.True(pmAgent.c_Levels.check_authority_role(16));
            using (var main = new frmMain())
            {
                main.Show();
                Application.DoEvents();
                var menus = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Select(m => m.Text).ToArray();
                Assert.Equal(new[] { "库房管理", "产品管理", "订单管理" }, menus);
            }
        }
    }
}
