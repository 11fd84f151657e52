/*
 * Base class for one diagnosable printing issue. A subclass's Diagnose and Fix return the
 * PsdrDiagnoseInfo and PsdrFixInfo objects created in the constructor, which the helper methods
 * fill in as checks run. Diagnose-side helpers record detected problems, and the matching fix-side
 * helpers record attempted actions and whether each succeeded. The device-node pair shares state
 * through protected fields, so EnsureDeviceNodeisEnabled must run before
 * UpdateDeviceNodeEnabledResult on the same instance. Each recorded entry is also written to the
 * log.
 */
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Collections.Generic;
using System.Net;

namespace Ixvevo.PrintScanDoctor.Issues
{
    internal abstract class Issue
    {
        public TestId testID { get; set; }
        protected PsdrDiagnoseInfo diagnoseInfo;
        protected PsdrFixInfo fixInfo;
        /// <summary>
        /// Device states and results from the DeviceUtil calls in EnsureDeviceNodeisEnabled are
        /// kept here so UpdateDeviceNodeEnabledResult can report on them later. For roaming queues
        /// they are never set and keep their default values.
        /// </summary>
        protected DeviceStatus printerDevNodeState;
        protected DeviceStatus usbDevNodeState;
        protected bool isPrinterDevNodeEnabled;
        protected bool isUsbDevNodeEnabled;

        /// <summary>
        /// Both result objects exist from construction, so the base Diagnose and Fix never return
        /// null, and helpers can write into them without null checks.
        /// </summary>
        protected Issue()
        {
            this.diagnoseInfo = new PsdrDiagnoseInfo();
            this.fixInfo = new PsdrFixInfo();
        }

        public virtual PsdrDiagnoseInfo Diagnose()
        {
            return diagnoseInfo;
        }

        public virtual PsdrFixInfo Fix()
        {
            return fixInfo;
        }

        /// <summary>
        /// An exception captured while gathering data takes precedence: the diagnosis is marked
        /// failed and the spooler state is not examined. A null or empty state is not treated as a
        /// problem. Any other value that is not exactly equal, case-sensitively, to RunningStr
        /// records SpoolerNotRunning.
        /// </summary>
        protected virtual void UpdateEnsureSpoolerRunningDiagnoseResult(DiagnosticsData diagnosticsData)
        {
            if (diagnosticsData.diagnosticDataException != null)
            {
                this.SetDiagnoseFailed(diagnosticsData.diagnosticDataException);
            }
            else if (!String.IsNullOrEmpty(diagnosticsData.PrintSubSystem.spoolerState) &&
                     !diagnosticsData.PrintSubSystem.spoolerState.Equals(WinServiceState.RunningStr))
            {
                this.UpdateDiagnoseResultInfo(DetectedProblemId.SpoolerNotRunning);
            }

        }

        protected virtual void UpdateEnsureSpoolerRunningFixResult(DiagnosticsData diagnosticsData)
        {
            // Reads the spooler status now, after any start attempt, as a numeric code. That code
            // is converted to a name for finalPrintSubSystem and also compared with
            // WinServiceState.Running below.
            var spoolerStateUlong = ServiceUtil.GetServiceStatus(Constants.SpoolerServiceName);

            diagnosticsData.finalPrintSubSystem.spoolerState = WinServiceState.GetServiceStateName(spoolerStateUlong);

            // Compares against the spooler state captured during diagnosis, not the fresh one, so
            // a fix result is recorded only when diagnosis saw the spooler not running (a state it
            // did not read is skipped, as in diagnosis); the status reflects the state read just now.
            if (!String.IsNullOrEmpty(diagnosticsData.PrintSubSystem.spoolerState) &&
                !diagnosticsData.PrintSubSystem.spoolerState.Equals(WinServiceState.RunningStr))
            {
                bool status = (WinServiceState.Running == spoolerStateUlong);

                this.UpdateFixResultInfo(status, DetectedProblemId.SpoolerNotRunning, FixActionId.StartSpoolerService, null);
            }
        }

        /// <summary>
        /// Roaming queues skip both device checks, here and in UpdateDeviceNodeEnabledResult, so
        /// neither method records anything for them.
        /// </summary>
        protected virtual void EnsureDeviceNodeisEnabled(DiagnosticsData diagnosticsData)
        {
            if (diagnosticsData.PrintQueueData.IsRoamQueue == true)
            {
                return;
            }

            // The bool result and the out state are kept separately. The state decides whether a
            // problem is reported now, and the bool later becomes the action's status.
            this.isPrinterDevNodeEnabled = DeviceUtil.EnsurePrinterDeviceNodeisEnabled(diagnosticsData, out this.printerDevNodeState);

            if (this.printerDevNodeState != DeviceStatus.DEVICE_ENABLED)
            {
                this.UpdateDiagnoseResultInfo(DetectedProblemId.DeviceInstanceIsDisabled);
            }

            // The port name is lowered first, so the match is case-insensitive: USB001 becomes
            // usb001 and matches. Non-USB ports skip the USB node check. A disabled printer node
            // and a disabled USB node add two DeviceInstanceIsDisabled entries.
            if (diagnosticsData.PrintQueueData.QueueCreationTimePortName.ToLower().StartsWith("usb"))
            {
                this.isUsbDevNodeEnabled = DeviceUtil.EnsureUSBDeviceNodeisEnabled(diagnosticsData, out this.usbDevNodeState);
                if (this.usbDevNodeState != DeviceStatus.DEVICE_ENABLED)
                {
                    this.UpdateDiagnoseResultInfo(DetectedProblemId.DeviceInstanceIsDisabled);
                }
            }
        }

