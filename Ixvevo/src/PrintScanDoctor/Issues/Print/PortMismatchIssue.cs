/*
 * Detects when a print queue's port differs from the port PortUtil finds as matching the printer,
 * and reassigns it. Diagnose compares the two names case-insensitively, flags a mismatch, and
 * keeps the matching name in a field. Fix depends on that field being set. If that port still
 * exists, Fix assigns it. Otherwise, for a queue not created on a USB port, it creates and assigns
 * a port for a discovered WSD device. Diagnose writes "true" to foundPortMismatch in the current
 * subsystem data, and Fix writes its outcome as "true" or "false" to the final data.
 */
using System;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;

namespace Ixvevo.PrintScanDoctor.Issues.Print
{
    internal class PortMismatchIssue : Issue
    {
        #region Private Members

        private readonly DiagnosticsData diagnosticsData;

        /// <summary>
        /// Empty until Diagnose runs. Fix clears it again when the port no longer exists on the
        /// system.
        /// </summary>
        private string matchingPortName = string.Empty;

        private readonly DeviceDiscoveryUtil discoveryUtil = new DeviceDiscoveryUtil();

        #endregion

        #region Constructors

        /// <summary>
        /// Issue class constructor 
        /// </summary>  
        /// 
        /// <param name="diagnosticsData">diagnostic data containing current (system) and final (cloud etc.) information about this printer</param>
        /// <param name="testID">test ID</param>
        ///
        public PortMismatchIssue(DiagnosticsData diagnosticsData, TestId testID)
        {
            this.testID = testID;
            this.diagnosticsData = diagnosticsData;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Diagnoses whether port association with printer is proper or not
        /// Updates the diagnosticsData.PrintSubSystem.foundPortMismatch in case of port mismath
        /// </summary>
        ///   
        /// <returns>diagnose information</returns>      
        ///
        public override PsdrDiagnoseInfo Diagnose()
        {
            LoggerUtil.LogEntry();
            SetDiagnoseResult(DiagnoseResult.NoProblemFound);
            PrintQueue queue = diagnosticsData.PrintQueueData;
            UpdateEnsureSpoolerRunningDiagnoseResult(diagnosticsData);

            // If collecting the diagnostic data failed, the no-problem result is returned
            // unchanged.
            if (diagnosticsData.diagnosticDataException != null)
            {
                return diagnoseInfo;
            }

            try
            {
                var currentAssignedPortName = queue.PortName;
                // A null from the finder becomes an empty string, so the comparison below cannot
                // throw. When no matching port is found, the empty name differs from any non-empty
                // current port name, so a mismatch is reported.
                matchingPortName = PortUtil.FindMatchingPrinterPort(diagnosticsData) ?? "";

                if (!matchingPortName.Equals(currentAssignedPortName, StringComparison.OrdinalIgnoreCase))
                {
                    var problemMessage = Messages.ProblemMessages[DetectedProblemId.PortMismatchDetected] +
                                          " (Result: Current Port [" + currentAssignedPortName + "] Matching Port [" + matchingPortName + "])";
                    UpdateDiagnoseResultInfo(DetectedProblemId.PortMismatchDetected, problemMessage);
                    diagnosticsData.PrintSubSystem.foundPortMismatch = "true";
                }
            }
            catch (AggregateException e)
            {
                SetDiagnoseFailed(e);
            }

            LoggerUtil.LogExit();
            return diagnoseInfo;
        }

        /// <summary>
        /// Fixes the port mismatch issue
        /// </summary> 
        /// 
        /// <returns>fix information</returns> 
        ///
        public override PsdrFixInfo Fix()
        {
            LoggerUtil.LogEntry();
            PrintQueue queue = diagnosticsData.PrintQueueData;

            // Whether the queue counts as USB depends on the port name it had when it was created,
            // not its current port.
            var isUsbQueue = queue.QueueCreationTimePortName.ToUpper().StartsWith("USB");

            string portActionMessage = Messages.ActionMessages[FixActionId.FindExistingMatchingPrinterPort];

            SetFixResult(FixResult.Success);
            UpdateEnsureSpoolerRunningFixResult(diagnosticsData);

            // The device node is enabled, and its result recorded, before any port change is
            // attempted.
            EnsureDeviceNodeisEnabled(diagnosticsData);
            UpdateDeviceNodeEnabledResult(diagnosticsData);

            try
            {   // no matching port found in the system
                // The port is checked again because it may have been removed since Diagnose ran. A
                // port that no longer exists is handled the same as no match.
                if (!PrintUtil.CheckPortExists(matchingPortName))
                {
                    matchingPortName = "";
                }

                if (!string.IsNullOrEmpty(matchingPortName))
                {
                    bool fixResult = PortUtil.SetPrinterPort(queue, matchingPortName);
                    // The final flag is "false" when the port was assigned and "true" when the
                    // assignment failed.
                    diagnosticsData.finalPrintSubSystem.foundPortMismatch = (!fixResult).ToString().ToLower();
                    diagnosticsData.UpdatePortData(matchingPortName);
                    UpdateFixResultInfo(fixResult, DetectedProblemId.PortMismatchDetected, FixActionId.AssignMatchingPrinterPort);
                }
                else
                {
                    Device matchingWsdDevice = null;

                    // USB queues get no WSD discovery attempt. They go straight to the unreachable
                    // result.
                    if(!isUsbQueue)
                    {
                        if ((matchingWsdDevice = discoveryUtil.DiscoverMatchingWsdDevice(diagnosticsData)) != null)
                        {
                            bool fixResult = PortUtil.CreateAndAssignPort(this, matchingWsdDevice, diagnosticsData);
                            diagnosticsData.finalPrintSubSystem.foundPortMismatch = (!fixResult).ToString().ToLower();
                        }
                        else
                        {
                            // When no WSD device is found, the fix fails with the advice to check
                            // that the device is online, and the mismatch stays recorded as
                            // "true".
                            UpdateFixResultInfo(false, DetectedProblemId.PortIPAddressUnreachable, FixActionId.CheckDeviceOnline);
                            diagnosticsData.finalPrintSubSystem.foundPortMismatch = "true";
                        }
                    }
                    else
                    {
                        UpdateFixResultInfo(false, DetectedProblemId.PortIPAddressUnreachable, FixActionId.CheckDeviceOnline);
                        diagnosticsData.finalPrintSubSystem.foundPortMismatch = "true";
                    }
                    
                }
            }
            catch (Exception e)
            {
                SetFixFailed(e);
            }
            LoggerUtil.LogExit();

            return fixInfo;
        }

        #endregion
    }
}
