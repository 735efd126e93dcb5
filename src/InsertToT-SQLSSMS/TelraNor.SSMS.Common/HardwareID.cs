using System.Linq;
using System.Net.NetworkInformation;

namespace TelraNor.SSMS.Licensing
{
    /// <summary>
    /// Identifies this computer's hardware.
    /// </summary>
    public class HardwareID
    {
        /// <summary>
        /// Returns the MD5 of this computer's network interfaces' physical addresses, the same from run to run.
        /// </summary>
        public static string Value()
        {
            string[] addresses = NetworkInterface.GetAllNetworkInterfaces().Select(nic => nic.GetPhysicalAddress().ToString()).Where(address => address.Trim('0') != "").OrderBy(address => address).ToArray();
            return License.GetMD5Hash(string.Join(",", addresses), true);
        }
    }
}
