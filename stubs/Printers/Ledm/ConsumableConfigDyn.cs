// Stand-in for the printers: /DevMgmt/ConsumableConfigDyn.xml, the printer's supplies (label
// code such as K, C, M, Y or CMY, percent remaining, state), from the entry's "supplies".
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the consumables: one ConsumableInfo per supply.
    /// </summary>
    public static class ConsumableConfigDyn
    {
        public const string Path = "/DevMgmt/ConsumableConfigDyn.xml";

        public static readonly XNamespace Ccdyn = "urn:standin:ledm:consumableconfigdyn";

        public static string Build(JToken printer)
        {
            JArray supplies = printer["supplies"] as JArray ?? new JArray();
            return Text(new XElement(Ccdyn + "ConsumableConfigDyn",
                new XAttribute(XNamespace.Xmlns + "ccdyn", Ccdyn),
                supplies.Select(s => new XElement(Ccdyn + "ConsumableInfo",
                    new XElement(Ccdyn + "ConsumableLabelCode", (string)s["color"]),
                    new XElement(Ccdyn + "ConsumablePercentageLevelRemaining", (int?)s["level"] ?? 0),
                    new XElement(Ccdyn + "ConsumableState", (string)s["state"] ?? "ok")))));
        }
    }
}
