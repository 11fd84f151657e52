// Stand-in for Windows.Devices.WiFi.WiFiNetworkReport: the machine file's Wi-Fi networks.
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Standin.Machine;

namespace Windows.Devices.WiFi
{
    /// <summary>
    /// The networks a Wi-Fi adapter sees.
    /// </summary>
    public class WiFiNetworkReport
    {
        public IReadOnlyList<WiFiAvailableNetwork> AvailableNetworks
        {
            get
            {
                return (MachineFile.Load()["wifi"]?["networks"] as JArray ?? new JArray()).Select(n => new WiFiAvailableNetwork(n)).ToList();
            }
        }
    }
}
