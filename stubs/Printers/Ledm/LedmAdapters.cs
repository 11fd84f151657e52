// Stand-in for the printers: /IoMgmt/Adapters, the network adapters and which one is connected.
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the adapter list: a Wi-Fi and a wired adapter; the entry's "connection" (wifi0 or
    /// eth0) names the connected one, which comes first.
    /// </summary>
    public static class LedmAdapters
    {
        public static readonly string[] Names = { "Wifi0", "Eth0" };

        public static bool IsConnected(JToken printer, string adapter)
        {
            return string.Equals((string)printer["connection"] ?? "wifi0", adapter, System.StringComparison.OrdinalIgnoreCase);
        }

        public static string Build(JToken printer)
        {
            return Text(new XElement(Io + "Adapters",
                new XAttribute(XNamespace.Xmlns + "io", Io),
                new XAttribute(XNamespace.Xmlns + "dd", Dd),
                new XAttribute(XNamespace.Xmlns + "map", Map),
                Names.OrderBy(n => IsConnected(printer, n) ? 0 : 1).Select(n => Adapter(printer, n))));
        }

        private static XElement Adapter(JToken printer, string name)
        {
            bool wifi = name.StartsWith("Wifi");
            return new XElement(Io + "Adapter",
                new XElement(Io + "HardwareConfig",
                    new XElement(Dd + "Name", name),
                    new XElement(Io + "IsConnected", IsConnected(printer, name) ? "true" : "false"),
                    wifi && IsConnected(printer, name)
                        ? new XElement(Io + "WifiNetwork", new XElement(Io + "SignalInfo", new XElement(Io + "dBm", (int?)printer["wifi"]?["signal"] ?? 0)))
                        : null),
                ResourceNode("/IoMgmt/Adapters/" + name, new XElement(Io + "IoMgmtResourceType", wifi ? "WifiAdapter" : "EthernetAdapter")));
        }
    }
}
