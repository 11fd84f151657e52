using System;

namespace Ixvevo.PrintScanDoctor.Issues.Shared
{
    /// <summary>
    /// What a test knows about its print queue: the snapshot taken before diagnosing
    /// (PrintQueueData, PrintSubSystem) and the one updated by fixes (finalPrintQueueData,
    /// finalPrintSubSystem). diagnosticDataException holds the error met while collecting them.
    /// </summary>
    internal class DiagnosticsData
    {
        public PrintQueue PrintQueueData { get; set; }
        public PrintQueue finalPrintQueueData { get; set; }
        public PrintSubSystem PrintSubSystem { get; set; }
        public PrintSubSystem finalPrintSubSystem { get; set; }
        public Exception diagnosticDataException { get; set; }

        public DiagnosticsData()
        {
            PrintQueueData = new PrintQueue();
            finalPrintQueueData = new PrintQueue();
            PrintSubSystem = new PrintSubSystem();
            finalPrintSubSystem = new PrintSubSystem();
            diagnosticDataException = null;
        }

        /// <summary>
        /// Records the port a fix assigned to the queue in the final snapshot.
        /// </summary>
        internal void UpdatePortData(string portName)
        {
            finalPrintQueueData.PortName = portName;
        }
    }
}
