// Stand-in for Windows.Devices.WiFi.WiFiAdapter: the Wi-Fi radio of the stand-in world, present
// when the machine file lists Wi-Fi networks; bound to this machine's wireless interface if it has one.
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Standin.Machine;
using Windows.Networking.Connectivity;

namespace Windows.Devices.WiFi
{
    /// <summary>
    /// A Wi-Fi adapter and the networks it sees.
    /// </summary>
    public class WiFiAdapter
    {
        /// <summary>
        /// IANA interface type of an IEEE 802.11 interface.
        /// </summary>
        private const uint Ieee80211 = 71;

        public NetworkAdapter NetworkAdapter { get; private set; }

        public WiFiNetworkReport NetworkReport { get; } = new WiFiNetworkReport();

        /// <summary>
        /// The Wi-Fi adapters: one when the machine file has Wi-Fi networks, else none.
        /// </summary>
        public static Task<IReadOnlyList<WiFiAdapter>> FindAllAdaptersAsync()
        {
            return Task.Run<IReadOnlyList<WiFiAdapter>>(() =>
            {
                List<WiFiAdapter> adapters = new List<WiFiAdapter>();
                if ((MachineFile.Load()["wifi"]?["networks"] as JArray ?? new JArray()).Count > 0)
                {
                    NetworkInterface wireless = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211);
                    adapters.Add(new WiFiAdapter
                    {
                        NetworkAdapter = wireless != null ? NetworkInformation.AdapterOf(wireless) : new NetworkAdapter("wlan0", Ieee80211),
                    });
                }
                return adapters;
            });
        }
    }
}
