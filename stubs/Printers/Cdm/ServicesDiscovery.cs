// Stand-in for the printers: /cdm/servicesDiscovery, the CDM services and the links they offer.
using Newtonsoft.Json.Linq;

namespace Standin.Printers.Cdm
{
    /// <summary>
    /// Builds the service list (CDMServiceDiscovery shape: version, services, links).
    /// </summary>
    public static class ServicesDiscovery
    {
        public static string Build(JToken printer)
        {
            return new JObject(
                new JProperty("version", "1.0"),
                new JProperty("services", new JArray(
                    Service("system", "/cdm/system/v1/identity", "identity"),
                    Service("ioConfig", "/cdm/ioConfig/v2/ioAdapters", "ioAdapters")))).ToString();
        }

        private static JObject Service(string name, string href, string rel)
        {
            return new JObject(
                new JProperty("version", "1.0"),
                new JProperty("serviceGun", name),
                new JProperty("description", name),
                new JProperty("links", new JArray(new JObject(
                    new JProperty("rel", rel),
                    new JProperty("href", href),
                    new JProperty("hints", new JArray(new JObject(new JProperty("method", "GET"))))))));
        }
    }
}
