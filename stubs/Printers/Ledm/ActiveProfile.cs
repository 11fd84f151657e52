// Stand-in for the printers: /IoMgmt/Adapters/<adapter>/Profiles/Active, the Wi-Fi network the
// adapter is joined to.
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the active profile: SSID as hex bytes, BSSID as bare hex digits, channel and band.
    /// </summary>
    public static class ActiveProfile
    {
        public static string Build(JToken printer, string adapter)
        {
            JToken wifi = printer["wifi"];
            XElement profile = new XElement(Io + "AdapterProfile");
            if (adapter.StartsWith("Wifi") && LedmAdapters.IsConnected(printer, adapter) && wifi != null)
            {
                string ssid = (string)wifi["ssid"] ?? "";
                string band = (string)wifi["band"];
                profile.Add(new XElement(Wifi + "WifiProfile",
                    new XElement(Io + "SSID", string.Concat(Encoding.ASCII.GetBytes(ssid).Select(b => b.ToString("X2")))),
                    new XElement(Io + "BSSID", ((string)wifi["bssid"] ?? "").Replace(":", "").ToUpperInvariant()),
                    new XElement(Io + "Channel", (int?)wifi["channel"] ?? 0),
                    new XElement(Io + "FrequencyBand", band == "both" ? "auto" : band)));
            }
            return Text(new XElement(Io + "ActiveProfile",
                new XAttribute(XNamespace.Xmlns + "io", Io),
                new XAttribute(XNamespace.Xmlns + "wifi", Wifi),
                profile));
        }
    }
}
