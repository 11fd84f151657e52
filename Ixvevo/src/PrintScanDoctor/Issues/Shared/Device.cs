using Ixvevo.PrintScanDoctor.Enums;

namespace Ixvevo.PrintScanDoctor.Issues.Shared
{
    /// <summary>
    /// A printer found by discovery, over the network (WSD) or on USB: the facts of an HPDevice and
    /// what discovery needs besides.
    /// </summary>
    internal class Device : HPDevice
    {
        public string MdnsHostName { get; set; }

        /// <summary>
        /// The device id; for a USB printer it opens the device (UsbDevice.FromIdAsync).
        /// </summary>
        public string ContainerId { get; set; }

        /// <summary>
        /// The hardware id fragment of the USB device, for example "VID_03F0&amp;PID_1234".
        /// </summary>
        public string VidPidString
        {
            get { return $"VID_{VendorId:X4}&PID_{ProductId:X4}"; }
        }
    }
}
