// Stand-in for SSMS's Object Explorer (SSMS cannot run here): a window with one table node whose
// right-click menu the add-in's MenuItem fills, as SSMS does. Usage: mono SsmsHost.exe CONNECTION-STRING TABLE
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.UI.VSIntegration.ObjectExplorer;

namespace TelraNor.SSMS.Host
{
    /// <summary>
    /// Starts the Object Explorer window.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Shows the table of the command line as a node and hands it to the add-in's menu item.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            MenuItem menuItem = new MenuItem { Parent = new TableNode(args[0], args[1]) };
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Opening += (sender, e) =>
            {
                menu.Items.Clear();
                menu.Items.AddRange(menuItem.GetMenuItems());
                e.Cancel = false;
            };
            TreeView tree = new TreeView { Dock = DockStyle.Fill };
            tree.Nodes.Add(new TreeNode(args[1]) { ContextMenuStrip = menu });
            Form window = new Form { Text = "Object Explorer" };
            window.Controls.Add(tree);
            Application.Run(window);
        }
    }
}
