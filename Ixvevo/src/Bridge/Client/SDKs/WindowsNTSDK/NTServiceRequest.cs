using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.WindowsNTSDK
{
    /// <summary>
    /// An NT service request: {"serviceName": ..., "startupType": n}, the startup type only when
    /// it is set.
    /// </summary>
    public sealed class NTServiceRequest
    {
        [JsonProperty(PropertyName = "serviceName")]
        public string ServiceName { get; set; }

        [JsonProperty(PropertyName = "startupType", NullValueHandling = NullValueHandling.Ignore)]
        public ulong? StartupType { get; set; }

        /// <summary>
        /// Requires a non-empty service name, thrown like the other request constructors (code 0,
        /// Warning level).
        /// </summary>
        public NTServiceRequest(string serviceName, ulong? startupType = null)
        {
            string funcName = nameof(NTServiceRequest);
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            if (String.IsNullOrEmpty(serviceName))
            {
                ArgumentNullException nullException = new ArgumentNullException(nameof(serviceName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            this.ServiceName = serviceName;
            this.StartupType = startupType;
        }
    }
}
