// Stand-in for Windows.Devices.Usb.UsbBulkInPipe: printer-to-host transfers.
using Windows.Storage.Streams;

namespace Windows.Devices.Usb
{
    /// <summary>
    /// A bulk in pipe; its stream gives what the printer answered, and nothing when it has not.
    /// </summary>
    public class UsbBulkInPipe
    {
        internal UsbBulkInPipe(UsbPrinterChannel channel)
        {
            InputStream = channel;
        }

        public IInputStream InputStream { get; }
    }
}
