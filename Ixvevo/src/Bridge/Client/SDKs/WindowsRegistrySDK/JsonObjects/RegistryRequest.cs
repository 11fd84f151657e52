using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.JsonObjects
{
    /// <summary>
    /// A registry request: the key's full path with its hive name (e.g.
    /// HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\...) and, for value commands, the value name.
    /// </summary>
    public sealed class RegistryRequest
    {
        [JsonProperty(PropertyName = "keyPath")]
        public string KeyPath { get; set; }

        /// <summary>
        /// Null or empty names the key's default value.
        /// </summary>
        [JsonProperty(PropertyName = "valueName")]
        public string ValueName { get; set; }

        /// <summary>
        /// Requires a non-empty key path, thrown like the other request constructors (code 0,
        /// Warning level).
        /// </summary>
        public RegistryRequest(string keyPath, string valueName = null)
        {
            string funcName = nameof(RegistryRequest);
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            if (String.IsNullOrEmpty(keyPath))
            {
                ArgumentNullException nullException = new ArgumentNullException(nameof(keyPath));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            this.KeyPath = keyPath;
            this.ValueName = valueName;
        }
    }
}
