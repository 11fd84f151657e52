// Stand-in for the printers: /DevMgmt/ProductWarrantyDyn.xml, the printer's born-on date and
// warranty state, from the entry's "bornOnDate" and "warranty".
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the warranty document; a printer without a warranty entry reports "unknown".
    /// </summary>
    public static class ProductWarrantyDyn
    {
        public const string Path = "/DevMgmt/ProductWarrantyDyn.xml";

        public static readonly XNamespace Pwdyn = "urn:standin:ledm:productwarrantydyn";

        public static string Build(JToken printer)
        {
            return Text(new XElement(Pwdyn + "ProductWarrantyDyn",
                new XAttribute(XNamespace.Xmlns + "pwdyn", Pwdyn),
                new XElement(Pwdyn + "BornOnDate", (string)printer["bornOnDate"] ?? ""),
                new XElement(Pwdyn + "WarrantyStatus", (string)printer["warranty"] ?? "unknown")));
        }
    }
}
