// Stand-in for Windows.Networking.Connectivity.WlanConnectionProfileDetails: the connected
// network is the machine file's Wi-Fi network marked "connected".
using System.Linq;
using Newtonsoft.Json.Linq;
using Standin.Machine;

namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// Wi-Fi details of a connection.
    /// </summary>
    public class WlanConnectionProfileDetails
    {
        /// <summary>
        /// The SSID of the network the PC is connected to, or null.
        /// </summary>
        public string GetConnectedSsid()
        {
            JToken network = (MachineFile.Load()["wifi"]?["networks"] as JArray ?? new JArray()).FirstOrDefault(n => (bool?)n["connected"] == true);
            return (string)network?["ssid"];
        }
    }
}
