namespace Ixvevo.PrintScanDoctor.Issues.Shared
{
    /// <summary>
    /// A printer found by discovery, over the network (WSD) or on USB.
    /// </summary>
    internal class Device
    {
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string ProductNumber { get; set; }
        public string IpAddress { get; set; }
        public string Ipv4Address { get; set; }
        public string Ipv6Address { get; set; }
        public string HostName { get; set; }
        public string MdnsHostName { get; set; }

        /// <summary>
        /// The device id; for a USB printer it opens the device (UsbDevice.FromIdAsync).
        /// </summary>
        public string ContainerId { get; set; }
        public uint VendorId { get; set; }
        public uint ProductId { get; set; }

        /// <summary>
        /// The hardware id fragment of the USB device, for example "VID_03F0&amp;PID_1234".
        /// </summary>
        public string VidPidString
        {
            get { return $"VID_{VendorId:X4}&PID_{ProductId:X4}"; }
        }
    }
}
