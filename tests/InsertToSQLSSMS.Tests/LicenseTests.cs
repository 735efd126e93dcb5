/*
 * Checks that the licence check, the Register dialog and the About box treat a copy as
 * unregistered. Each test first clears the product's registry key, so no value from an earlier
 * test or run can leak in. The tests share that key and the open forms, which is why they run one
 * at a time.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TelraNor.SSMS.Licensing;
using Xunit;

namespace TelraNor.SSMS.Tests
{
    /// <summary>
    /// The licence check, the Register dialog and the About box: only keys that the check must refuse.
    /// </summary>
    public class LicenseTests
    {
        /// <summary>
        /// A key of the form the check reads, made with the engine: e-mail, hardware ID, product and date.
        /// </summary>
        private static string Key(string hardwareID, string product, DateTime date)
        {
            // Encryption uses hashing, as the check reads it. Only the field a case alters differs
            // from the e-mail, this computer's hardware ID, the product title and today's date.
            return CryptorEngine.Encrypt("user@example.com," + hardwareID + "," + product + "," + date.ToString("yyyy-MM-dd"), true);
        }

        /// <summary>
        /// Each case is wrong in exactly one way: no key, text that is no encrypted string, another
        /// computer, a date two years ahead, or another product.
        /// </summary>
        public static TheoryData<string> RefusedKeys => new TheoryData<string>
        {
            null,
            "not a key",
            Key("OTHER-HARDWARE", License.AssemblyTitle, DateTime.Today),
            Key(HardwareID.Value(), License.AssemblyTitle, DateTime.Today.AddYears(2)),
            Key(HardwareID.Value(), "Another Product", DateTime.Today),
        };

        [Theory]
        [MemberData(nameof(RefusedKeys))]
        public void IsRegisteredRefusesKeysThatAreNotValid(string key)
        {
            ProductRegistry.Clear();
            ModifyRegistry myRegistry = new ModifyRegistry();
            // With null, no KEY value is written, so the check meets a missing value rather than a
            // bad one.
            if (key != null)
            {
                myRegistry.Write("KEY", key);
            }
            Assert.False(License.IsRegistered(true));
            // A refused key must also leave no REGISTERED value behind.
            Assert.Null(myRegistry.Read("REGISTERED"));
        }

        [Fact]
        public void RegisterDialogRefusesABadKey()
        {
            ProductRegistry.Clear();
            using (frmRegister dialog = new frmRegister(License.AssemblyTitle, false))
            {
                dialog.Show();
                // The first TextBox is the e-mail and the last is the key, following the order
                // they were added to Controls.
                dialog.Controls.OfType<TextBox>().First().Text = "user@example.com";
                dialog.Controls.OfType<TextBox>().Last().Text = "not a key";
                // Clicking Activate raises a message box captioned with the product title, which
                // Modal.Close shuts and returns.
                Assert.Equal(License.AssemblyTitle, Modal.Close(() => dialog.Controls.OfType<Button>().Single(b => b.Text == "Activate").PerformClick()));
            }
            Assert.Null(new ModifyRegistry().Read("REGISTERED"));
            // The key is stored even when refused, because the click writes it before checking.
            Assert.Equal("not a key", new ModifyRegistry().Read("KEY"));
        }

        [Fact]
        public void AboutBoxShowsTheProductAndThatItIsNotLicensed()
        {
            ProductRegistry.Clear();
            string text = new AboutDlg().Controls.OfType<Label>().Single().Text;
            Assert.Contains(License.AssemblyTitle, text);
            // This expects the assembly version to be 1.0.0.0.
            Assert.Contains("Version 1.0.0.0", text);
            Assert.Contains("Not Licensed - Please purchase", text);
        }
    }
}
