using System;
using System.Linq;
using System.Windows.Forms;
using TelraNor.SSMS.Licensing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelraNor.SSMS.Tests
{
    /// <summary>
    /// Closes the modal box that an action raises, so that a test does not block on it.
    /// </summary>
    internal static class Modal
    {
        /// <summary>
        /// Runs the action and returns the caption of the box it raised, closed; null when it raised none.
        /// </summary>
        internal static string Close(Action action)
        {
            string caption = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
                if (box != null)
                {
                    caption = box.Text;
                    box.Close();
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            return caption;
        }
    }

    /// <summary>
    /// The product's registry values.
    /// </summary>
    internal static class ProductRegistry
    {
        /// <summary>
        /// Removes them all, as on a copy that was never registered.
        /// </summary>
        internal static void Clear()
        {
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(ModifyRegistry.SubKey, false);
        }
    }
}
