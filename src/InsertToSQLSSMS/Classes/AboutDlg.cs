using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelraNor.SSMS
{
    /// <summary>
    /// The About box: the product, its version and who it is licensed to.
    /// </summary>
    public class AboutDlg : Form
    {
        /// <summary>
        /// Builds the box from the assembly's attributes and the licence.
        /// </summary>
        public AboutDlg()
        {
            Text = "About " + License.AssemblyTitle;
            ClientSize = new Size(400, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            AcceptButton = btnOK;
            Controls.Add(new Label { Dock = DockStyle.Fill, Padding = new Padding(10), Text = string.Join(Environment.NewLine, License.AssemblyTitle, License.AssemblyProduct, "Version " + License.AssemblyVersion, License.AssemblyCopyright, License.AssemblyCompany, License.AssemblyDescription, "", "Registered to: " + License.RegisteredTo()) });
            Controls.Add(btnOK);
        }
    }
}
