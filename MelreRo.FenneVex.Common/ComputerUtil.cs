/*
 * Reports the machine's MAC address through one shared instance.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace MelreRo.FenneVex.Common
{
    /// <summary>
    /// 本机信息
    /// </summary>
    public class ComputerUtil
    {
        private static readonly ComputerUtil _instance = new ComputerUtil();

        public static ComputerUtil Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 取第一块非回环网卡的 MAC 地址，形如 00-11-22-33-44-55
        /// </summary>
        public string GetMacAddress()
        {
            // Interfaces are taken in the order the system lists them; loopback ones and ones with
            // an empty physical address are skipped.
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback && x.GetPhysicalAddress().GetAddressBytes().Length > 0);
            // Each byte becomes two uppercase hex digits joined by dashes; with no matching
            // interface the result is an empty string.
            return nic == null ? string.Empty : string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }
    }
}
