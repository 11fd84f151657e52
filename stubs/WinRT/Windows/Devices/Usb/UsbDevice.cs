// Stand-in for Windows.Devices.Usb.UsbDevice: a USB printer of the machine file, opened by its id.
using System;
using System.Threading.Tasks;

namespace Windows.Devices.Usb
{
    /// <summary>
    /// An opened USB device.
    /// </summary>
    public class UsbDevice : IDisposable
    {
        /// <summary>
        /// Opens the device with this id; null when no such device is present.
        /// </summary>
        public static Task<UsbDevice> FromIdAsync(string deviceId)
        {
            throw new NotImplementedException("issue 10");
        }

        public void Dispose()
        {
        }
    }
}
