using Ixvevo.Bridge.Client.SDKs.DeviceSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Device-manager nodes through the service. The int results are the Constants
    /// MatchingDevicesFound, RebootRequired and NoMatchingDevicesFound.
    /// </summary>
    internal static class DeviceUtil
    {
        /// <summary>
        /// Windows' device problem codes: disabled (CM_PROB_DISABLED) and waiting for a restart
        /// (CM_PROB_NEED_RESTART).
        /// </summary>
        private const uint ProblemDisabled = 22;
        private const uint ProblemNeedRestart = 14;

        /// <summary>
        /// Set once the device-node retry has run in this diagnostics run.
        /// </summary>
        internal static bool IsDevNodeRetryDone { get; set; }

        /// <summary>
        /// Enables the queue's printer node when it is disabled. deviceStatus is the state found
        /// before enabling; the result tells whether the node is enabled now.
        /// </summary>
        internal static bool EnsurePrinterDeviceNodeisEnabled(DiagnosticsData diagnosticsData, out DeviceStatus deviceStatus)
        {
            LoggerUtil.LogEntry();
            string hardwareId = CommonUtil.GetHardwareId(diagnosticsData.PrintQueueData.QueueName);
            bool isEnabled = EnsureDeviceNodeisEnabled(hardwareId, Constants.PrinterClassName, out deviceStatus);
            LoggerUtil.LogExit($"isEnabled={isEnabled}, deviceStatus={deviceStatus}");
            return isEnabled;
        }

        /// <summary>
        /// Enables the USB node of the queue's printer when it is disabled; as
        /// EnsurePrinterDeviceNodeisEnabled.
        /// </summary>
        internal static bool EnsureUSBDeviceNodeisEnabled(DiagnosticsData diagnosticsData, out DeviceStatus deviceStatus)
        {
            LoggerUtil.LogEntry();
            Device usbDevice = new DeviceDiscoveryUtil().DiscoverMatchingUsbDevice(diagnosticsData);
            string usbInstanceId = usbDevice == null ? "" : "*" + usbDevice.VidPidString + "*";
            bool isEnabled = EnsureDeviceNodeisEnabled(usbInstanceId, Constants.UsbClassName, out deviceStatus);
            LoggerUtil.LogExit($"isEnabled={isEnabled}, deviceStatus={deviceStatus}");
            return isEnabled;
        }

        /// <summary>
        /// The state of each node matching deviceId (wildcards allowed) in deviceClass. Returns
        /// NoMatchingDevicesFound, with a null list, when none matches or the service fails;
        /// RebootRequired when a node waits for a restart.
        /// </summary>
        internal static int GetDeviceStatusList(string deviceId, string deviceClass, out List<DeviceStatusInfo> deviceStatusList)
        {
            LoggerUtil.LogEntry("deviceId=" + deviceId + ", deviceClass=" + deviceClass);
            deviceStatusList = null;
            int result = Constants.NoMatchingDevicesFound;

            try
            {
                Task<JObject> task = Task.Run(async () => await DeviceHelper.GetStatusAsync(deviceId, deviceClass));
                task.Wait();

                foreach (JToken device in Devices(task.Result))
                {
                    JToken status = device["status"];
                    // A node that is not present (a phantom) is not a device of this PC now.
                    if (status == null || (string)status["deviceProblemStatus"] == Constants.DevicePhantom)
                    {
                        continue;
                    }
                    deviceStatusList ??= new List<DeviceStatusInfo>();
                    deviceStatusList.Add(new DeviceStatusInfo { status = ToDeviceStatus(status) });
                }

                if (deviceStatusList != null)
                {
                    result = deviceStatusList.Any(d => d.status == DeviceStatus.RestartNeeded) ? Constants.RebootRequired : Constants.MatchingDevicesFound;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"result={result}, count={deviceStatusList?.Count}");
            return result;
        }

        /// <summary>
        /// Reads the printer nodes again every GetDevNodeStatusInterval until they are found or
        /// GetDevNodeStatusTimeout passes; waits only once per diagnostics run.
        /// </summary>
        internal static int RetryAndGetDeviceStatus(out List<DeviceStatusInfo> deviceStatusList, string deviceId)
        {
            LoggerUtil.LogEntry("deviceId=" + deviceId);

            int result = GetDeviceStatusList(deviceId, Constants.PrinterClassName, out deviceStatusList);
            if (!IsDevNodeRetryDone)
            {
                IsDevNodeRetryDone = true;
                for (int waited = 0; result == Constants.NoMatchingDevicesFound && waited < Constants.GetDevNodeStatusTimeout; waited += Constants.GetDevNodeStatusInterval)
                {
                    Thread.Sleep(Constants.GetDevNodeStatusInterval);
                    result = GetDeviceStatusList(deviceId, Constants.PrinterClassName, out deviceStatusList);
                }
            }

            LoggerUtil.LogExit($"result={result}");
            return result;
        }

        internal static bool IsDeviceDisabled(List<DeviceStatusInfo> deviceStatusList)
        {
            return deviceStatusList != null && deviceStatusList.Any(d => d.status == DeviceStatus.Disabled);
        }

        /// <summary>
        /// Enables the nodes matching deviceId in deviceClass; the list tells per node whether that
        /// succeeded. NoMatchingDevicesFound when none matches or the service fails.
        /// </summary>
        internal static int EnableDeviceResponseList(string deviceId, string deviceClass, out Dictionary<string, bool> enableResponseList)
        {
            LoggerUtil.LogEntry("deviceId=" + deviceId + ", deviceClass=" + deviceClass);
            enableResponseList = null;
            int result = Constants.NoMatchingDevicesFound;

            try
            {
                Task<JObject> task = Task.Run(async () => await DeviceHelper.EnableAsync(deviceId, deviceClass));
                task.Wait();

                foreach (JToken device in Devices(task.Result))
                {
                    enableResponseList ??= new Dictionary<string, bool>();
                    enableResponseList[(string)device["deviceId"] ?? deviceId] = IsSuccess((string)device["hrStatus"]);
                }

                if (enableResponseList != null)
                {
                    result = GetDeviceStatusList(deviceId, deviceClass, out _) == Constants.RebootRequired ? Constants.RebootRequired : Constants.MatchingDevicesFound;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"result={result}");
            return result;
        }

        #region Private Methods

        private static bool EnsureDeviceNodeisEnabled(string deviceId, string deviceClass, out DeviceStatus deviceStatus)
        {
            deviceStatus = DeviceStatus.DEVICE_ENABLED;
            if (string.IsNullOrEmpty(deviceId) || GetDeviceStatusList(deviceId, deviceClass, out List<DeviceStatusInfo> statusList) == Constants.NoMatchingDevicesFound)
            {
                return true;
            }

            if (!IsDeviceDisabled(statusList))
            {
                deviceStatus = statusList.First().status;
                return true;
            }

            deviceStatus = DeviceStatus.Disabled;
            EnableDeviceResponseList(deviceId, deviceClass, out _);
            GetDeviceStatusList(deviceId, deviceClass, out statusList);
            return !IsDeviceDisabled(statusList);
        }

        /// <summary>
        /// The nodes of a DeviceService reply: its "devices" list, or the reply itself when it
        /// describes a single node.
        /// </summary>
        private static IEnumerable<JToken> Devices(JObject reply)
        {
            if (reply == null)
            {
                return Enumerable.Empty<JToken>();
            }
            return reply["devices"] as JArray ?? (IEnumerable<JToken>)new[] { reply };
        }

        private static DeviceStatus ToDeviceStatus(JToken status)
        {
            uint problemCode = (uint?)status["deviceProblemCode"] ?? 0;
            uint.TryParse((string)status["deviceProblemStatus"], out uint statusFlags);

            if (problemCode == ProblemDisabled)
            {
                return DeviceStatus.Disabled;
            }
            if (problemCode == ProblemNeedRestart)
            {
                return DeviceStatus.RestartNeeded;
            }
            // Any other problem the node reports needs its device software reinstalled.
            if (problemCode != 0 || (statusFlags & (Constants.DnHasProblem | Constants.DnPrivateProblem)) != 0)
            {
                return DeviceStatus.UninstallNeeded;
            }
            return DeviceStatus.DEVICE_ENABLED;
        }

        /// <summary>
        /// An HRESULT string such as "0x00000000": success when it is 0 or positive.
        /// </summary>
        private static bool IsSuccess(string hrStatus)
        {
            if (string.IsNullOrEmpty(hrStatus))
            {
                return false;
            }
            string hex = hrStatus.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? hrStatus.Substring(2) : hrStatus;
            return int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out int hr) && hr >= 0;
        }

        #endregion Private Methods
    }
}
