using Ixvevo.PrintScanDoctor.Issues.Shared;
using System;
using System.Collections.Generic;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Device-manager nodes through the service. The int results are the Constants
    /// MatchingDevicesFound, RebootRequired and NoMatchingDevicesFound.
    /// </summary>
    internal static class DeviceUtil
    {
        /// <summary>
        /// Set once the device-node retry has run in this diagnostics run.
        /// </summary>
        internal static bool IsDevNodeRetryDone { get; set; }

        internal static bool EnsurePrinterDeviceNodeisEnabled(DiagnosticsData diagnosticsData, out DeviceStatus deviceStatus)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static bool EnsureUSBDeviceNodeisEnabled(DiagnosticsData diagnosticsData, out DeviceStatus deviceStatus)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static int GetDeviceStatusList(string deviceId, string deviceClass, out List<DeviceStatusInfo> deviceStatusList)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static int RetryAndGetDeviceStatus(out List<DeviceStatusInfo> deviceStatusList, string deviceId)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static bool IsDeviceDisabled(List<DeviceStatusInfo> deviceStatusList)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static int EnableDeviceResponseList(string deviceId, string deviceClass, out Dictionary<string, bool> enableResponseList)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
