// Stand-in for the printers: /DevMgmt/ProductStatusDyn.xml, the printer's status categories and
// its alerts (id, severity, priority), from the entry's "status".
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the product status: one StatusCategory per entry of status.categories (default
    /// "ready") and one Alert per entry of status.alerts.
    /// </summary>
    public static class ProductStatusDyn
    {
        public const string Path = "/DevMgmt/ProductStatusDyn.xml";

        public static readonly XNamespace Psdyn = "urn:standin:ledm:productstatusdyn";

        public static string Build(JToken printer)
        {
            JToken status = printer["status"];
            JArray categories = status?["categories"] as JArray ?? new JArray("ready");
            JArray alerts = status?["alerts"] as JArray ?? new JArray();
            return Text(new XElement(Psdyn + "ProductStatusDyn",
                new XAttribute(XNamespace.Xmlns + "psdyn", Psdyn),
                new XElement(Psdyn + "Status", categories.Select(c => new XElement(Psdyn + "StatusCategory", (string)c))),
                new XElement(Psdyn + "AlertTable", alerts.Select(a => new XElement(Psdyn + "Alert",
                    new XElement(Psdyn + "ProductStatusAlertID", (string)a["id"]),
                    new XElement(Psdyn + "Severity", (string)a["severity"] ?? "Info"),
                    new XElement(Psdyn + "AlertPriority", (int?)a["priority"] ?? 0))))));
        }
    }
}
