using Ixvevo.Bridge.Client.Error;
using Ixvevo.Bridge.Client.SDKs.DeviceSDK.Enums;
using Ixvevo.Bridge.Client.SDKs.DeviceSDK.JsonObjects;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.SDKs.DeviceSDK
{
    /// <summary>
    /// JSON key names shared by device request objects, so the property names stay in one place.
    /// </summary>
    class DeviceSDKConstants
    {
        /// <summary>
        /// Used as the JsonProperty name for DeviceId.
        /// </summary>
        public const string DeviceIdJsonName = "deviceId";
        public const string DeviceClassJsonName = "deviceClass";
    }

    /// <summary>
    /// Do not use this Device SDK. Use Printer SDK or Scanner APIs.
    /// </summary>
    public static class DeviceHelper
    {
        /// <summary>
        /// Service name passed with every device command to pick its handler.
        /// </summary>
        private const string DeviceServiceName = "DeviceService";
        /// <summary>
        /// The RPC endpoint this helper binds to once, in the static constructor.
        /// </summary>
        private const string RpcClientEndPointName = "HPPrintScanDoctorSvcRpcEndpoint";
        /// <summary>
        /// Declared but not used by the methods of this class.
        /// </summary>
        private const int NotFilterBiosEvent = 0;

        /// <summary>
        /// One RPC client is shared by all calls; it is set once in the static constructor.
        /// </summary>
        private static RpcClient client;

        private static RpcErrorHelper errorHelper;

        private static DiagnosticsEventSource logger;

        private static UtilHelper utilHelper;

        /// <summary>
        /// Runs once before first use. If GetClientForEndpoint throws, the type fails to start and
        /// every later call throws TypeInitializationException.
        /// </summary>
        static DeviceHelper()
        {
            // Built from the device service error table, not the PSDR one.
            errorHelper = new RpcErrorHelper(DeviceServiceErrors.ErrorMessages);
            logger = DiagnosticsEventSource.Log;
            // Uses DiagnosticsEventSource, while CommandParamsRequest builds its own helper on
            // SystemInformationEventSource.
            utilHelper = new UtilHelper(logger, DeviceServiceErrors.ErrorMessages);
            // Done last, so the logger and helpers already exist if later code relies on them.
            client = RpcClient.GetClientForEndpoint(RpcClientEndPointName);
        }

        /// <summary>
        /// Disables device asynchronously.
        /// </summary>
        /// <param name="deviceId">Windows assigned Plug and Play(PnP) device Id of the device. Example: USB##VID_03F0#PID_1927#6CLDH9AEC028B1&amp;0ED1888D
        /// else use deviceClass</param>
        /// <param name="deviceClass">To Disable by class, All the devices are categorised based on the class to which
        /// the device belongs to. Examples: Printer, Scanner, Camera, Graphics, Imaging, WiaDevice</param>
        /// <returns>(JObject)result-> contains: deviceId(string),deviceClass(string),hrStatus(string)</returns>
        public static async Task<JObject> DisableAsync(
            string deviceId, string deviceClass = null)
        {
            // CommandParamsRequest throws before any RPC call when both ids are missing, so
            // invalid input never reaches the service.
            var parameters = JsonConvert.SerializeObject(new CommandParamsRequest(deviceId, deviceClass));
            // Each call differs only in the function code sent; the parameters JSON is identical
            // for enable, disable and status.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(
                client, utilHelper, logger, DeviceServiceName, parameters, (uint)DeviceServiceDefines.Functions.DisableDevice);
        }

        /// <summary>
        /// Enables device asynchronously.
        /// </summary>
        /// <param name="deviceId">Windows assigned Plug and Play(PnP) device Id of the device. Example: USB##VID_03F0#PID_1927#6CLDH9AEC028B1&amp;0ED1888D
        /// else use deviceClass</param>
        /// <param name="deviceClass">To Enable by class, All the devices are categorised based on the class to which
        /// the device belongs to. Examples: Printer, Scanner, Camera, Graphics, Imaging, WiaDevice</param>
        /// <returns>(JObject)result-> contains: deviceId(string),deviceClass(string),hrStatus(string)</returns>
        public static async Task<JObject> EnableAsync(string deviceId, string deviceClass = null)
        {
            // Same checks as DisableAsync: an empty id falls back to deviceClass.
            var parameters = JsonConvert.SerializeObject(new CommandParamsRequest(deviceId, deviceClass));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(
                client, utilHelper, logger, DeviceServiceName, parameters, (uint)DeviceServiceDefines.Functions.EnableDevice);
        }

        /// <summary>
        /// Get status of device asynchronously.
        /// </summary>
        /// <param name="deviceId">Windows assigned Plug and Play(PnP) device Id of the device. Example: USB##VID_03F0#PID_1927#6CLDH9AEC028B1&amp;0ED1888D
        /// else use deviceClass</param>
        /// <returns>(JObject)result-> contains: deviceId(string),deviceClass(string),status (struct PnPDeviceStatus ->deviceProblemCode(uint),deviceProblemStatus(string),
        /// deviceProblemDescription(string), hrStatus(string))</returns>
        public static async Task<JObject> GetStatusAsync(string deviceId, string deviceClass = null)
        {
            // The status request takes the same id-or-class parameters as enable and disable.
            var parameters = JsonConvert.SerializeObject(new CommandParamsRequest(deviceId, deviceClass));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(
                client, utilHelper, logger, DeviceServiceName, parameters, (uint)DeviceServiceDefines.Functions.GetDeviceStatus);
        }
    }
}
