using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues;
using Ixvevo.PrintScanDoctor.Issues.Print;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Runs one diagnostic test: collects the queue's diagnostics data, diagnoses the issue of the
    /// request's TestId and fixes it when the request asks.
    /// </summary>
    internal class DiagnosticsRunner
    {
        private readonly PsdrTestRequest request;

        internal DiagnosticsRunner(PsdrTestRequest request)
        {
            this.request = request;
        }

        /// <summary>
        /// Fills the response's DiagnoseInfo, FixInfo and diagnosticsData.
        /// </summary>
        internal void RunDiagnostics(PsdrTestResponse response)
        {
            LoggerUtil.LogEntry($"Id={request.Id}, queueName={request.PrintQueueName}, Type={request.Type}");

            DiagnosticsData diagnosticsData = response.diagnosticsData;
            diagnosticsData.PrintQueueData.QueueName = request.PrintQueueName ?? "";

            // The queue name was resolved from the serial number before the run; it is the answer.
            if (request.Id == TestId.DetectPrintQueueName)
            {
                response.DiagnoseInfo.Result = DiagnoseResult.NoProblemFound;
                response.DiagnoseInfo.Message = request.PrintQueueName;
                LoggerUtil.LogExit();
                return;
            }

            CollectDiagnosticsData(diagnosticsData);

            Issue issue = CreateIssue(diagnosticsData);
            response.DiagnoseInfo = issue.Diagnose();

            if (response.DiagnoseInfo.Result == DiagnoseResult.ProblemFound && request.Type == RequestType.DiagnoseAndFix)
            {
                // Every fix needs a running spooler; each issue records whether it runs now.
                if (diagnosticsData.PrintSubSystem.spoolerState != WinServiceState.RunningStr)
                {
                    ServiceUtil.EnsureSpoolerRunning(out _);
                }
                response.FixInfo = issue.Fix();
            }

            LoggerUtil.LogExit($"DiagnoseResult={response.DiagnoseInfo.Result}, FixResult={response.FixInfo.Result}");
        }

        /// <summary>
        /// The queue as the service reports it (port, driver, status, attributes, jobs, default,
        /// roaming, and the address of its port), written into queue.
        /// </summary>
        internal static PrintQueue ReadPrintQueue(string printQueueName, PrintQueue queue)
        {
            Task<JObject> task = Task.Run(async () => await PsdrHelper.GetPrinterInfoAsync(printQueueName));
            task.Wait();
            JObject info = task.Result;

            queue.QueueName = printQueueName;
            queue.PortName = (string)info[Constants.PortNameJsonName] ?? "";
            queue.DriverName = (string)info[Constants.DriverNameJsonName] ?? "";
            queue.Status = (int?)info[Constants.StatusJsonName] ?? 0;
            queue.Attributes = (int?)info[Constants.AttributesJsonName] ?? 0;
            queue.JobCount = (int?)info[Constants.JobCountJsonName] ?? 0;
            queue.IsDefault = (bool?)info[Constants.IsDefault] ?? false;
            queue.IsRoamQueue = (bool?)info[Constants.IsRoamQueueJsonName] ?? false;

            JObject port = PortUtil.GetPorts().FirstOrDefault(p => string.Equals((string)p[Constants.PortNameJsonName], queue.PortName, StringComparison.OrdinalIgnoreCase));
            queue.IpAddress = (string)port?[Constants.IpAddress] ?? "";
            return queue;
        }

        /// <summary>
        /// Runs a printer command of the service (resume, set online, ...) on a queue.
        /// </summary>
        internal static bool SetPrinterInfo(string printQueueName, PrintCommands command)
        {
            LoggerUtil.LogEntry($"printQueueName={printQueueName}, command={command}");
            Task<bool> task = Task.Run(async () => await PsdrHelper.SetPrinterInfoAsync(printQueueName, command));
            task.Wait();
            LoggerUtil.LogExit($"result={task.Result}");
            return task.Result;
        }

        /// <summary>
        /// The issue of the request's TestId.
        /// </summary>
        private Issue CreateIssue(DiagnosticsData diagnosticsData)
        {
            switch (request.Id)
            {
                case TestId.PrintSpooler:
                    return new PrintSpoolerIssue(diagnosticsData, request.Id);
                case TestId.PrintJobStuckInQueue:
                    return new PrintJobStuckInQueueIssue(diagnosticsData, request.Id);
                case TestId.DeviceManager:
                    return new DeviceManagerIssue(diagnosticsData, request.Id);
                case TestId.PrintQueueErrors:
                    return new PrintQueueErrorsIssue(diagnosticsData, request.Id);
                case TestId.PortMismatch:
                    return new PortMismatchIssue(diagnosticsData, request.Id);
                case TestId.DriverCheck:
                    return new DriverIssue(diagnosticsData, request.Id);
                case TestId.PrinterOffline:
                    return new PrinterOfflineIssue(diagnosticsData, request.Id);
                default:
                    throw new ArgumentException("No issue for test id " + request.Id);
            }
        }

        /// <summary>
        /// Fills the diagnosed snapshot: the spooler's state and startup type, the queue from this
        /// PC's device interfaces and the service, and its offline flags. An error is kept in
        /// diagnosticDataException for the issue to report.
        /// </summary>
        private void CollectDiagnosticsData(DiagnosticsData diagnosticsData)
        {
            LoggerUtil.LogEntry();
            try
            {
                PrintSubSystem printSubSystem = diagnosticsData.PrintSubSystem;
                printSubSystem.spoolerState = WinServiceState.GetServiceStateName(ServiceUtil.GetServiceStatus(Constants.SpoolerServiceName));
                printSubSystem.spoolerServiceStartUpType = ServiceStartupType.GetTypeName(ServiceUtil.GetServiceStartupType(Constants.SpoolerServiceName));

                // The device interface gives the queue's ids and driver details; the service its state.
                PrintQueue queue = CommonUtil.PnPGetInstalledPrintQueuesList()?.FirstOrDefault(q => q.QueueName == request.PrintQueueName) ?? diagnosticsData.PrintQueueData;
                diagnosticsData.PrintQueueData = ReadPrintQueue(request.PrintQueueName, queue);
                queue.QueueCreationTimePortName = queue.PortName;

                printSubSystem.isPrinterStatusOffline = ((queue.Status & Constants.PrinterStatusOfflineFlag) != 0).ToString().ToLower();
                printSubSystem.isPrinterAttributeOffline = ((queue.Attributes & Constants.PrinterAttributeOfflineFlag) != 0).ToString().ToLower();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                diagnosticsData.diagnosticDataException = ex;
            }
            LoggerUtil.LogExit();
        }
    }
}
