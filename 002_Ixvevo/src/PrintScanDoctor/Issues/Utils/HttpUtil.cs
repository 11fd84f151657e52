using HPUIODataProvider;
using Ixvevo.PrintScanDoctor.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Devices.Usb;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Requests to a printer over the network or over a USB device's bulk pipes.
    /// </summary>
    internal static class HttpUtil
    {
        internal static DeviceLedmSupport CheckDeviceSupportsLedm(string ipAddress)
        {
            throw new NotImplementedException("issue 10");
        }

        internal static DeviceLedmSupport CheckDeviceSupportsLedm(UInt32 pid)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// Product facts of the printer; keys include "SerialNumber" and "ProductNumber".
        /// </summary>
        internal static UIOResponse GetProductInformation(string deviceInput, out Dictionary<string, string> productInformation)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// Sends a GET for the resource over the device's bulk out pipe.
        /// </summary>
        internal static Task UsbBulkWriteAsync(UsbDevice usbDevice, string resourcePath)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// Reads the reply from the device's bulk in pipe as text.
        /// </summary>
        internal static Task<string> UsbBulkReadAsync(UsbDevice usbDevice)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
