// Stand-in for the printers: which document answers which path.
using Newtonsoft.Json.Linq;
using Standin.Printers.Cdm;
using Standin.Printers.Ledm;

namespace Standin.Printers
{
    /// <summary>
    /// Maps a GET path to the document built from the printer's entry.
    /// </summary>
    public static class PrinterRoutes
    {
        /// <summary>
        /// The document at the path, or null when the printer has none there.
        /// </summary>
        public static string Get(JToken printer, string path)
        {
            if (path.StartsWith("/cdm/"))
            {
                return (bool?)printer["cdm"] == true ? CdmGet(printer, path) : null;
            }
            return (bool?)printer["ledm"] != false ? LedmGet(printer, path) : null;
        }

        private static string CdmGet(JToken printer, string path)
        {
            switch (path)
            {
                case "/cdm/servicesDiscovery":
                    return ServicesDiscovery.Build(printer);
                case "/cdm/system/v1/identity":
                    return Identity.Build(printer);
                case "/cdm/ioConfig/v2/ioAdapters":
                    return IoAdapters.Build(printer);
            }
            foreach (string adapter in LedmAdapters.Names)
            {
                if (path == "/cdm/ioConfig/v2/ioAdapters/" + adapter.ToLowerInvariant() + "/adapterConfig")
                {
                    return AdapterConfig.Build(printer, adapter);
                }
            }
            return null;
        }

        private static string LedmGet(JToken printer, string path)
        {
            switch (path)
            {
                case "/DevMgmt/DiscoveryTree.xml":
                    return DiscoveryTree.Build(printer);
                case "/DevMgmt/ProductConfigDyn.xml":
                    return ProductConfigDyn.Build(printer);
                case "/IoMgmt/Adapters":
                    return LedmAdapters.Build(printer);
                case "/IoMgmt/IoConfig.xml":
                    return IoConfig.Build(printer);
                case "/FirmwareUpdate/FirmwareUpdateDyn.xml":
                    return FirmwareUpdateDyn.Build(printer, true);
                case "/FirmwareUpdate/WebFWUpdate/Config":
                    return FirmwareUpdateDyn.Build(printer, false);
                case ProductStatusDyn.Path:
                    return ProductStatusDyn.Build(printer);
                case ConsumableConfigDyn.Path:
                    return ConsumableConfigDyn.Build(printer);
                case ProductWarrantyDyn.Path:
                    return ProductWarrantyDyn.Build(printer);
                case ProductActions.ManifestPath:
                    return ProductActions.BuildManifest(printer);
            }
            foreach (string adapter in LedmAdapters.Names)
            {
                string prefix = "/IoMgmt/Adapters/" + adapter;
                if (path == prefix + "/Profiles/Active")
                {
                    return ActiveProfile.Build(printer, adapter);
                }
                if (path == prefix + "/Protocols")
                {
                    return Protocols.Build(printer);
                }
            }
            return null;
        }
    }
}
