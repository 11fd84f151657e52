using Newtonsoft.Json;

using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using System;
using System.Diagnostics.Tracing;
using Ixvevo.Bridge.Logging;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// hardwareId -> Hardware Id.
    /// deviceInstanceId -> Device instance id.
    ///</summary>
    public sealed class TriggerDriverUpdateRequest
    {
        /// <summary>/// hardwareId -> Hardware Id. /// </summary>
        [JsonProperty(PropertyName = "hardwareId")]
        public string HardwareId {get; set;}

        /// <summary>/// deviceInstanceId -> Device instance id. /// </summary>
        [JsonProperty(PropertyName = "deviceInstanceId")]
        public string DeviceInstanceId {get; set;}

        /// <summary>
        /// Only the hardware ID is required; the device instance ID may be null or empty.
        /// </summary>
        public TriggerDriverUpdateRequest(string inHardwareId, string indeviceInstanceId)
        {
            string funcName = nameof(TriggerDriverUpdateRequest);
            // Verify if the inHardwareId parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // A missing hardware ID throws, naming HardwareId.
            if (string.IsNullOrEmpty(inHardwareId))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(HardwareId));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            this.HardwareId = inHardwareId;
            // Stored as given, even when null or empty.
            this.DeviceInstanceId = indeviceInstanceId;
        }
    }
}
