// Stand-in for the printers: /ProductActions/ProductActionsManifest.xml (the actions the printer
// offers, from the entry's "productActions", default all) and the PUTs of those actions, which
// need Basic auth with the entry's credentials and change the printer's state.
using Newtonsoft.Json.Linq;
using Standin.Http;
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// The product actions manifest and the action requests.
    /// </summary>
    public static class ProductActions
    {
        public const string ManifestPath = "/ProductActions/ProductActionsManifest.xml";

        public static readonly XNamespace Man = "http://www.hp.com/schemas/imaging/con/ledm/manifest/2009/03/24";

        public static readonly string[] All = { "FactoryDefaults", "ResetOnNextBoot", "PowerCycle", "DirtyPowerCycle" };

        public static string BuildManifest(JToken printer)
        {
            JArray offered = printer["productActions"] as JArray ?? new JArray(All);
            return Text(new XElement(Man + "Manifest",
                new XAttribute(XNamespace.Xmlns + "man", Man),
                new XAttribute(XNamespace.Xmlns + "map", Map),
                new XElement(Map + "ResourceMap", offered.Select(a => ResourceNode("/ProductActions/" + a, new XElement(Man + "ResourceType", (string)a))))));
        }

        /// <summary>
        /// Whether the request carries the entry's credentials; a printer without an admin
        /// password takes any request.
        /// </summary>
        public static bool Authorized(JToken printer, StandinRequest request)
        {
            string user = (string)printer["credentials"]?["userName"] ?? "";
            string password = (string)printer["credentials"]?["password"] ?? "";
            if (password.Length == 0)
            {
                return true;
            }
            string header = request.Header("Authorization") ?? "";
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())) == user + ":" + password;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the action on the printer's entry; null when the path is no action it offers.
        /// </summary>
        public static StandinResponse Put(JToken printer, string path, string body)
        {
            string action = path.StartsWith("/ProductActions/") ? path.Substring("/ProductActions/".Length) : null;
            JArray offered = printer["productActions"] as JArray ?? new JArray(All);
            if (action == null || !offered.Any(a => (string)a == action))
            {
                return null;
            }
            string value = BodyText(body);
            switch (action)
            {
                case "FactoryDefaults":
                    if (value != "all" && value != "network")
                    {
                        return StandinResponse.Text(400, "FactoryDefaultToReset must be all or network");
                    }
                    // Network settings go back to factory: off the Wi-Fi network, wired adapter.
                    ((JObject)printer).Remove("wifi");
                    printer["connection"] = "eth0";
                    if (value == "all")
                    {
                        printer["autoFirmwareUpdate"] = false;
                    }
                    printer["lastReset"] = value;
                    break;
                case "ResetOnNextBoot":
                    printer["resetOnNextBoot"] = value;
                    break;
                default:
                    // A power cycle applies a reset waiting for the next boot.
                    if (printer["resetOnNextBoot"] != null)
                    {
                        printer["lastReset"] = printer["resetOnNextBoot"];
                        ((JObject)printer).Remove("resetOnNextBoot");
                    }
                    printer["powerCycles"] = ((int?)printer["powerCycles"] ?? 0) + 1;
                    printer["lastPowerCycle"] = action;
                    break;
            }
            return StandinResponse.Text(200, "");
        }

        /// <summary>
        /// The text of the request's root element ("all", "network", "semi"); empty for no body.
        /// </summary>
        private static string BodyText(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return "";
            }
            try
            {
                return XElement.Parse(body.Trim()).Value.Trim();
            }
            catch (Exception)
            {
                int open = body.IndexOf('>');
                int close = body.LastIndexOf('<');
                return open >= 0 && close > open ? body.Substring(open + 1, close - open - 1).Trim() : body.Trim();
            }
        }
    }
}
