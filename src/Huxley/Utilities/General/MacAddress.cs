using System.Linq;
using System.Net.NetworkInformation;

namespace VALNEVIK.Huxley.Utilities.General
{
    public class MacAddress
    {
        /// <summary>
        /// The physical address of the first working network adapter other than loopback, as hex
        /// digits; "" when there is none.
        /// </summary>
        public string Get()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .OrderByDescending(n => n.OperationalStatus == OperationalStatus.Up)
                .FirstOrDefault(n => n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic?.GetPhysicalAddress().ToString() ?? "";
        }
    }
}
