/*
 * Builds the "Script Data as" submenu that the Object Explorer context menu shows and routes its
 * clicks. GetMenuItems creates one header item whose dropdown holds the script-format entries,
 * then a separator and account and help entries chosen from registry values. Each format entry's
 * handler stores a Script value in the shared ScriptToGenerate field before calling
 * InsertItem_Click. InsertItem_Click reads the connection and node context from Parent and hands
 * the enum name, as a string, to Scripts.InsertItem, so the field must be set before the common
 * handler runs. License supplies the assembly title and version and opens the browser pages.
 */
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.UI.VSIntegration.ObjectExplorer;
using Microsoft.SqlServer.Management.Common;
using System.Diagnostics;
using TelraNor.SSMS.Licensing;
using TelraNor.SSMS.Common;

namespace TelraNor.SSMS
{
    /// <summary>
    /// A custom MenuItem object which can be added in Object Explorer.
    /// </summary>
    public class MenuItem : ToolsMenuItemBase, IWinformsMenuHandler
    {
        /// <summary>
        /// Type of database to script.
        /// </summary>
        private enum Script
        {
            /// <summary>
            /// The shown code never uses these numeric values: InsertItem_Click passes the member
            /// name through ToString(), so renaming a member changes the string Scripts.InsertItem
            /// receives, e.g. Script.MySQL becomes "MySQL".
            /// </summary>
            MSSQL = 1,
            MySQL = 2,
            CSV = 3,
            XML = 4,
            Oracle = 5
        }

        /// <summary>
        /// Backing field for the various script options... MSSQL, MySQL, CSV, XML, Etc...
        /// </summary>
        private Script ScriptToGenerate = Script.MSSQL;

        /// <summary>
        /// Main Constructor
        /// </summary>
        public MenuItem()
        {

        }
        #region Item Methods 

        /// <summary>
        /// Left empty; the menu's work runs from the Click handlers wired in GetMenuItems.
        /// </summary>
        protected override void Invoke()
        {

        }

        /// <summary>
        /// Unused override. This method is auto-generated.
        /// </summary>
        /// <returns>Creates new MenuItem.</returns>
        public override object Clone()
        {
            // Returns a fresh instance whose ScriptToGenerate is back at its default MSSQL, not a
            // copy of the current selection.
            return new MenuItem();
        }

