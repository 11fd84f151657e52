using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Maps a printer serial number to its installed print queue.
    /// </summary>
    internal static class QueueNameMapHelper
    {
        /// <summary>
        /// Discovery timeout sent with the lookup; 0 leaves it to the service.
        /// </summary>
        private const uint DiscoveryTimeout = 0;

        /// <summary>
        /// Sets the response's PrintQueueName (empty when no queue matches) and result. The printer
        /// is found on the network by its serial number; its queue is the one in the printer's
        /// device container, else the first whose name, driver or model number names its model.
        /// </summary>
        internal static void RetrievePrintQueueNamefromSerialNumber(string serialNumber, PsdrRetrievePrintQueueNameResponse response)
        {
            LoggerUtil.LogEntry($"serialNumber={serialNumber}");

            Dictionary<string, string> printerDetails = new InstallDeviceUtil(string.Empty).GetPrinterInfofromSerialNumber(serialNumber, DiscoveryTimeout);
            if (printerDetails == null)
            {
                response.UpdateResponse(RetrievePrintQueueNameResult.NotFound, "No printer with this serial number was found.", "");
                LoggerUtil.LogExit();
                return;
            }

            printerDetails.TryGetValue("UUId", out string uuid);
            printerDetails.TryGetValue("printerName", out string modelName);
            List<PrintQueue> queues = (CommonUtil.GetInstalledPrintQueuesList() ?? new List<PrintQueue>())
                .Where(queue => !PrintQueueHelper.IsStandardOSPrintQueue(queue.QueueName)).ToList();
            foreach (PrintQueue queue in queues)
            {
                try
                {
                    CommonUtil.GetDeviceContainerProperties(queue.QueueName, queues);
                }
                catch (Exception ex)
                {
                    LoggerUtil.LogException(ex);
                }
                queue.DxpModelNumber ??= "";
            }

            PrintQueue match = queues.FirstOrDefault(queue => !string.IsNullOrEmpty(uuid) && string.Equals(queue.QueueContainerId?.Trim('{', '}'), uuid.Trim('{', '}'), StringComparison.OrdinalIgnoreCase))
                ?? queues.FirstOrDefault(queue => CommonUtil.IsModelMatchingWithPrintQueueData(queue, modelName))
                ?? queues.FirstOrDefault(queue => CommonUtil.IsModelNumberMatchingWithDxpModelName(queue, modelName))
                ?? queues.FirstOrDefault(queue => CommonUtil.IsTrimmedModelNumberMatchingWithPrintQueueData(queue, modelName));

            if (match == null)
            {
                response.UpdateResponse(RetrievePrintQueueNameResult.NotFound, "No installed print queue matches the printer.", "");
            }
            else
            {
                response.UpdateResponse(RetrievePrintQueueNameResult.Success, "Success", match.QueueName);
            }

            LoggerUtil.LogExit($"PrintQueueName={response.PrintQueueName}");
        }
    }
}
