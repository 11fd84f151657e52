using Ixvevo.Bridge.Client.SDKs.DeviceSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.DeviceSDK.JsonObjects
{
    ///<summary>
    ///Either deviceId or deviceClass should be sent.
    ///</summary>
    public sealed class CommandParamsRequest
    {
        /// <summary>/// Windows assigned Plug and Play(PnP) device Id of the device. /// /// Example: USB##VID_03F0#PID_1927#6CLDH9AEC028B1&amp;0ED1888D /// </summary>
        [JsonProperty(PropertyName = DeviceSDKConstants.DeviceIdJsonName)]
        public string DeviceId { get; set; }
        /// <summary>/// To Enable by class, All the devices are categorised based on the class to which the device belongs to. /// /// 
        /// Examples: Printer, Scanner, Camera, Graphics, Imaging, WiaDevice." /// </summary>
        [JsonProperty(PropertyName = DeviceSDKConstants.DeviceClassJsonName)]
        public string DeviceClass { get; set; }
        /// <summary>
        /// Empty strings become null so the service sees the same value for an empty argument as
        /// for a missing one.
        /// </summary>
        public CommandParamsRequest(string deviceId, string deviceClass)
        {
            string funcName = nameof(CommandParamsRequest);
            // Treat null or empty deviceId and deviceClass as missing; at least one is required
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, DeviceServiceErrors.ErrorMessages);

            // Turning "" into null lets the next check use a single null test for both cases.
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = null;
            }

            // Same treatment for deviceClass.
            if (string.IsNullOrEmpty(deviceClass))
            {
                deviceClass = null;
            }

            // Throws only when both are missing; both may be sent together.
            if (deviceId == null && deviceClass == null)
            {
                // Throw an Exception
                throw utilHelper.GenerateException(funcName, DeviceServiceErrors.ErrorMessages[DeviceServiceErrors.ParameterMissingError],
                    null, DeviceServiceErrors.ParameterMissingError, EventLevel.Warning);
            }

            // Whatever is stored here is already either null or non-empty, never "".
            this.DeviceId = deviceId;
            this.DeviceClass = deviceClass;
        }
    }
}
