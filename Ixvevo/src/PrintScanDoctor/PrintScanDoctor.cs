/*
 * Exposes one facade for printer and scan diagnostics, driver and print-queue management,
 * monitor-task control, Wi-Fi settings and device queries, with each public method passing its
 * work to a helper class. Most methods log entry and exit, catch exceptions, and return either a
 * response object the helper filled in or a default value, so failures rarely reach the caller.
 * Initialize stores the opt-in flag, the sending frequency and the printer list, which later feed
 * the telemetry calls made after diagnostics, installs and deletions. One static lock serializes
 * the methods that change the default printer, delete queues, reset, restart or update devices, or
 * read stored telemetry. The device-query methods open an IOServiceHelper on a device input string
 * and turn the dictionaries it returns into typed results.
 */
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Helpers;
using Ixvevo.PrintScanDoctor.Issues.Utils;

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using HPUIODataProvider;

namespace Ixvevo.PrintScanDoctor
{
#pragma warning disable CA1416

    /// <summary>
    /// Instance state is limited to the three telemetry settings below. Static members such as the
    /// version and service checks do not depend on them, so they work without creating or
    /// initializing an instance.
    /// </summary>
    public sealed class PrintScanDoctor
    {
        #region Properties

        /// <summary>
        /// Passed to each telemetry collection call in this class, and to the sending gate used by
        /// single tests. It stays false until Initialize supplies a value.
        /// </summary>
        internal bool BranoTroUserOptInValue { get; set; }

        /// <summary>
        /// Only read in _RunSingleTest, where it goes to TelemetryUtil.IsTelemetrySendingAllowed
        /// together with the printer list and the opt-in flag. The constructor and Initialize both
        /// default it to 1.
        /// </summary>
        internal int TelemetrySendingFrequency { get; set; }

        /// <summary>
        /// Null until Initialize receives a list. Like the frequency, it only takes part in the
        /// sending decision for single tests. Group tests and installs pass their telemetry on
        /// without consulting it.
        /// </summary>
        internal List<string> TelemetryEnabledPrinterList { get; set; }
        #endregion Properties

