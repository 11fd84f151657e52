/*
 * Checks the device manager nodes behind a print queue and re-enables any that are disabled.
 * Diagnose resolves the queue's hardware ID and reads the printer-class node statuses, calling a
 * retry helper when no match is reported. For queues created on a USB port, it also reads the
 * USB-class node matched through the discovered device's VidPidString. Disabled, uninstall-needed
 * and restart-needed nodes each add a detected problem. Diagnose stores the status lists and IDs
 * in fields that Fix reads, so Diagnose must run first on the same instance. Fix enables the
 * disabled nodes, then re-reads the printer node status into the final print subsystem data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;

namespace Ixvevo.PrintScanDoctor.Issues.Print
{
    internal class DeviceManagerIssue : Issue
    {
        #region Private Properties

        private DiagnosticsData diagnosticsData;

        /// <summary>
        /// Set by Diagnose and read by Fix to decide whether the printer node needs enabling. It
        /// stays null when the hardware ID was empty. Fix overwrites it with a fresh read.
        /// </summary>
        private List<DeviceStatusInfo> printerClassDeviceStatus;

        /// <summary>
        /// Set only when the queue was created on a USB port and a matching USB device was
        /// discovered; otherwise it stays null.
        /// </summary>
        private List<DeviceStatusInfo> usbClassDeviceStatus;

        private string deviceHWId;

        /// <summary>
        /// Wildcard pattern built in Diagnose and reused by Fix as the device ID for enabling the
        /// USB node.
        /// </summary>
        private string usbInstanceId;

        #endregion

        #region Constructors

        /// <summary>
        /// Issue class constructor 
        /// </summary>  
        /// 
        /// <param name="diagnosticsData">diagnostic data containing current (system) and final (cloud etc.) information about this printer</param>
        /// <param name="testID">test ID</param>
        ///
        public DeviceManagerIssue(DiagnosticsData diagnosticsData, TestId testID)
        {
            this.testID = testID;
            this.diagnosticsData = diagnosticsData;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Diagnoses whether the printer and USB device nodes in the device manager are disabled or need an uninstall or restart.
        /// Updates the diagnosticsData.PrintSubSystem with the device manager node status.
        /// </summary>
        ///   
        /// <returns>diagnose information</returns>     
        ///
        public override PsdrDiagnoseInfo Diagnose()
        {
            LoggerUtil.LogEntry();
            var queue = diagnosticsData.PrintQueueData;
            // Starts from no problem. Each problem found later is added on top of this through
            // UpdateDiagnoseResultInfo.
            SetDiagnoseResult(DiagnoseResult.NoProblemFound);
            UpdateEnsureSpoolerRunningDiagnoseResult(diagnosticsData);

            // If collecting the diagnostic data failed, or the queue is a roam queue, the
            // no-problem result is returned without inspecting the device manager.
            if (diagnosticsData.diagnosticDataException != null || diagnosticsData.PrintQueueData.IsRoamQueue)
            {
                return diagnoseInfo;
            }

            try
            {
                deviceHWId = CommonUtil.GetHardwareId(queue.QueueName);
                LoggerUtil.LogInfo("Get Hardware Id [" + deviceHWId + "]");

                // A hardware ID containing "lptenum" in any letter case counts as no problem, and
                // both the printer and the USB checks are skipped.
                if (deviceHWId.ToLower().Contains("lptenum"))
                {
                    SetDiagnoseResult(DiagnoseResult.NoProblemFound);
                    return diagnoseInfo;
                }

                if (!string.IsNullOrEmpty(deviceHWId))
                {
                    var responseCode = DeviceUtil.GetDeviceStatusList(deviceHWId, Constants.PrinterClassName, out printerClassDeviceStatus);
                    LoggerUtil.LogInfo(string.Format("Get device status list {0}, result{1}", printerClassDeviceStatus, responseCode));

                    //add retry for rare cases that Device manager list would return cached outdated list
                    if (responseCode == Constants.NoMatchingDevicesFound)
                    {
                        // The retry overwrites printerClassDeviceStatus, so the status below is
                        // recorded from the refreshed list.
                        responseCode = DeviceUtil.RetryAndGetDeviceStatus(out printerClassDeviceStatus, deviceHWId);
                    }

                    // Only the first entry's status is recorded, even when several nodes match.
                    // Problems from every entry are still reported by
                    // UpdateDeviceManagerDiagnoseInformation.
                    if (printerClassDeviceStatus != null)
                    {
                        diagnosticsData.PrintSubSystem.devMgrPrinterNodeStatus = printerClassDeviceStatus.FirstOrDefault().status.ToString();
                    }

                    // If the lookup still reports no matching devices after the retry, the
                    // diagnose result for the printer node is left unchanged.
                    if (responseCode != Constants.NoMatchingDevicesFound)
                    {
                        UpdateDeviceManagerDiagnoseInformation(printerClassDeviceStatus);
                    }
                }

                // The USB check runs even when the hardware ID was empty. It keys off the port
                // name the queue had when it was created.
                if (queue.QueueCreationTimePortName.ToUpper().StartsWith("USB"))
                {
                    var discoveryUtil = new DeviceDiscoveryUtil();
                    var matchingUsbDevice = discoveryUtil.DiscoverMatchingUsbDevice(diagnosticsData);
                    if (matchingUsbDevice != null)
                    {
                        // The VidPidString is wrapped in asterisks to form a wildcard pattern,
                        // which is passed as the device ID for the USB-class lookup.
                        usbInstanceId = "*" + matchingUsbDevice.VidPidString + "*";
                        if (DeviceUtil.GetDeviceStatusList(usbInstanceId, Constants.UsbClassName, out usbClassDeviceStatus) != Constants.NoMatchingDevicesFound)
                        {
                            UpdateDeviceManagerDiagnoseInformation(usbClassDeviceStatus);
                            if (usbClassDeviceStatus != null)
                            {
                                // When a USB node is found, its first status overwrites the
                                // printer node status recorded earlier in the same field.
                                diagnosticsData.PrintSubSystem.devMgrPrinterNodeStatus = usbClassDeviceStatus.FirstOrDefault().status.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any lookup marks the diagnosis failed and is logged. Execution
                // then falls through to the normal return.
                SetDiagnoseFailed(ex);
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
            return diagnoseInfo;
        }

        /// <summary>
        /// Enables the printer and USB device nodes if any of them are disabled.
        /// Updates the diagnosticsData.finalPrintSubSystem with the device manager node status after the fix.
        /// </summary>
        ///   
        /// <returns>fix information</returns> 
        ///
        public override PsdrFixInfo Fix()
        {
            LoggerUtil.LogEntry();
            // Starts as Success. DeviceManagerEnableDevice records a per-node fix result for each
            // node it tries to enable.
            SetFixResult(FixResult.Success);
            UpdateEnsureSpoolerRunningFixResult(diagnosticsData);

            try
            {
                if (DeviceUtil.IsDeviceDisabled(printerClassDeviceStatus))
                {
                    DeviceManagerEnableDevice(deviceHWId, Constants.PrinterClassName);
                }

                if (DeviceUtil.IsDeviceDisabled(usbClassDeviceStatus))
                {
                    DeviceManagerEnableDevice(usbInstanceId, Constants.UsbClassName);
                }

                // Re-reads the printer node after any enabling so the final data reflects the
                // post-fix state. The return code of this read is not checked.
                DeviceUtil.GetDeviceStatusList(deviceHWId, Constants.PrinterClassName, out printerClassDeviceStatus);
                diagnosticsData.finalPrintSubSystem.devMgrPrinterNodeStatus = printerClassDeviceStatus.FirstOrDefault().status.ToString();
            }
            catch (Exception e)
            {
                SetFixFailed(e);
            }
            LoggerUtil.LogExit();
            return fixInfo;
        }
        

        #endregion

        #region Private Methods

        /// <summary>
        /// Enables the nodes of one class that match devId and records one fix result for
        /// DeviceInstanceIsDisabled.
        /// </summary>
        private void DeviceManagerEnableDevice(string devId, string devClass)
        {
            LoggerUtil.LogEntry("devId=" + devId + ", devClass=" + devClass);
            Dictionary<string, bool> response = null;
            int returnCode = DeviceUtil.EnableDeviceResponseList(devId, devClass, out response);
            if (returnCode != Constants.NoMatchingDevicesFound && response != null)
            {
                int responseItems = response.Count;
                //check if the fix function could fix this problem successfully
                if (response.Values.Count(x => x == false) > 0)
                {
                    UpdateFixResultInfo(false, DetectedProblemId.DeviceInstanceIsDisabled, FixActionId.DeviceEnable);
                }
                else if ((returnCode == Constants.MatchingDevicesFound || returnCode == Constants.RebootRequired)
                         && responseItems > 0)
                {
                    UpdateFixResultInfo(true, DetectedProblemId.DeviceInstanceIsDisabled, FixActionId.DeviceEnable);
                }
            }
            else // failed to enable the an device
            {
                UpdateFixResultInfo(false, DetectedProblemId.DeviceInstanceIsDisabled, FixActionId.DeviceEnable);
            }
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Turns each node status into a detected problem. A null list adds nothing, and other
        /// statuses are ignored. Two disabled nodes call UpdateDiagnoseResultInfo twice with the
        /// same problem ID.
        /// </summary>
        private void UpdateDeviceManagerDiagnoseInformation(List<DeviceStatusInfo> deviceList)
        {
            LoggerUtil.LogEntry();
            if (deviceList != null)
            {
                foreach (var device in deviceList)
                {
                    if (device.status == DeviceStatus.Disabled)
                    {
                        UpdateDiagnoseResultInfo(DetectedProblemId.DeviceInstanceIsDisabled);
                    }
                    else if (device.status == DeviceStatus.UninstallNeeded)
                    {
                        UpdateDiagnoseResultInfo(DetectedProblemId.DeviceSWUninstallNeeded);
                    }
                    else if (device.status == DeviceStatus.RestartNeeded)
                    {
                        UpdateDiagnoseResultInfo(DetectedProblemId.DeviceRestartNeeded);
                    }
                }
            }

            LoggerUtil.LogExit();
        }

        #endregion
    }
}
