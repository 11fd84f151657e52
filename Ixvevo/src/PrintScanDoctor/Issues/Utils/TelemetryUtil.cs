/*
 * Turns diagnose results, printer installs, queue deletions and device metadata installs into
 * telemetry events for CDMDataHandler, and only when the user opted in. Every send follows the
 * same order: InitializeDataCollection starts a payload, one fill call adds the event JSON plus
 * the device info read from the printer at the event's IP address, and FinishDataCollection closes
 * it. Clean diagnose runs are throttled through a per-queue success counter that the service
 * stores with the queue: IsTelemetrySendingAllowed raises it, and CollectDiagnoseTelemetry reports
 * it and then resets it to 0. Each entry point logs and swallows exceptions, and the async service
 * calls are run on the thread pool and waited on synchronously.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.CDMDataEventHandler;
using Ixvevo.DataCollection;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Helpers;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Collects diagnose, install, delete and metadata telemetry and sends it when the user opted
    /// in.
    /// </summary>
    internal static class TelemetryUtil
    {
        /// <summary>
        /// The id of the deployed app instance, set by PrintScanDoctor.Initialize; shared by every
        /// PrintScanDoctor in the process.
        /// </summary>
        internal static string BranoTroAppInstanceId { get; set; }

        /// <summary>
        /// The application name given as the first argument of every
        /// CDMDataHandler.InitializeDataCollection call.
        /// </summary>
        private const string AppName = "PrintScanDoctor";

        /// <summary>
        /// Sends one diagnose event for the results of one group run: the queue's state before and
        /// after the fixes and one report per test.
        /// </summary>
        internal static void CollectDiagnoseTelemetry(IList<PsdrTestResponse> responses, bool userOptIn)
        {
            // With a null list the count is logged as empty.
            LoggerUtil.LogEntry($"userOptIn={userOptIn}, count={responses?.Count}");

            // Returning here makes no service call at all, so the queue's success counter is
            // neither read nor reset.
            if (!userOptIn || responses == null || responses.Count == 0)
            {
                LoggerUtil.LogExit("nothing sent");
                return;
            }

            try
            {
                // The queue and subsystem snapshots come from the first response only; the other
                // responses add only their test reports. Without diagnostics data an empty
                // DiagnosticsData is used so the lists can still be built.
                DiagnosticsData data = responses[0].diagnosticsData ?? new DiagnosticsData();
                string queueName = data.PrintQueueData.QueueName;
                // Read before sending so that the event carries the clean runs counted by
                // IsTelemetrySendingAllowed, including the current run when it was clean.
                int successCounter = ReadDiagnoseSuccessCounter(queueName);

                // Always exactly two entries, Initial then Final, both with the same counter
                // value.
                var printQueueInfoList = new List<Dictionary<string, string>>
                {
                    PrintQueueInfo(data.PrintQueueData, Constants.Initial, successCounter),
                    // A fix that read the queue again holds all of it; other fixes only what they changed.
                    PrintQueueInfo(string.IsNullOrEmpty(data.finalPrintQueueData.QueueName) ? Merge(data.PrintQueueData, data.finalPrintQueueData) : data.finalPrintQueueData, Constants.Final, successCounter)
                };
                // The final subsystem snapshot is always merged, so any field a fix left null,
                // empty, 0 or false keeps its diagnosed value.
                var printSubSystemList = new List<Dictionary<string, string>>
                {
                    PrintSubSystemInfo(data.PrintSubSystem, Constants.Initial),
                    PrintSubSystemInfo(Merge(data.PrintSubSystem, data.finalPrintSubSystem), Constants.Final)
                };
                // One report per response, in the order of the list.
                var diagnoseInfoList = responses.Select(DiagnoseReport).ToList();

                // The order is required: the payload is started, this event is filled, then the
                // payload is finished.
                InitializeDataCollection();
                // The third argument is an empty JSON array. The device info is read from the
                // printer at the IP address of the initial queue snapshot.
                CDMDataHandler.ValidateAndFillDiagnoseInfoSchema(
                    JsonConvert.SerializeObject(printQueueInfoList),
                    JsonConvert.SerializeObject(printSubSystemList),
                    "[]",
                    JsonConvert.SerializeObject(diagnoseInfoList),
                    JsonConvert.SerializeObject(DeviceInfo(data.PrintQueueData.IpAddress, queueName)));
                CDMDataHandler.FinishDataCollection();

                // The clean runs counted so far went out with this event.
                WriteDiagnoseSuccessCounter(queueName, 0);
            }
            catch (Exception ex)
            {
                // An exception anywhere above also skips the counter reset, so the counted clean
                // runs carry over into the next event.
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
        }

        internal static void CollectDiagnoseTelemetry(PsdrTestResponse response, bool userOptIn)
        {
            // A null response becomes a null list, which the list overload treats as nothing to
            // send.
            CollectDiagnoseTelemetry(response == null ? null : new List<PsdrTestResponse> { response }, userOptIn);
        }

        /// <summary>
        /// Whether this test result may be sent, given the enabled printers (null for all), the
        /// opt-in and the sending frequency.
        /// </summary>
        /// <remarks>
        /// A result that found or met a problem is always sent. A clean result is counted on the
        /// queue (the service keeps the count with the queue) and sent once every "frequency" clean
        /// runs, carrying the count.
        /// </remarks>
        internal static bool IsTelemetrySendingAllowed(PsdrTestResponse response, List<string> enabledPrinterList, bool userOptIn, int frequency)
        {
            // The order of the checks matters: only the last branch touches the counter, so
            // opted-out, excluded or failing runs never change it.
            LoggerUtil.LogEntry($"userOptIn={userOptIn}, frequency={frequency}");

            bool allowed = false;
            try
            {
                // Falls back to "" when the response has no diagnostics data.
                string queueName = response?.diagnosticsData?.PrintQueueData.QueueName ?? "";

                // Opted-out users and null responses are never allowed.
                if (!userOptIn || response == null)
                {
                    allowed = false;
                }
                else if (enabledPrinterList != null && !enabledPrinterList.Any(p => string.Equals(p, queueName, StringComparison.OrdinalIgnoreCase)))
                {
                    // A null list enables every printer. Otherwise the queue name must match an
                    // entry, ignoring case.
                    LoggerUtil.LogInfo("Telemetry is not enabled for print queue " + queueName);
                    allowed = false;
                }
                else if (response.DiagnoseInfo.Result != DiagnoseResult.NoProblemFound)
                {
                    // ProblemFound and every failure result are sent at once, without counting.
                    allowed = true;
                }
                else
                {
                    // Example with frequency 3: stored 1 becomes 2, and 2 >= 3 is false; the next
                    // clean run makes it 3 and is allowed. The count stays at 3 or above until
                    // CollectDiagnoseTelemetry writes 0. A frequency of 0 or less acts as 1, so
                    // every clean run is then allowed.
                    int successCounter = ReadDiagnoseSuccessCounter(queueName) + 1;
                    // Written before the comparison so that the count persists whether or not this
                    // run is sent. For an empty queue name nothing is stored and the read gives 0,
                    // so each such clean run counts as 1.
                    WriteDiagnoseSuccessCounter(queueName, successCounter);
                    allowed = successCounter >= Math.Max(frequency, 1);
                }
            }
            catch (Exception ex)
            {
                // An exception leaves allowed false.
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"allowed={allowed}");
            return allowed;
        }

        /// <summary>
        /// queueType is "MS Queue" or "Roam Queue"; response may be null.
        /// </summary>
        internal static void CollectTelemetryDataForInstallation(PsdrInstallPrinterResponse response, string queueType, bool userOptIn)
        {
            LoggerUtil.LogEntry($"queueType={queueType}, userOptIn={userOptIn}");

            // Nothing is sent for a null response.
            if (!userOptIn || response == null)
            {
                LoggerUtil.LogExit("nothing sent");
                return;
            }

            try
            {
                // A missing TelemetryDriverData is replaced by a new one so that the event still
                // carries the queue type, the result and the queue name.
                TelemetryDriverData driverData = response.TelemetryDriverData ?? new TelemetryDriverData();
                // The caller's queue type always overwrites any value already present.
                driverData.printQueueType = queueType;
                // A result code already set is kept unless it is empty or Unknown; then the name
                // of the response's Result value is used.
                if (string.IsNullOrEmpty(driverData.installDriverAPIResultCode) || driverData.installDriverAPIResultCode == Constants.Unknown)
                {
                    driverData.installDriverAPIResultCode = response.Result.ToString();
                }
                // The friendly name is overwritten only when the response names a queue.
                if (!string.IsNullOrEmpty(response.PrintQueueName))
                {
                    driverData.printerFriendlyName = response.PrintQueueName;
                }

                // The device info comes from driverData.ipAddress, which
                // UpdateTelemetryDataForInstallation fills from the request.
                SendDriverInfo(driverData);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Sends the driver event of a deleted queue: its name, and the outcome of the deletion
        /// (whether the queue is gone) as the result code.
        /// </summary>
        internal static void CollectTelemetryDataForDeletion(string printQueueName, bool userOptIn)
        {
            LoggerUtil.LogEntry($"printQueueName={printQueueName}, userOptIn={userOptIn}");

            if (!userOptIn)
            {
                LoggerUtil.LogExit("nothing sent");
                return;
            }

            try
            {
                // Looked up after the delete: a queue that is still found gives
                // FailedInternalError. A missing queue gives Success, and so does an empty name or
                // a failed lookup, because GetPrinterInfo returns null for those too.
                bool stillInstalled = GetPrinterInfo(printQueueName) != null;
                // No ipAddress is set, so the device info holds only the friendly name and default
                // values.
                TelemetryDriverData driverData = new TelemetryDriverData
                {
                    printerFriendlyName = printQueueName,
                    installDriverAPIResultCode = stillInstalled ? PsdrInstallResult.FailedInternalError.ToString() : PsdrInstallResult.Success.ToString()
                };

                SendDriverInfo(driverData);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Sends the driver event of a device metadata (DXP) install: its result, time and message.
        /// </summary>
        internal static void CollectTelemetryDataForInstallMetaData(PsdrInstallDXPResponse response, bool userOptIn)
        {
            LoggerUtil.LogEntry($"userOptIn={userOptIn}");

            if (!userOptIn || response == null)
            {
                LoggerUtil.LogExit("nothing sent");
                return;
            }

            try
            {
                // printQueueType carries the DXP package type constant rather than a queue type.
                // The elapsed time is taken from the part after "_", e.g. "3_250" gives 250.
                TelemetryDriverData driverData = new TelemetryDriverData
                {
                    printQueueType = Constants.DxpPackageType,
                    installDriverAPIResultCode = response.Result.ToString(),
                    installDriverAPITimeElapsed = ElapsedMilliseconds(response.TimeElapsed)
                };
                // The message is recorded whatever the result, unlike
                // UpdateTelemetryDataForInstallation, which records it only for failures.
                if (!string.IsNullOrEmpty(response.Message))
                {
                    driverData.apiFailureErrorContext = response.Message;
                }

                SendDriverInfo(driverData);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
        }

        /// <summary>
        /// The printer's IPv6 address as the service reads it from the printer (empty when it has
        /// none or cannot be asked). hostName is logged only.
        /// </summary>
        internal static string GetIPV6Address(string ipv4Address, string hostName)
        {
            LoggerUtil.LogEntry($"ipv4Address={ipv4Address}, hostName={hostName}");

            string ipv6Address = "";
            try
            {
                // An empty IPv4 address skips the service call and gives "".
                if (!string.IsNullOrEmpty(ipv4Address))
                {
                    // Task.Wait rethrows a service failure as an AggregateException, which the
                    // catch below logs, leaving the result "".
                    Task<string> task = Task.Run(async () => await PsdrHelper.GetIpAddressfromPrinterAsync(ipv4Address));
                    task.Wait();
                    // A null service result becomes "".
                    ipv6Address = task.Result ?? "";
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"ipv6Address={ipv6Address}");
            return ipv6Address;
        }

        /// <summary>
        /// Fills the response's TelemetryDriverData from the request and the install outcome.
        /// </summary>
        internal static void UpdateTelemetryDataForInstallation(PsdrInstallRequest request, PsdrInstallPrinterResponse response)
        {
            LoggerUtil.LogEntry();

            // Without a response there is nothing to fill.
            if (response == null)
            {
                LoggerUtil.LogExit();
                return;
            }

            try
            {
                // Filled in place on the response, so a later CollectTelemetryDataForInstallation
                // on the same response sends these values.
                TelemetryDriverData driverData = response.TelemetryDriverData;
                driverData.installDriverAPIResultCode = response.Result.ToString();
                // The network category is stored as its enum name.
                driverData.networkCategory = response.NetworkCategory.ToString();
                // The request may be null. Only a non-empty IP address or UUID overwrites an
                // existing value.
                if (!string.IsNullOrEmpty(request?.IpAddress))
                {
                    driverData.ipAddress = request.IpAddress;
                }
                if (!string.IsNullOrEmpty(request?.UUId))
                {
                    driverData.uuid = request.UUId;
                }
                // The message counts as failure context only for results other than Success and
                // SuccessDriverUpgradeInProgress.
                if (response.Result != PsdrInstallResult.Success && response.Result != PsdrInstallResult.SuccessDriverUpgradeInProgress && !string.IsNullOrEmpty(response.Message))
                {
                    driverData.apiFailureErrorContext = response.Message;
                }

                // The installed queue is read back from the service. When it is not found, the
                // driver, port, default and hardware fields keep their earlier values.
                JObject queue = GetPrinterInfo(response.PrintQueueName);
                if (queue != null)
                {
                    driverData.printerFriendlyName = response.PrintQueueName;
                    // A value missing from the queue JSON keeps the existing driver or port name.
                    driverData.driverName = (string)queue[Constants.DriverNameJsonName] ?? driverData.driverName;
                    driverData.portName = (string)queue[Constants.PortNameJsonName] ?? driverData.portName;
                    // A missing or false isDefault value is recorded as False.
                    driverData.isDefaultQueue = (bool?)queue[Constants.IsDefault] == true ? Constants.True : Constants.False;
                    // The hardware id overwrites the existing one only when it is found.
                    string hardwareId = CommonUtil.GetHardwareId(response.PrintQueueName);
                    if (!string.IsNullOrEmpty(hardwareId))
                    {
                        driverData.hardwareId = hardwareId;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
        }

        #region Private Methods

        /// <summary>
        /// Starts a telemetry payload: this app, this PC and the local service's version.
        /// </summary>
        private static void InitializeDataCollection()
        {
            string appVersion = "";
            try
            {
                // A failure reading the version is logged and leaves it empty, so the payload
                // still starts.
                appVersion = PsdrServiceHelper.GetVersion();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            // The arguments are the app name, app version, BranoTroAppInstanceId as currently set,
            // the NT service version, the system UUID and the OS name.
            CDMDataHandler.InitializeDataCollection(AppName, appVersion, BranoTroAppInstanceId,
                PsdrServiceHelper.GetNTServiceVersion(), CommonUtil.ReadSystemUUID(), CommonUtil.ReadSystemOSName());
        }

        /// <summary>
        /// Sends one driver event with the device info of its printer.
        /// </summary>
        private static void SendDriverInfo(TelemetryDriverData driverData)
        {
            // Each driver event is its own payload, started and finished around a single fill
            // call.
            InitializeDataCollection();
            CDMDataHandler.FillDriverInfoSchema(JsonConvert.SerializeObject(driverData),
                JsonConvert.SerializeObject(DeviceInfo(driverData.ipAddress, driverData.printerFriendlyName)));
            CDMDataHandler.FinishDataCollection();
        }

        /// <summary>
        /// The queue as the service reports it, or null when there is no such queue.
        /// </summary>
        private static JObject GetPrinterInfo(string printQueueName)
        {
            // An empty name returns null without asking the service; callers read null as "no such
            // queue".
            if (string.IsNullOrEmpty(printQueueName))
            {
                return null;
            }

            try
            {
                // The service's JObject is returned as it is; null from the service also means no
                // queue.
                Task<JObject> task = Task.Run(async () => await PsdrHelper.GetPrinterInfoAsync(printQueueName));
                task.Wait();
                return task.Result;
            }
            catch (Exception ex)
            {
                // A failed lookup looks the same as a missing queue to every caller.
                LoggerUtil.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// The number of clean diagnose runs not sent yet, kept by the service with the queue.
        /// </summary>
        private static int ReadDiagnoseSuccessCounter(string printQueueName)
        {
            // Defaults to 0 for a missing queue, a missing field or a missing key.
            int counter = 0;
            try
            {
                // The success info is a JSON string stored in a field of the queue, holding the
                // counter under Constants.DiagnoseSuccessCounterVal.
                string successInfo = (string)GetPrinterInfo(printQueueName)?[Constants.DiagonoseAndFixSuccessInfoJsonName];
                if (!string.IsNullOrEmpty(successInfo))
                {
                    // The value is stored as a string, e.g. "2", and the int? conversion parses it
                    // to 2. Malformed JSON is logged and gives 0.
                    counter = (int?)JObject.Parse(successInfo)[Constants.DiagnoseSuccessCounterVal] ?? 0;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            return counter;
        }

        /// <summary>
        /// Stores the counter with the queue through the service, as a one-key JSON string in the
        /// form that ReadDiagnoseSuccessCounter parses.
        /// </summary>
        private static void WriteDiagnoseSuccessCounter(string printQueueName, int counter)
        {
            // Without a queue name there is nothing to store the counter on.
            if (string.IsNullOrEmpty(printQueueName))
            {
                return;
            }

            try
            {
                // Compact JSON with the counter as a string, e.g. 0 gives {"<counter key>":"0"}.
                string successInfo = new JObject { [Constants.DiagnoseSuccessCounterVal] = counter.ToString() }.ToString(Formatting.None);
                // A failure is logged and leaves the stored counter as it was.
                Task.Run(async () => await PsdrHelper.SetPrinterDiagonoseAndFixSuccessInfoAsync(printQueueName, successInfo)).Wait();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
        }

        /// <summary>
        /// The "final" snapshot: what a fix changed, over the state diagnosed.
        /// </summary>
        private static T Merge<T>(T initial, T final) where T : new()
        {
            // Covers only public properties. Each property of final that is null, "", int 0 or
            // false is taken from initial, otherwise from final. Example: initial JobCount 4 and
            // final JobCount 0 give a merged 4. So a final 0 or false always reads as unset, and
            // values of other types always come from final.
            T merged = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                object finalValue = property.GetValue(final);
                bool unset = finalValue == null || finalValue as string == "" || (finalValue is int number && number == 0) || (finalValue is bool flag && !flag);
                property.SetValue(merged, unset ? property.GetValue(initial) : finalValue);
            }
            return merged;
        }

        /// <summary>
        /// One queue snapshot as a string map, tagged Initial or Final by state.
        /// </summary>
        private static Dictionary<string, string> PrintQueueInfo(PrintQueue queue, string state, int successCounter)
        {
            // Every key is always present. IsShared, PingStatus and PrinterOfflineFixPortName are
            // always empty. The paused flag is True when Status has any bit of
            // PrinterStatusPausedFlag set.
            return new Dictionary<string, string>
            {
                [Constants.PrintQueueState] = state,
                [Constants.Type] = queue.IsRoamQueue ? Constants.RoamQueue : Constants.MSQueue,
                [Constants.ContainerId] = queue.QueueContainerId,
                [Constants.DiagnoseSuccessCounterVal] = successCounter.ToString(),
                [Constants.FriendlyName] = queue.QueueName,
                [Constants.IsDefault] = queue.IsDefault ? Constants.True : Constants.False,
                [Constants.IsShared] = "",
                [Constants.DxpModelName] = queue.DxpModelName,
                [Constants.InstanceId] = queue.QueueInstanceId,
                [Constants.HardwareId] = queue.MatchingDeviceId,
                [Constants.DriverName] = queue.DriverName,
                [Constants.PortName] = queue.PortName,
                [Constants.CreationTimePortaName] = queue.QueueCreationTimePortName,
                [Constants.PingStatus] = "",
                [Constants.IsPrinterPaused] = (queue.Status & Constants.PrinterStatusPausedFlag) != 0 ? Constants.True : Constants.False,
                [Constants.PrintQueueStatus] = queue.Status.ToString(),
                [Constants.PortIpAddress] = queue.IpAddress,
                [Constants.NumOfJobStuckInQueue] = queue.JobCount.ToString(),
                [Constants.PrinterOfflineFixPortName] = ""
            };
        }

        /// <summary>
        /// One subsystem snapshot as a string map whose values are copied as given.
        /// DevMgrPrintQueueNodeStatus and PrinterState are always empty.
        /// </summary>
        private static Dictionary<string, string> PrintSubSystemInfo(PrintSubSystem printSubSystem, string state)
        {
            return new Dictionary<string, string>
            {
                [Constants.PrintSubSystemState] = state,
                [Constants.SpoolerState] = printSubSystem.spoolerState,
                [Constants.SpoolerServiceStartUpType] = printSubSystem.spoolerServiceStartUpType,
                [Constants.DevMgrPrintQueueNodeStatus] = "",
                [Constants.DevMgrPrinterNodeStatus] = printSubSystem.devMgrPrinterNodeStatus,
                [Constants.PrinterState] = "",
                [Constants.FoundPortMismatch] = printSubSystem.foundPortMismatch,
                [Constants.IsPrinterStatusOffline] = printSubSystem.isPrinterStatusOffline,
                [Constants.IsPrinterAttributeOffline] = printSubSystem.isPrinterAttributeOffline
            };
        }

        /// <summary>
        /// One test's report. resolutionDetails lists "problem>action:status" per fix action, or
        /// the problems found when nothing was fixed, separated by "|".
        /// </summary>
        private static Dictionary<string, string> DiagnoseReport(PsdrTestResponse response)
        {
            // A non-null fix action list always wins, even when it is empty, and then the detected
            // problems are not listed. Each action reads "{ProblemId}>{ActionId}:{Status}". When
            // both lists are null the details are "".
            var actions = response.FixInfo.AttemptedFixActionList?.Select(a => $"{a.ProblemId}>{a.ActionId}:{a.Status}")
                ?? response.DiagnoseInfo.DetectedProblemList?.Select(p => p.ProblemId.ToString())
                ?? Enumerable.Empty<string>();
            // Any result other than NoProblemFound and ProblemFound counts as a diagnose failure,
            // and only then is the diagnose message sent.
            bool failed = response.DiagnoseInfo.Result != DiagnoseResult.NoProblemFound && response.DiagnoseInfo.Result != DiagnoseResult.ProblemFound;

            // The fix message is sent only when the fix result is Failed.
            return new Dictionary<string, string>
            {
                [Constants.IssueId] = response.Id.ToString(),
                [Constants.IssueFound] = (response.DiagnoseInfo.Result == DiagnoseResult.ProblemFound) ? Constants.True : Constants.False,
                [Constants.DiagnoseResult] = response.DiagnoseInfo.Result.ToString(),
                [Constants.DiagnosticsAPITimeElapsed] = ElapsedMilliseconds(response.TimeElapsed).ToString(),
                [Constants.ResolutionDetails] = string.Join("|", actions),
                [Constants.FixResult] = response.FixInfo.Result.ToString(),
                [Constants.DiagnoseApiFailureErrorContext] = failed ? response.DiagnoseInfo.Message : "",
                [Constants.FixApiFailureErrorContext] = response.FixInfo.Result == FixResult.Failed ? response.FixInfo.Message : ""
            };
        }

        /// <summary>
        /// The time part after "_" of a "{seconds}_{milliseconds}" string, as the facade reads it.
        /// </summary>
        private static int ElapsedMilliseconds(string timeElapsed)
        {
            // Example: "12_345" gives 345. A string without "_" or with an unparsable tail gives
            // 0, e.g. "1_2_3" leaves "2_3", which fails to parse.
            int elapsed = 0;
            if (!string.IsNullOrEmpty(timeElapsed) && timeElapsed.Contains("_"))
            {
                int.TryParse(timeElapsed.Substring(timeElapsed.IndexOf("_") + 1), out elapsed);
            }
            return elapsed;
        }

        /// <summary>
        /// The device info event's fields, read from the printer at ipAddress (empty without one).
        /// </summary>
        private static Dictionary<string, string> DeviceInfo(string ipAddress, string friendlyName)
        {
            // Every key is always present: Channel and SignalQualityStrength default to "0", the
            // others to "" apart from the friendly name and IPv4 address.
            var deviceInfo = new Dictionary<string, string>
            {
                [Constants.PrinterModelName] = "",
                [Constants.PrinterFriendlyName] = friendlyName ?? "",
                [Constants.PrinterSKUNumber] = "",
                [Constants.PrinterUuid] = "",
                [Constants.PrinterSerialNumber] = "",
                [Constants.ConnectionState] = "",
                [Constants.PrinterConnectionType] = "",
                [Constants.NetworkInterfaceName] = "",
                [Constants.NetworkInterfaceType] = "",
                [Constants.PrinterInGuestNetwork] = "",
                [Constants.PrinterHostname] = "",
                [Constants.FwVersion] = "",
                [Constants.Ipv4Address] = ipAddress ?? "",
                [Constants.Ipv6Address] = "",
                [Constants.Ipv4Enabled] = "",
                [Constants.Ipv6Enabled] = "",
                [Constants.IsAutoFWUpdateEnabled] = "",
                [Constants.Ssid] = "",
                [Constants.AssociatedBssid] = "",
                [Constants.Channel] = "0",
                [Constants.Band] = "",
                [Constants.SignalQualityStrength] = "0"
            };

            // Without an IP address no printer is contacted.
            if (string.IsNullOrEmpty(ipAddress))
            {
                return deviceInfo;
            }

            try
            {
                // Values are read one by one. An exception part way through keeps the values
                // already set and leaves the rest at their defaults.
                PrinterInfo printer = new PrinterInfo(ipAddress);
                deviceInfo[Constants.PrinterModelName] = printer.GetFamilyModelName();
                deviceInfo[Constants.PrinterSKUNumber] = printer.GetProductNumber();
                deviceInfo[Constants.PrinterUuid] = printer.GetPrinterUuid();
                deviceInfo[Constants.PrinterSerialNumber] = printer.GetSerialNumber();
                deviceInfo[Constants.ConnectionState] = printer.GetConnectionState();
                deviceInfo[Constants.PrinterConnectionType] = printer.GetPrinterConnectionType();
                deviceInfo[Constants.NetworkInterfaceName] = printer.GetNetworkInterfaceName();
                deviceInfo[Constants.NetworkInterfaceType] = printer.GetNetworkInterfaceType();
                deviceInfo[Constants.PrinterInGuestNetwork] = printer.GetIsConnectedToGuestNetwork() ? Constants.True : Constants.False;
                deviceInfo[Constants.PrinterHostname] = printer.GetHostName();
                deviceInfo[Constants.FwVersion] = printer.GetFirmwareVersion();
                // The IPv6 address comes through the service; the host name is read again only for
                // GetIPV6Address's log line.
                deviceInfo[Constants.Ipv6Address] = GetIPV6Address(ipAddress, printer.GetHostName());
                deviceInfo[Constants.Ipv4Enabled] = printer.CheckforIPV4EnabledStatus();
                deviceInfo[Constants.Ipv6Enabled] = printer.CheckforIPV6EnabledStatus();
                deviceInfo[Constants.IsAutoFWUpdateEnabled] = printer.IsAutoFWUpdateEnabled();
                deviceInfo[Constants.Ssid] = printer.GetSSID();
                deviceInfo[Constants.AssociatedBssid] = printer.GetBSSID();
                deviceInfo[Constants.Channel] = printer.GetChannel().ToString();
                deviceInfo[Constants.Band] = printer.GetFrequencyBand();
                deviceInfo[Constants.SignalQualityStrength] = printer.GetSignalStrength().ToString();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            return deviceInfo;
        }

        #endregion Private Methods
    }
}
