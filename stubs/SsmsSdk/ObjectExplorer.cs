// Stand-in for SSMS's Object Explorer SDK (SSMS cannot run here): only the members the add-in uses.
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Common
{
    /// <summary>
    /// The connection of an Object Explorer node.
    /// </summary>
    public class SqlConnectionInfo
    {
        public string ConnectionString { get; set; }
    }
}

namespace Microsoft.SqlServer.Management.UI.VSIntegration.ObjectExplorer
{
    /// <summary>
    /// What an Object Explorer node tells a menu item: its connection and the object it shows.
    /// </summary>
    public interface INodeContext
    {
        SqlConnectionInfo Connection { get; }
        object Context { get; }
    }

    /// <summary>
    /// A menu item that fills its own context menu.
    /// </summary>
    public interface IWinformsMenuHandler
    {
        ToolStripItem[] GetMenuItems();
    }

    /// <summary>
    /// Base of an add-in's Object Explorer menu item; the host hands it the node as Parent.
    /// </summary>
    public abstract class ToolsMenuItemBase
    {
        public object Parent { get; set; }

        protected abstract void Invoke();

        public abstract object Clone();
    }

    /// <summary>
    /// A table node of Object Explorer: its Context is the table name.
    /// </summary>
    public class TableNode : INodeContext
    {
        /// <summary>
        /// A node for the table on the server that the connection string names.
        /// </summary>
        public TableNode(string connectionString, string tableName)
        {
            Connection = new SqlConnectionInfo { ConnectionString = connectionString };
            Context = tableName;
        }

        public SqlConnectionInfo Connection { get; }

        public object Context { get; }
    }
}