        /// <summary>
        /// Mirrors EnsureDeviceNodeisEnabled condition by condition, using the state fields saved
        /// then. An action is therefore recorded for exactly each node that diagnosis found not
        /// enabled.
        /// </summary>
        protected virtual void UpdateDeviceNodeEnabledResult(DiagnosticsData diagnosticsData)
        {
            if (diagnosticsData.PrintQueueData.IsRoamQueue == true)
            {
                return;
            }


            if (this.printerDevNodeState != DeviceStatus.DEVICE_ENABLED)
            {
                this.UpdateFixResultInfo(this.isPrinterDevNodeEnabled, DetectedProblemId.DeviceInstanceIsDisabled, FixActionId.DeviceEnable);
            }

            if (diagnosticsData.PrintQueueData.QueueCreationTimePortName.ToLower().StartsWith("usb") &&
                this.usbDevNodeState != DeviceStatus.DEVICE_ENABLED)
            {
                this.UpdateFixResultInfo(this.isUsbDevNodeEnabled, DetectedProblemId.DeviceInstanceIsDisabled, FixActionId.DeviceEnable);
            }
        }


        public void SetDiagnoseFailed(Exception ae)
        {
            this.diagnoseInfo.SetDiagnoseFailed(ae);
        }

        public void SetFixFailed(Exception ae)
        {
            this.fixInfo.SetFixFailed(ae);
        }

        public void SetDiagnoseResult(DiagnoseResult result)
        {
            this.diagnoseInfo.Result = result;
        }

        public void SetFixResult(FixResult result)
        {
            this.fixInfo.Result = result;
        }

        /// <summary>
        /// This overload only stores the IP address on the fix info and adds no action entry.
        /// </summary>
        public void UpdateFixResultInfo(string ipAddress)
        {
            this.fixInfo.IPAddress = ipAddress;
        }
       /// <summary>
       /// A failed action forces the overall Result to Failed, while a successful one leaves Result
       /// as it was, so a later success never clears an earlier failure. The list is created on
       /// first use. When actionStr is null, the text comes from Messages.ActionMessages for
       /// actionId.
       /// </summary>
       public void UpdateFixResultInfo(bool status, DetectedProblemId problemId, FixActionId actionId, string actionStr = null)
        {
            if (this.fixInfo.AttemptedFixActionList == null)
            {
                this.fixInfo.AttemptedFixActionList = new List<FixActionInfo>();
            }
            FixActionInfo fixAction = new FixActionInfo();
            fixAction.ProblemId = problemId;
            fixAction.ActionId = actionId;
            fixAction.ActionStr = actionStr ?? Messages.ActionMessages[actionId];
            fixAction.Status = status ? FixActionStatus.Success : FixActionStatus.Failed;
            if (!status)
            {
                this.fixInfo.Result = FixResult.Failed;
            }

            this.fixInfo.AttemptedFixActionList.Add(fixAction);

            LoggerUtil.LogInfo("Added FixAction to AttemptedFixActionList.....");
            LoggerUtil.LogInfo("===> Problem Id  = [" + fixAction.ProblemId.ToString() + "]");
            LoggerUtil.LogInfo("===> ActionId  = [" + fixAction.ActionId.ToString() + "]");
            LoggerUtil.LogInfo("===> ActionStr = [" + fixAction.ActionStr + "]");
            LoggerUtil.LogInfo(string.Format("===> Result    = [{0}]", fixAction.Status));
            LoggerUtil.LogInfo(string.Format("===> Overall Fix Result    = [{0}]", this.fixInfo.Result));
        }

        /// <summary>
        /// Any recorded problem sets the result to ProblemFound. Entries are appended, so the same
        /// problem id can appear more than once, as with two disabled device nodes. Without
        /// problemStr, the text comes from Messages.ProblemMessages for problemId.
        /// </summary>
        public void UpdateDiagnoseResultInfo(DetectedProblemId problemId, string problemStr = null)
        {
            this.diagnoseInfo.Result = DiagnoseResult.ProblemFound;

            if (this.diagnoseInfo.DetectedProblemList == null)
            {
                this.diagnoseInfo.DetectedProblemList = new List<DetectedProblemInfo>();
            }
            DetectedProblemInfo prob = new DetectedProblemInfo();
            prob.ProblemId = problemId;
            prob.ProblemStr = problemStr ?? Messages.ProblemMessages[problemId];
            SetDiagnoseResult(DiagnoseResult.ProblemFound);
            this.diagnoseInfo.DetectedProblemList.Add(prob);

            LoggerUtil.LogInfo("Added problemInfo to DetectedProblemList.....");
            LoggerUtil.LogInfo("===> ProblemId  = [" + problemId.ToString() + "]");
            LoggerUtil.LogInfo("===> ProblemStr = [" + prob.ProblemStr + "]");
        }
    }
}
