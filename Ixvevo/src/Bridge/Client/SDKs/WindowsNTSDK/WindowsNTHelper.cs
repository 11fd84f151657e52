using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.SDKs.WindowsNTSDK
{
    /// <summary>
    /// Windows NT SDK: queries and controls NT services through the local service. States and
    /// startup types are Windows' numbers (see ManagementObjects.ServiceState and
    /// ServiceStartupType).
    /// </summary>
    public static class WindowsNTHelper
    {
        private const string WindowsNTServiceName = "WindowsNTService";

        /// <summary>
        /// The same endpoint as PsdrHelper's; the service name routes the commands.
        /// </summary>
        private const string RpcClientEndPointName = "HPPrintScanDoctorSvcRpcEndpoint";
        private static RpcClient client;
        private static DiagnosticsEventSource logger = DiagnosticsEventSource.Log;
        /// <summary>
        /// The service answers failures with the PsdrServiceErrors codes.
        /// </summary>
        private static UtilHelper utilHelper = new UtilHelper(logger, PsdrServiceErrors.ErrorMessages);

        static WindowsNTHelper()
        {
            client = RpcClient.GetClientForEndpoint(RpcClientEndPointName);
        }

        /// <summary>
        /// The service's current state (4 = ServiceState.RUNNING).
        /// </summary>
        public static async Task<ulong> GetNTServiceStatusAsync(string serviceName)
        {
            const uint commandCode = 0;
            string jsonString = JsonConvert.SerializeObject(new NTServiceRequest(serviceName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<ulong>(client, utilHelper, logger, WindowsNTServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Starts the service; false when it cannot start (e.g. its startup type is disabled).
        /// </summary>
        public static async Task<bool> StartNTServiceAsync(string serviceName)
        {
            const uint commandCode = 1;
            string jsonString = JsonConvert.SerializeObject(new NTServiceRequest(serviceName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, WindowsNTServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public static async Task<bool> StopNTServiceAsync(string serviceName)
        {
            const uint commandCode = 2;
            string jsonString = JsonConvert.SerializeObject(new NTServiceRequest(serviceName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, WindowsNTServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// The service's startup type (2 = ServiceStartupType.AUTOMATIC).
        /// </summary>
        public static async Task<ulong> GetNTServiceStartupTypeAsync(string serviceName)
        {
            const uint commandCode = 3;
            string jsonString = JsonConvert.SerializeObject(new NTServiceRequest(serviceName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<ulong>(client, utilHelper, logger, WindowsNTServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Sets the service's startup type.
        /// </summary>
        public static async Task<bool> SetNTServiceStartupTypeAsync(string serviceName, ulong serviceStartupType)
        {
            const uint commandCode = 4;
            string jsonString = JsonConvert.SerializeObject(new NTServiceRequest(serviceName, serviceStartupType));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, WindowsNTServiceName, jsonString, commandCode);
        }
    }
}
