using System;
using System.Windows.Forms;

namespace TelraNor.SSMS.Licensing
{
    /// <summary>
    /// The Register dialog: stores the user's e-mail and licence key and activates the key.
    /// </summary>
    public class frmRegister : Form
    {
        private readonly string productTitle;
        private readonly TextBox txtEmail = new TextBox { Left = 90, Top = 12, Width = 280 };
        private readonly TextBox txtKey = new TextBox { Left = 90, Top = 42, Width = 280 };

        /// <summary>
        /// Builds the dialog for the product of that title.
        /// </summary>
        public frmRegister(string productTitle, bool flag)
        {
            this.productTitle = productTitle;
            Text = "Register " + productTitle;
            ClientSize = new System.Drawing.Size(384, 112);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Button btnGetKey = new Button { Text = "Get key", Left = 190, Top = 76, Width = 85 };
            Button btnActivate = new Button { Text = "Activate", Left = 285, Top = 76, Width = 85 };
            btnGetKey.Click += new EventHandler(btnGetKey_Click);
            btnActivate.Click += new EventHandler(btnActivate_Click);
            Controls.AddRange(new Control[] { new Label { Text = "E-mail:", Left = 12, Top = 15, Width = 75 }, txtEmail, new Label { Text = "Licence key:", Left = 12, Top = 45, Width = 75 }, txtKey, btnGetKey, btnActivate });
        }

        /// <summary>
        /// Stores the e-mail and opens the website that issues a key for this computer.
        /// </summary>
        private void btnGetKey_Click(object sender, EventArgs e)
        {
            new ModifyRegistry().Write("EMAIL", txtEmail.Text);
            License.GoToRegisterWebsite();
        }

        /// <summary>
        /// Stores the e-mail and key and marks the copy registered when the key is valid.
        /// </summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            ModifyRegistry myRegistry = new ModifyRegistry();
            myRegistry.Write("EMAIL", txtEmail.Text);
            myRegistry.Write("KEY", txtKey.Text.Trim());
            if (License.IsRegistered())
            {
                myRegistry.Write("REGISTERED", "1");
                MessageBox.Show("Thank you for registering " + productTitle + "!", productTitle);
                Close();
            }
            else
            {
                MessageBox.Show("The licence key is not valid. Please check it or get a key for this computer.", productTitle);
            }
        }
    }
}