        /// <summary>
        /// Static, so every PrintScanDoctor instance shares one lock, and two instances still
        /// cannot run guarded operations at the same time. It guards SetDefaultPrintQueue,
        /// DeleteRoamQueue, DeletePrintQueue, ResetPrinter, RestartPrinter,
        /// EnableAutoFirmwareUpdate and GetTelemetryDataList. Monitor locks are reentrant, so a
        /// guarded method may call another guarded one on the same thread.
        /// </summary>
        private static readonly object lockObj = new object();

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PrintScanDoctor()
        {
            // Until Initialize runs, telemetry calls receive false as the opt-in value and the
            // printer list stays null.
            this.BranoTroUserOptInValue = false;
            this.TelemetrySendingFrequency = 1;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize(bool userOptInValue, string branoTroAppDeployedUUID, int telemetrySendingFrequency = 1, List<string> telemetryEnabledPrinterList = null)
        {
            // Initialize may be called more than once; each call overwrites all settings, and it
            // also overwrites the static TelemetryUtil.BranoTroAppInstanceId.
            this.BranoTroUserOptInValue = userOptInValue;
            // The frequency is stored without any range check, so zero or negative values reach
            // IsTelemetrySendingAllowed exactly as given.
            this.TelemetrySendingFrequency = telemetrySendingFrequency;
            // The list reference itself is stored, so later changes the caller makes to that list
            // are seen by the next single test.
            this.TelemetryEnabledPrinterList = telemetryEnabledPrinterList;

            // This is a static field on TelemetryUtil, so the last Initialize call from any
            // instance decides the id for all of them.
            TelemetryUtil.BranoTroAppInstanceId = branoTroAppDeployedUUID;

            LoggerUtil.LogInfo($"BranoTroUserOptInValue = {BranoTroUserOptInValue}");
            LoggerUtil.LogInfo("BranoTroAppDeployedUUID = " + branoTroAppDeployedUUID);
            LoggerUtil.LogInfo($"telemetrySendingFrequency = {telemetrySendingFrequency}");
            // When no list was passed, the null-conditional Count turns into an empty value, and
            // the log line ends right after the equals sign.
            LoggerUtil.LogInfo($"TelemetryEnabledPrinterList = {telemetryEnabledPrinterList?.Count}");
        }

        /// <summary>
        /// CanRunDiagnostics
        /// </summary>
        /// <returns></returns>
        public bool CanRunDiagnostics()
        {
            // Runs the same system check that gates DiscoverOnlinePrinters and
            // RetrievePrintQueueNamefromSerialNumber. Callers can ask it in advance instead of
            // reading an empty response afterwards.
            return PsdrServiceHelper.CanRunDiagnostics();
        }

        /// <summary>
        /// IsPsdrServiceRunning
        /// </summary>
        /// <returns></returns>
        public static bool IsPsdrServiceRunning()
        {
            // Unlike most methods here, the static pass-throughs have no try block, so any
            // exception from PsdrServiceHelper reaches the caller unchanged.
            return PsdrServiceHelper.IsPsdrServiceRunning();
        }

        /// <summary>
        /// IsPsdrMonitorServiceRunning
        /// </summary>
        /// <returns></returns>
        public static bool IsPsdrMonitorServiceRunning()
        {
            return PsdrServiceHelper.IsPsdrMonitorServiceRunning();
        }

        /// <summary>
        /// GetVersion
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {
            // Also a plain pass-through with no logging or exception handling; the version string
            // is whatever the helper builds.
            return PsdrServiceHelper.GetVersion();
        }

        /// <summary>
        /// GetNTServiceVersion
        /// </summary>
        /// <returns></returns>
        public static string GetNTServiceVersion()
        {
            return PsdrServiceHelper.GetNTServiceVersion();
        }

        /// <summary>
        /// DeployMonitorBinaries
        /// </summary>
        /// <returns></returns>
        public PsdrDeployMonitorServiceResponse DeployMonitorBinaries()
        {
            // The character given to LogEntry is repeated in the matching LogExit, so the two log
            // lines of one call can be paired. Related operations share a character, such as '*'
            // for the monitor and task methods.
            LoggerUtil.LogEntry('*');

            PsdrDeployMonitorServiceResponse response = null;

            try
            {
                // The response is created inside the try, so the caller gets null only if its
                // constructor throws. An exception from the helper returns the object with
                // whatever it had already filled in.
                response = new PsdrDeployMonitorServiceResponse();

                // The helper writes its outcome into the passed response instead of returning one,
                // which is why the object has to exist before the call.
                MonitorServiceHelper.DeployMonitorBinaries(response);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// RegisterMonitorService
        /// </summary>
        /// <returns></returns>
        public PsdrRegisterMonitorResponse RegisterMonitorService()
        {
            LoggerUtil.LogEntry('*');

            PsdrRegisterMonitorResponse response = null;

            try
            {
                response = new PsdrRegisterMonitorResponse();

                // The false flag picks the plain monitor task. RegisterDORDALIOMonitorService
                // passes true for the same call.
                MonitorServiceHelper.RegisterMonitorService(response, false);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// UnregisterMonitorService
        /// </summary>
        /// <returns></returns>
        public PsdrUnregisterMonitorResponse UnregisterMonitorService(bool stopTheTask = true)
        {
            LoggerUtil.LogEntry('*');

            PsdrUnregisterMonitorResponse response = null;

            try
            {
                response = new PsdrUnregisterMonitorResponse();

                // The last argument false picks the plain monitor. The DORDALIO variant passes
                // true.
                MonitorServiceHelper.UnregisterMonitorService(response, stopTheTask, false);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// GetDORDALIOTaskStatus
        /// </summary>
        /// <returns></returns>
        public PsdrDORDALIOTaskStatusResponse GetDORDALIOTaskStatus()
        {
            LoggerUtil.LogEntry('*');

            PsdrDORDALIOTaskStatusResponse response = null;

            try
            {
                response = new PsdrDORDALIOTaskStatusResponse();

                // Status is read through the same response type that the enable and disable
                // methods return, so callers can read all three in the same way.
                MonitorServiceHelper.GetDORDALIOTaskStatus(response);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// EnableDORDALIOMonitorService
        /// </summary>
        /// <returns></returns>
        public PsdrDORDALIOTaskStatusResponse EnableDORDALIOMonitorService()
        {
            LoggerUtil.LogEntry('*');

            PsdrDORDALIOTaskStatusResponse response = null;

            try
            {
                response = new PsdrDORDALIOTaskStatusResponse();

                // One helper serves both enable and disable; true enables, and
                // DisableDORDALIOMonitorService passes false.
                MonitorServiceHelper.EnableorDisableDORDALIOTask(response, true);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// DisableDORDALIOMonitorService
        /// </summary>
        /// <returns></returns>
        public PsdrDORDALIOTaskStatusResponse DisableDORDALIOMonitorService()
        {
            LoggerUtil.LogEntry('*');

            PsdrDORDALIOTaskStatusResponse response = null;

            try
            {
                response = new PsdrDORDALIOTaskStatusResponse();

                MonitorServiceHelper.EnableorDisableDORDALIOTask(response, false);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// RegisterDORDALIOMonitorService
        /// </summary>
        /// <returns></returns>
        public PsdrRegisterMonitorResponse RegisterDORDALIOMonitorService()
        {
            LoggerUtil.LogEntry('*');

            PsdrRegisterMonitorResponse response = null;

            try
            {
                response = new PsdrRegisterMonitorResponse();

                // Same helper call as RegisterMonitorService, but the true flag picks the DORDALIO
                // task.
                MonitorServiceHelper.RegisterMonitorService(response, true);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// UnregisterDORDALIOMonitorService
        /// </summary>
        /// <returns></returns>
        public PsdrUnregisterMonitorResponse UnregisterDORDALIOMonitorService(bool stopTheTask = true)
        {
            LoggerUtil.LogEntry('*');

            PsdrUnregisterMonitorResponse response = null;

            try
            {
                response = new PsdrUnregisterMonitorResponse();

                // The true last argument picks the DORDALIO task. stopTheTask behaves as it does
                // in UnregisterMonitorService.
                MonitorServiceHelper.UnregisterMonitorService(response, stopTheTask, true);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// CreateOrUpdateScheduledTask
        /// </summary>
        /// <param name="taskArrayJson"></param>
        /// <returns></returns>
        public List<PsdrCreateOrUpdateTaskResponse> CreateOrUpdateScheduledTask(string taskArrayJson)
        {
            LoggerUtil.LogEntry('*');

            List<PsdrCreateOrUpdateTaskResponse> responseList = null;

            try
            {
                // No response object is built here; the helper returns the whole list, so after
                // any exception the caller gets null rather than an empty list.
                responseList = MonitorServiceHelper.CreateOrUpdateScheduledTasks(taskArrayJson);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return responseList;
        }

        /// <summary>
        /// GetTaskProperties
        /// </summary>
        /// <param name="taskName"></param>
        /// <returns></returns>
        public PsdrGetTaskPropertiesResponse GetTaskProperties(string taskName)
        {
            LoggerUtil.LogEntry('*');

            PsdrGetTaskPropertiesResponse response = null;

            try
            {
                response = new PsdrGetTaskPropertiesResponse();

                MonitorServiceHelper.GetTaskProperties(response, taskName);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// UnInstallNTServiceAndMonitor
        /// </summary>
        public void UnInstallNTServiceAndMonitor()
        {
            // DeleteRoamQueue has no try block of its own, so if it throws, the catch below skips
            // both later steps. UnregisterMonitorService catches its own exceptions, so a failure
            // there does not stop the final uninstall. The results of all three steps are thrown
            // away, and the method reports nothing to its caller.
            LoggerUtil.LogEntry('*');

            // The order matters. The roam queue must be deleted while the service and monitor can
            // still act in the DORDALIO context. Otherwise it would be left behind once they are
            // uninstalled.
            try
            {
                // delete roam queue first while PSDR service and monitor is running in DORDALIO context
                DeleteRoamQueue();

                // unregister monitor task
                this.UnregisterMonitorService();

                // uninstall PSDR service and monitor
                MonitorServiceHelper.UnInstallNTServiceAndMonitor(new PsdrUnregisterMonitorResponse());
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');
        }

        /// <summary>
        /// SetDefaultPrintQueue
        /// </summary>
        public bool SetDefaultPrintQueue(string printQueueName)
        {
            LoggerUtil.LogEntry(' ');

            bool defPrinterSet = false;

            // Because of short-circuit evaluation, the elevated-mode check runs first, even for an
            // empty name. Either failure returns false before the lock is taken.
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode() || string.IsNullOrEmpty(printQueueName)) return defPrinterSet;

            // Holding the shared lock keeps this default-printer change from overlapping with
            // queue deletion or device actions started from another thread.
            lock (lockObj)
            {
                try
                {
                    defPrinterSet = PrintUtil.SetDefaultPrinter(printQueueName);
                }
                catch (AggregateException aggregateException)
                {
                    // Only AggregateException is caught here. Any other exception type leaves the
                    // method, and the lock statement still releases the lock on the way out.
                    LoggerUtil.LogException(aggregateException);
                }
            }

            LoggerUtil.LogExit(' ');
            return defPrinterSet;
        }

        /// <summary>
        /// GetInstalledPrintQueues
        /// </summary>
        public static List<string> GetInstalledPrintQueues()
        {
            LoggerUtil.LogEntry(' ');

            List<string> printQueueList = null;

            try
            {
                // On an exception the list stays null. The exit log then shows an empty count and
                // the caller receives null, not an empty list.
                printQueueList = PrintQueueHelper.GetInstalledPrintQueues();
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit($"printQueueListCount={printQueueList?.Count}");

            return printQueueList;
        }

        /// <summary>
        /// GetInstalledSystemPrintQueues
        /// </summary>
        public static List<SystemPrintQueue> GetInstalledSystemPrintQueues(bool includeStandaradOSPrintQueues = true)
        {
            LoggerUtil.LogEntry(' ');

            List<SystemPrintQueue> printQueueList = null;

            try
            {
                // The flag is passed through unchanged. With the default true, the standard OS
                // queues are included in the list.
                printQueueList = PrintQueueHelper.GetSystemPrintQueueList(includeStandaradOSPrintQueues);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit($"printQueueListCount={printQueueList?.Count}");

            return printQueueList;
        }

        /// <summary>
        /// DiscoverOnlinePrinters
        /// </summary>

        public PsdrDeviceDetectionResponse DiscoverOnlinePrinters()
        {
            LoggerUtil.LogEntry('*');

            // Created before the try, so the caller always gets an object. When diagnostics cannot
            // run, both lists are simply left unset.
            PsdrDeviceDetectionResponse response = new PsdrDeviceDetectionResponse();

            try
            {
                if (PsdrServiceHelper.CanRunDiagnostics())
                {
                    // The two discoveries run one after the other. If the Wi-Fi Direct pass
                    // throws, the device list from the first pass is already stored and is still
                    // returned.
                    response.DetectedDeviceList = DeviceHelper.DiscoverAllOnlinePrinters();
                    response.PrinterModelNameList = DeviceHelper.DiscoverWiFiDirectPrinters();
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// This overload checks by IP address, and the next one by process id type UInt32. Both
        /// return UnKnown when the helper throws.
        /// </summary>
        public DeviceLedmSupport CheckDeviceSupportsLedm(string IpAddress)
        {
            LoggerUtil.LogEntry(' ');
            DeviceLedmSupport ledmSupport = DeviceLedmSupport.UnKnown;

            try
            {
                ledmSupport = HttpUtil.CheckDeviceSupportsLedm(IpAddress);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit(' ');

            return ledmSupport;
        }

        public DeviceLedmSupport CheckDeviceSupportsLedm(UInt32 pid)
        {
            LoggerUtil.LogEntry(' ');

            DeviceLedmSupport ledmSupport = DeviceLedmSupport.UnKnown;

            try
            {
                ledmSupport = HttpUtil.CheckDeviceSupportsLedm(pid);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit(' ');

            return ledmSupport;
        }

        /// <summary>
        /// DiscoverOnlinePrinterMatchingSerialNumber
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
       
        public PsdrDeviceMatchingSerialNumResponse DiscoverOnlinePrinterMatchingSerialNumber(string serialNumber)
        {
            LoggerUtil.LogEntry(' ');

            PsdrDeviceMatchingSerialNumResponse response = new PsdrDeviceMatchingSerialNumResponse();

            PsdrDeviceDetectionResponse detectionResponse = null;

            try
            {
                // Lowercasing happens before the null check, so a null serial number throws here.
                // The catch logs it and the empty response is returned.
                serialNumber = serialNumber.ToLower();

                // Serial numbers shorter than nine characters are rejected before any network
                // discovery. For example, "ab12" returns an empty response at once, while a
                // ten-character value goes on to discovery.
                if (string.IsNullOrWhiteSpace(serialNumber) || serialNumber.Length < 9)
                {
                    LoggerUtil.LogInfo("\n\nInvalid serial number passed");
                    return response;
                }

                // The full discovery runs, including its CanRunDiagnostics gate, and its result is
                // then filtered. So the cost equals a complete DiscoverOnlinePrinters call.
                detectionResponse = this.DiscoverOnlinePrinters();

                if (detectionResponse != null && detectionResponse.DetectedDeviceList != null)
                {
                    response.DetectedDevice = detectionResponse.DetectedDeviceList.FirstOrDefault(device =>
                    {
                        // The match is a case-insensitive substring test, and the first hit in
                        // list order wins. For example, the input "cn12345678" matches a device
                        // serial "XCN12345678Z". Devices with a blank serial are skipped.
                        return (!string.IsNullOrWhiteSpace(device.SerialNumber) && device.SerialNumber.ToLower().Contains(serialNumber));
                    });
                }
                if (detectionResponse != null)
                {
                    // The Wi-Fi Direct model list is copied over even when no device matched, so
                    // callers can still offer those printers.
                    response.PrinterModelNameList = detectionResponse.PrinterModelNameList;
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            if (response != null && response.DetectedDevice != null)
            {
                LoggerUtil.LogInfo($"detected Device product number={response.DetectedDevice?.ProductNumber}, " +
                    $"serial num = {response.DetectedDevice?.SerialNumber}");
            }
            else
            {
                LoggerUtil.LogInfo($"No device Found");
            }

            LoggerUtil.LogExit(' ');

            return response;
        }

        /// <summary>
        /// RunSingleTest
        /// </summary>
        /// <param name="request">PsdrTestRequest</param>
        /// <returns>PsdrTestResponse</returns>

        public PsdrTestResponse RunSingleTest(PsdrTestRequest request)
        {
            // The public entry point only forwards to the private _RunSingleTest, which holds the
            // logic and exception handling.
            return _RunSingleTest(request);
        }

        #region Group Test diagnostics

        /// <summary>
        /// RunMultipleTests
        /// </summary>
        /// <param name="groupRequest">PsdrGroupTestRequest</param>
        /// <returns>IList<PsdrTestResponse></returns>
        public IList<PsdrTestResponse> RunMultipleTests(PsdrGroupTestRequest groupRequest)
        {
            // The request is dereferenced for logging before the try, so a null groupRequest
            // throws to the caller instead of being caught.
            LoggerUtil.LogEntry($"Id={groupRequest.Id}, QueueName={groupRequest.PrintQueueName}, " +
                $"SerialNumber={groupRequest.SerialNumber}, Type={groupRequest.Type}", '#');

            IList<PsdrTestResponse> response = null;

            try
            {
                response = DiagnosticsHelper.RunMultipleTests(groupRequest);
                // Group results go to telemetry with only the opt-in flag. Unlike single tests,
                // there is no IsTelemetrySendingAllowed check, so frequency and printer list are
                // not applied.
                TelemetryUtil.CollectDiagnoseTelemetry(response, BranoTroUserOptInValue);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            return response;
        }

        #endregion Group Test diagnostics

        /// <summary>
        /// InstallPrinterDevice
        /// </summary>
        /// <param name="request">PsdrInstallRequest</param>
        /// <returns>PsdrInstallResponse</returns>

        public PsdrInstallPrinterResponse InstallPrinterDevice(PsdrInstallRequest request)
        {
            // As in RunMultipleTests, a null request throws here, outside the try.
            LoggerUtil.LogEntry($"IP={request.IpAddress}, UUID={request.UUId}, Timeout={request.DiscoveryTimeout}", '#');

            PsdrInstallPrinterResponse response = null;

            try
            {
                response = new PsdrInstallPrinterResponse();

                var timer = PsdrServiceHelper.StartTimer();

                // The model name and product number read from the device at this IP pick which
                // discrete driver package is downloaded next.
                CommonUtil.FetchModelNameAndProductNumber(request.IpAddress, out string modelName, out string productNumber);

                DownloadAndStageDriverResult result;

                string discreteDriverZipFilePath;

                // result ends up holding the outcome of the last step that ran. Success after the
                // extract step means both download and staging succeeded, and any failure stops
                // the chain with that step's code.
                result = InstallDeviceHelper.DownloadDriverOnlyZipFromFtp(modelName, productNumber, out discreteDriverZipFilePath);

                if (result == DownloadAndStageDriverResult.Success)
                {
                    result = InstallDeviceHelper.ExtractAndStageDiscreteDriver(discreteDriverZipFilePath);
                }

                // The queue install runs whether or not the discrete driver could be staged. The
                // staging outcome only changes the reported result further down.
                InstallDeviceHelper.InstallPrinterDevice(request, response);


                // The temp cleanup removes the zip and a folder named after it without the
                // extension; for example, a path ending in "drv.zip" also removes the folder
                // "drv". When the download produced no path, both deletions are skipped.
                if (!string.IsNullOrEmpty(discreteDriverZipFilePath))
                {
                    CommonUtil.TryDeleteFileFromTempDirectory(discreteDriverZipFilePath);
                    CommonUtil.TryDeleteFolderFromTempDirectory(System.IO.Path.GetFileNameWithoutExtension(discreteDriverZipFilePath));
                }
                // TimeElapsed is a string from the timer helper. The code below reads a number
                // from the part after its first underscore.
                response.TimeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(timer);

                if (response != null)
                {
                    // A plain Success from the install means a driver was installed for the queue.
                    if (response.Result == PsdrInstallResult.Success)
                    {
                        response.Result = PsdrInstallResult.SuccessDriverInstalled;
                        response.TelemetryDriverData.installDriverAPIResultCode = response.Result.ToString();
                    }

                    // The two upgrades chain: an install result of Success first becomes
                    // SuccessDriverInstalled, and if staging also succeeded it becomes
                    // SuccessDiscreteDriverInstalled. A result that was already something else is
                    // left as it is.
                    if (response.Result == PsdrInstallResult.SuccessDriverInstalled && result == DownloadAndStageDriverResult.Success)
                    {
                        response.Result = PsdrInstallResult.SuccessDiscreteDriverInstalled;
                        response.TelemetryDriverData.installDriverAPIResultCode = response.Result.ToString();
                    }

                    if (result != DownloadAndStageDriverResult.Success)
                    {
                        // The staging code is put in front of the existing context as "<result> :
                        // <previous context>", so telemetry records why no discrete driver was
                        // used.
                        response.TelemetryDriverData.apiFailureErrorContext = $"{result} : {response.TelemetryDriverData.apiFailureErrorContext}";
                    }

                    if (response.TimeElapsed.Contains("_"))
                    {
                        var driverInstallTimeElapsed = response.TimeElapsed.Substring(response.TimeElapsed.IndexOf("_") + 1);
                        // For example, a TimeElapsed of "x_1500" gives "1500" and stores 1500.
                        // Text after the underscore that is not a number throws FormatException,
                        // which the catch below passes to UpdateResponse.
                        response.TelemetryDriverData.installDriverAPITimeElapsed = Convert.ToInt32(driverInstallTimeElapsed);
                    }
                }

                LoggerUtil.LogInfo($"Result:{response.Result}, TimeElapsed:{response.TimeElapsed}, Message:{response.Message}");
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
                // The null-conditional only matters when creating the response threw; otherwise
                // the exception is recorded on it.
                response?.UpdateResponse(exception);
            }

            // Telemetry runs outside the try, so it is sent even after an exception, possibly with
            // a null response. It is labelled "MS Queue", while the smart driver paths use "Roam
            // Queue".
            TelemetryUtil.CollectTelemetryDataForInstallation(response, "MS Queue", BranoTroUserOptInValue);

            LoggerUtil.LogExit('#');

            return response;
        }

        #region Print Driver

        /// <summary>
        /// InstallSmartDriver
        /// </summary>
        /// <returns>PsdrInstallPrinterResponse</returns>
        public PsdrInstallPrinterResponse InstallSmartDriver(SmartDriverPackageInfo driverPackageInfo = null)
        {
            LoggerUtil.LogEntry('#');

            PsdrInstallPrinterResponse response = null;

            try
            {
                response = new PsdrInstallPrinterResponse();

                var timer = PsdrServiceHelper.StartTimer();

                // A null driverPackageInfo, the default, is passed through unchanged; the helper
                // decides what package to use.
                SmartDriverHelper.InstallSmartDriver(response, driverPackageInfo);

                response.TimeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(timer);

                if (response != null && response.TimeElapsed.Contains("_"))
                {
                    var driverInstallTimeElapsed = response.TimeElapsed.Substring(response.TimeElapsed.IndexOf("_") + 1);
                    response.TelemetryDriverData.installDriverAPITimeElapsed = Convert.ToInt32(driverInstallTimeElapsed);
                }

                // Here telemetry sits inside the try, so an exception skips it, unlike in
                // InstallPrinterDevice. The catch also does not log; it only records the exception
                // on the response.
                TelemetryUtil.CollectTelemetryDataForInstallation(response, "Roam Queue", BranoTroUserOptInValue);

                LoggerUtil.LogInfo($"Result:{response.Result}, TimeElapsed:{response.TimeElapsed}, Message:{response.Message}");
            }
            catch (Exception exception)
            {
                response?.UpdateResponse(exception);
            }

            LoggerUtil.LogExit('#');

            return response;
        }

        /// <summary>
        /// DownloadSmartDriver
        /// </summary>
        /// <returns>PsdrDownloadSmartDriverResponse</returns>
        public PsdrDownloadSmartDriverResponse DownloadSmartDriver(bool checkRoamQueueExistsBeforeDownload = true)
        {
            LoggerUtil.LogEntry('#');

            PsdrDownloadSmartDriverResponse response = null;

            try
            {
                response = new PsdrDownloadSmartDriverResponse();

                var timer = PsdrServiceHelper.StartTimer();

                // The flag is forwarded as given. With the default true, the helper is asked to
                // check for an existing roam queue before downloading.
                SmartDriverHelper.DownloadSmartDriver(response, checkRoamQueueExistsBeforeDownload);

                response.TimeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(timer);

                LoggerUtil.LogInfo($"Result:{response.Result}, TimeElapsed:{response.TimeElapsed}, Message:{response.Message}");
            }
            catch (Exception exception)
            {
                response?.UpdateResponse(exception);
            }

            LoggerUtil.LogExit('#');

            return response;
        }

        /// <summary>
        /// DownloadSmartDriverPackageInfo
        /// </summary>
        /// <returns>SmartDriverPackageInfo</returns>
        public SmartDriverPackageInfo DownloadSmartDriverPackageInfo()
        {
            LoggerUtil.LogEntry();

            SmartDriverPackageInfo driverPackageInfo = null;

            try
            {
                // The package info comes from a fixed remote XML location. Any download or parse
                // exception is logged, and null is returned.
                driverPackageInfo = SmartDriverUtil.DownloadAndParseSmartDriverPackageInfoXml("https://downloads.example/pub/printers/SUPD/SmartDriverPackageInfo.xml");
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit();

            return driverPackageInfo;
        }

        /// <summary>
        /// UpgradeSmartDriver
        /// </summary>
        /// <returns>PsdrInstallPrinterResponse</returns>
        public PsdrInstallPrinterResponse UpgradeSmartDriver()
        {
            LoggerUtil.LogEntry();

            // Created before the try, so this method never returns null, unlike
            // InstallSmartDriver.
            PsdrInstallPrinterResponse response = new PsdrInstallPrinterResponse();

            try
            {
                var timer = PsdrServiceHelper.StartTimer();

                SmartDriverHelper.UpgradeSmartDriver(response);

                response.TimeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(timer);

                if (response != null && response.TimeElapsed.Contains("_"))
                {
                    var driverUpgradeTimeElapsed = response.TimeElapsed.Substring(response.TimeElapsed.IndexOf("_") + 1);
                    // Same underscore parsing as the install paths, but the value is stored as the
                    // update time rather than the install time.
                    response.TelemetryDriverData.updateDriverAPITimeElapsed = Convert.ToInt32(driverUpgradeTimeElapsed);
                }

                TelemetryUtil.CollectTelemetryDataForInstallation(response, "Roam Queue", BranoTroUserOptInValue);

                LoggerUtil.LogInfo($"Result:{response.Result}, TimeElapsed:{response.TimeElapsed}, Message:{response.Message}");
            }
            catch (Exception exception)
            {
                response?.UpdateResponse(exception);
            }

            LoggerUtil.LogExit();

            return response;
        }

        /// <summary>
        /// IsRoamQueueInstalled
        /// </summary>
        /// <returns>bool</returns>
        public bool IsRoamQueueInstalled()
        {
            LoggerUtil.LogEntry();

            // The queue name is thrown away. There is no try block, so exceptions from the helper
            // reach the caller.
            bool result = PrintQueueHelper.IsRoamQueueInstalled(out string name);

            LoggerUtil.LogExit();

            return result;
        }

        /// <summary>
        /// IsRoamQueueInstalled
        /// </summary>
        /// <returns>bool</returns>
        public bool IsRoamQueueInstalled(out string roamQueueName)
        {
            LoggerUtil.LogEntry();

            bool result = PrintQueueHelper.IsRoamQueueInstalled(out roamQueueName);

            LoggerUtil.LogExit();

            return result;
        }

        /// <summary>
        /// IsRoamQueueInstalled
        /// </summary>
        /// <returns>bool</returns>
        public bool IsRoamQueueInstalled(out string roamQueueName, out string driverVersion)
        {
            LoggerUtil.LogEntry();

            bool result = false;

            // Both out parameters get "" before the try. The compiler requires them to be set on
            // every path, including the one where the helper throws before assigning them.
            driverVersion = "";

            roamQueueName = "";

            try
            {
                result = PrintQueueHelper.IsRoamQueueInstalled(out roamQueueName);

                // The driver version is only looked up when a roam queue was found under a
                // non-empty name; otherwise it stays "".
                if (result && !string.IsNullOrEmpty(roamQueueName))
                {
                    driverVersion = PrintUtil.GetPrinterDriverVersion(roamQueueName);
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit();

            return result;
        }

        /// <summary>
        /// IsRoamQueueInstalledAndSetAsDefault
        /// </summary>
        /// <returns>PsdrBoolResult</returns>
        public PsdrBoolResult IsRoamQueueInstalledAndSetAsDefault()
        {
            LoggerUtil.LogEntry();

            PsdrBoolResult result = PsdrBoolResult.Unknown;

            try
            {
                var queueList = PrintQueueHelper.GetSystemPrintQueueList(true);

                // The loop does not stop at the first match, so if several queues report
                // IsDefault, the last one decides. With no default queue, or on an exception, the
                // result stays Unknown.
                foreach (SystemPrintQueue queue in queueList)
                {
                    if (queue.IsDefault)
                    {
                        result = (queue.IsRoamQueue ? PsdrBoolResult.True : PsdrBoolResult.False);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit();

            return result;
        }

        /// <summary>
        /// SetRoamQueueAsDefault
        /// </summary>
        /// <returns>PsdrBoolResult</returns>
        public PsdrBoolResult SetRoamQueueAsDefault()
        {
            LoggerUtil.LogEntry();

            PsdrBoolResult result = PsdrBoolResult.Unknown;

            try
            {
                var queueList = PrintQueueHelper.GetSystemPrintQueueList(true);

                foreach (SystemPrintQueue queue in queueList)
                {
                    if (queue.IsRoamQueue)
                    {
                        // Every roam queue in the list is set as default in turn. The last call
                        // decides both the returned value and which queue stays default. With no
                        // roam queue the result stays Unknown.
                        result = (PrintUtil.SetDefaultPrinter(queue.Name) ? PsdrBoolResult.True : PsdrBoolResult.False);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit();

            return result;
        }

        /// <summary>
        /// DeleteRoamQueue
        /// </summary>
        public bool DeleteRoamQueue()
        {
            LoggerUtil.LogEntry();

            // The initial true is always replaced by the helper's result. There is no try block,
            // so an exception leaves the method after the lock is released.
            bool deleted = true;

            lock (lockObj)
            {
                deleted = PrintQueueHelper.DeleteRoamQueue();
            }

            LoggerUtil.LogExit();
            return deleted;
        }

        /// <summary>
        /// Delete dynamic print queue
        /// </summary>
        /// <param name="printQueueName">Print queue name as input</param>
        /// <returns></returns>
        public bool DeletePrintQueue(string printQueueName)
        {
            LoggerUtil.LogEntry();

            bool deleted = false;

            // Same guard as SetDefaultPrintQueue: elevated service first, then a non-empty name.
            // Both failures return false before any telemetry is recorded.
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode() || string.IsNullOrEmpty(printQueueName)) return deleted;

            lock (lockObj)
            {
                try
                {
                    deleted = PrintUtil.DeletePrinter(printQueueName);
                }
                catch (Exception exception)
                {
                    LoggerUtil.LogException(exception);
                }
            }
            // Deletion telemetry is recorded whenever the guard passed, whether the delete
            // succeeded, returned false or threw.
            TelemetryUtil.CollectTelemetryDataForDeletion(printQueueName, BranoTroUserOptInValue);
            LoggerUtil.LogExit();
            return deleted;
        }

        #endregion Print Driver

        #region Wifi Network Category

        /// <summary>
        /// GetWifiNetworkCategory
        /// </summary>
        /// <returns>PsdrGetNwCategoryResponse</returns>
        public PsdrGetNwCategoryResponse GetWifiNetworkCategory()
        {
            LoggerUtil.LogEntry('*');

            PsdrGetNwCategoryResponse response = null;

            try
            {
                response = new PsdrGetNwCategoryResponse();

                // The helper fills in the response. Exceptions are recorded on it through
                // UpdateNwCategoryResponse, and this method does not log them.
                WifiHelper.GetWifiNetworkCategory(response);
            }
            catch (Exception exception)
            {
                response?.UpdateNwCategoryResponse(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        /// <summary>
        /// SetWifiNetworkCategory
        /// </summary>
        /// <param name="category">PsdrWifiNetworkCategory</param>
        /// <returns>PsdrSetNwCategoryResponse</returns>
        public PsdrSetNwCategoryResponse SetWifiNetworkCategory(PsdrWifiNetworkCategory category)
        {
            LoggerUtil.LogEntry($"Category={category}", '*');

            PsdrSetNwCategoryResponse response = null;

            try
            {
                response = new PsdrSetNwCategoryResponse();

                // The requested category goes to the helper together with the response it fills.
                // The category is logged on entry, so failed requests still show what was asked.
                WifiHelper.SetWifiNetworkCategory(category, response);
            }
            catch (Exception exception)
            {
                response?.UpdateNwCategoryResponse(exception);
            }

            LoggerUtil.LogExit('*');

            return response;
        }

        #endregion Wifi Network Category

        #region Wifi Passphrase

        /// <summary>
        /// GetWirelessPassphrase
        /// </summary>
        /// <returns>PsdrGetWiFiPassphraseResponse</returns>
        public PsdrGetWiFiPassphraseResponse GetWirelessPassphrase()
        {
            LoggerUtil.LogEntry('-');

            PsdrGetWiFiPassphraseResponse response = null;

            try
            {
                response = new PsdrGetWiFiPassphraseResponse();

                // The passphrase only travels in the response object. This method logs entry and
                // exit markers but never the passphrase value.
                WifiHelper.GetWirelessPassphrase(response);
            }
            catch (Exception exception)
            {
                response.UpdateResponse(exception);
            }

            LoggerUtil.LogExit('-');

            return response;
        }

        #endregion Wifi Passphrase

        #region Device Driver and Metadata Package

        /// <summary>
        /// Install SmartDriver Device Metadata Package (DXP)
        /// </summary>
        /// <returns>PsdrInstallDXPResponse</returns>
        public PsdrInstallDXPResponse InstallSmartDriverDeviceMetadataPackage()
        {
            LoggerUtil.LogEntry('#');

            PsdrInstallDXPResponse response = new PsdrInstallDXPResponse();

            try
            {
                var timer = PsdrServiceHelper.StartTimer();

                // The device metadata package install reports back through the response. Its
                // telemetry call sits inside the try, so an exception skips it.
                SmartDriverHelper.InstallSmartDriverDeviceMetadataPackage(response);

                response.TimeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(timer);

                TelemetryUtil.CollectTelemetryDataForInstallMetaData(response, BranoTroUserOptInValue);

                LoggerUtil.LogInfo($"Result:{response.Result}, TimeElapsed:{response.TimeElapsed}, Message:{response.Message}");
            }
            catch (Exception exception)
            {
                response?.UpdateResponse(exception);
            }

            LoggerUtil.LogExit('#');

            return response;
        }

        #endregion Device Driver and Metadata Package

        #region Printer Queue Name Map

        /// <summary>
        /// RetrievePrintQueueName.
        /// </summary>
        /// <param name="serialNumber">serialNumber</param>
        /// <returns>PsdrRetrieveQueueNameResult</returns>
        public PsdrRetrievePrintQueueNameResponse RetrievePrintQueueNamefromSerialNumber(string serialNumber)
        {
            LoggerUtil.LogEntry();

            PsdrRetrievePrintQueueNameResponse response = new PsdrRetrievePrintQueueNameResponse();

            try
            {
                var timer = PsdrServiceHelper.StartTimer();

                // On systems that cannot run diagnostics, the response is marked
                // DiagnosticsNotSupported. The time taken is still recorded for that path.
                if (!PsdrServiceHelper.CanRunDiagnostics())
                {
                    response.UpdateResponse(RetrievePrintQueueNameResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                }
                else
                {
                    QueueNameMapHelper.RetrievePrintQueueNamefromSerialNumber(serialNumber, response);
                }

                response.TimeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(timer);

                LoggerUtil.LogInfo($"Result:{response.Result}, TimeElapsed:{response.TimeElapsed}, PrintQueueName:{response.PrintQueueName}");
            }
            catch (Exception exception)
            {
                // Only the exception message is logged here, not the full exception. The whole
                // exception is then recorded on the response.
                LoggerUtil.LogError(exception.Message);
                response?.UpdateResponse(exception);
            }

            LoggerUtil.LogExit();

            return response;
        }

        #endregion Printer Queue Name Map

        #endregion Public Methods

        #region Private Methods

        #region Single Test Diagnosys

        /// <summary>
        /// RunSingleTest
        /// </summary>
        /// <param name="request">PsdrTestRequest</param>
        /// <returns>PsdrTestResponse</returns>
        private PsdrTestResponse _RunSingleTest(PsdrTestRequest request)
        {
            LoggerUtil.LogEntry($"UserOptin = {BranoTroUserOptInValue}", '#');

            // This static flag is reset to false at the start of every single test, so the state
            // an earlier test left in it does not carry into this run's diagnostics.
            DeviceUtil.IsDevNodeRetryDone = false;

            PsdrTestResponse response = null;

            try
            {

                // Queues recognised as standard OS queues get a response carrying only a message,
                // with no diagnostics and no telemetry.
                if (!PrintQueueHelper.IsStandardOSPrintQueue(request.PrintQueueName))
                {
                    // The serial number is looked up only when no queue name was given. The found
                    // name, which may be empty if nothing matched, is written back into the
                    // caller's request object.
                    if (string.IsNullOrWhiteSpace(request.PrintQueueName) && !string.IsNullOrWhiteSpace(request.SerialNumber))
                    {
                        var queueNameResponse = new PsdrRetrievePrintQueueNameResponse();

                        QueueNameMapHelper.RetrievePrintQueueNamefromSerialNumber(request.SerialNumber, queueNameResponse);

                        request.PrintQueueName = queueNameResponse.PrintQueueName;
                    }

                    // Diagnostics run whether or not the serial lookup found a queue. The sending
                    // check then decides by opt-in, printer list and frequency.
                    response = DiagnosticsHelper.RunDiagnostics(request);
                    // This condition is to check if user has opted in for data sharing and if printer telemetry is required.
                    if (TelemetryUtil.IsTelemetrySendingAllowed(response, TelemetryEnabledPrinterList, BranoTroUserOptInValue, TelemetrySendingFrequency))
                    {
                        TelemetryUtil.CollectDiagnoseTelemetry(response, BranoTroUserOptInValue);
                    }
                }
                else
                {
                    response = new PsdrTestResponse(request.Id);

                    response.DiagnoseInfo.Message = "Diagnostics is not suported for this print queue";
                }
            }
            catch (Exception exception)
            {
                // Any exception replaces the response with a fresh one built from the request id
                // and marked failed, so partial diagnostic results are not returned.
                response = new PsdrTestResponse(request.Id);

                response?.SetDiagnoseFailed(LoggerUtil.AddErrorContext(exception));
            }

            LoggerUtil.LogExit('#');

            return response;
        }

        #endregion Single Test Diagnosys

        #region Printer Status functionality 

        /// <summary>
        /// GetPrinterStatus
        /// </summary>
        /// <param name="deviceInput"></param>
        /// <returns></returns>
        public PsdrRetrievePrinterStatusResponse GetDeviceStatus(String deviceInput)
        {
            LoggerUtil.LogEntry('#');

            PsdrRetrievePrinterStatusResponse response = new PsdrRetrievePrinterStatusResponse();
            Dictionary<string, string> puiPrintStatus = null;

            try
            {
                HPUIODataProvider.UIOResponse uioReturnResult = new HPUIODataProvider.UIOResponse();
                // The constructor reports connection status through its out parameter. Status
                // queries go ahead only when that status is Success.
                var serviceObj = new IOServiceHelper(deviceInput, out uioReturnResult);

                if (serviceObj != null && uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success)
                {
                    uioReturnResult = serviceObj.GetPrinterStatus(out puiPrintStatus);

                    if (uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success && puiPrintStatus != null)
                    {
                        var totalAlertCount = 0;
                        response.deviceStatusList = new List<RalvaVexStatus>();

                        // Two kinds of entries are used. A StatusCategory1 or StatusCategory2
                        // value is added once, with its alert's severity and priority if it
                        // matches an alert, otherwise as Info with priority 0. Each
                        // ProductStatusAlertID entry is then added unless its status is already in
                        // the list.
                        foreach (var status in puiPrintStatus)
                        {
                            if (status.Key == "StatusCategory1" || status.Key == "StatusCategory2")
                            {
                                RalvaVexStatus deviceStatus = new RalvaVexStatus();
                                var alertIndex = 0;

                                // When the category matches an alert, the index found picks the
                                // "Severity<n>" and "AlertPriority<n>" keys. For example, an index
                                // of 2 reads "Severity2" and "AlertPriority2". An index of 0 adds
                                // nothing for this category.
                                if (CommonUtil.IsStatusCategoryInAlertID(status.Value, puiPrintStatus, out alertIndex))
                                {
                                    if (alertIndex > 0)
                                    {
                                        var severity = puiPrintStatus["Severity" + alertIndex];
                                        var priority = puiPrintStatus["AlertPriority" + alertIndex];

                                        deviceStatus.eStatus = CommonUtil.PsdrGetPrinterStatusEnum(status.Value);
                                        deviceStatus.eSeverity = CommonUtil.PsdrGetPrinterStatusSeverityEnum(severity);
                                        deviceStatus.priority = int.Parse(priority);
                                        response.deviceStatusList.Add(deviceStatus);
                                    }
                                }
                                else
                                {
                                    deviceStatus.eStatus = CommonUtil.PsdrGetPrinterStatusEnum(status.Value);
                                    deviceStatus.eSeverity = StatusSeverity.Info;
                                    deviceStatus.priority = 0;
                                    response.deviceStatusList.Add(deviceStatus);
                                }
                            }

                            if (status.Key.Contains("ProductStatusAlertID"))
                            {
                                // The running count of alert-id entries seen so far is used as the
                                // key suffix. So the third such entry read uses "Severity3" and
                                // "AlertPriority3", whatever its own key says.
                                totalAlertCount++;

                                bool alreadyAdded = false;

                                foreach (RalvaVexStatus currStatus in response.deviceStatusList)
                                {
                                    // Duplicates are checked by the mapped status enum, so an
                                    // alert whose status was already added through a category
                                    // entry or an earlier alert is skipped.
                                    if (currStatus.eStatus == CommonUtil.PsdrGetPrinterStatusEnum(status.Value))
                                    {
                                        alreadyAdded = true;

                                        break;
                                    }
                                }

                                if (!alreadyAdded)
                                {
                                    RalvaVexStatus deviceStatus = new RalvaVexStatus();

                                    var severity = puiPrintStatus["Severity" + totalAlertCount];
                                    var priority = puiPrintStatus["AlertPriority" + totalAlertCount];

                                    deviceStatus.eStatus = CommonUtil.PsdrGetPrinterStatusEnum(status.Value);
                                    deviceStatus.eSeverity = CommonUtil.PsdrGetPrinterStatusSeverityEnum(severity);
                                    // A non-numeric priority makes int.Parse throw, and a missing
                                    // key throws KeyNotFoundException. Either way the catch logs
                                    // it and returns the list built so far.
                                    deviceStatus.priority = int.Parse(priority);
                                    response.deviceStatusList.Add(deviceStatus);
                                }
                            }
                        }

                        response.result = uioReturnResult.ResponseCode;
                        response.message = uioReturnResult.Message;
                    }
                    else
                    {
                        if (uioReturnResult.ResponseCode != null)
                        {
                            // The device's response code is preferred, and the Status enum name is
                            // used only when that code is null.
                            response.result = uioReturnResult.ResponseCode;
                        }
                        else
                        {
                            response.result = uioReturnResult.Status.ToString();
                        }

                        response.message = uioReturnResult.Message;
                    }
                }
                else
                {
                    response.result = uioReturnResult.Status.ToString();
                    // When the device cannot be reached, the message comes from the shared
                    // problem-message table for PrinterConnectionProblem instead of from the
                    // device.
                    response.message = Messages.ProblemMessages[DetectedProblemId.PrinterConnectionProblem];
                }

                LoggerUtil.LogInfo("Result=" + response.result.ToString() + ", Message=" + response.message);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            return response;
        }
        #endregion Printer Status functionality 

        /// <summary>
        /// GetSupplyInkLevels
        /// </summary>
        /// <param name="deviceInput"></param>
        /// <returns></returns>
        public PsdrRetrievePrinterSupplyInkLevels GetSupplyInkLevels(String deviceInput)
        {
            LoggerUtil.LogEntry('#');

            PsdrRetrievePrinterSupplyInkLevels response = new PsdrRetrievePrinterSupplyInkLevels();
            Dictionary<string, string> puiInkLevel = null;

            try
            {
                HPUIODataProvider.UIOResponse uioReturnResult = new HPUIODataProvider.UIOResponse();
                var serviceObj = new IOServiceHelper(deviceInput, out uioReturnResult);

                if (serviceObj != null && uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success)
                {
                    uioReturnResult = serviceObj.GetInkLevel(out puiInkLevel);

                    if (uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success && puiInkLevel != null && puiInkLevel.Count > 0)
                    {
                        // A single "K" entry marks a mono device. For example, {"K":"40"} gives
                        // MONO with black 40, and four entries C, M, Y and K give COLOR. Any other
                        // key set takes the color path, and a missing C, M or Y key throws there.
                        if (puiInkLevel.Count == 1 && puiInkLevel.ContainsKey("K"))
                        {
                            response.eColorType = PsdrRetrievePrinterSupplyInkLevels.DeviceColorType.MONO;
                            response.BlackInkLevel = int.Parse(puiInkLevel["K"]);
                        }
                        else
                        {
                            response.eColorType = PsdrRetrievePrinterSupplyInkLevels.DeviceColorType.COLOR;
                            response.CyanInkLevel = int.Parse(puiInkLevel["C"]);
                            response.MegentaInkLevel = int.Parse(puiInkLevel["M"]);
                            response.YellowInkLevel = int.Parse(puiInkLevel["Y"]);
                            response.BlackInkLevel = int.Parse(puiInkLevel["K"]);
                        }

                        // The result uses the same rule as the failure branch below: the response
                        // code if present, else the Status name.
                        if (uioReturnResult.ResponseCode != null)
                        {
                            response.result = uioReturnResult.ResponseCode;
                        }
                        else
                        {
                            response.result = uioReturnResult.Status.ToString();
                        }

                        response.message = uioReturnResult.Message;
                    }
                    else
                    {
                        if (uioReturnResult.ResponseCode != null)
                        {
                            response.result = uioReturnResult.ResponseCode;
                        }
                        else
                        {
                            response.result = uioReturnResult.Status.ToString();
                        }

                        response.message = uioReturnResult.Message;
                    }
                }
                else
                {
                    response.result = uioReturnResult.Status.ToString();
                    // As in GetDeviceStatus, a failed connection reports the standard
                    // printer-connection problem message.
                    response.message = Messages.ProblemMessages[DetectedProblemId.PrinterConnectionProblem];
                }

                LoggerUtil.LogInfo("Result=" + response.result.ToString() + ", Message=" + response.message);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            return response;
        }

        /// <summary>
        /// GetSupplyStatus
        /// </summary>
        /// <param name="deviceInput"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetSupplyStatus(String deviceInput)
        {
            LoggerUtil.LogEntry('#');

            PsdrRetrievePrinterSupplyInkLevels response = new PsdrRetrievePrinterSupplyInkLevels();
            Dictionary<string, string> puiSupplyStatus = null;

            try
            {
                HPUIODataProvider.UIOResponse uioReturnResult = new HPUIODataProvider.UIOResponse();
                var serviceObj = new IOServiceHelper(deviceInput, out uioReturnResult);

                if (serviceObj != null && uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success)
                {
                    uioReturnResult = serviceObj.GetSuppliesStatus(out puiSupplyStatus);

                    if (uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success && puiSupplyStatus != null && puiSupplyStatus.Count > 0)
                    {
                        // The combined "CMYK" entry is removed only on a successful, non-empty
                        // read, so callers see the individual supply entries only.
                        if (puiSupplyStatus.ContainsKey("CMYK"))
                        {
                            puiSupplyStatus.Remove("CMYK");
                        }
                    }

                    LoggerUtil.LogInfo("Result=" + uioReturnResult.Status.ToString() + ", Message=" + uioReturnResult.Message);
                }
                else
                {
                    LoggerUtil.LogInfo("Result=" + uioReturnResult.Status.ToString() + ", Message=" + uioReturnResult.Message);
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            // The dictionary is returned even when the read reported failure. It is null only when
            // the connection failed, the helper left it null, or an exception was thrown before it
            // was set.
            return puiSupplyStatus;
        }

        /// <summary>
        /// GetPrinterSerialNumber
        /// </summary>
        /// <param name="deviceInput"></param>
        /// <returns></returns>
        public string GetPrinterSerialNumber(String deviceInput)
        {
            LoggerUtil.LogEntry('#');

            String puiSerialNumber = null;
            UIOResponse uioReturnResult = null;
            Dictionary<string, string> puiProductInfoDictionary = null;

            try
            {
                // Product information is read over HttpUtil rather than through IOServiceHelper.
                // The serial number is taken from the dictionary before the status is checked.
                uioReturnResult = HttpUtil.GetProductInformation(deviceInput, out puiProductInfoDictionary);
                puiSerialNumber = puiProductInfoDictionary["SerialNumber"];

                // The status check only decides whether the values are logged; the returned serial
                // number does not depend on it.
                if (uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success && puiProductInfoDictionary != null)
                {
                    LoggerUtil.LogInfo("Device SerialNumebr = " + puiSerialNumber);
                    LoggerUtil.LogInfo("Result=" + uioReturnResult.Status.ToString() + ", Message=" + uioReturnResult.Message);
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            return puiSerialNumber;
        }

        /// <summary>
        /// GetPrinterProductNumber
        /// </summary>
        /// <param name="deviceInput"></param>
        /// <returns></returns>
        public string GetPrinterProductNumber(String deviceInput)
        {
            LoggerUtil.LogEntry('#');

            String puiProductNumber = null;
            UIOResponse uioReturnResult = null;
            Dictionary<string, string> puiProductInfoDictionary = null;

            try
            {
                uioReturnResult = HttpUtil.GetProductInformation(deviceInput, out puiProductInfoDictionary);
                // Same flow as GetPrinterSerialNumber, reading the "ProductNumber" key. A missing
                // key or null dictionary throws, and the catch leaves null as the return value.
                puiProductNumber = puiProductInfoDictionary["ProductNumber"];

                if (uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success && puiProductInfoDictionary != null)
                {
                    LoggerUtil.LogInfo("Device ProductNumber = " + puiProductNumber);
                    LoggerUtil.LogInfo("Result=" + uioReturnResult.Status.ToString() + ", Message=" + uioReturnResult.Message);
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            return puiProductNumber;
        }

        /// <summary>
        /// GetPrinterBornOnDate
        /// </summary>
        /// <param name="deviceInput"></param>
        /// <returns></returns>
        public string GetPrinterBornOnDate(String deviceInput)
        {
            LoggerUtil.LogEntry('#');

            String puiBornOnDate = null;

            try
            {
                HPUIODataProvider.UIOResponse uioReturnResult = new HPUIODataProvider.UIOResponse();
                var serviceObj = new IOServiceHelper(deviceInput, out uioReturnResult);

                if (serviceObj != null && uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success)
                {
                    // The born-on date is returned whatever status comes back. A connection
                    // failure before this call leaves it null.
                    uioReturnResult = serviceObj.GetBornOnDate(out puiBornOnDate);

                    if (uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success && puiBornOnDate != null)
                    {
                        LoggerUtil.LogInfo("Device BOD = " + puiBornOnDate);
                        LoggerUtil.LogInfo("Result=" + uioReturnResult.Status.ToString() + ", Message=" + uioReturnResult.Message);
                    }
                    else
                    {
                        LoggerUtil.LogInfo("GetBornOnDate API failed: " + uioReturnResult.Status.ToString());
                    }
                }
                else
                {
                    LoggerUtil.LogInfo("Printer communication error: " + uioReturnResult.Status.ToString());
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            return puiBornOnDate;
        }

        /// <summary>
        /// GetPrinterWarrantyStatus
        /// </summary>
        /// <param name="deviceInput"></param>
        /// <returns></returns>
        public DeviceWarrantyStatus GetPrinterWarrantyStatus(String deviceInput)
        {
            LoggerUtil.LogEntry('#');

            DeviceWarrantyStatus puiWarrantyStatus = DeviceWarrantyStatus.Unknown;
            string warrantyStatus = null;

            try
            {
                HPUIODataProvider.UIOResponse uioReturnResult = new HPUIODataProvider.UIOResponse();
                var serviceObj = new IOServiceHelper(deviceInput, out uioReturnResult);

                if (serviceObj != null && uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success)
                {
                    uioReturnResult = serviceObj.GetDeviceWarrantyStatus(out warrantyStatus);

                    if (uioReturnResult.Status == HPUIODataProvider.UIOResponse.ResponseStatus.Success && warrantyStatus != null)
                    {
                        // The comparisons are exact and case-sensitive, so "Active" or " active"
                        // map to Unknown. Unknown is also returned on a connection failure or an
                        // exception.
                        if (warrantyStatus == "active")
                        {
                            puiWarrantyStatus = DeviceWarrantyStatus.Active;
                        }
                        else if (warrantyStatus == "expired")
                        {
                            puiWarrantyStatus = DeviceWarrantyStatus.Expired;
                        }
                        else if (warrantyStatus == "void")
                        {
                            puiWarrantyStatus = DeviceWarrantyStatus.Void;
                        }
                        else if (warrantyStatus == "revoked")
                        {
                            puiWarrantyStatus = DeviceWarrantyStatus.Revoked;
                        }
                        else
                        {
                            puiWarrantyStatus = DeviceWarrantyStatus.Unknown;
                        }

                        LoggerUtil.LogInfo("Result=" + uioReturnResult.Status.ToString() + ", Message=" + uioReturnResult.Message);
                    }
                    else
                    {
                        LoggerUtil.LogInfo("GetDeviceWarrantyStatus API failed: " + uioReturnResult.Status.ToString());
                    }
                }
                else
                {
                    LoggerUtil.LogInfo("Printer communication error: " + uioReturnResult.Status.ToString());
                }
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit('#');

            return puiWarrantyStatus;
        }

        /// <summary>
        /// ResetPrinter
        /// </summary>
        /// <param name="connectionType">DeviceConnection</param>
        /// <param name="deviceIpOrPid">deviceIpOrPid</param>
        /// <param name="resetType">ResetType</param>
        /// <param name="userName">userName</param>
        /// <param name="pwd">pwd</param>
        /// <returns>PrinterResetResult</returns>
        public PrinterResetResult ResetPrinter(DeviceConnection connectionType, string deviceIpOrPid, ResetType resetType, string userName = "", string pwd = "")
        {
            // User name and password are deliberately left out of the entry log. The second string
            // argument labels the entry line with the method name.
            LoggerUtil.LogEntry($"connectionType={connectionType}, deviceIpOrPid={deviceIpOrPid}, resetType={resetType}", "ResetPrinter");

            PrinterResetResult puiResetPrinterResult = PrinterResetResult.Failed;

           // Device resets run under the shared lock, so they cannot overlap with restarts,
           // firmware changes or queue changes. Failed stays the result if the helper throws.
           lock (lockObj)
            {
                try
                {
                    puiResetPrinterResult = DeviceHelper.ResetPrinter(connectionType, deviceIpOrPid, resetType, userName, pwd);
                }
                catch (Exception exception)
                {
                    LoggerUtil.LogException(exception);
                }
            }

            LoggerUtil.LogExit();
            return puiResetPrinterResult;
        }

        /// <summary>
        /// RestartPrinter
        /// </summary>
        /// <param name="connectionType">DeviceConnection</param>
        /// <param name="deviceIpOrPid">deviceIpOrPid</param>
        /// <param name="restartType">RestartType</param>
        /// <param name="userName">userName</param>
        /// <param name="pwd">pwd</param>
        /// <returns>PrinterResetResult</returns>
        public PrinterResetResult RestartPrinter(DeviceConnection connectionType, string deviceIpOrPid, RestartType restartType, string userName = "", string pwd = "")
        {
            LoggerUtil.LogEntry($"connectionType={connectionType}, deviceIpOrPid={deviceIpOrPid}, restartType={restartType}");

            PrinterResetResult puiResetPrinterResult = PrinterResetResult.Failed;

            lock (lockObj)
            {
                try
                {
                    // Same locking and Failed default as ResetPrinter. The restart type is
                    // forwarded unchanged.
                    puiResetPrinterResult = DeviceHelper.RestartPrinter(connectionType, deviceIpOrPid, restartType, userName, pwd);
                }
                catch (Exception exception)
                {
                    LoggerUtil.LogException(exception);
                }
            }
            LoggerUtil.LogExit();

            return puiResetPrinterResult;
        }

        /// <summary>
        /// EnableAutoFirmwareUpdate
        /// </summary>
        /// <param name="connectionType">DeviceConnection</param>
        /// <param name="deviceIpOrPid">deviceIpOrPid</param>
        /// <param name="userName">userName</param>
        /// <param name="pwd">pwd</param>
        /// <returns>AutoFirmwareUpdateResult</returns>
        public AutoFirmwareUpdateResult EnableAutoFirmwareUpdate(DeviceConnection connectionType, string deviceIpOrPid, string userName = "", string pwd = "")
        {
            LoggerUtil.LogEntry($"connectionType={connectionType}, deviceIpOrPid={deviceIpOrPid}");

            AutoFirmwareUpdateResult puiAutoFirmwareUpdateResult = AutoFirmwareUpdateResult.Failed;

            lock (lockObj)
            {
                try
                {
                    // Runs under the same lock as the other device actions and returns Failed when
                    // the helper throws.
                    puiAutoFirmwareUpdateResult = DeviceHelper.EnableAutoFirmwareUpdate(connectionType, deviceIpOrPid, userName, pwd);
                }
                catch (Exception exception)
                {
                    LoggerUtil.LogException(exception);
                }
            }
            LoggerUtil.LogExit();

            return puiAutoFirmwareUpdateResult;
        }

        public List<PsdrPrinterTelemetry> GetTelemetryDataList()
        {
            LoggerUtil.LogEntry();

            List<PsdrPrinterTelemetry> telemetryDataList = null;

            lock (lockObj)
            {
                try
                {
                    // Reading the stored telemetry runs under the shared lock. The result is null
                    // when the read throws.
                    telemetryDataList = MonitorServiceHelper.ReadPsdrTelemetryData();
                }
                catch (Exception exception)
                {
                    LoggerUtil.LogException(exception);
                }
            }
            LoggerUtil.LogExit();

            return telemetryDataList;

        }

        public String GetIPV6AddressFromLEDM(string ipv4Address)
        {
            LoggerUtil.LogEntry("ipv4Address = " + ipv4Address);

            String printerIpv6Address = "";

            try
            {
                // The IPv6 address is looked up from the IPv4 address with an empty second
                // argument. The result stays "" when the lookup throws, while the IPv4 method
                // below returns null on failure.
                printerIpv6Address = TelemetryUtil.GetIPV6Address(ipv4Address, "");
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }
            
            LoggerUtil.LogExit("printerIpv6Address = " + printerIpv6Address);

            return printerIpv6Address;
        }

        public String GetIPV4AddressFromLEDM(string ipv6Address)
        {
            LoggerUtil.LogEntry("ipv6Address = " + ipv6Address);

            string printerIpv4Address = null;

            try
            {
                if(ipv6Address.Contains("%"))
                {
                    // A zone index after '%' is removed first, so "fe80::1%12" becomes "fe80::1".
                    ipv6Address = ipv6Address.Split('%')[0];
                }
                if (!ipv6Address.Contains("["))
                {
                    // An address not already in brackets gets them, so "fe80::1" becomes
                    // "[fe80::1]".
                    ipv6Address = "[" + ipv6Address + "]";
                }

                XmlUtil.GetIPAddressesFromLEDM(ipv6Address).ForEach(ip =>

                {
                    if (ip.Contains("."))
                    {
                        String[] ip4CheckArray = ip.Split('.');

                        // Only entries with exactly three dots, splitting into four parts, count
                        // as IPv4. An entry like "x.y" is skipped. If several qualify, the last
                        // one in the list wins, and a null input throws above and returns null.
                        if(4 == ip4CheckArray.Length)
                        {
                            printerIpv4Address = ip;
                        }
                    }
                });
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit("printerIpv4Address = " + printerIpv4Address);

            return printerIpv4Address;
        }

        /// <summary>
        /// EnableVerbosity
        /// </summary>
        /// <param name="enableVerbosity"></param>
        public static void EnableVerbosity(bool enableVerbosity = false)
        {
            // Static, so it switches verbose logging for the whole process. Calling it without an
            // argument turns verbosity off.
            LoggerUtil.VerboseEnabled = enableVerbosity;
        }

        /// <summary>
        /// IsAppInstalled
        /// </summary>
        /// <param name="appFamilyName"></param>
        /// <returns></returns>
        public PsdrBoolResult IsAppInstalled(string appFamilyName)
        {
            LoggerUtil.LogEntry(' ');

            PsdrBoolResult result = PsdrBoolResult.Unknown;

            try
            {
                // The app family name is forwarded unchanged. Unknown is returned when the helper
                // throws, which the caller can tell apart from a definite False.
                result = MonitorServiceHelper.IsAppInstalled(appFamilyName);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit($"IsInstalled = {result}");

            return result;
        }

        /// <summary>
        /// Function to download soar config file
        /// </summary>
        /// <param name="Url">url</param>
        /// <returns></returns>

        public static string DownloadFile(string Url)
        {

            string filepath = "";
            try
            {
                LoggerUtil.LogInfo("++++++++++++++ Reading Monitor config file from SOAR");

                // The file is downloaded with an empty second argument, and the local path it
                // returns is passed back. On any exception the path stays "".
                filepath = SmartDriverUtil.DownloadFile(Url, "");
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }
            return filepath;
        }

        #endregion Private Methods
    }
#pragma warning restore CA1416
}
