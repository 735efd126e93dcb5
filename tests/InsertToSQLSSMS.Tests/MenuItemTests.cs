/*
 * Checks the items of the single "Script Data as" menu that MenuItem builds, first on a cleared
 * registry and then once the registry marks the copy registered with an update available.
 */
using System.Linq;
using System.Windows.Forms;
using TelraNor.SSMS.Licensing;
using Xunit;

namespace TelraNor.SSMS.Tests
{
    /// <summary>
    /// The "Script Data as" menu that MenuItem gives Object Explorer.
    /// </summary>
    public class MenuItemTests
    {
        /// <summary>
        /// The texts of the menu's items, each with its icon.
        /// </summary>
        private static string[] Items()
        {
            // A MenuItem with no Parent is enough to build the menu. It is rebuilt on each call,
            // so registry changes show up.
            ToolStripMenuItem header = (ToolStripMenuItem)new MenuItem().GetMenuItems().Single();
            Assert.Equal("Script Data as", header.Text);
            Assert.All(header.DropDownItems.OfType<ToolStripMenuItem>(), item => Assert.NotNull(item.Image));
            // The separator is no ToolStripMenuItem, so it escapes the icon check and appears here
            // with empty text.
            return header.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
        }

        [Fact]
        public void MenuOffersRegisterUntilTheCopyIsRegistered()
        {
            ProductRegistry.Clear();
            Assert.Equal(new[] { "INSERT to SQL", "INSERT to MySQL", "INSERT to Oracle", "", "Register", "Purchase", "Suggestions?", "About" }, Items());
            new ModifyRegistry().Write("REGISTERED", "1");
            new ModifyRegistry().Write("UPDATEAVAILABLE", "true");
            Assert.Equal(new[] { "INSERT to SQL", "INSERT to MySQL", "INSERT to Oracle", "", "Update Available!", "Purchase more...", "Suggestions?", "About" }, Items());
            // Clearing again leaves no REGISTERED value for the tests that follow.
            ProductRegistry.Clear();
        }
    }
}