        /// <summary>
        /// This method adds the menu item logic to the context menu add-in.
        /// </summary>
        /// <returns>Array of ToolStripItems.</returns>
        public ToolStripItem[] GetMenuItems()
        {
           
            
            //helper boolean for development
            bool hideUnfinishedTypes = true;
            // The whole menu is built inside try so that any exception still yields a menu: the
            // catch returns a single placeholder header instead.
            try
            {                
                //initialize context menu items            
                ToolStripMenuItem AddHeaderItem = new ToolStripMenuItem("Script Data as");
                AddHeaderItem.Image = Properties.Resources.data;

                // The three format entries added here are unconditional, and the order of the Add
                // calls is the order shown in the dropdown.
                ToolStripMenuItem InsertItem_SQL = new ToolStripMenuItem("INSERT to SQL");
                InsertItem_SQL.ToolTipText = "INSERT script that outputs to MS T-SQL syntax";
                InsertItem_SQL.Image = Properties.Resources.mssql2;
                InsertItem_SQL.Click += new EventHandler(InsertItemSQL_Click);
                AddHeaderItem.DropDownItems.Add(InsertItem_SQL);

                ToolStripMenuItem InsertItem_MySQL = new ToolStripMenuItem("INSERT to MySQL");
                InsertItem_MySQL.Image = Properties.Resources.mysql2;
                InsertItem_MySQL.ToolTipText = "INSERT script that outputs to MySQL syntax";

                InsertItem_MySQL.Click += new EventHandler(InsertItemMySQL_Click);
                AddHeaderItem.DropDownItems.Add(InsertItem_MySQL);

                ToolStripMenuItem InsertItem_Oracle = new ToolStripMenuItem("INSERT to Oracle");
                InsertItem_Oracle.Image = Properties.Resources.oracle;
                InsertItem_Oracle.ToolTipText = "INSERT script that outputs to Oracle (PL-SQL) syntax";

                InsertItem_Oracle.Click += new EventHandler(InsertItemOracle_Click); 
                AddHeaderItem.DropDownItems.Add(InsertItem_Oracle);

                if (!hideUnfinishedTypes)
                {
                    ToolStripMenuItem InsertItem_CSV = new ToolStripMenuItem("INSERT to CSV");
                    InsertItem_CSV.Image = Properties.Resources.csv;
                    InsertItem_CSV.Tag = true;
                    InsertItem_CSV.ToolTipText = "INSERT script that outputs to Comma Separated Values syntax";
                    InsertItem_CSV.Click += new EventHandler(InsertItemCSV_Click);
                    AddHeaderItem.DropDownItems.Add(InsertItem_CSV);
                    
                    // put XML below CSV on list
                    ToolStripMenuItem InsertItem_XML = new ToolStripMenuItem("INSERT to XML");
                    InsertItem_XML.Image = Properties.Resources.xml;
                    InsertItem_XML.ToolTipText = "INSERT script that outputs to Extensible Markup Language syntax";

                    InsertItem_XML.Click += new EventHandler(InsertItemXML_Click);
                    AddHeaderItem.DropDownItems.Add(InsertItem_XML);
                }
                 
                // Separates the format entries from the account and help entries that follow.
                AddHeaderItem.DropDownItems.Add(new ToolStripSeparator());

               // Created every time but only added to the dropdown when the registry flag below is
               // set.
               ToolStripMenuItem updateItem = new ToolStripMenuItem("Update Available!");
                
                ToolStripMenuItem regItem = new ToolStripMenuItem("Register");
                ToolStripMenuItem purItem = new ToolStripMenuItem("Purchase");
                ToolStripMenuItem suggestionItem = new ToolStripMenuItem("Suggestions?");
                ToolStripMenuItem aboutItem = new ToolStripMenuItem("About");

                ModifyRegistry myRegistry = new ModifyRegistry(); ;
                // Registry values are compared as exact strings, so UPDATEAVAILABLE must read
                // exactly "true" in lowercase; a missing value just fails the == test.
                string update = myRegistry.Read("UPDATEAVAILABLE");                 
                string showUpdate = myRegistry.Read("SHOWUPDATES");

                if (update == "true")
                {
                    updateItem.Image = Properties.Resources.update;
                    // The update entry reuses the purchase handler, so clicking it opens the same
                    // purchase page.
                    updateItem.Click += new EventHandler(purItem_Click);
                    updateItem.ToolTipText = "Get the new version now!";
                   
                    AddHeaderItem.DropDownItems.Add(updateItem);
                }


                // Any REGISTERED value other than "1", including a missing one, counts as
                // unregistered.
                string myValue = myRegistry.Read("REGISTERED");

                if (myValue != "1")
                {                    
                    // Unregistered: the Register entry is added ahead of Purchase, and the
                    // purchase item keeps its default "Purchase" text.
                    regItem.Image = Properties.Resources.unlock;
                    regItem.Click += new EventHandler(regItem_Click);
                    regItem.ToolTipText = "Register/Activate to unlock all funtionality! The Demo version only allows 10 records to export until you activate this product";
                    purItem.ToolTipText = "Purchase licenses on our website";
                    
                    AddHeaderItem.DropDownItems.Add(regItem);
                }
                else 
                {
                    // Registered: no Register entry is added, and the purchase item is relabelled
                    // instead.
                    purItem.ToolTipText = "Thank you for your purchase! Visit our website to purchase additional licenses and view product info";
                    purItem.Text = "Purchase more...";
                }

                // The purchase item is added in both branches, so the tail of the dropdown is
                // always Purchase, Suggestions, About, preceded by Update and Register when their
                // conditions hold.
                purItem.Image = Properties.Resources.cart;
                purItem.Click += new EventHandler(purItem_Click);
                
                AddHeaderItem.DropDownItems.Add(purItem);

                suggestionItem.Image = Properties.Resources.suggestions;
                suggestionItem.Click += new EventHandler(suggestionItem_Click);
              
                AddHeaderItem.DropDownItems.Add(suggestionItem); 

                aboutItem.Image = Properties.Resources.information;
                aboutItem.Click += new EventHandler(AboutItem_Click);
                
                AddHeaderItem.DropDownItems.Add(aboutItem);

                
                // Only one top-level item is returned; every entry hangs off its dropdown.
                ToolStripItem[] menuItems = new ToolStripItem[] { AddHeaderItem };

                return menuItems;
            }
            catch (Exception error)
            {
                //error message
                System.Windows.Forms.MessageBox.Show("There was an error creating the context menu. Please notify us of this error at support@vendor.example! Error: " + error.Message.ToString(), "TelraNor SSMS Addin MenuItem");
                // The placeholder has no children and no Click handler, so the menu still appears
                // but does nothing.
                ToolStripMenuItem AddHeaderItem = new ToolStripMenuItem("Error *Script Data as*");
                ToolStripItem[] menuItems = new ToolStripItem[] { AddHeaderItem };
                return menuItems;
            }

        }
        #endregion
        #region Item Events

