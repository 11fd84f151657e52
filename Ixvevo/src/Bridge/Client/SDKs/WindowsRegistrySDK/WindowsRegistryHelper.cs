using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.JsonObjects;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK
{
    /// <summary>
    /// Windows registry SDK: reads and changes the registry through the local service, which runs
    /// with the rights the caller lacks.
    /// </summary>
    public static class WindowsRegistryHelper
    {
        private const string WindowsRegistryServiceName = "WindowsRegistryService";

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

        static WindowsRegistryHelper()
        {
            client = RpcClient.GetClientForEndpoint(RpcClientEndPointName);
        }

        /// <summary>
        /// Reads a value; a missing key or value gives DataType REG_NONE and DataValue null.
        /// </summary>
        public static async Task<RegistryValue> ReadRegistryValueAsync(string keyPath, string valueName)
        {
            const uint commandCode = 0;
            string jsonString = JsonConvert.SerializeObject(new RegistryRequest(keyPath, valueName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<RegistryValue>(client, utilHelper, logger, WindowsRegistryServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// The names of the key's subkeys; none when the key does not exist.
        /// </summary>
        public static async Task<RegistrySubKeys> ReadRegistrySubKeysAsync(string keyPath)
        {
            const uint commandCode = 1;
            string jsonString = JsonConvert.SerializeObject(new RegistryRequest(keyPath));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<RegistrySubKeys>(client, utilHelper, logger, WindowsRegistryServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Whether the key exists.
        /// </summary>
        public static async Task<bool> CheckKeyPathExistsAsync(string keyPath)
        {
            const uint commandCode = 2;
            string jsonString = JsonConvert.SerializeObject(new RegistryRequest(keyPath));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, WindowsRegistryServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Deletes a value; false when the key or the value does not exist.
        /// </summary>
        public static async Task<bool> DeleteRegistryValueAsync(string keyPath, string valueName)
        {
            const uint commandCode = 3;
            string jsonString = JsonConvert.SerializeObject(new RegistryRequest(keyPath, valueName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, WindowsRegistryServiceName, jsonString, commandCode);
        }
    }
}
