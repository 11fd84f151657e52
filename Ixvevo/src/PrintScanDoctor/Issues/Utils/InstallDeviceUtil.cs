/*
 * Installs a network printer through the PSDR SDK helper, then confirms that the matching Windows
 * print queue appears, and can follow up with a driver update when only a class driver was bound.
 * InstallPrinter starts the Windows Update related services and asks PsdrHelper for a queue name.
 * It then polls the installed queues with CheckPrintQueueExistsAsync, which may replace the stored
 * name with a queue that matched by WSD port. The queueName field carries that result into
 * IsClassDriverAssignedToQueue, TriggerDriverUpdate and TriggerDriverUpdateOnQueueCreationFailure,
 * so those act on whatever InstallPrinter last left there. Async SDK calls are run on the thread
 * pool and waited on synchronously, and the static helpers look up driver details, staging and
 * class-driver status for a named queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Newtonsoft.Json.Linq;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// State is per instance: queueName is rewritten during InstallPrinter, and later calls act on
    /// whatever value it then holds.
    /// </summary>
    internal class InstallDeviceUtil
    {
        /// <summary>
        /// holds the print queue name associated with the driver installed
        /// </summary>
        private string queueName;

        /// <summary>
        /// Set to true if class driver got installed. This flag is used to trigger driver update if in case it is needed
        /// </summary>
        internal bool driverUpgradeNeeded;

        /// <summary>
        /// Constructor with queue name
        /// </summary>
        /// <param name="printQueueName">Print Queue Name</param>
        public InstallDeviceUtil(string printQueueName)
        {
            // The constructor value is only a starting point; InstallPrinter overwrites it with
            // the SDK result, and the driver-update methods use it as given if InstallPrinter is
            // never called.
            queueName = printQueueName;
            driverUpgradeNeeded = false;
        }

        /// <summary>
        /// method to start the services required by Window Update
        /// </summary>
        private void EnsureWindowsUpdateServicesAreRunning()
        {
            // Started one after another before any SDK call that discovers or installs a device;
            // the strings are Windows service names handed to ServiceUtil.
            ServiceUtil.EnsureServiceisRunning("fdPHost");
            ServiceUtil.EnsureServiceisRunning("FDResPub");
            ServiceUtil.EnsureServiceisRunning("wuauserv");
        }

        /// <summary>
        /// Adds a printer for for the given ip address and UUID
        /// Maps the printer to matching specific driver if the specific driver is available
        /// if specific driver is not available, installs the class driver
        /// </summary>
        /// <param name="ipAddress">IP Address</param>
        /// <param name="UUId">UUID</param>
        /// <param name="discoveryTimeout">discovery timeout value</param>
        /// <param name="response">response to update detail</param>
        /// <param name="cancellationToken">Cancellation token</param>
        public void InstallPrinter(string ipAddress, string UUId, uint discoveryTimeout, PsdrInstallPrinterResponse response, CancellationToken cancellationToken)
        {
            LoggerUtil.LogInfo("IpAddress=" + ipAddress + ", UUId=" + UUId);
            // Failure is preset so that an early return, such as on cancellation, leaves the
            // response marked as a failed driver install rather than with an unset result.
            response.Result = PsdrInstallResult.DriverInstallationFailed;
            // Either identifier alone is enough; input is rejected only when both are null, empty
            // or whitespace.
            if (string.IsNullOrWhiteSpace(ipAddress) && string.IsNullOrWhiteSpace(UUId))
            {
                response.UpdateResponse(PsdrInstallResult.InvalidInputParam, "Invalid Input Parameters");
                return;
            }

            try
            {
                // trim any leading and trailing whitespace characters; a missing value becomes empty.
                ipAddress = (ipAddress ?? string.Empty).Trim();
                // trim any leading and trailing whitespace characters
                UUId = (UUId ?? string.Empty).Trim();
                // converts the UUId to lower case
                UUId = UUId.ToLower();
                EnsureWindowsUpdateServicesAreRunning();
                // Task.Run plus Wait blocks this thread until the SDK returns; a fault inside the
                // async call surfaces as an AggregateException and is turned into the response by
                // the catch below.
                var psdrInstallTask = Task.Run(async () => await PsdrHelper.InstallPrinterAsync(ipAddress, UUId, discoveryTimeout));
                psdrInstallTask.Wait();
                queueName = psdrInstallTask.Result;
                LoggerUtil.LogInfo("Returned from InstallPrinterAsync task. Got queueName:" + queueName);
                // Cancellation is checked only after the SDK call has finished, so a cancel does
                // not stop the install itself, only the queue check that would follow.
                if (cancellationToken.IsCancellationRequested)
                {
                    LoggerUtil.LogInfo("Task cancellation requested.");
                    return;
                }

                // An empty name means the SDK produced no queue, so there is nothing to poll for.
                if (string.IsNullOrEmpty(queueName))
                {
                    LoggerUtil.LogInfo("Driver Installation Failed. Queue Name is Empty.");
                    response.UpdateResponse(PsdrInstallResult.DriverInstallationFailed, "Driver Installation Failed");
                    return;
                }

                // 150000 ms is both the polling budget inside CheckPrintQueueExistsAsync and the
                // outer wait below; at 2000 ms per pass that gives 150000 / 2000 = 75 passes.
                var queueCreationTimeout = 150000;
                var queueCheckTs = new CancellationTokenSource();
                var queueCheckToken = queueCheckTs.Token;
                LoggerUtil.LogInfo("Invoking CheckPrintQueueExistsAsync");
                var queueTask = Task.Run(async () => await CheckPrintQueueExistsAsync(queueName, queueCreationTimeout, queueCheckToken), queueCheckToken);

                // cancel, if the queue task did not complete within the timeout 
                var queueTaskCompleted = queueTask.Wait(queueCreationTimeout, queueCheckToken);

                // queueTaskCompleted is false when the outer wait ran out; only a finished task
                // that returned true counts as success, and queueName may by now hold the name the
                // poll substituted.
                if (queueTaskCompleted && queueTask.Result)
                {
                    // The class-driver check reads the queue now held in queueName; its result is
                    // kept in driverUpgradeNeeded so the caller can decide whether to call
                    // TriggerDriverUpdate.
                    driverUpgradeNeeded = IsClassDriverAssignedToQueue(queueName);
                    response.UpdateResponse(PsdrInstallResult.Success, "Success", queueName);
                }
                else
                {
                    response.UpdateResponse(PsdrInstallResult.PrintQueueCreationFailed, "Failed to create queue till timeout");
                    if (!queueTaskCompleted)
                    {
                        // Cancelling the token ends the polling loop at its next condition check;
                        // it does not interrupt a pass already in progress.
                        queueCheckTs.Cancel();
                    }
                }
            }
            catch (Exception e)
            {
                // UpdateResponse with the exception replaces the preset failure; LogExit below
                // still runs because the exception is not rethrown.
                response.UpdateResponse(e);
            }

            LoggerUtil.LogExit();
        }

        /// <summary>
        /// returns whether print queue available or not within the given timeout
        /// </summary>
        /// <param name="pnpxQueueName">pnpx uri</param>
        /// <param name="timeout">timeout in milliseconds</param>
        /// <returns>true or false</returns>
        private async Task<bool> CheckPrintQueueExistsAsync(string pnpxQueueName, int timeout, CancellationToken cancellationToken)
        {
            LoggerUtil.LogEntry($"queueName={pnpxQueueName}, timeout={timeout}");

            // Matching is done on lowercase text: the target is lowered once here, and each queue
            // name or WSD friendly name is lowered before comparing.
            var pnpxQueueNameLC = pnpxQueueName.ToLower();
            var queueExists = false;
            bool mopriaMatchFound = false;
            List<string> matchedQueueList = new List<string>();
            try
            {
                // Splits the lowered target into model name and host name, which are used below
                // for the looser partial match against WSD port friendly names.
                var pnpxQueueModelName = CommonUtil.ExtractModelNameAndHostName(pnpxQueueNameLC, out var pnpxQueueHostName, out var pnpxQueueOtherInfo);
                LoggerUtil.LogInfo("[" + pnpxQueueModelName + "] [" + pnpxQueueHostName + "] [" + pnpxQueueOtherInfo + "]");
                // Number of 2-second passes; 150000 gives 75. A timeout under 2000 gives 0, but
                // the do-while still makes one pass.
                var iterationCnt = timeout / 2000;
                var count = 0;
                do
                {
                    // Logs on passes 0, 3, 6 and so on, so the wait stays visible without a line
                    // on every pass.
                    if (count++ % 3 == 0)
                    {
                        LoggerUtil.LogInfo("**************** Waiting for queue creation.");
                    }

                    // A null list is treated as empty, so that pass just waits and tries again.
                    var list = CommonUtil.GetInstalledPrintQueuesList();
                    foreach (var printQueue in list ?? Enumerable.Empty<PrintQueue>())
                    {
                        // Each queue is compared only the first time it is seen; after that it
                        // sits in matchedQueueList and is skipped, so later passes examine only
                        // queues created since.
                        if (!matchedQueueList.Contains(printQueue.QueueName))
                        {
                            LoggerUtil.LogInfo($"Comparing [{printQueue.QueueName}] with [{pnpxQueueNameLC}]");
                            // An exact queue-name match ends the search at once and leaves the
                            // queueName field unchanged.
                            if (pnpxQueueNameLC.Equals(printQueue.QueueName.ToLower()))
                            {
                                LoggerUtil.LogInfo("++++++++++++++++ Print queue exists now..");
                                queueExists = true;
                                return queueExists;
                            }
                            // For WSD ports the friendly name stored for the port is compared as
                            // well, since the queue itself may carry a different name.
                            if (!string.IsNullOrEmpty(printQueue.PortName) && printQueue.PortName.StartsWith("WSD-"))
                            {
                                var portFriendlyName = PortUtil.ReadWsdPortFriendlyName(printQueue.PortName, false).ToLower();
                                // An exact friendly-name match returns at once and records the
                                // real queue name in the queueName field for later methods.
                                if (pnpxQueueNameLC.Equals(portFriendlyName))
                                {
                                    queueExists = true;
                                    queueName = printQueue.QueueName;
                                    LoggerUtil.LogInfo("+++++++++++++++++ Print queue exists now...");
                                    return queueExists;
                                }
                                else if(portFriendlyName.Contains(pnpxQueueModelName) && portFriendlyName.Contains(pnpxQueueHostName))
                                {
                                    // A friendly name containing both the model and the host is
                                    // only a partial match: it is remembered, the field takes that
                                    // queue name, and polling continues in case an exact match
                                    // appears; a later partial match overwrites an earlier one.
                                    mopriaMatchFound = true;
                                    queueName = printQueue.QueueName;
                                }
                            }
                            // Added whether or not it matched, so this queue is not compared
                            // again.
                            matchedQueueList.Add(printQueue.QueueName);
                            LoggerUtil.LogInfo($"====> Adding [{printQueue.QueueName}] to matched queueList." );
                            
                        }
                    }
                    // Task.Delay is awaited, so the pause does not hold a thread.
                    await Task.Delay(2000);
                } while ((count < iterationCnt && !cancellationToken.IsCancellationRequested));

                // Reached only after polling ends without an exact match; a remembered partial
                // match then counts as success.
                if(mopriaMatchFound)
                {
                    queueExists = true;
                    LoggerUtil.LogInfo("++++++++++++++++ Mopria Print queue exists now...");
                    return queueExists;
                }
            }
            catch (Exception e)
            {
                // A failure while listing queues or reading ports ends polling and the method
                // returns false, without rethrowing.
                LoggerUtil.LogException(e); // No user impact
            }

            LoggerUtil.LogExit();
            return queueExists;
        }

        // This method checks if the driver installed for the printer is class driver or specific driver.
        internal bool IsClassDriverAssignedToQueue(string printQueueName)
        {

            var isClassDriver = false;
            // Uses the queueName field, not the printQueueName argument; an empty field gives
            // false.
            if (string.IsNullOrEmpty(queueName))
            {
                return isClassDriver;
            }
            // fetch the printer driver.
            var printerRegDriverName = CommonUtil.ReadPrintersRegistryData(queueName, RegistryConstants.PrinterDriver);
            // check if class driver was installed.
            isClassDriver = (printerRegDriverName.IndexOf("Class", 0, StringComparison.OrdinalIgnoreCase) >= 0);
            // Any driver name containing "Class" in any case counts, e.g. "Generic Class Driver"
            // gives true.
            LoggerUtil.LogInfo($"Driver name = {printerRegDriverName}, isClassDriver = {isClassDriver}");
            return isClassDriver;
        }

        // This method internally invokes IHVUpdate API (from PSDR SDK).
        internal PsdrUpdateDriverResponse TriggerDriverUpdate()
        {
            LoggerUtil.LogEntry();
            var isSuccess = false;
            string driverName = null;
            var response = new PsdrUpdateDriverResponse();
            // Timing starts before the empty-name check, but only runs that reach the try block
            // report the elapsed time.
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            // With no queue name the default response is returned without UpdateResponse being
            // called.
            if (string.IsNullOrEmpty(queueName))
            {
                return response;
            }

            try
            {
                // fetch printer driver.
                driverName = CommonUtil.ReadPrintersRegistryData(queueName, RegistryConstants.PrinterDriver);
                LoggerUtil.LogInfo("********************* Driver name before update: " + driverName);
                // check if class driver is installed. If class driver was installed, invoke driver update.
                if (driverName.IndexOf("Class", 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Both IDs come from the queue; if either is missing, the return below still
                    // runs the finally block, so the response is updated with failure or with the
                    // substring override.
                    string hwId = CommonUtil.GetHardwareId(queueName), deviceInstanceId = CommonUtil.GetDeviceInstanceId(queueName);
                    if (string.IsNullOrEmpty(hwId) || string.IsNullOrEmpty(deviceInstanceId))
                        return response;

                    // Only the last backslash segment of the hardware ID is sent, e.g. "A\B\C"
                    // becomes "C"; an ID with no backslash is used whole.
                    string[] hwIdParts = hwId.Split('\\');
                    if (hwIdParts.Length > 1)
                        hwId = hwIdParts[hwIdParts.Length - 1];

                    var driverUpdateTask = Task.Run(async () => await PsdrHelper.TriggerDriverUpdate(hwId, deviceInstanceId));
                    driverUpdateTask.Wait();
                    isSuccess = driverUpdateTask.Result;
                    LoggerUtil.LogInfo($"Driver Update result={driverUpdateTask.Result}");
                }
                else
                {
                    // A non-class driver already on the queue needs no update and counts as
                    // success.
                    isSuccess = true;
                }

                //fetch the printer driver again.
                var driverNameAfterUpdate = CommonUtil.ReadPrintersRegistryData(queueName, RegistryConstants.PrinterDriver);
                // The driver name is read again only for the log; it does not change isSuccess.
                LoggerUtil.LogInfo("************************ Driver name after update " + driverNameAfterUpdate);
            }
            catch (AggregateException agex)
            {
                // Faults from the waited update task arrive as AggregateException; both catches
                // only log, leaving isSuccess as set so far.
                LoggerUtil.LogException(agex);
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
            }
            finally
            {
                stopWatch.Stop();
                // When the driver name read before the update contains either listed substring,
                // ignoring case, success is reported whatever the update returned; driverName
                // stays null if that first registry read failed.
                if (!string.IsNullOrEmpty(driverName) && (driverName.ToLower().Contains("hp") || driverName.ToLower().Contains("velvito")))
                {
                    isSuccess = true;
                }
                // Runs on every path through the try block, so once a queue name is known the
                // response always carries a result and the elapsed milliseconds.
                response.UpdateResponse(isSuccess, stopWatch.ElapsedMilliseconds);
            }
            LoggerUtil.LogExit();
            return response;
        }

        public bool TriggerDriverUpdateOnQueueCreationFailure(string ipAddress, string UUId)
        {
            var isDriverUpdateSuccess = false;
            string deviceHWId = string.Empty, deviceInstanceId = string.Empty, enumKey = string.Empty;
            LoggerUtil.LogEntry();
            try
            {
                var printEnumRegPath = RegistryConstants.RegistryPrintEnumPath;
                List<string> names = RegistryUtil.GetRegistrySubKeys(printEnumRegPath);
                // Only print-enumerator subkeys whose names start with "WSD-" are considered.
                names = names.Where(x => x.StartsWith("WSD-")).ToList();
                LoggerUtil.LogInfo(string.Format("subkey count = {0}", names?.Count()));
                if (names == null || names.Count() == 0)
                    return isDriverUpdateSuccess;

                if (!string.IsNullOrEmpty(UUId))
                {
                    // The UUId is tried first against each key's container ID; only the registry
                    // value is lowercased before Contains, so the UUId must be lowercase to match.
                    enumKey = names.Find(key => (RegistryUtil.GetRegistryValue(printEnumRegPath + key, RegistryConstants.ContainerID).ToLower().Contains(UUId)));
                }

                if (string.IsNullOrEmpty(enumKey) && !string.IsNullOrEmpty(ipAddress))
                {
                    ipAddress = ipAddress.ToLower();
                    enumKey = names.Find(key => (RegistryUtil.GetRegistryValue(printEnumRegPath + key, RegistryConstants.LocationInformation).ToLower().Contains(ipAddress)));
                }

                if (!string.IsNullOrEmpty(enumKey))
                {
                    var listValues = RegistryUtil.GetRegistryValueMultiString(printEnumRegPath + enumKey, RegistryConstants.HardwareID);
                    if (listValues != null && listValues.Count() > 0)
                    {
                        // The hardware ID used is the first entry without a backslash; the
                        // instance ID is built from the enumerator key, e.g. key "WSD-x" gives
                        // "SWD\PRINTENUM\WSD-x".
                        deviceHWId = listValues.Find(x => !x.Contains('\\'));
                        deviceInstanceId = "SWD\\PRINTENUM\\" + enumKey;
                    }
                }

                if (!string.IsNullOrEmpty(deviceHWId))
                {
                    // The update's own result is only logged; success is judged by the driver name
                    // read next.
                    var driverUpdateTask = Task.Run(async () => await PsdrHelper.TriggerDriverUpdate(deviceHWId, deviceInstanceId));
                    driverUpdateTask.Wait();
                    LoggerUtil.LogInfo(string.Format("******************** Driver Update result={0}", driverUpdateTask.Result));

                    string driverName = null;
                    //fetch the printer driver.
                    driverName = CommonUtil.ReadPrintersRegistryData(queueName, RegistryConstants.PrinterDriver);
                    LoggerUtil.LogInfo("Driver name after update " + driverName);

                    // Any non-empty driver name for the queue held in queueName counts as a
                    // successful update.
                    if (!string.IsNullOrEmpty(driverName))
                    {
                        isDriverUpdateSuccess = true;
                        LoggerUtil.LogInfo("Driver update is successful for Queue creation failure case!!!");
                    }
                }
            }
            catch (AggregateException agex)
            {
                LoggerUtil.LogException(agex);
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
            }
            LoggerUtil.LogInfo(string.Format("Method Exit. isDriverUpdateSuccess=[{0}]", isDriverUpdateSuccess));
            return isDriverUpdateSuccess;
        }

        //This method returns the printer serial number, name, model number of the device that is being installed
        // It also retrives the matching driver version, driver name, driver store path from the driver level details.
        internal Dictionary<string, string> GetPrinterInfofromSerialNumber(string serialNumber, uint discoveryTimeout)
        {
            LoggerUtil.LogEntry($"serialNumber={serialNumber}, discoveryTimeout = {discoveryTimeout}");
            Dictionary<string, string> printerDetails = null;
            try
            {
                // Null is returned when the SDK gave nothing back or a failure was caught before
                // the dictionary was created.
                JObject instanceDetails = GetPrinterInstanceDetailsBasedOnSerialNumber(serialNumber, discoveryTimeout);
                if(instanceDetails != null)
                {
                    printerDetails = new Dictionary<string, string>();
                    printerDetails.Add("UUId", instanceDetails.Value<string>("UUId"));
                    printerDetails.Add("printerName", instanceDetails.Value<string>("printerName"));
                    printerDetails.Add("modelNumber", instanceDetails.Value<string>("modelNumber"));
                    printerDetails.Add("SerialNumber", instanceDetails.Value<string>("SerialNumber"));
                    var ipAddress = instanceDetails.Value<string>("ipAddress");
                    if (!string.IsNullOrEmpty(ipAddress))
                    {
                        Uri ipUri = new Uri(ipAddress);
                        printerDetails.Add("ipAddress", ipUri.Host);
                    }
                    LoggerUtil.LogInfo($"printerDetails.Count={printerDetails.Count}");

                }
            }
            catch (AggregateException agex)
            {
                LoggerUtil.LogException(agex);
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
            }
            LoggerUtil.LogExit();
            return printerDetails;
        }


        //This method calls the PSDR API to get the printer instance details
        internal JObject GetPrinterInstanceDetailsBasedOnSerialNumber(string serialNumber, uint discoveryTimeout)
        {
            JObject instanceDetails = null;

            LoggerUtil.LogEntry($"serialNumber={serialNumber}, discoveryTimeout = {discoveryTimeout}");
            try
            {
                // Same service start as InstallPrinter, since lookup by serial number also goes
                // through the SDK.
                EnsureWindowsUpdateServicesAreRunning();
                var instanceDetailsTask = Task.Run(async () => await PsdrHelper.GetPrinterDetailsAsync(serialNumber, discoveryTimeout));
                instanceDetailsTask.Wait();
                // Any failure is logged and null is returned, so callers see the same result as
                // when no device was found.
                instanceDetails = instanceDetailsTask.Result;
            }
            catch (AggregateException agex)
            {
                LoggerUtil.LogException(agex);
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
            }
            LoggerUtil.LogExit();
            return instanceDetails;
        }

        //This method uses PrintUtil to get the driver name, driver version, driver store path from driver level details based on the queue name
        internal static void GetInstalledPrintQueueDetails(string nQueueName, out string driverVersion, out string driverName, out string driverStoreInfPath)
        {
            LoggerUtil.LogEntry();
            try
            {
                // Outputs are set to empty first so they stay defined when no queue matches.
                driverVersion = string.Empty;
                driverStoreInfPath = string.Empty;
                driverName = string.Empty;
                var printQueues = PrintScanDoctor.GetInstalledSystemPrintQueues(false);
                if (printQueues != null)
                {
                    foreach (var printQueue in printQueues)
                    {
                        // Names are compared exactly and case-sensitively; the first match fills
                        // the outputs and stops the loop.
                        if (printQueue.Name == nQueueName)
                        {
                            var printerDriverDetails = PrintUtil.GetPrinterDriverInfo(printQueue.Name);
                            driverName = printerDriverDetails.Value<string>("driverName");
                            driverVersion = printerDriverDetails.Value<string>("driverVersion");
                            driverStoreInfPath = printerDriverDetails.Value<string>("driverInfPath");
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
                // Logged and then rethrown, so callers still see the failure.
                throw e;
            }
            LoggerUtil.LogExit("nQueueName = " + nQueueName + ", driverVersion = " + driverVersion + ", driverStoreInfPath = " + driverStoreInfPath);
        }

        //method to check if driver is staged and matches the driverVersion and driverName parameters
        internal static bool IsDriverStaged(string driverName, string driverVersion)
        {
            LoggerUtil.LogEntry();
            var isStaged = false;
            try
            {
                // Staging is decided by PrintUtil; this method adds entry and exit logging and
                // rethrows any failure after logging it.
                isStaged = PrintUtil.IsDriverStaged(driverName, driverVersion);
            }
            catch(Exception e)
            {
                LoggerUtil.LogException(e);
                throw e;
            }
            LoggerUtil.LogExit("driverName = " + driverName + ", driverVersion = " + driverVersion);
            return isStaged;
        }

        //method to check class driver based on driverName. It is assumed that all class driver names will have "Class" in it
        internal static bool IsClassDriverAssignedToNQueue(string driverName)
        {
            LoggerUtil.LogEntry();
            var isClassDriver = false;
            // A null or empty name gives false; otherwise the same "Class" substring rule applies
            // as in IsClassDriverAssignedToQueue, but to a name passed in rather than one read
            // from the registry.
            if (string.IsNullOrEmpty(driverName))
            {
                return isClassDriver;
            }
            try
            {
                // check if class driver was installed.
                isClassDriver = (driverName.IndexOf("Class", 0, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            catch(Exception e)
            {
                LoggerUtil.LogException(e);
                throw e;
            }
            LoggerUtil.LogInfo($"Driver name = {driverName}, isClassDriver = {isClassDriver}");
            return isClassDriver;
        }
    }
}
