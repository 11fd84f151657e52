using Ixvevo.PrintScanDoctor.Enums;
using System;
using System.Collections.Generic;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// The print queues installed on this PC and the roam queue among them.
    /// </summary>
    internal static class PrintQueueHelper
    {
        internal static List<string> GetInstalledPrintQueues()
        {
            throw new NotImplementedException("issue 7");
        }

        internal static List<SystemPrintQueue> GetSystemPrintQueueList(bool includeStandardOSQueues)
        {
            throw new NotImplementedException("issue 7");
        }

        internal static bool IsRoamQueueInstalled(out string roamQueueName)
        {
            throw new NotImplementedException("issue 7");
        }

        internal static bool DeleteRoamQueue()
        {
            throw new NotImplementedException("issue 7");
        }

        /// <summary>
        /// True for a queue the OS installs itself (PDF, XPS, fax, OneNote); false for null or
        /// empty.
        /// </summary>
        internal static bool IsStandardOSPrintQueue(string printQueueName)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
