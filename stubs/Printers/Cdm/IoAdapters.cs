// Stand-in for the printers: /cdm/ioConfig/v2/ioAdapters, the adapters and their config links.
using Newtonsoft.Json.Linq;
using System.Linq;
using Standin.Printers.Ledm;

namespace Standin.Printers.Cdm
{
    /// <summary>
    /// Builds the adapter list with a link to each adapter's config.
    /// </summary>
    public static class IoAdapters
    {
        public static string Build(JToken printer)
        {
            return new JObject(new JProperty("ioAdapters", new JArray(LedmAdapters.Names.Select(n => n.ToLowerInvariant()).Select(id => new JObject(
                new JProperty("adapterId", id),
                new JProperty("links", new JArray(new JObject(
                    new JProperty("rel", "adapterConfig"),
                    new JProperty("href", "/cdm/ioConfig/v2/ioAdapters/" + id + "/adapterConfig"))))))))).ToString();
        }
    }
}
