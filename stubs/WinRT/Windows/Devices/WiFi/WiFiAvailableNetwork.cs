// Stand-in for Windows.Devices.WiFi.WiFiAvailableNetwork: one network of the machine file's
// "wifi" object's "networks".
using System;
using Newtonsoft.Json.Linq;
using Windows.Networking.Connectivity;

namespace Windows.Devices.WiFi
{
    /// <summary>
    /// A Wi-Fi network in range.
    /// </summary>
    public class WiFiAvailableNetwork
    {
        /// <summary>
        /// This stub lacks the SignalBars, Uptime, NetworkKind and PhyKind that WinRT's class has;
        /// missing fields give 0 or None.
        /// </summary>
        internal WiFiAvailableNetwork(JToken network)
        {
            Ssid = (string)network["ssid"];
            Bssid = (string)network["bssid"];
            ChannelCenterFrequencyInKilohertz = (int?)network["frequencyKHz"] ?? 0;
            NetworkRssiInDecibelMilliwatts = (double?)network["rssi"] ?? 0;
            Enum.TryParse((string)network["authentication"], true, out NetworkAuthenticationType authentication);
            SecuritySettings = new NetworkSecuritySettings(authentication);
        }

        public string Ssid { get; }

        public string Bssid { get; }

        public int ChannelCenterFrequencyInKilohertz { get; }

        public double NetworkRssiInDecibelMilliwatts { get; }

        public NetworkSecuritySettings SecuritySettings { get; }
    }
}
