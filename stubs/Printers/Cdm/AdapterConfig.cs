// Stand-in for the printers: /cdm/ioConfig/v2/ioAdapters/<id>/adapterConfig, the Wi-Fi station's
// network, band and signal.
using Newtonsoft.Json.Linq;
using Standin.Printers.Ledm;

namespace Standin.Printers.Cdm
{
    /// <summary>
    /// Builds an adapter's config; a connected Wi-Fi adapter carries its station config.
    /// </summary>
    public static class AdapterConfig
    {
        public static string Build(JToken printer, string adapter)
        {
            JObject config = new JObject(new JProperty("adapterId", adapter.ToLowerInvariant()),
                new JProperty("connected", LedmAdapters.IsConnected(printer, adapter)));
            JToken wifi = printer["wifi"];
            if (adapter.StartsWith("Wifi") && LedmAdapters.IsConnected(printer, adapter) && wifi != null)
            {
                config["wifiStationConfig"] = new JObject(
                    new JProperty("band", Band((string)wifi["band"])),
                    new JProperty("wirelessNetwork", new JObject(
                        new JProperty("ssid", (string)wifi["ssid"]),
                        new JProperty("bssid", (string)wifi["bssid"]),
                        new JProperty("channel", (int?)wifi["channel"] ?? 0),
                        new JProperty("signalStrength", new JObject(new JProperty("signalStrength", (int?)wifi["signal"] ?? 0))))));
            }
            return config.ToString();
        }

        /// <summary>
        /// The CDM band name: 2.4GHz, 5GHz or both.
        /// </summary>
        private static string Band(string band)
        {
            switch (band)
            {
                case "2.4GHz":
                    return "band2pt4Ghz";
                case "5GHz":
                    return "band5Ghz";
                case "both":
                    return "band2pt4Or5Ghz";
                default:
                    return "unknown";
            }
        }
    }
}
