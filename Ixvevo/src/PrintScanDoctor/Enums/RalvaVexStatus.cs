namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// One printer status alert with its severity and priority (0 for a status category with no
    /// matching alert).
    /// </summary>
    public class RalvaVexStatus
    {
        public PrinterStatus eStatus { get; set; }
        public StatusSeverity eSeverity { get; set; }
        public int priority { get; set; }

        public RalvaVexStatus()
        {
            eStatus = PrinterStatus.unknown;
            eSeverity = StatusSeverity.unknown;
            priority = 0;
        }
    }
}
