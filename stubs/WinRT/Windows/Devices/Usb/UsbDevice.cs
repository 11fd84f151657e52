// Stand-in for Windows.Devices.Usb.UsbDevice: a USB printer of the machine file (the USB printing
// interfaces of Windows.Devices.Enumeration), opened by its interface id. Its bulk pipes carry raw
// HTTP to the printer stand-in's port 80 on the printer's address.
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.Enumeration.Pnp;

namespace Windows.Devices.Usb
{
    /// <summary>
    /// An opened USB device.
    /// </summary>
    public class UsbDevice : IDisposable
    {
        private UsbDevice(UsbPrinterChannel channel)
        {
            DefaultInterface = new UsbInterface(channel);
        }

        /// <summary>
        /// The device's first interface, with its bulk pipes.
        /// </summary>
        public UsbInterface DefaultInterface { get; }

        /// <summary>
        /// Opens the device with this id; null when no such device is present.
        /// </summary>
        public static Task<UsbDevice> FromIdAsync(string deviceId)
        {
            return Task.Run(() =>
            {
                PnpObject usb = MachineDevices.Load().FirstOrDefault(o => o.Type == PnpObjectType.DeviceInterface
                    && string.Equals(o.Id, deviceId, StringComparison.OrdinalIgnoreCase)
                    && o.Properties.TryGetValue("System.Devices.InterfaceClassGuid", out object guid) && (string)guid == MachineDevices.UsbPrintInterfaceClass);
                if (usb == null || !usb.Properties.TryGetValue("System.Devices.SerialNumber", out object serial))
                {
                    return null;
                }
                JToken printer = MachineFile.Section(MachineFile.Load(), "printers").FirstOrDefault(p => string.Equals((string)p["serialNumber"], (string)serial, StringComparison.OrdinalIgnoreCase));
                return printer == null ? null : new UsbDevice(new UsbPrinterChannel((string)printer["ipAddress"]));
            });
        }

        public void Dispose()
        {
        }
    }
}
