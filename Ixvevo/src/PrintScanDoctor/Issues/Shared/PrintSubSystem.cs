namespace Ixvevo.PrintScanDoctor.Issues.Shared
{
    /// <summary>
    /// State of the print subsystem around one queue. A field stays null until a test records it;
    /// the names are the telemetry keys of the print subsystem info.
    /// </summary>
    internal class PrintSubSystem
    {
        public string spoolerState { get; set; }
        public string spoolerServiceStartUpType { get; set; }
        public string devMgrPrinterNodeStatus { get; set; }

        /// <summary>
        /// "true" or "false".
        /// </summary>
        public string foundPortMismatch { get; set; }

        /// <summary>
        /// "true" or "false": the queue's status offline flag and its "use printer offline" attribute.
        /// </summary>
        public string isPrinterStatusOffline { get; set; }
        public string isPrinterAttributeOffline { get; set; }
    }
}
