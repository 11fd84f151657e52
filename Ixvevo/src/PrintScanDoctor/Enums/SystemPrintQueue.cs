namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// A print queue as the service lists it.
    /// </summary>
    public class SystemPrintQueue
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsRoamQueue { get; set; }

        public SystemPrintQueue()
        {
            Name = "";
        }
    }
}
