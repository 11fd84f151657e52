// Stand-in for the printers: /DevMgmt/DiscoveryTree.xml, the list of LEDM resources the printer has.
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Builds the discovery tree.
    /// </summary>
    public static class DiscoveryTree
    {
        public static string Build(JToken printer)
        {
            return Text(new XElement(Map + "DiscoveryTree",
                new XAttribute(XNamespace.Xmlns + "map", Map),
                ResourceNode("/DevMgmt/ProductConfigDyn.xml", new XElement(Dd + "ResourceType", "ProductConfigDyn")),
                ResourceNode("/IoMgmt/Adapters", new XElement(Dd + "ResourceType", "Adapters")),
                ResourceNode("/IoMgmt/IoConfig.xml", new XElement(Dd + "ResourceType", "IoConfig")),
                ResourceNode("/FirmwareUpdate/FirmwareUpdateDyn.xml", new XElement(Dd + "ResourceType", "FirmwareUpdateDyn")),
                ResourceNode(ProductStatusDyn.Path, new XElement(Dd + "ResourceType", "ProductStatusDyn")),
                ResourceNode(ConsumableConfigDyn.Path, new XElement(Dd + "ResourceType", "ConsumableConfigDyn")),
                ResourceNode(ProductActions.ManifestPath, new XElement(Dd + "ResourceType", "ProductActionsManifest"))));
        }
    }
}
