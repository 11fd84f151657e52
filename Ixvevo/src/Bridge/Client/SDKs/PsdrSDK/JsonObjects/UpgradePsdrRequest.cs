using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// hpSmartInstancePath-> Path of new version of HP Print and Scan Doctor
    /// </summary>
    public sealed class UpgradePsdrRequest
    {
        /// <summary>/// hpSmartInstancePath-> Path of new version of HP Print and Scan Doctor /// </summary>
        [JsonProperty(PropertyName = "hpSmartInstancePath")]
        public string HpSmartInstancePath {get; set; }

        /// <summary>
        /// Requires a non-empty instance path.
        /// </summary>
        public UpgradePsdrRequest(string hpSmartInstancePath)
        {
           // funcName here is the parameter name, not the class name, so errors report it
           // differently from the other requests.
           string funcName = nameof(hpSmartInstancePath);
            // Verify if the hpSmartInstancePath parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Null or empty paths throw at Warning level with code 0.
            if (string.IsNullOrEmpty(hpSmartInstancePath))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(hpSmartInstancePath));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            HpSmartInstancePath = hpSmartInstancePath;
        } 
    }
}
