// Stand-in for the printers: /IoMgmt/IoConfig.xml, the printer's network host name.
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the I/O configuration from the entry's hostName.
    /// </summary>
    public static class IoConfig
    {
        public static string Build(JToken printer)
        {
            return Text(new XElement(Io + "IoConfig",
                new XAttribute(XNamespace.Xmlns + "io", Io),
                new XAttribute(XNamespace.Xmlns + "dd3", Dd3),
                new XElement(Io + "IoDeviceConfig", new XElement(Dd3 + "Hostname", (string)printer["hostName"]))));
        }
    }
}
