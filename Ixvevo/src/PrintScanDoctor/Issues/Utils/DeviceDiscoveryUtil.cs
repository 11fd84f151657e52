using Ixvevo.PrintScanDoctor.Helpers;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Finds the discovered device that belongs to a print queue.
    /// </summary>
    internal class DeviceDiscoveryUtil
    {
        /// <summary>
        /// The USB printer of the queue, or null when none is connected.
        /// </summary>
        internal Device DiscoverMatchingUsbDevice(DiagnosticsData diagnosticsData)
        {
            LoggerUtil.LogEntry();
            Device device = null;
            try
            {
                device = FindMatchingDevice(new UsbDeviceProvider().GetDiscoveredPrintersList(), diagnosticsData.PrintQueueData);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit("found=" + (device != null));
            return device;
        }

        /// <summary>
        /// The network (WSD) printer of the queue, or null when it cannot be discovered.
        /// </summary>
        internal Device DiscoverMatchingWsdDevice(DiagnosticsData diagnosticsData)
        {
            LoggerUtil.LogEntry();
            Device device = null;
            try
            {
                device = FindMatchingDevice(new WsdDeviceProvider(null).GetDiscoveredPrintersList(), diagnosticsData.PrintQueueData);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit("found=" + (device != null));
            return device;
        }

        /// <summary>
        /// The device with the queue's container id, else the first whose model the queue's name,
        /// driver or device model names.
        /// </summary>
        private static Device FindMatchingDevice(IEnumerable<Device> devices, PrintQueue queue)
        {
            List<Device> deviceList = devices?.ToList() ?? new List<Device>();
            string containerId = Normalize(queue.QueueContainerId);

            return deviceList.FirstOrDefault(d => containerId.Length > 0 && Normalize(d.ContainerId) == containerId)
                ?? deviceList.FirstOrDefault(d => CommonUtil.IsModelMatchingWithPrintQueueData(queue, d.ModelName)
                    || (!string.IsNullOrEmpty(queue.DxpModelNumber) && CommonUtil.IsTrimmedModelNumberMatchingWithPrintQueueData(queue, d.ModelName)));
        }

        /// <summary>
        /// A GUID in one spelling: lower case, without braces or a "urn:uuid:" prefix.
        /// </summary>
        private static string Normalize(string id)
        {
            return (id ?? "").Trim().Trim('{', '}').Replace("urn:uuid:", "").ToLowerInvariant();
        }
    }
}
