/*
 * Exposes remote service commands as static async methods that all follow one pattern. Each builds
 * a request object, serializes it with Json.NET, and hands the JSON, a numeric command code and a
 * target service name to RpcClientUtil.RunCustomCapabilityCommandAsync, returning its result typed
 * as bool, string, int, uint, JObject, JArray or JToken. Commands without input send an empty
 * string, and several task-related methods forward the caller's string unchanged as the payload.
 * Every call shares one RPC client, opened on first use of the class, along with one logger and
 * one error helper. A command is chosen by the pair of service name and code, and codes 0 and 1
 * appear with both service names.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK
{
    /// <summary>
    /// PSDR SDK
    /// </summary>
    public static class PsdrHelper
    {
        /// <summary>
        /// This is the target service for almost every command here. Codes are only meaningful
        /// together with this name, because code 0 and code 1 are also sent to HSAServiceName by
        /// other methods.
        /// </summary>
        private const string PsdrServiceName = "PsdrService";
        /// <summary>
        /// Only UpgradePsdr and UnInstallNTServiceAndMonitor send commands to this name.
        /// </summary>
        private const string HSAServiceName = "HSAService";

        /// <summary>
        /// The endpoint name is resolved once in the static constructor, so changing it redirects
        /// every method in the class.
        /// </summary>
        private const string RpcClientEndPointName = "HPPrintScanDoctorSvcRpcEndpoint";
        /// <summary>
        /// Set only by the static constructor and passed to every method, so concurrent calls all
        /// go through this one client instance.
        /// </summary>
        private static RpcClient client;
        /// <summary>
        /// The request constructors build their own helpers with SystemInformationEventSource, so
        /// the helpers created there and the one created here are given different logs.
        /// </summary>
        private static DiagnosticsEventSource logger = DiagnosticsEventSource.Log;
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// logger is already assigned when this helper is built. Placing this line above logger
        /// would pass null.
        /// </summary>
        private static UtilHelper utilHelper = new UtilHelper(logger, PsdrServiceErrors.ErrorMessages);

        /// <summary>
        /// Runs once, before the first access to any member of PsdrHelper. If GetClientForEndpoint
        /// throws, the type fails to initialize, and every later call to the class raises
        /// TypeInitializationException.
        /// </summary>
        static PsdrHelper()
        {
            client = RpcClient.GetClientForEndpoint(RpcClientEndPointName);
        }

        #region Printer Management

        /// <summary>
        ///Uninstall the printer on the local system.
        /// </summary>
        /// <returns>
        /// Boolean value indicating whether printer uninstall is successfully completed. 
        /// Will return false if printer uninstall fails.        
        /// </returns>
        public static async Task<bool> UninstallPrinterAsync(string printQueueName)
        {
            const uint commandCode = 43;
            // The request object is built before serialization, so any exception from its
            // constructor reaches the caller before the service is contacted.
            string jsonString = JsonConvert.SerializeObject(new UninstallPrinterRequest(printQueueName));
            // Each method awaits the shared helper and returns its result directly. The generic
            // argument decides how the response is typed, bool in this case.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Create a TCP/IP port
        /// </summary>
        public static async Task<bool> CreateTcpIpPortAsync(string portName, string ipAddress)
        {
            // CreateTcpIpPortRequest throws if either the port name or the IP address is null or
            // empty. The address string is sent exactly as given, without any parsing.
            const uint commandCode = 6;
            string jsonString = JsonConvert.SerializeObject(new CreateTcpIpPortRequest(portName, ipAddress));

            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }
        #endregion

        /// <summary>
        /// Run a printer command on a print queue
        /// </summary>
        public static async Task<bool> SetPrinterInfoAsync(string printQueueName, PrintCommands command)
        {
            // The enum's underlying integer is sent unchanged as the command code, so the enum
            // members must carry the service's codes. For example, a member valued 3 runs command
            // 3 against the given queue.
            uint commandCode = (uint)command;
            // Uses the same payload shape as GetPrinterInfoAsync, SetDefaultPrinterAsync,
            // DeletePrinterAsync and GetPrinterDriverInfoAsync. Only the command code tells these
            // operations apart.
            string jsonString = JsonConvert.SerializeObject(new PrinterInfoRequest(printQueueName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Get the information of a print queue
        /// </summary>
        public static async Task<JObject> GetPrinterInfoAsync(string printQueueName)
        {
            const uint commandCode = 1;
            string jsonString = JsonConvert.SerializeObject(new PrinterInfoRequest(printQueueName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Get the list of print queues
        /// </summary>
        public static async Task<JArray> GetPrintQueueListAsync()
        {
            const uint commandCode = 7;
            // An empty string is the payload for commands that take no input.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JArray>(client, utilHelper, logger, PsdrServiceName, "", commandCode);
        }

        /// <summary>
        /// Get the list of printer ports
        /// </summary>
        public static async Task<JArray> GetPrinterPortsListAsync()
        {
            // Code 0 on PsdrServiceName; UnInstallNTServiceAndMonitor uses code 0 as well but
            // sends it to HSAServiceName instead.
            const uint commandCode = 0;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JArray>(client, utilHelper, logger, PsdrServiceName, "", commandCode);
        }

        /// <summary>
        /// Set the port of a print queue
        /// </summary>
        public static async Task<bool> SetPrinterPortAsync(string printQueueName, string printerPort)
        {
            const uint commandCode = 5;
            string jsonString = JsonConvert.SerializeObject(new SetPrinterPortRequest(printQueueName, printerPort));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Store the diagnose and fix success information of a print queue
        /// </summary>
        public static async Task<bool> SetPrinterDiagonoseAndFixSuccessInfoAsync(string printQueueName, string diagonoseAndFixSuccessInfo)
        {
            const uint commandCode = 34;
            string jsonString = JsonConvert.SerializeObject(new SetPrinterDiagonoseAndFixSuccessInfoRequest(printQueueName, diagonoseAndFixSuccessInfo));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Install a printer
        /// </summary>
        public static async Task<string> InstallPrinterAsync(string ipAddress, string UUId, uint discoveryTimeout)
        {
            const uint commandCode = 8;
            // The address, the UUId and the timeout travel together in one request, and the result
            // comes back as a string rather than a bool.
            string jsonString = JsonConvert.SerializeObject(new InstallPrinterRequest(ipAddress, UUId, discoveryTimeout));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<string>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Stage the driver infs of a package directory
        /// </summary>
        public static async Task<bool> PerformDriverInfsStagingAsync(string srcPackageDirectory)
        {
            const uint commandCode = 41;
            string jsonString = JsonConvert.SerializeObject(new PerformDriverInfsStagingRequest(srcPackageDirectory));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Get printer details by serial number
        /// </summary>
        public static async Task<JObject> GetPrinterDetailsAsync(string serialNumber, uint discoveryTimeout)
        {
            const uint commandCode = 15;
            // GetPrinterDetailsRequest rejects a null or empty serial number but passes any
            // timeout through unchanged, including 0.
            string jsonString = JsonConvert.SerializeObject(new GetPrinterDetailsRequest(serialNumber, discoveryTimeout));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Trigger a driver update for a device
        /// </summary>
        public static async Task<bool> TriggerDriverUpdate(string hardwareID, string deviceInstanceId)
        {
            const uint commandCode = 12;
            string jsonString = JsonConvert.SerializeObject(new TriggerDriverUpdateRequest(hardwareID, deviceInstanceId));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Get the Wi-Fi network category
        /// </summary>
        public static async Task<int> GetWifiNetworkCategoryAsync()
        {
            const uint commandCode = 9;
            // The category is returned as a raw int and is not mapped onto WifiNetworkCategory,
            // even though SetWifiNetworkCategoryAsync takes the enum.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<int>(client, utilHelper, logger, PsdrServiceName, "", commandCode);
        }

        /// <summary>
        /// Set the Wi-Fi network category
        /// </summary>
        public static async Task<bool> SetWifiNetworkCategoryAsync(WifiNetworkCategory wifiNetworkCategory)
        {
            const uint commandCode = 10;
            string jsonString = JsonConvert.SerializeObject(new SetWifiNetworkCategoryRequest(wifiNetworkCategory));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Get the Wi-Fi passphrase
        /// </summary>
        public static async Task<string> GetWifiPassphraseAsync()
        {
            const uint commandCode = 11;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<string>(client, utilHelper, logger, PsdrServiceName, "", commandCode);
        }

        /// <summary>
        /// Check whether the desktop extension runs elevated
        /// </summary>
        public static async Task<bool> IsDesktopExtensionElevatedAsync()
        {
            const uint commandCode = 13;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, "", commandCode);
        }

        /// <summary>
        /// Terminate the desktop extension
        /// </summary>
        public static async Task<bool> TerminateDesktopExtensionAsync()
        {
            const uint commandCode = 14;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, "", commandCode);
        }

        /// <summary>
        /// Get the NT service version
        /// </summary>
        public static async Task<string> GetPsdrNTServiceVersionAsync()
        {
            const uint commandCode = 30;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<string>(client, utilHelper, logger, PsdrServiceName, "", commandCode);
        }

        /// <summary>
        /// Upgrade the service
        /// </summary>
        public static async Task<bool> UpgradePsdr(string hpSmartInstancePath)
        {
            // Code 1 here is paired with HSAServiceName, so it is not the command that
            // GetPrinterInfoAsync sends as code 1 to PsdrServiceName.
            const uint commandCode = 1;
            string jsonString = JsonConvert.SerializeObject(new UpgradePsdrRequest(hpSmartInstancePath));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, HSAServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Download a file over FTP
        /// </summary>
        public static async Task<bool> FtpDownloadFileAsync(string remoteUrl, string localFileName)
        {
            const uint commandCode = 16;
            string jsonString = JsonConvert.SerializeObject(new FtpFileDownloadRequest(remoteUrl, localFileName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Add a printer
        /// </summary>
        public static async Task<bool> AddPrinterAsync(string printerName, string portName, string driverName)
        {
            const uint commandCode = 17;
            // AddPrinterRequest checks the printer, port and driver names in that order and throws
            // on the first one that is null or empty.
            string jsonString = JsonConvert.SerializeObject(new AddPrinterRequest(printerName, portName, driverName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Add a printer driver package
        /// </summary>
        public static async Task<bool> AddPrinterDriverPackageAsync(string sourceInfFileName, string driverName, string osArchitecture)
        {
            const uint commandCode = 18;
            // AddPrinterDriverPackageRequest validates all three strings before serialization, so
            // an empty architecture throws here instead of reaching the service.
            string jsonString = JsonConvert.SerializeObject(new AddPrinterDriverPackageRequest(sourceInfFileName, driverName, osArchitecture));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Add a local port
        /// </summary>
        public static async Task<bool> AddLocalPortAsync(string portName)
        {
            const uint commandCode = 19;
            // Only the port name is sent, and AddLocalPortRequest throws unless it is non-empty.
            string jsonString = JsonConvert.SerializeObject(new AddLocalPortRequest(portName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Set the default printer
        /// </summary>
        public static async Task<bool> SetDefaultPrinterAsync(string printQueueName)
        {
            const uint commandCode = 20;
            // The payload is identical to DeletePrinterAsync's; only code 20 against code 24
            // decides whether the queue becomes the default or is removed.
            string jsonString = JsonConvert.SerializeObject(new PrinterInfoRequest(printQueueName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Unregister a scheduled task
        /// </summary>
        public static async Task<JToken> UnRegisterScheduledTaskAsync(string taskUnRegisterInfoMessage)
        {
            const uint commandCode = 22;
            // The caller's string is sent as the payload exactly as it is, with no request object.
            // It must therefore already be the JSON the service expects, and nothing is checked on
            // this side.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JToken>(client, utilHelper, logger, PsdrServiceName, taskUnRegisterInfoMessage, commandCode);
        }

        /// <summary>
        /// Check whether an app is installed
        /// </summary>
        public static async Task<bool> IsAppInstalled(string appName, string isAppInstalledJsonString)
        {
            const uint commandCode = 28;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, isAppInstalledJsonString, commandCode);
        }

        /// <summary>
        /// Get a WMI property value
        /// </summary>
        public static async Task<string> GetWMIPropertyValue(string propertyValue, string wmiQuery)
        {
            const uint commandCode = 32;
            // GetSystemPropertyValue packages the property name and the query together, and the
            // value comes back as a string.
            string jsonString = JsonConvert.SerializeObject(new GetSystemPropertyValue(propertyValue, wmiQuery));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<string>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Uninstall the NT service and the monitor
        /// </summary>
        public static async Task<bool> UnInstallNTServiceAndMonitor()
        {
            const uint commandCode = 0;
            // Sends no payload, and like UpgradePsdr it targets HSAServiceName rather than
            // PsdrServiceName.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, HSAServiceName, "", commandCode);
        }

        /// <summary>
        /// Execute a run command function
        /// </summary>
        public static async Task<string> ExecuteRunCommandFunctionAsync(string functionName, string parameters)
        {
            const uint commandCode = 23;
            // The function name and its parameters are wrapped in one request, and the outcome is
            // returned as a string instead of a bool.
            string jsonString = JsonConvert.SerializeObject(new ExecuteRunCommandFunctionRequest(functionName, parameters));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<string>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Delete a printer
        /// </summary>
        public static async Task<bool> DeletePrinterAsync(string printQueueName)
        {
            const uint commandCode = 24;
            string jsonString = JsonConvert.SerializeObject(new PrinterInfoRequest(printQueueName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Get the driver information of a print queue
        /// </summary>
        public static async Task<JObject> GetPrinterDriverInfoAsync(string printQueueName)
        {
            const uint commandCode = 25;
            // This is another use of PrinterInfoRequest; here the driver details come back as a
            // JObject.
            string jsonString = JsonConvert.SerializeObject(new PrinterInfoRequest(printQueueName));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Check whether a driver is staged
        /// </summary>
        public static async Task<bool> IsDriverStagedInfoAsync(string driverName, string driverVersion)
        {
            const uint commandCode = 42;
            // StagedDriverInfoRequest carries both the driver name and the version, so the check
            // concerns that pair.
            string jsonString = JsonConvert.SerializeObject(new StagedDriverInfoRequest(driverName, driverVersion));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Delete a printer driver package
        /// </summary>
        public static async Task<bool> DeletePrinterDriverPackageAsync(string driverStoreLocation)
        {
            const uint commandCode = 26;
            // Only the driver store location is sent to identify the package to delete.
            string jsonString = JsonConvert.SerializeObject(new DeletePrinterDriverPackageRequest(driverStoreLocation));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Install the device metadata for the smart driver
        /// </summary>
        public static async Task<bool> InstallDXPForSmartDriverAsync(string metadataSourcePath)
        {
            const uint commandCode = 27;
            // InstallDeviceMetadataRequest carries the metadata source path, and the service
            // reports success as a bool.
            string jsonString = JsonConvert.SerializeObject(new InstallDeviceMetadataRequest(metadataSourcePath));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Enable or disable a scheduled task
        /// </summary>
        public static async Task<JToken> EnableorDisableTaskAsync(string taskInfo = null)
        {
            const uint commandCode = 29;
            // taskInfo defaults to null and is forwarded unchanged as the payload. How a missing
            // payload is handled is left to RunCustomCapabilityCommandAsync and the service.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JToken>(client, utilHelper, logger, PsdrServiceName, taskInfo, commandCode);
        }

        /// <summary>
        /// Create or update a scheduled task
        /// </summary>
        public static async Task<JToken> CreateOrUpdateTaskAsync(string taskInfo = null)
        {
            const uint commandCode = 29;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JToken>(client, utilHelper, logger, PsdrServiceName, taskInfo, commandCode);
        }

        /// <summary>
        /// Get the properties of a scheduled task
        /// </summary>
        public static async Task<JObject> GetTaskProperties(string taskInfo = null)
        {
            const uint commandCode = 33;
            // The result is typed as JObject, unlike the JToken returned by the other task
            // methods.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(client, utilHelper, logger, PsdrServiceName, taskInfo, commandCode);
        }

        /// <summary>
        /// Delete a scheduled task folder
        /// </summary>
        public static async Task<JToken> DeleteTaskFolderAsync(string taskFolderHierarchy)
        {
            const uint commandCode = 31;
            string jsonString = JsonConvert.SerializeObject(new DeleteTaskFolderRequest(taskFolderHierarchy));
            // Unlike the neighbouring task methods, this one wraps its argument in a request
            // object before sending it.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JToken>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Check whether the monitor service is running
        /// </summary>
        public static async Task<bool> IsMonitorServiceRunning(string taskInfo = null)
        {
            const uint commandCode = 39;
            // taskInfo is optional and is passed through as the payload, and the bool is whatever
            // the RPC helper returns.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<bool>(client, utilHelper, logger, PsdrServiceName, taskInfo, commandCode);
        }

        /// <summary>
        /// Get the status of the assistant task
        /// </summary>
        public static async Task<uint> GetHPSATaskStatus(string taskInfo = null)
        {
            const uint commandCode = 40;
            // The status is returned as the uint the RPC helper produces and is not interpreted
            // here.
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<uint>(client, utilHelper, logger, PsdrServiceName, taskInfo, commandCode);
        }

        /// <summary>
        /// Deploy the monitor binaries
        /// </summary>
        public static async Task<JToken> DeployMonitorBinaries(string taskInfo = null)
        {
            const uint commandCode = 38;
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JToken>(client, utilHelper, logger, PsdrServiceName, taskInfo, commandCode);
        }

        /// <summary>
        /// Get the serial number and product number from the printer
        /// </summary>
        public static async Task<JObject> GetSerialNumberAndProductNumberfromPrinterAsync(string ipAddress)
        {
            const uint commandCode = 35;
            // Uses the same request type and address as GetIpAddressfromPrinterAsync. Codes 35 and
            // 36 decide whether a JObject with serial and product numbers or a string address
            // comes back.
            string jsonString = JsonConvert.SerializeObject(new GetInfoFromLEDMRequest(ipAddress));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<JObject>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Get the IP address from the printer
        /// </summary>
        public static async Task<string> GetIpAddressfromPrinterAsync(string ipAddress)
        {
            const uint commandCode = 36;
            string jsonString = JsonConvert.SerializeObject(new GetInfoFromLEDMRequest(ipAddress));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<string>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }

        /// <summary>
        /// Check whether the printer supports LEDM
        /// </summary>
        public static async Task<uint> IsPrinterSupportsLEDMAsync(string ipAddress)
        {
            const uint commandCode = 37;
            // The answer is a uint rather than a bool, so callers compare it against the service's
            // values instead of testing it as true or false.
            string jsonString = JsonConvert.SerializeObject(new IsPrinterSupportsLEDMRequest(ipAddress));
            return await RpcClientUtil.RunCustomCapabilityCommandAsync<uint>(client, utilHelper, logger, PsdrServiceName, jsonString, commandCode);
        }
    }
}
