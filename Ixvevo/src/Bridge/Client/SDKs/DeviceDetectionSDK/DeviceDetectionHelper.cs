using Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK.JsonObjects;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK
{
    /// <summary>
    /// Device detection SDK: asks the local service to find the printers reachable on the chosen
    /// channels (USB, SNMP, SLP, WSD).
    /// </summary>
    public static class DeviceDetectionHelper
    {
        /// <summary>
        /// Detection commands are sent under this service name.
        /// </summary>
        private const string DeviceDetectionServiceName = "DeviceDetectionService";

        /// <summary>
        /// The endpoint name must match the one the local service registers.
        /// </summary>
        private const string RpcClientEndPointName = "HPPrintScanDoctorSvcRpcEndpoint";

        private static RpcClient client;
        private static DiagnosticsEventSource logger = DiagnosticsEventSource.Log;
        /// <summary>
        /// The service answers with the shared service error codes of PsdrServiceErrors.
        /// </summary>
        private static UtilHelper utilHelper = new UtilHelper(logger, PsdrServiceErrors.ErrorMessages);

        static DeviceDetectionHelper()
        {
            client = RpcClient.GetClientForEndpoint(RpcClientEndPointName);
        }

        /// <summary>
        /// Detects the printers on the channels the parameters enable.
        /// </summary>
        /// <returns>The detected devices; DeviceObject is empty when none was found.</returns>
        public static async Task<DeviceDetectionResult> DeviceDetectionAsync(DeviceDetectionRequestParameters parameters)
        {
            const uint commandCode = 0;
            string jsonString = JsonConvert.SerializeObject(parameters);
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<DeviceDetectionResult>(client, utilHelper, logger, DeviceDetectionServiceName, jsonString, commandCode);
        }
    }
}
