// Stand-in for the printers: /FirmwareUpdate/FirmwareUpdateDyn.xml and its web-update config
// /FirmwareUpdate/WebFWUpdate/Config, whether firmware updates itself.
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the firmware update document from the entry's autoFirmwareUpdate; the dynamic
    /// document also links the web-update config.
    /// </summary>
    public static class FirmwareUpdateDyn
    {
        public static string Build(JToken printer, bool withLinks)
        {
            string state = ((bool?)printer["autoFirmwareUpdate"] ?? false) ? "enabled" : "disabled";
            return Text(new XElement(Fwudyn + "FirmwareUpdateDyn",
                new XAttribute(XNamespace.Xmlns + "fwudyn", Fwudyn),
                new XAttribute(XNamespace.Xmlns + "map", Map),
                new XElement(Fwudyn + "FirmwareUpdate",
                    new XElement(Fwudyn + "Config",
                        new XElement(Fwudyn + "AutomaticCheck", state),
                        new XElement(Fwudyn + "AutomaticUpdate", state))),
                withLinks ? ResourceNode("/FirmwareUpdate/WebFWUpdate/Config", new XElement(Dd + "ResourceType", "WebFWUpdateConfig")) : null));
        }
    }
}
