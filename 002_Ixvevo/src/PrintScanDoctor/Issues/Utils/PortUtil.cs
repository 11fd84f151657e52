using Ixvevo.PrintScanDoctor.Issues.Shared;
using System;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Printer port lookups and changes.
    /// </summary>
    internal static class PortUtil
    {
        /// <summary>
        /// An existing port that reaches the queue's printer; null when there is none.
        /// </summary>
        internal static string FindMatchingPrinterPort(DiagnosticsData diagnosticsData)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static bool SetPrinterPort(PrintQueue printQueue, string portName)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// Creates a TCP/IP port for the device and assigns it to the queue, recording the fix
        /// actions on the issue.
        /// </summary>
        internal static bool CreateAndAssignPort(Issue issue, Device device, DiagnosticsData diagnosticsData)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// The friendly name of a WSD port; never null.
        /// </summary>
        internal static string ReadWsdPortFriendlyName(string portName, bool logValue)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
