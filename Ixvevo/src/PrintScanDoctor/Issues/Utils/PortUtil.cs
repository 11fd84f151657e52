using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Printer port lookups and changes.
    /// </summary>
    internal static class PortUtil
    {
        /// <summary>
        /// An existing port that reaches the queue's printer; null when there is none. For a
        /// network queue whose printer is discovered this is a TCP/IP port with the printer's
        /// current address (the queue's own port when it still has it); a printer that cannot be
        /// discovered, or a queue without an address, keeps its own port when that exists.
        /// </summary>
        internal static string FindMatchingPrinterPort(DiagnosticsData diagnosticsData)
        {
            LoggerUtil.LogEntry();
            PrintQueue queue = diagnosticsData.PrintQueueData;
            List<JObject> ports = GetPorts();
            JObject currentPort = ports.FirstOrDefault(p => string.Equals((string)p[Constants.PortNameJsonName], queue.PortName, StringComparison.OrdinalIgnoreCase));
            string matchingPort = (string)currentPort?[Constants.PortNameJsonName];

            if (!string.IsNullOrEmpty(queue.IpAddress) && !queue.QueueCreationTimePortName.ToUpper().StartsWith("USB"))
            {
                Device device = new DeviceDiscoveryUtil().DiscoverMatchingWsdDevice(diagnosticsData);
                if (device != null)
                {
                    var addresses = new[] { device.Ipv4Address, device.IpAddress, device.Ipv6Address, device.HostName }.Where(a => !string.IsNullOrEmpty(a)).ToList();
                    bool Reaches(JObject port) => addresses.Any(a => string.Equals(a, (string)port[Constants.IpAddress], StringComparison.OrdinalIgnoreCase));

                    matchingPort = (string)(currentPort != null && Reaches(currentPort) ? currentPort : ports.FirstOrDefault(Reaches))?[Constants.PortNameJsonName];
                }
            }

            LoggerUtil.LogExit("matchingPort=" + matchingPort);
            return matchingPort;
        }

        internal static bool SetPrinterPort(PrintQueue printQueue, string portName)
        {
            LoggerUtil.LogEntry("queue=" + printQueue.QueueName + ", portName=" + portName);
            bool result = false;
            try
            {
                Task<bool> task = Task.Run(async () => await PsdrHelper.SetPrinterPortAsync(printQueue.QueueName, portName));
                task.Wait();
                result = task.Result;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"result={result}");
            return result;
        }

        /// <summary>
        /// Creates a TCP/IP port for the device and assigns it to the queue, recording the fix
        /// actions on the issue.
        /// </summary>
        /// <remarks>
        /// The port is named IP4_, IP6_ or IPH_ and the device's IPv4 address, IPv6 address or
        /// host name, the first it has; an existing port of that name is reused.
        /// </remarks>
        internal static bool CreateAndAssignPort(Issue issue, Device device, DiagnosticsData diagnosticsData)
        {
            LoggerUtil.LogEntry();
            bool assigned = false;

            string address = !string.IsNullOrEmpty(device.Ipv4Address) ? device.Ipv4Address
                : !string.IsNullOrEmpty(device.IpAddress) ? device.IpAddress
                : !string.IsNullOrEmpty(device.Ipv6Address) ? device.Ipv6Address : device.HostName;
            if (string.IsNullOrEmpty(address))
            {
                issue.UpdateFixResultInfo(false, DetectedProblemId.PortIPAddressUnreachable, FixActionId.CheckDeviceOnline);
                LoggerUtil.LogExit("no address");
                return assigned;
            }

            string prefix = !IPAddress.TryParse(address, out IPAddress ip) ? Constants.HostNamePortNamePrefix
                : ip.AddressFamily == AddressFamily.InterNetworkV6 ? Constants.Ipv6PortNamePrefix : Constants.Ipv4PortNamePrefix;
            string portName = prefix + address;

            try
            {
                if (!GetPorts().Any(p => string.Equals((string)p[Constants.PortNameJsonName], portName, StringComparison.OrdinalIgnoreCase)))
                {
                    Task<bool> task = Task.Run(async () => await PsdrHelper.CreateTcpIpPortAsync(portName, address));
                    task.Wait();
                    issue.UpdateFixResultInfo(task.Result, DetectedProblemId.PortMismatchDetected, FixActionId.CreateTcpIpPort);
                    if (!task.Result)
                    {
                        LoggerUtil.LogExit("port not created");
                        return assigned;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                issue.UpdateFixResultInfo(false, DetectedProblemId.PortMismatchDetected, FixActionId.CreateTcpIpPort);
                return assigned;
            }

            assigned = SetPrinterPort(diagnosticsData.PrintQueueData, portName);
            issue.UpdateFixResultInfo(assigned, DetectedProblemId.PortMismatchDetected, FixActionId.AssignNewPrinterPort);
            if (assigned)
            {
                diagnosticsData.UpdatePortData(portName);
                issue.UpdateFixResultInfo(address);
            }

            LoggerUtil.LogExit($"assigned={assigned}, portName={portName}");
            return assigned;
        }

        /// <summary>
        /// The printer ports of this PC as the service lists them; empty when it cannot be asked.
        /// </summary>
        internal static List<JObject> GetPorts()
        {
            try
            {
                Task<JArray> task = Task.Run(async () => await PsdrHelper.GetPrinterPortsListAsync());
                task.Wait();
                return task.Result?.OfType<JObject>().ToList() ?? new List<JObject>();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                return new List<JObject>();
            }
        }

        /// <summary>
        /// The friendly name of a WSD port, read from the WSD port monitor's key; never null.
        /// </summary>
        internal static string ReadWsdPortFriendlyName(string portName, bool logValue)
        {
            LoggerUtil.LogEntry("portName=" + portName);
            string friendlyName = string.Empty;
            try
            {
                friendlyName = RegistryUtil.GetRegistryValue(RegistryConstants.RegistryControlPrintPath + @"Monitors\WSD Port\Ports\" + portName, RegistryConstants.FriendlyName) ?? string.Empty;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit(logValue ? "Return Value : " + friendlyName : "");
            return friendlyName;
        }
    }
}
