using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.JsonObjects
{
    /// <summary>
    /// The names of a key's subkeys as the service answers them: {"keys": [...]}, empty when the
    /// key does not exist.
    /// </summary>
    public sealed class RegistrySubKeys
    {
        [JsonProperty(PropertyName = "keys")]
        public IEnumerable<string> Keys { get; set; } = new List<string>();
    }
}
