// Stand-in for the printers: /IoMgmt/Adapters/<adapter>/Protocols, whether IPv4 and IPv6 are on.
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the protocol settings from the entry's ipv4Enabled and ipv6Enabled.
    /// </summary>
    public static class Protocols
    {
        public static string Build(JToken printer)
        {
            return Text(new XElement(Io + "Protocols",
                new XAttribute(XNamespace.Xmlns + "io", Io),
                new XElement(Io + "Protocol",
                    new XElement(Io + "IPv4", ((bool?)printer["ipv4Enabled"] ?? true) ? "true" : "false"),
                    new XElement(Io + "IPv6", ((bool?)printer["ipv6Enabled"] ?? true) ? "true" : "false"))));
        }
    }
}
