// Stand-in for Windows.Devices.Usb.UsbBulkOutPipe: host-to-printer transfers.
using Windows.Storage.Streams;

namespace Windows.Devices.Usb
{
    /// <summary>
    /// A bulk out pipe; each write to its stream is one transfer to the printer.
    /// </summary>
    public class UsbBulkOutPipe
    {
        internal UsbBulkOutPipe(UsbPrinterChannel channel)
        {
            OutputStream = channel;
        }

        public IOutputStream OutputStream { get; }
    }
}