        /// <summary>
        /// Event handlers for each file type.
        /// </summary>
        private void InsertItemSQL_Click(object sender, EventArgs e) { ScriptToGenerate = Script.MSSQL; InsertItem_Click(sender, e); }
        /// <summary>
        /// Each handler sets the field and then delegates. The field lives on the instance, so the
        /// last format clicked stays selected until another is clicked.
        /// </summary>
        private void InsertItemMySQL_Click(object sender, EventArgs e) { ScriptToGenerate = Script.MySQL; InsertItem_Click(sender, e); }
        private void InsertItemOracle_Click(object sender, EventArgs e) { ScriptToGenerate = Script.Oracle; InsertItem_Click(sender, e); }
        private void InsertItemCSV_Click(object sender, EventArgs e) { ScriptToGenerate = Script.CSV; InsertItem_Click(sender, e); }
        private void InsertItemXML_Click(object sender, EventArgs e) { ScriptToGenerate = Script.XML; InsertItem_Click(sender, e); }

        private void suggestionItem_Click(object sender, EventArgs e)
        {
            
            // The assembly version is appended as a query value, so the page receives which build
            // the request came from.
            string url = ("http://store.vendor.example/contact-us/product-enhancements-for-ssms-addin-scripting-tool-insert-to-t-sql.html?Demo=" + License.AssemblyVersion);
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception win32Exception)
            {
                // Only this error code shows a message; a Win32Exception with any other code is
                // caught and produces nothing.
                if (win32Exception.ErrorCode == -2147467259) //browser not found
                    System.Windows.Forms.MessageBox.Show(win32Exception.Message + ". If this persists, contact support@vendor.example", "No Browser Exception");
            }
            catch (System.Exception exception1)
            {
                // Any other exception from Process.Start is reported in a message box rather than
                // propagated.
                System.Windows.Forms.MessageBox.Show(exception1.Message + ". If this persists, contact support@vendor.example", "System Exception");
            }
        }

        private void AboutItem_Click(object sender, EventArgs e)
        {
            // Shown modally, so the menu's caller waits until the dialog closes.
            AboutDlg aboutDlg = new AboutDlg();
            aboutDlg.ShowDialog();
        }

        /// <summary>
        /// The registration dialog receives the assembly title, which is also the product name that
        /// License.IsRegistered checks against.
        /// </summary>
        private void regItem_Click(object sender, EventArgs e)
        {
            (new TelraNor.SSMS.Licensing.frmRegister(License.AssemblyTitle, false)).ShowDialog();
        }

        private void purItem_Click(object sender, EventArgs e)
        {
            // Delegates to License, which uses the same browser-launch and error-message pattern
            // as suggestionItem_Click.
            License.GoToPurchaseWebsite();
        }

        /// <summary>
        /// Logic to call configuration to set up the insert script.
        /// </summary>
        private void InsertItem_Click(object sender, EventArgs e)
        {

            // Parent must implement INodeContext; otherwise the as cast yields null and reading
            // Connection throws.
            string connectionString = (Parent as INodeContext).Connection.ConnectionString;
            // The table name is whatever string the node's Context object produces through
            // ToString().
            string tableName = (Parent as INodeContext).Context.ToString();

            // Passes the original sender and args through along with the title, the chosen format
            // name, the table and the connection string.
            Scripts.InsertItem(sender, e, License.AssemblyTitle, ScriptToGenerate.ToString(), tableName, connectionString);

        }

        #endregion
    }
}
