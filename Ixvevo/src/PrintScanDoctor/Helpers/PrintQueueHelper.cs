using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// The print queues installed on this PC and the roam queue among them.
    /// </summary>
    internal static class PrintQueueHelper
    {
        /// <summary>
        /// Names (or name beginnings) of the queues Windows installs itself.
        /// </summary>
        private static readonly string[] StandardOSPrintQueuePrefixes =
        {
            "Microsoft Print to PDF",
            "Microsoft XPS Document Writer",
            "Fax",
            "OneNote",
            "Send To OneNote",
        };

        /// <summary>
        /// The names of the print queues the OS enumerates; null when there are none.
        /// </summary>
        internal static List<string> GetInstalledPrintQueues()
        {
            return CommonUtil.GetInstalledPrintQueues();
        }

        /// <summary>
        /// The print queues as the service lists them, without the OS's own queues unless asked.
        /// </summary>
        internal static List<SystemPrintQueue> GetSystemPrintQueueList(bool includeStandardOSQueues)
        {
            LoggerUtil.LogEntry($"includeStandardOSQueues={includeStandardOSQueues}");

            Task<JArray> queueListTask = Task.Run(async () => await PsdrHelper.GetPrintQueueListAsync());
            queueListTask.Wait();

            List<SystemPrintQueue> printQueueList = new List<SystemPrintQueue>();
            foreach (JObject queue in (queueListTask.Result ?? new JArray()).OfType<JObject>())
            {
                string name = queue.Value<string>(Constants.PrinterNameJsonName);
                if (!includeStandardOSQueues && IsStandardOSPrintQueue(name))
                {
                    continue;
                }
                printQueueList.Add(new SystemPrintQueue
                {
                    Name = name,
                    IsDefault = queue.Value<bool?>(Constants.IsDefault) ?? false,
                    IsRoamQueue = queue.Value<bool?>(Constants.IsRoamQueueJsonName) ?? false
                });
            }

            LoggerUtil.LogExit($"printQueueListCount={printQueueList.Count}");
            return printQueueList;
        }

        /// <summary>
        /// True when a roam queue is installed; its name goes out ("" when none).
        /// </summary>
        internal static bool IsRoamQueueInstalled(out string roamQueueName)
        {
            LoggerUtil.LogEntry();

            roamQueueName = GetSystemPrintQueueList(true).FirstOrDefault(queue => queue.IsRoamQueue)?.Name ?? "";
            bool isInstalled = !string.IsNullOrEmpty(roamQueueName);

            LoggerUtil.LogExit($"isInstalled={isInstalled}, roamQueueName={roamQueueName}");
            return isInstalled;
        }

        /// <summary>
        /// Deletes the roam queue; false when there is none to delete.
        /// </summary>
        internal static bool DeleteRoamQueue()
        {
            LoggerUtil.LogEntry();

            bool deleted = false;
            if (IsRoamQueueInstalled(out string roamQueueName))
            {
                deleted = PrintUtil.DeletePrinter(roamQueueName);
            }

            LoggerUtil.LogExit($"deleted={deleted}");
            return deleted;
        }

        /// <summary>
        /// True for a queue the OS installs itself (PDF, XPS, fax, OneNote); false for null or
        /// empty.
        /// </summary>
        internal static bool IsStandardOSPrintQueue(string printQueueName)
        {
            return !string.IsNullOrEmpty(printQueueName)
                && StandardOSPrintQueuePrefixes.Any(prefix => printQueueName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }
    }
}
