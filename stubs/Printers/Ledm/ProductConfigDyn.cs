// Stand-in for the printers: /DevMgmt/ProductConfigDyn.xml, the printer's identity and firmware.
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the product configuration from the printer's identity.
    /// </summary>
    public static class ProductConfigDyn
    {
        public static string Build(JToken printer)
        {
            return Text(new XElement(Prdcfgdyn + "ProductConfigDyn",
                new XAttribute(XNamespace.Xmlns + "prdcfgdyn", Prdcfgdyn),
                new XAttribute(XNamespace.Xmlns + "dd", Dd),
                new XElement(Prdcfgdyn + "ProductInformation",
                    new XElement(Dd + "Version", new XElement(Dd + "Revision", (string)printer["firmwareVersion"])),
                    new XElement(Dd + "MakeAndModel", (string)printer["modelName"]),
                    new XElement(Dd + "MakeAndModelFamily", (string)printer["modelFamily"]),
                    new XElement(Dd + "SerialNumber", (string)printer["serialNumber"]),
                    new XElement(Dd + "ProductNumber", (string)printer["productNumber"]),
                    new XElement(Dd + "UUID", (string)printer["uuid"]))));
        }
    }
}
