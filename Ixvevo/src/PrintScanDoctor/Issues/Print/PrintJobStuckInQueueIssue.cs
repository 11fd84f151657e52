using System;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Helpers;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;

namespace Ixvevo.PrintScanDoctor.Issues.Print
{
    /// <summary>
    /// Checks for print jobs left in the queue and clears them.
    /// </summary>
    internal class PrintJobStuckInQueueIssue : Issue
    {
        private readonly DiagnosticsData diagnosticsData;

        /// <summary>
        /// Issue class constructor
        /// </summary>
        /// <param name="diagnosticsData">diagnostic data containing current (system) and final information about this printer</param>
        /// <param name="testID">test ID</param>
        public PrintJobStuckInQueueIssue(DiagnosticsData diagnosticsData, TestId testID)
        {
            this.testID = testID;
            this.diagnosticsData = diagnosticsData;
        }

        /// <summary>
        /// Diagnoses whether jobs are stuck in the queue.
        /// </summary>
        public override PsdrDiagnoseInfo Diagnose()
        {
            LoggerUtil.LogEntry();
            SetDiagnoseResult(DiagnoseResult.NoProblemFound);
            UpdateEnsureSpoolerRunningDiagnoseResult(diagnosticsData);

            if (diagnosticsData.diagnosticDataException == null && diagnosticsData.PrintQueueData.JobCount > 0)
            {
                UpdateDiagnoseResultInfo(DetectedProblemId.JobsStuckInPrintQueue);
            }

            LoggerUtil.LogExit();
            return diagnoseInfo;
        }

        /// <summary>
        /// Purges the queue's jobs; the fix holds when no job is left.
        /// </summary>
        public override PsdrFixInfo Fix()
        {
            LoggerUtil.LogEntry();
            SetFixResult(FixResult.Success);
            UpdateEnsureSpoolerRunningFixResult(diagnosticsData);

            try
            {
                if (diagnosticsData.PrintQueueData.JobCount > 0)
                {
                    bool purged = DiagnosticsRunner.SetPrinterInfo(diagnosticsData.PrintQueueData.QueueName, PrintCommands.PurgeJobs);
                    PrintQueue finalQueue = DiagnosticsRunner.ReadPrintQueue(diagnosticsData.PrintQueueData.QueueName, diagnosticsData.finalPrintQueueData);
                    UpdateFixResultInfo(purged && finalQueue.JobCount == 0, DetectedProblemId.JobsStuckInPrintQueue, FixActionId.ClearAllPrintJobs);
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
