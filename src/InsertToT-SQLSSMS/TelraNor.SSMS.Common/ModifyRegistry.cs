using Microsoft.Win32;

namespace TelraNor.SSMS.Licensing
{
    /// <summary>
    /// Reads and writes this product's values in its key under HKEY_CURRENT_USER\SOFTWARE.
    /// </summary>
    public class ModifyRegistry
    {
        /// <summary>
        /// The product's key under HKEY_CURRENT_USER.
        /// </summary>
        internal const string SubKey = @"SOFTWARE\TelraNor\InsertToSQLSSMS";

        /// <summary>
        /// Returns the value stored under that name, or null when there is none.
        /// </summary>
        public string Read(string keyName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SubKey))
            {
                return key?.GetValue(keyName) as string;
            }
        }

        /// <summary>
        /// Stores the value under that name.
        /// </summary>
        public void Write(string keyName, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SubKey))
            {
                key.SetValue(keyName, value);
            }
        }
    }
}
