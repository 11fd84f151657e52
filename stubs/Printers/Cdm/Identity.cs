// Stand-in for the printers: /cdm/system/v1/identity, the printer's firmware version.
using Newtonsoft.Json.Linq;

namespace Standin.Printers.Cdm
{
    /// <summary>
    /// Builds the identity from the entry.
    /// </summary>
    public static class Identity
    {
        public static string Build(JToken printer)
        {
            return new JObject(new JProperty("firmwareVersion", (string)printer["firmwareVersion"])).ToString();
        }
    }
}
