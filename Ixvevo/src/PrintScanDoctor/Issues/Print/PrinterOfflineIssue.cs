/*
 * Checks a print queue's snapshot for two separate offline signs, the status offline flag and the
 * "use printer offline" attribute flag, and reports a problem for each one that is set. Fix reads
 * the same two bits from the pre-fix snapshot and sends a command only for a bit that is set. It
 * then reads the queue again into the final snapshot and records both flags there as "true" or
 * "false". A fix counts only when its command succeeded and the re-read shows the bit cleared.
 */
using System;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Helpers;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;

namespace Ixvevo.PrintScanDoctor.Issues.Print
{
    /// <summary>
    /// Checks whether the queue shows its printer offline, by status or by the "use printer
    /// offline" setting, and sets it online.
    /// </summary>
    internal class PrinterOfflineIssue : Issue
    {
        private readonly DiagnosticsData diagnosticsData;

        /// <summary>
        /// Issue class constructor
        /// </summary>
        /// <param name="diagnosticsData">diagnostic data containing current (system) and final information about this printer</param>
        /// <param name="testID">test ID</param>
        public PrinterOfflineIssue(DiagnosticsData diagnosticsData, TestId testID)
        {
            this.testID = testID;
            this.diagnosticsData = diagnosticsData;
        }

        /// <summary>
        /// Diagnoses the offline status flag and the "use printer offline" attribute.
        /// </summary>
        public override PsdrDiagnoseInfo Diagnose()
        {
            LoggerUtil.LogEntry();
            SetDiagnoseResult(DiagnoseResult.NoProblemFound);
            UpdateEnsureSpoolerRunningDiagnoseResult(diagnosticsData);

            // When collecting the snapshot failed, its Status and Attributes are not checked, and
            // the result stays as set above.
            if (diagnosticsData.diagnosticDataException == null)
            {
                if ((diagnosticsData.PrintQueueData.Status & Constants.PrinterStatusOfflineFlag) != 0)
                {
                    UpdateDiagnoseResultInfo(DetectedProblemId.PrinterStateOffline);
                }
                // This check is independent of the status check, so one queue can report both
                // problems.
                if ((diagnosticsData.PrintQueueData.Attributes & Constants.PrinterAttributeOfflineFlag) != 0)
                {
                    UpdateDiagnoseResultInfo(DetectedProblemId.UsePrinterOfflineChecked);
                }
            }

            LoggerUtil.LogExit();
            return diagnoseInfo;
        }

        /// <summary>
        /// Sets the printer online and unchecks "use printer offline", as diagnosed.
        /// </summary>
        public override PsdrFixInfo Fix()
        {
            LoggerUtil.LogEntry();
            SetFixResult(FixResult.Success);
            UpdateEnsureSpoolerRunningFixResult(diagnosticsData);

            try
            {
                PrintQueue queue = diagnosticsData.PrintQueueData;
                // Fix reads the bits from PrintQueueData itself, so it does not depend on state
                // kept by Diagnose.
                bool statusOffline = (queue.Status & Constants.PrinterStatusOfflineFlag) != 0;
                bool attributeOffline = (queue.Attributes & Constants.PrinterAttributeOfflineFlag) != 0;
                // The || skips the command when the bit is clear and counts that step as done. For
                // example, with only the status bit set, only SetOnline is sent.
                bool setOnline = !statusOffline || DiagnosticsRunner.SetPrinterInfo(queue.QueueName, PrintCommands.SetOnline);
                bool offlineUnchecked = !attributeOffline || DiagnosticsRunner.SetPrinterInfo(queue.QueueName, PrintCommands.UncheckUseOffline);

                // The re-read follows both commands, so the checks below test the queue's actual
                // state and not only the commands' return values.
                PrintQueue finalQueue = DiagnosticsRunner.ReadPrintQueue(queue.QueueName, diagnosticsData.finalPrintQueueData);
                // bool.ToString gives "True" or "False"; ToLower turns it into the "true"/"false"
                // form the PrintSubSystem fields hold.
                diagnosticsData.finalPrintSubSystem.isPrinterStatusOffline = ((finalQueue.Status & Constants.PrinterStatusOfflineFlag) != 0).ToString().ToLower();
                diagnosticsData.finalPrintSubSystem.isPrinterAttributeOffline = ((finalQueue.Attributes & Constants.PrinterAttributeOfflineFlag) != 0).ToString().ToLower();

                // A fix result is added only for a bit that was set before the fix.
                if (statusOffline)
                {
                    UpdateFixResultInfo(setOnline && (finalQueue.Status & Constants.PrinterStatusOfflineFlag) == 0, DetectedProblemId.PrinterStateOffline, FixActionId.SetPrinterStatusOnline);
                }
                if (attributeOffline)
                {
                    UpdateFixResultInfo(offlineUnchecked && (finalQueue.Attributes & Constants.PrinterAttributeOfflineFlag) == 0, DetectedProblemId.UsePrinterOfflineChecked, FixActionId.UncheckUsePrinterOffline);
                }
            }
            catch (Exception e)
            {
                SetFixFailed(e);
            }

            LoggerUtil.LogExit();
            return fixInfo;
        }
    }
}
