namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// A discovered printer. Written to and read from the monitor results file as the Printer
    /// element, so it keeps public settable properties and a parameterless constructor.
    /// </summary>
    public class HPDevice
    {
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string ProductNumber { get; set; }
        public string IpAddress { get; set; }
        public string Ipv4Address { get; set; }
        public string Ipv6Address { get; set; }
        public string HostName { get; set; }
        public string UUId { get; set; }
        public uint VendorId { get; set; }
        public uint ProductId { get; set; }
        public DeviceConnection Connection { get; set; }

        public HPDevice()
        {
        }
    }
}
