using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums;
using Newtonsoft.Json;

namespace Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.JsonObjects
{
    /// <summary>
    /// A registry value as the service answers it: {"dataType": REG_* number, "dataValue": ...}.
    /// DataValue is a string (REG_SZ, REG_EXPAND_SZ), a number (REG_DWORD, REG_QWORD), a JArray of
    /// strings (REG_MULTI_SZ), a base64 string (REG_BINARY), or null when the value does not exist.
    /// </summary>
    public sealed class RegistryValue
    {
        [JsonProperty(PropertyName = "dataType")]
        public RegistryValueDataTypes DataType { get; set; }

        [JsonProperty(PropertyName = "dataValue")]
        public object DataValue { get; set; }
    }
}
