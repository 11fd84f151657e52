// Stand-in for Windows.Devices.Usb.UsbInterface: the interface of a USB printer, one bulk out and
// one bulk in pipe.
using System.Collections.Generic;

namespace Windows.Devices.Usb
{
    /// <summary>
    /// A USB interface and its bulk pipes.
    /// </summary>
    public class UsbInterface
    {
        internal UsbInterface(UsbPrinterChannel channel)
        {
            BulkOutPipes = new List<UsbBulkOutPipe> { new UsbBulkOutPipe(channel) };
            BulkInPipes = new List<UsbBulkInPipe> { new UsbBulkInPipe(channel) };
        }

        public IReadOnlyList<UsbBulkOutPipe> BulkOutPipes { get; }

        public IReadOnlyList<UsbBulkInPipe> BulkInPipes { get; }
    }
}
