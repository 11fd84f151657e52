using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Print queue, driver and port operations of the service. Each call blocks until the service
    /// answers; a failure reaches the caller as an AggregateException.
    /// </summary>
    internal static class PrintUtil
    {
        internal static bool SetDefaultPrinter(string printQueueName)
        {
            LoggerUtil.LogEntry("printQueueName=" + printQueueName);
            bool isSet = Run(() => PsdrHelper.SetDefaultPrinterAsync(printQueueName));
            LoggerUtil.LogExit($"isSet={isSet}");
            return isSet;
        }

        /// <summary>
        /// The version of the queue's driver.
        /// </summary>
        internal static string GetPrinterDriverVersion(string printQueueName)
        {
            return GetPrinterDriverInfo(printQueueName)?.Value<string>(Constants.DriverVersionJsonName) ?? "";
        }

        internal static bool DeletePrinter(string printQueueName)
        {
            LoggerUtil.LogEntry("printQueueName=" + printQueueName);
            bool isDeleted = Run(() => PsdrHelper.DeletePrinterAsync(printQueueName));
            LoggerUtil.LogExit($"isDeleted={isDeleted}");
            return isDeleted;
        }

        /// <summary>
        /// True when the service lists a port of that name.
        /// </summary>
        internal static bool CheckPortExists(string portName)
        {
            LoggerUtil.LogEntry("portName=" + portName);
            JArray ports = Run(() => PsdrHelper.GetPrinterPortsListAsync()) ?? new JArray();
            bool exists = !string.IsNullOrEmpty(portName)
                && ports.OfType<JObject>().Any(port => string.Equals(port.Value<string>(Constants.PortNameJsonName), portName, StringComparison.OrdinalIgnoreCase));
            LoggerUtil.LogExit($"exists={exists}");
            return exists;
        }

        /// <summary>
        /// Removes the queue, and its port when no other queue uses it.
        /// </summary>
        internal static bool UninstallPrinter(string printQueueName)
        {
            LoggerUtil.LogEntry("printQueueName=" + printQueueName);
            bool isUninstalled = Run(() => PsdrHelper.UninstallPrinterAsync(printQueueName));
            LoggerUtil.LogExit($"isUninstalled={isUninstalled}");
            return isUninstalled;
        }

        /// <summary>
        /// The queue's driver: keys driverName, driverVersion and driverInfPath.
        /// </summary>
        internal static JObject GetPrinterDriverInfo(string printQueueName)
        {
            LoggerUtil.LogEntry("printQueueName=" + printQueueName);
            JObject driverInfo = Run(() => PsdrHelper.GetPrinterDriverInfoAsync(printQueueName));
            LoggerUtil.LogExit("driverInfo=" + driverInfo?.ToString(Newtonsoft.Json.Formatting.None));
            return driverInfo;
        }

        internal static bool IsDriverStaged(string driverName, string driverVersion)
        {
            LoggerUtil.LogEntry($"driverName={driverName}, driverVersion={driverVersion}");
            bool isStaged = Run(() => PsdrHelper.IsDriverStagedInfoAsync(driverName, driverVersion));
            LoggerUtil.LogExit($"isStaged={isStaged}");
            return isStaged;
        }

        /// <summary>
        /// Runs a service call on a pool thread and waits for its answer; failures come as
        /// AggregateException, which the responses map.
        /// </summary>
        internal static T Run<T>(Func<Task<T>> call)
        {
            Task<T> task = Task.Run(call);
            task.Wait();
            return task.Result;
        }
    }
}
