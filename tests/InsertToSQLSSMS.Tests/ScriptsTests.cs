/*
 * Clicks the INSERT items on MenuItem's menu for a table node, then checks the script window or
 * error box they open. Each click first clears the registry, so the copy is unregistered and
 * scripts at most 10 rows followed by the demo comment line.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.UI.VSIntegration.ObjectExplorer;
using Xunit;

namespace TelraNor.SSMS.Tests
{
    /// <summary>
    /// The INSERT items, clicked on MenuItem's menu against the SQL Server stand-in serving stubs/demo.sql on port 14330.
    /// </summary>
    public class ScriptsTests
    {
        /// <summary>
        /// Clicks the item on the menu of a node of that table.
        /// </summary>
        private static void Click(string item, string tableName)
        {
            ProductRegistry.Clear();
            // The node carries the connection string and the table name that the item reads
            // through Parent.
            MenuItem menuItem = new MenuItem { Parent = new TableNode("Data Source=127.0.0.1,14330;User ID=sa;Password=demo", tableName) };
            ToolStripMenuItem header = (ToolStripMenuItem)menuItem.GetMenuItems()[0];
            header.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
        }

        [Theory]
        [InlineData("INSERT to SQL", "INSERT INTO [Customers] ([Id], [Name], [City], [Balance], [Joined]) VALUES (1, N'Ann O''Brien', N'Dublin', 1250.75, '2021-03-14 09:30:00');", "N'Jörg Müller'")]
        [InlineData("INSERT to MySQL", "INSERT INTO `Customers` (`Id`, `Name`, `City`, `Balance`, `Joined`) VALUES (1, 'Ann O''Brien', 'Dublin', 1250.75, '2021-03-14 09:30:00');", "'Jörg Müller'")]
        [InlineData("INSERT to Oracle", "INSERT INTO \"Customers\" (\"Id\", \"Name\", \"City\", \"Balance\", \"Joined\") VALUES (1, 'Ann O''Brien', 'Dublin', 1250.75, TO_DATE('2021-03-14 09:30:00', 'YYYY-MM-DD HH24:MI:SS'));", "(2, 'Jörg Müller'")]
        public void InsertItemScriptsTenRowsInADemoCopy(string item, string firstLine, string unicodeName)
        {
            Click(item, "Customers");
            // The script window is taken as the newest open form, so each test closes it to keep
            // later lookups right.
            Form window = Application.OpenForms.Cast<Form>().Last();
            // Splitting on CR and LF with empty entries dropped gives one entry per statement or
            // comment.
            string[] lines = window.Controls[0].Text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            window.Close();
            Assert.Equal(License.AssemblyTitle, window.Text);
            // Ten rows plus the demo comment make 11 lines.
            Assert.Equal(11, lines.Length);
            Assert.Equal(firstLine, lines[0]);
            // The second row checks that non-ASCII text survives. Only the MSSQL form carries the
            // N prefix.
            Assert.Contains(unicodeName, lines[1]);
            // The third row must show a NULL literal between its neighbouring values.
            Assert.Contains(", NULL, 99.99, ", lines[2]);
            Assert.Equal("-- The Demo version only allows 10 records to export until you activate this product", lines[10]);
        }

        [Fact]
        public void QueryFailureShowsTheErrorAndNoScript()
        {
            // Counting forms before and after shows that a failed query opens no script window.
            // The error box is already closed by Modal.Close when the count is retaken.
            int forms = Application.OpenForms.Count;
            Assert.Equal(License.AssemblyTitle, Modal.Close(() => Click("INSERT to SQL", "NoSuchTable")));
            Assert.Equal(forms, Application.OpenForms.Count);
        }
    }
}
