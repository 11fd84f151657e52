using Ixvevo.PrintScanDoctor.Enums;
using System;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Maps a printer serial number to its installed print queue.
    /// </summary>
    internal static class QueueNameMapHelper
    {
        /// <summary>
        /// Sets the response's PrintQueueName (empty when no queue matches) and result.
        /// </summary>
        internal static void RetrievePrintQueueNamefromSerialNumber(string serialNumber, PsdrRetrievePrintQueueNameResponse response)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
