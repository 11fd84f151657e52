/*
 * Gates scheduled-task and monitor operations behind two checks and runs them one at a time. Each
 * task operation first asks PsdrServiceHelper whether diagnostics can run and whether the service
 * is elevated. If either check fails, it writes a not-supported or UAC result into the caller's
 * response object and returns. Calls that pass take a single shared lock, delegate to
 * TaskSchedulerUtil, and turn success or any exception into a result instead of throwing.
 * Telemetry reading skips both checks and the lock, deserializes the monitor result XML file, and
 * flattens it into per-printer records.
 */
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    static class MonitorServiceHelper
    {
        /// <summary>
        /// Shared by every task operation here, so two requests never drive TaskSchedulerUtil at
        /// once; it also guards the HPSARegisterMonitorService flag that register and unregister
        /// write. ReadPsdrTelemetryData does not take it.
        /// </summary>
        static readonly object lockObj = new object();
        /// <summary>
        /// Deploys the monitor binaries through TaskSchedulerUtil; nothing is returned, so callers
        /// read the outcome from the response object they passed in.
        /// </summary>
        internal static void DeployMonitorBinaries(PsdrDeployMonitorServiceResponse response)
        {
            LoggerUtil.LogEntry();

            // The capability check runs first, so an unsupported system reports
            // DiagnosticsNotSupported without the elevation check ever being called.
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrDeployMonitorBinariesResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return;
            }

            lock(lockObj)
            {
                try
                {
                    TaskSchedulerUtil.DeployMonitorBinaries();
                    response.UpdateResponse(PsdrDeployMonitorBinariesResult.Success, "Success");
                }
                catch (Exception ex)
                {
                    // Failures are recorded in the response rather than propagated, and the
                    // Success update above is skipped because the exception leaves the try before
                    // it.
                    response.UpdateResponse(ex);
                }
            }
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// hpsaMonitorService defaults to false, so a caller that omits it resets the shared flag
        /// to false before the task is registered.
        /// </summary>
        internal static void RegisterMonitorService(PsdrRegisterMonitorResponse response, Boolean hpsaMonitorService=false)
        {
            LoggerUtil.LogEntry();
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrRegisterMonitorResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return;
            }

            lock (lockObj)
            {
                // The flag is stored on TaskSchedulerUtil under the lock, so the task operation
                // below runs with this call's flag; later calls see it until another call
                // overwrites it.
                TaskSchedulerUtil.HPSARegisterMonitorService = hpsaMonitorService;
                try
                {
                    TaskSchedulerUtil.RegisterScheduledTask();
                    response.UpdateResponse(PsdrRegisterMonitorResult.Success, "Success");
                }
                catch (Exception ex)
                {
                    response.UpdateResponse(ex);
                }
            }
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// The response goes to TaskSchedulerUtil together with stopTheTask, so the util can write
        /// into it before Success is set; Success is set only if that call does not throw.
        /// </summary>
        internal static void UnregisterMonitorService(PsdrUnregisterMonitorResponse response, bool stopTheTask, Boolean hpsaMonitorService=false)
        {
            LoggerUtil.LogEntry();
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrUnregisterMonitorResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return;
            }

            lock(lockObj)
            {
                // Written under the lock before unregistering, so the task operation sees this
                // call's value rather than one left by an earlier register call.
                TaskSchedulerUtil.HPSARegisterMonitorService = hpsaMonitorService;
                try
                {
                    TaskSchedulerUtil.UnRegisterScheduledTask(response, stopTheTask);
                    response.UpdateResponse(PsdrUnregisterMonitorResult.Success, "Success");
                }
                catch (Exception ex)
                {
                    response.UpdateResponse(ex);
                }
            }
            LoggerUtil.LogExit();
        }
        internal static void GetDORDALIOTaskStatus(PsdrDORDALIOTaskStatusResponse response)
        {
            LoggerUtil.LogEntry();
            // Starts as UnKnown; the out parameter replaces it when the status call succeeds, and
            // after an exception it is never reported.
            TaskState lastTaskState = TaskState.UnKnown;
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrHPSATaskStatusResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return;
            }

            lock (lockObj)
            {
                try
                {
                    TaskSchedulerUtil.GetHPSATaskStatus(out lastTaskState);
                    // On success the response gets two updates: first the overall result, then the
                    // task state read from the scheduler.
                    response.UpdateResponse(PsdrHPSATaskStatusResult.Success, "Success");
                    response.UpdateResponse(lastTaskState, "Success");
                }
                catch (Exception ex)
                {
                    response.UpdateResponse(ex);
                }
            }
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// enableTask true turns the task on and false turns it off. The status response type is
        /// reused, but only the result code is set here, never a task state.
        /// </summary>
        internal static void EnableorDisableDORDALIOTask(PsdrDORDALIOTaskStatusResponse response, Boolean enableTask)
        {
            LoggerUtil.LogEntry();
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrHPSATaskStatusResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return;
            }

            lock (lockObj)
            {
                try
                {
                    TaskSchedulerUtil.EnableorDisableHPSATask(enableTask);
                    response.UpdateResponse(PsdrHPSATaskStatusResult.Success, "Success");
                }
                catch (Exception ex)
                {
                    response.UpdateResponse(ex);
                }
            }
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// TaskSchedulerUtil fills in the properties of taskName through the response, and Success
        /// follows only when that call returns without throwing.
        /// </summary>
        internal static void GetTaskProperties(PsdrGetTaskPropertiesResponse response, string taskName)
        {
            LoggerUtil.LogEntry();
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrGetTaskPropertiesResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return;
            }

            lock (lockObj)
            {
                try
                {
                    TaskSchedulerUtil.GetTaskProperties(response, taskName);
                    response.UpdateResponse(PsdrGetTaskPropertiesResult.Success, "Success");
                }
                catch (Exception ex)
                {
                    response.UpdateResponse(ex);
                }
            }
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Builds and returns a list with one response per task instead of filling a caller's
        /// object. Every early exit returns a single-entry list with an empty task name. Example: a
        /// taskList of three tasks where the second throws yields three entries, the middle one
        /// holding that exception, because each task has its own try.
        /// </summary>
        internal static List<PsdrCreateOrUpdateTaskResponse> CreateOrUpdateScheduledTasks(string taskArrayJson)
        {
            LoggerUtil.LogEntry();
            List<PsdrCreateOrUpdateTaskResponse> taskResponses = new List<PsdrCreateOrUpdateTaskResponse>();
            PsdrCreateOrUpdateTaskResponse taskResponse = new PsdrCreateOrUpdateTaskResponse();
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                taskResponse.UpdateResponse("", PsdrCreateOrUpdateTaskResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                taskResponses.Add(taskResponse);
                return taskResponses;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                taskResponse.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                taskResponses.Add(taskResponse);
                return taskResponses;
            }

            lock (lockObj)
            {
                JArray taskList = null;
                try
                {
                    // Expects a JSON object with a taskList array. A malformed string, or a
                    // missing taskList key (the indexer yields null and ToObject then throws),
                    // ends in the catch below, and that produces one InternalError entry before
                    // any task is touched.
                    taskList = JObject.Parse(taskArrayJson)["taskList"].ToObject<JArray>();
                }
                catch (Exception ex)
                {
                    taskResponse.UpdateResponse("", PsdrCreateOrUpdateTaskResult.InternalError, ex.Message);
                    taskResponses.Add(taskResponse);
                    // Returning from inside the lock block still releases the lock.
                    return taskResponses;
                }

                foreach (var task in taskList)
                {
                    // Each task gets a new response object, so every list entry is a separate
                    // instance.
                    taskResponse = new PsdrCreateOrUpdateTaskResponse();
                    try
                    {
                        // Each element is passed on as its JSON text, and its taskName is read
                        // only after the create-or-update call returns.
                        TaskSchedulerUtil.CreateOrUpdateTask(task.ToString());
                        taskResponse.UpdateResponse(task["taskName"].ToString(), PsdrCreateOrUpdateTaskResult.Success, "Success");
                    }
                    catch (Exception ex)
                    {
                        taskResponse.UpdateResponse(ex);
                    }
                    taskResponses.Add(taskResponse);
                }
            }
            LoggerUtil.LogExit();
            return taskResponses;
        }

        /// <summary>
        /// Returns a tri-state instead of filling a response. The result is Unknown when either
        /// check fails or when the lookup throws, and in that case the exception is only logged.
        /// </summary>
        internal static PsdrBoolResult IsAppInstalled(string appFamilyName)
        {
            LoggerUtil.LogEntry();
            PsdrBoolResult isAppInstalled = PsdrBoolResult.Unknown;
            // Both checks are merged because there is no response object to tell the caller which
            // one failed.
            if (!PsdrServiceHelper.CanRunDiagnostics() || !PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                return isAppInstalled;
            }

            lock (lockObj)
            {
                try
                {
                    isAppInstalled = TaskSchedulerUtil.IsAppInstalled(appFamilyName);
                }
                catch (Exception ex)
                {
                    LoggerUtil.LogException(ex);
                }
            }
            LoggerUtil.LogExit();
            return isAppInstalled;
        }

        /// <summary>
        /// The NT service and the monitor are both removed through one TaskSchedulerUtil call, and
        /// the outcome is reported through the unregister response type.
        /// </summary>
        internal static void UnInstallNTServiceAndMonitor(PsdrUnregisterMonitorResponse response)
        {
            LoggerUtil.LogEntry();
            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.UpdateResponse(PsdrUnregisterMonitorResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                return;
            }

            //first it should have an UAC consent
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.UpdateResponse(PsdrServiceHelper.GetUACResponse());
                return;
            }

            lock (lockObj)
            {
                try
                {
                    TaskSchedulerUtil.UnInstallNTServiceAndMonitor();
                    response.UpdateResponse(PsdrUnregisterMonitorResult.Success, "Success");
                }
                catch (Exception ex)
                {
                    response.UpdateResponse(ex);
                }
            }
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Returns null when the file could not be read or deserialized; otherwise the list holds
        /// one entry per printer diagnose item. An exception part way through the loop is logged,
        /// and the list built so far is returned, because it was assigned before the loop began.
        /// </summary>
        internal static List<PsdrPrinterTelemetry> ReadPsdrTelemetryData()
        {
            LoggerUtil.LogEntry();
            List<PsdrPrinterTelemetry> psdrTelemetryList = null;
            try
            {
                PSDrDiagnostics psDiagnosticsData = ReadDiagnosticsDataFromFile();
                if (psDiagnosticsData != null)
                {
                    psdrTelemetryList = new List<PsdrPrinterTelemetry>();
                    LoggerUtil.LogInfo("Parsing PSDR diagnostics telemetry data.");
                    foreach (var item in psDiagnosticsData?.PrinterDiagnoseInfo)
                    {
                        PsdrPrinterTelemetry psdrTelemetry = new PsdrPrinterTelemetry();
                        psdrTelemetry.PrinterDataList = new List<PrinterData>();

                        PrinterData printerData = new PrinterData();

                        psdrTelemetry.PrinterUuid = item.printers.UUId;
                        psdrTelemetry.ProductNumber = item.printers.ProductNumber;
                        psdrTelemetry.PrintQueue = item.printers.ModelName;
                        // A printer without telemetry data still gets an entry, and its
                        // PrinterDataList is empty rather than null.
                        if (item.Telemetry?.data != null)
                        {
                            foreach (var data in item.Telemetry.data)
                            {
                                printerData.Guid = data.Guid.ToString();
                                printerData.DateTime = data.DateTime;
                                printerData.Data = data.Value;
                                psdrTelemetry.PrinterDataList.Add(printerData);
                            }
                        }

                        psdrTelemetryList.Add(psdrTelemetry);
                    }
                    LoggerUtil.LogInfo($"Printer telemetry list items count={psdrTelemetryList?.Count}");
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
            return psdrTelemetryList;
        }

        /// <summary>
        /// Deserializes the XML file at Constants.MonitorResultFilePath into PSDrDiagnostics. A
        /// missing file (FileMode.Open throws), a file already in use, or XML that does not fit the
        /// type is logged and yields null. The using block closes the stream on every path out of
        /// it.
        /// </summary>
        private static PSDrDiagnostics ReadDiagnosticsDataFromFile()
        {
            LoggerUtil.LogEntry();
            PSDrDiagnostics psDiagnosticsData = null;

            try
            {
                // deserializing xml data
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(PSDrDiagnostics));
                using (Stream fileStream = new FileStream(Constants.MonitorResultFilePath, FileMode.Open))
                {
                    psDiagnosticsData = (PSDrDiagnostics)xmlSerializer.Deserialize(fileStream);
                    LoggerUtil.LogInfo("Successfully deserialized HPSA diagnostics data from file.");
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
            return psDiagnosticsData;
        }
    }
}
