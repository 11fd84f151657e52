using System;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;

namespace Ixvevo.PrintScanDoctor.Issues.Print
{
    /// <summary>
    /// Checks that the print spooler service runs and starts automatically.
    /// </summary>
    internal class PrintSpoolerIssue : Issue
    {
        private readonly DiagnosticsData diagnosticsData;

        private bool startupTypeNotAuto;

        /// <summary>
        /// Issue class constructor
        /// </summary>
        /// <param name="diagnosticsData">diagnostic data containing current (system) and final information about this printer</param>
        /// <param name="testID">test ID</param>
        public PrintSpoolerIssue(DiagnosticsData diagnosticsData, TestId testID)
        {
            this.testID = testID;
            this.diagnosticsData = diagnosticsData;
        }

        /// <summary>
        /// Diagnoses whether the spooler is stopped or its startup type is not automatic.
        /// </summary>
        public override PsdrDiagnoseInfo Diagnose()
        {
            LoggerUtil.LogEntry();
            SetDiagnoseResult(DiagnoseResult.NoProblemFound);
            UpdateEnsureSpoolerRunningDiagnoseResult(diagnosticsData);

            if (diagnosticsData.diagnosticDataException == null)
            {
                string startupType = diagnosticsData.PrintSubSystem.spoolerServiceStartUpType;
                startupTypeNotAuto = !string.IsNullOrEmpty(startupType) && startupType != ServiceStartupType.GetTypeName(ServiceStartupType.AutoStart);
                if (startupTypeNotAuto)
                {
                    UpdateDiagnoseResultInfo(DetectedProblemId.SpoolerServiceStartupTypeNotAuto);
                }
            }

            LoggerUtil.LogExit();
            return diagnoseInfo;
        }

        /// <summary>
        /// Sets the spooler's startup type to automatic when it was not, and starts the spooler.
        /// </summary>
        public override PsdrFixInfo Fix()
        {
            LoggerUtil.LogEntry();
            SetFixResult(FixResult.Success);

            try
            {
                if (startupTypeNotAuto)
                {
                    ServiceUtil.SetServiceStartupType(Constants.SpoolerServiceName, ServiceStartupType.AutoStart);
                    ulong startupType = ServiceUtil.GetServiceStartupType(Constants.SpoolerServiceName);
                    diagnosticsData.finalPrintSubSystem.spoolerServiceStartUpType = ServiceStartupType.GetTypeName(startupType);
                    UpdateFixResultInfo(startupType == ServiceStartupType.AutoStart, DetectedProblemId.SpoolerServiceStartupTypeNotAuto, FixActionId.SetSpoolerServiceStartupTypeAuto);
                }

                // A spooler that was disabled could only start once its startup type changed.
                ServiceUtil.EnsureSpoolerRunning(out _);
                UpdateEnsureSpoolerRunningFixResult(diagnosticsData);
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
