/*
 * Covers printer installation and discrete driver preparation. InstallPrinterDevice validates the
 * request and checks elevation through PerformPreChecks, which also stores the network category in
 * the response. It then runs the install on a worker task with a timeout, holding lockObj so
 * installs run one at a time. On success it may start a driver update in the background. The
 * driver path is separate: DownloadDriverOnlyZipFromFtp finds a package, first from a local config
 * file and then by lookup, and downloads it or uses its local path. ExtractAndStageDiscreteDriver
 * then unpacks that archive and stages its INFs. DeleteQueueAndInstallPrinter removes an existing
 * queue and runs the full install again.
 */
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.DataCollection;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Helper class for Install Device APIs
    /// </summary>
    static class InstallDeviceHelper
    {
        //Initializing lock object for Install Device API.
        private static readonly Object lockObj = new Object();



        /// <summary>
        /// A value passes only if it has exactly four dot-separated tokens or contains a colon, and
        /// IPAddress.TryParse then accepts it. The token count matters because TryParse also
        /// accepts short dotted forms: "10.1.2" gives three tokens and no colon, so it returns
        /// false without being parsed. Null, empty or whitespace input returns false.
        /// </summary>
        public static Boolean ValidateIPAddress(string ipAddress)
        {
            Boolean retVal = false;
            if (!string.IsNullOrWhiteSpace(ipAddress))
            {
                // Trimming first keeps leading or trailing spaces from breaking the parse or
                // ending up in the first or last token.
                ipAddress = ipAddress.Trim();
                IPAddress ip = IPAddress.None;
                string[] tokens = ipAddress.Split('.');
                // A colon lets IPv6 forms such as "fe80::1" through to TryParse, whatever their
                // dot count.
                if (tokens.Length == 4 || ipAddress.Contains(":"))
                {
                    retVal = IPAddress.TryParse(ipAddress, out ip);
                }
            }
            LoggerUtil.LogExit(String.Format("result={0}", retVal));

            return retVal;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure writes its result and message into
        /// the response. First, at least one of IP or UUID must be present. Then a given IP must
        /// pass ValidateIPAddress. Then a given UUID must parse as a Guid. An invalid IP returns
        /// before the UUID is looked at. With both given and the IP valid, the UUID is still
        /// checked.
        /// </summary>
        public static Boolean ValidateInstallDriverInputParams(PsdrInstallRequest request, PsdrInstallPrinterResponse response)
        {
            string ipAddress = request.IpAddress;
            string uuid = request.UUId;

            if (string.IsNullOrWhiteSpace(ipAddress) && string.IsNullOrWhiteSpace(uuid))
            {
                response.UpdateResponse(PsdrInstallResult.InvalidInputParam, "Invalid IP address and UUID provided");
                return false;
            }
            else if (!string.IsNullOrWhiteSpace(ipAddress) && (!ValidateIPAddress(ipAddress)))
            {
                response.UpdateResponse(PsdrInstallResult.InvalidIPaddress, "Invalid Ip address provided");
                return false;
            }
            else if (!string.IsNullOrWhiteSpace(uuid))
            {
                Guid uuidVal = Guid.Empty;

                if (!Guid.TryParse(uuid, out uuidVal))
                {
                    response.UpdateResponse(PsdrInstallResult.InvalidUUID, "Invalid UUID provided");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Order matters: input validation, then platform support, then elevation. Only when all
        /// pass is the network category written into the response. InstallPrinterDevice reads that
        /// NetworkCategory to pick its install path, so this must run first.
        /// </summary>
        internal static Boolean PerformPreChecks(PsdrInstallRequest request, PsdrInstallPrinterResponse response)
        {
            if (!ValidateInstallDriverInputParams(request, response))
            {
                LoggerUtil.LogInfo("Invalid input Parameters provided.");
                return false;
            }

            if (false == PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrInstallResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return false;
            }

            //Relaunching the PSDR auto fix client in elevated mode if UAC is required(based on value provided by the caller)
            //Return if UAC is declined
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                // The UAC outcome, declined or timed out, becomes the response's result.
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return false;
            }


            //check this system is domain or local by calling Wifi helper
            PsdrGetNwCategoryResponse getNwCategoryResponse = new PsdrGetNwCategoryResponse();
            WifiHelper.GetWifiNetworkCategory(getNwCategoryResponse);
            // This fills response.NetworkCategory, which the install task later compares with
            // Domain.
            response.UpdateResponse(getNwCategoryResponse.Category);
            return true;
        }
        /// <summary>
        /// The package comes from the "discreteDriverPackageInfo" property of the JSON file,
        /// deserialized to SoftwareLookupPackageData and converted by SwlsUtil. A missing file
        /// gives null. So does any exception, such as unparsable JSON or a missing property, after
        /// it is logged. On null, DownloadDriverOnlyZipFromFtp falls back to QuerySwlsMetaData.
        /// </summary>
        internal static SoftwarePackage GetLocalDriverPackageInfo()
         {
            SoftwarePackage softwarePackage = null;
            try
            {
                // The user's own temp folder (%LOCALAPPDATA%\Temp), not the process's temp path, which
                // may be shared: only this user can place the config that picks the driver to stage.
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp", "HpPsdrAppConfig.json");
                if (File.Exists(filePath))
                {
                    JObject metaDataJsonObj = JObject.Parse(File.ReadAllText(filePath));
                    if (metaDataJsonObj == null)
                        return softwarePackage;

                    softwarePackage = SwlsUtil.CreateSoftwarePackage(JsonConvert.DeserializeObject<SoftwareLookupPackageData>(metaDataJsonObj["discreteDriverPackageInfo"].ToString()));
                }
            }
            catch(Exception ex)
        {
                LoggerUtil.LogException(ex);
                LoggerUtil.LogError("Exception caught while deserializing JSON object " + ex.Message);
        }
            return softwarePackage;
        }
        /// <summary>
        /// Product number takes priority. The model name is queried only when the product number is
        /// empty or its lookup returned null. If both are empty, the result is null.
        /// </summary>
        internal static SoftwarePackage QuerySwlsMetaData(string modelname,string productNumber)
        {
            LoggerUtil.LogEntry();
            SoftwarePackage softwarePackage = null;

            if (!string.IsNullOrEmpty(productNumber))
            {
                softwarePackage = SwlsUtil.QuerySwlsWithProductNumber(productNumber);
            }

            if (softwarePackage == null && !string.IsNullOrEmpty(modelname))
            {
                softwarePackage = SwlsUtil.QuerySwlsWithModelname(modelname);
            }

            LoggerUtil.LogExit();
            return softwarePackage;
        }

            /// <summary>
            /// The async staging call runs on a pool thread while this thread blocks until it
            /// finishes. A fault surfaces from Wait as an AggregateException, which
            /// ExtractAndStageDiscreteDriver catches, returning FailedInternalError.
            /// </summary>
            internal static bool StageDiscreteDriver(string destinationFolder)
        {
            var task = Task.Run(async () =>
               {
                   return await Ixvevo.Bridge.Client.SDKs.PsdrSDK.PsdrHelper.PerformDriverInfsStagingAsync(destinationFolder);
               });
            task.Wait();
            return task.Result;
        }
        /// <summary>
        /// This function extracts discrete driver and stages it in the system. 
        /// </summary>
        /// <returns> returns Success if the driver staging is succesfull</returns>
        internal static DownloadAndStageDriverResult ExtractAndStageDiscreteDriver(string driverOnlyZipFilePath)
        {
            // Stays FailedInternalError if an exception is thrown before a specific result is set.
            var result = DownloadAndStageDriverResult.FailedInternalError;
            try
            {
                string destinationFolder = null;

                // ExtractArchive reports the folder it extracted into, and staging then reads the
                // INFs from that folder.
                if (!CommonUtil.ExtractArchive(driverOnlyZipFilePath, out destinationFolder))
                {
                    result = DownloadAndStageDriverResult.DriverExtractionFailed;
                    return result;
                }

                LoggerUtil.LogInfo("Extracted discrete driver package succesfully. Destination folder = " + destinationFolder);

                if (!StageDiscreteDriver(destinationFolder))
                {
                    result = DownloadAndStageDriverResult.DriverStagingFailed;
                    return result;
                }

                result = DownloadAndStageDriverResult.Success;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                LoggerUtil.LogError(ex.Message);
            }

            LoggerUtil.LogInfo("Discrete driver INFs are staged succesfully");
            return result;
        }

        internal static void InstallPrinterDevice(PsdrInstallRequest request, PsdrInstallPrinterResponse response)
        {
            //Validation - Input Parameters
            if (!PerformPreChecks(request, response))
            {
                return;
            }

            //Install printer driver API
            var installUtil = new InstallDeviceUtil(String.Empty);

            // Serializes installs: a second caller waits here until the current install finishes
            // or times out.
            lock (lockObj)
            {
                try
                {
                    // The token is passed into InstallPrinter and checked before the queue-failure
                    // fallback. It is only cancelled when the wait below times out.
                    CancellationTokenSource cts = new CancellationTokenSource();
                    CancellationToken token = cts.Token;
                    //Running the Install device as a task
                    if (!Task.Run(() => {
                        // Outside a domain, the IP is tried first. The UUID is tried next only if
                        // that attempt left DeviceDiscoveryFailed or FailedInternalError. For
                        // example, an IP whose discovery fails with a UUID also given leads to a
                        // second attempt by UUID.
                        if (response.NetworkCategory != PsdrWifiNetworkCategory.Domain)
                        {
                            if (!string.IsNullOrWhiteSpace(request.IpAddress))
                            {
                                installUtil.InstallPrinter(request.IpAddress, "", request.DiscoveryTimeout, response, token);
                            }
                            if ((response.Result == PsdrInstallResult.DeviceDiscoveryFailed ||
                                response.Result == PsdrInstallResult.FailedInternalError) && !string.IsNullOrWhiteSpace(request.UUId))
                            {
                                installUtil.InstallPrinter("", request.UUId, request.DiscoveryTimeout, response, token);
                            }
                        }
                        else
                        {
                            // On a domain network, IP and UUID go to InstallPrinter together in a
                            // single call.
                            installUtil.InstallPrinter(request.IpAddress, request.UUId, request.DiscoveryTimeout, response, token);
                        }

                        // A queue-creation failure is turned into Success when the triggered
                        // driver update reports success, unless the timeout has already cancelled
                        // the run.
                        if (response.Result == PsdrInstallResult.PrintQueueCreationFailed && !token.IsCancellationRequested)
                        {
                            LoggerUtil.LogInfo("PrintQueueCreationFailed, But Triggering windows update");
                            if (installUtil.TriggerDriverUpdateOnQueueCreationFailure(request.IpAddress, request.UUId))
                            {
                                response.Result = PsdrInstallResult.Success;
                            }
                        }
                        LoggerUtil.LogInfo(String.Format("InstallPrinter response. Result={0}", response.Result));

                    }, token).Wait(Constants.InstallPrinterDeviceTimeout))
                    {
                        LoggerUtil.LogInfo("Install printer driver failed due to timeout.");
                        // After the timeout the task is not awaited. It learns of the cancellation
                        // only where it checks the token, and the response is marked
                        // OperationTimedout.
                        cts.Cancel();
                        response.UpdateResponse(PsdrInstallResult.OperationTimedout, "Operation could not be completed before timeout.");
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions thrown inside the task reach here wrapped by Wait in an
                    // AggregateException.
                    response.UpdateResponse(PsdrInstallResult.FailedInternalError, LoggerUtil.AddErrorContext(ex));
                }
            }

            lock (lockObj)
            {
                // Only a plain Success with driverUpgradeNeeded set leads here. The caller gets
                // SuccessDriverUpgradeInProgress at once, while the update runs in a task that is
                // never awaited. Its outcome is delivered through
                // request.SendUpdateDriverResponse, and the telemetry fields are filled later from
                // that task.
                if (PsdrInstallResult.Success == response.Result && installUtil.driverUpgradeNeeded)
                {
                    LoggerUtil.LogInfo("Triggering windows update");
                    response.Result = PsdrInstallResult.SuccessDriverUpgradeInProgress;
                    response.TelemetryDriverData.installDriverAPIResultCode = response.Result.ToString();
                    // Started before the task so the elapsed time covers the whole background
                    // update.
                    Stopwatch watch = PsdrServiceHelper.StartTimer();
                    Task.Run(() =>
                    {
                        PsdrUpdateDriverResponse driverUpdateResponse = installUtil.TriggerDriverUpdate();
                        driverUpdateResponse.NetworkCategory = response.NetworkCategory;
                        request.SendUpdateDriverResponse(driverUpdateResponse);
                        response.TelemetryDriverData.updateDriverAPIResultCode = driverUpdateResponse.Result.ToString();
                        string timeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(watch);
                        // The part after the first underscore is converted to an integer. For
                        // example, "x_1500" yields 1500. Without an underscore, the time-elapsed
                        // field is left unset.
                        if (timeElapsed.Contains("_"))
                        {
                            var time = timeElapsed.Substring(timeElapsed.IndexOf("_") + 1);
                            response.TelemetryDriverData.updateDriverAPITimeElapsed = Convert.ToInt32(time);
                        }
                        LoggerUtil.LogInfo("Driver upgrade completed");
                    });
                }
            }

            //Send anonymous telemetry data to trace even
            TelemetryUtil.UpdateTelemetryDataForInstallation(request, response);
        }

        /// <summary>
        /// This function downloads the driver only package from ftp. 
        /// </summary>
        /// /// <returns> returns true if the driver only archive file is downloaded else false</returns>
        internal static DownloadAndStageDriverResult DownloadDriverOnlyZipFromFtp(string modelname,string productNumber, out string driverOnlyZipFilePath)
        {
            // Set before any other step so the out value is defined on every return, including
            // early failures and exceptions.
            driverOnlyZipFilePath = string.Empty;
            var result = DownloadAndStageDriverResult.FailedInternalError;

            LoggerUtil.LogEntry();
            try
            {
                SoftwarePackage softwarePackage = null;

                // A package from the local config takes priority, so no lookup is made when one is
                // found.
                softwarePackage = GetLocalDriverPackageInfo();

                if(softwarePackage ==  null)
                {
                    softwarePackage = QuerySwlsMetaData(modelname, productNumber);
                }

                if (softwarePackage == null)
                {
                    result = DownloadAndStageDriverResult.DriverOnlyPackageNotAvailable;
                    return result;
                }

                LoggerUtil.LogInfo("Driver only Package is obtained from SWLS response, driverPackageFtpUrl = " + softwarePackage.DownloadUri?.ToString());

                // If the same driver name and version is already staged, the method returns
                // DriverAlreadyStaged with an empty path, and nothing is downloaded.
                if (InstallDeviceUtil.IsDriverStaged(softwarePackage.DriverName, softwarePackage.Version))
                {
                    LoggerUtil.LogInfo("Discrete driver is already staged, so returning false");
                    result = DownloadAndStageDriverResult.DriverAlreadyStaged;
                    return result;
                }


                //Download the driver only package
                if (softwarePackage.PackageType == SoftwarePackageType.V4DriverOnly)
                {
                    LoggerUtil.LogInfo("Downloading package from hp ftp server");
                    if (false == CommonUtil.DownloadDriverPackage(softwarePackage.DownloadUri.ToString(), out driverOnlyZipFilePath))
                    {
                        result = DownloadAndStageDriverResult.DriverDownloadFailed;
                        return result;
                    }
                    result = DownloadAndStageDriverResult.Success;
                    LoggerUtil.LogInfo("Downloaded discrete driver package successfully, packageName = " + driverOnlyZipFilePath);
                }
                else if (softwarePackage.PackageType == SoftwarePackageType.V4DriverOnlyLocalPackage)
                {

                    driverOnlyZipFilePath = softwarePackage.DownloadUri.LocalPath;
                    result = DownloadAndStageDriverResult.Success;
                    LoggerUtil.LogInfo("Driver package obtained locally under folder  = " + driverOnlyZipFilePath);

                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                LoggerUtil.LogError(ex.Message);
            }

            LoggerUtil.LogExit();
            return result;
        }


        /// <summary>
        /// This function deletes the print queue and installs the printer again
        /// </summary>
        /// <returns> returns true printer is successfully installed, else returns false</returns>
        internal static Boolean DeleteQueueAndInstallPrinter(string printQueueName, string ipAddress, out PsdrInstallPrinterResponse installResponse)
        {
            // Returns true only when the reinstall ends in exactly Success, so
            // SuccessDriverUpgradeInProgress gives false. installResponse is created before any
            // check, so callers always receive a non-null response. Exceptions are logged and
            // rethrown.
            LoggerUtil.LogEntry();
            var result = false;
            installResponse = new PsdrInstallPrinterResponse();
            // Both values are required: without an IP address the queue could not be rebuilt after
            // deletion. The method returns false before anything is removed.
            if (String.IsNullOrEmpty(ipAddress) || String.IsNullOrEmpty(printQueueName))
            {
                return result;
            }
            try
            {
                var printQueueDeleted = false;
                printQueueDeleted = PrintUtil.UninstallPrinter(printQueueName);
                LoggerUtil.LogInfo($" DeletePrinter print queue.. QueueName = {printQueueName} , Result = {printQueueDeleted}");

                // If the queue could not be removed, no install is attempted and the response
                // reports FailedInternalError.
                if (!printQueueDeleted)
                {
                    installResponse.Result = PsdrInstallResult.FailedInternalError;
                    return result;
                }
                PsdrInstallRequest request = new PsdrInstallRequest
                {
                    IpAddress = ipAddress,
                };
                PrinterInfo printerInfo = new PrinterInfo(ipAddress);
                // The UUID read from the device gives the install a second route: outside a domain
                // it is retried by UUID when discovery by IP fails.
                request.UUId = printerInfo.GetPrinterUuid();
                // Goes through the full path, including prechecks, elevation and lockObj, so this
                // waits behind any install already running.
                InstallPrinterDevice(request, installResponse);
                if (installResponse.Result == PsdrInstallResult.Success)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                throw ex;
            }
            return result;
        }
    }
}
