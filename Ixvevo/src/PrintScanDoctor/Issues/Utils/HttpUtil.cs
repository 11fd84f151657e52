using HPUIODataProvider;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Helpers;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Devices.Usb;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Requests to a printer over the network or over a USB device's bulk pipes.
    /// </summary>
    internal static class HttpUtil
    {
        /// <summary>
        /// Asks the service whether the printer at this address answers LEDM (its answer is a
        /// DeviceLedmSupport value).
        /// </summary>
        internal static DeviceLedmSupport CheckDeviceSupportsLedm(string ipAddress)
        {
            LoggerUtil.LogEntry($"ipAddress={ipAddress}");
            Task<uint> task = Task.Run(async () => await PsdrHelper.IsPrinterSupportsLEDMAsync(ipAddress));
            task.Wait();
            DeviceLedmSupport ledmSupport = (DeviceLedmSupport)task.Result;
            LoggerUtil.LogExit($"ledmSupport={ledmSupport}");
            return ledmSupport;
        }

        /// <summary>
        /// Reads the discovery tree of the USB printer with this product id: UnKnown when there is
        /// no such printer or it does not answer, NotSupported when it answers without LEDM.
        /// </summary>
        internal static DeviceLedmSupport CheckDeviceSupportsLedm(UInt32 pid)
        {
            LoggerUtil.LogEntry($"pid={pid}");
            DeviceLedmSupport ledmSupport = DeviceLedmSupport.UnKnown;
            Device device = new UsbDeviceProvider().GetDiscoveredPrintersList()?.FirstOrDefault(d => d.ProductId == pid);
            if (device != null)
            {
                string response = Task.Run(async () =>
                {
                    using (UsbDevice usbDevice = await UsbDevice.FromIdAsync(device.ContainerId))
                    {
                        if (usbDevice == null)
                        {
                            return null;
                        }
                        await UsbBulkWriteAsync(usbDevice, Constants.DiscoveryTreeXmlPath);
                        return await UsbBulkReadResponseAsync(usbDevice);
                    }
                }).Result;
                if (!string.IsNullOrEmpty(response))
                {
                    ledmSupport = response.StartsWith("HTTP/1.1 200") && response.Contains(Constants.ResourceURI) ? DeviceLedmSupport.Supported : DeviceLedmSupport.NotSupported;
                }
            }
            LoggerUtil.LogExit($"ledmSupport={ledmSupport}");
            return ledmSupport;
        }

        /// <summary>
        /// Product facts of the printer; keys include "SerialNumber" and "ProductNumber". An IP
        /// address is asked through the service, a USB product id over the device's bulk pipes.
        /// </summary>
        internal static UIOResponse GetProductInformation(string deviceInput, out Dictionary<string, string> productInformation)
        {
            LoggerUtil.LogEntry($"deviceInput={deviceInput}");
            UIOResponse response = new UIOResponse();
            productInformation = null;
            try
            {
                if (uint.TryParse(deviceInput, out uint pid))
                {
                    Device device = new UsbDeviceProvider().GetDiscoveredPrintersList()?.FirstOrDefault(d => d.ProductId == pid);
                    Tuple<string, string, string> info = device == null ? null : DeviceHelper.GetSerialNumberAndProductNumberFromUSBDevice(device).Result;
                    if (info != null)
                    {
                        productInformation = new Dictionary<string, string> { ["SerialNumber"] = info.Item1, ["ProductNumber"] = info.Item2 };
                    }
                }
                else
                {
                    Task<JObject> task = Task.Run(async () => await PsdrHelper.GetSerialNumberAndProductNumberfromPrinterAsync(deviceInput));
                    task.Wait();
                    productInformation = task.Result?.Properties().ToDictionary(p => p.Name, p => (string)p.Value);
                }
                response.Status = productInformation != null ? UIOResponse.ResponseStatus.Success : UIOResponse.ResponseStatus.Failed;
                response.Message = productInformation != null ? "" : "no printer answered at " + deviceInput;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                response.Message = ex.GetBaseException().Message;
            }
            LoggerUtil.LogExit($"status={response.Status}");
            return response;
        }

        /// <summary>
        /// Sends a GET for the resource over the device's bulk out pipe.
        /// </summary>
        internal static Task UsbBulkWriteAsync(UsbDevice usbDevice, string resourcePath)
        {
            return UsbBulkSendAsync(usbDevice, Constants.HTTP_GET + resourcePath + Constants.HTTP_VERSION + Constants.LOCALHOST);
        }

        /// <summary>
        /// Reads the reply from the device's bulk in pipe as text: the LEDM document without the
        /// HTTP head.
        /// </summary>
        internal static async Task<string> UsbBulkReadAsync(UsbDevice usbDevice)
        {
            string response = await UsbBulkReadResponseAsync(usbDevice);
            int headEnd = response.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            return headEnd < 0 ? response : response.Substring(headEnd + 4);
        }

        /// <summary>
        /// Writes one raw HTTP request as one transfer on the bulk out pipe.
        /// </summary>
        internal static async Task UsbBulkSendAsync(UsbDevice usbDevice, string request)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(request);
            Stream output = usbDevice.DefaultInterface.BulkOutPipes[0].OutputStream.AsStreamForWrite();
            await output.WriteAsync(bytes, 0, bytes.Length);
            await output.FlushAsync();
        }

        /// <summary>
        /// Reads the whole raw HTTP response waiting on the bulk in pipe.
        /// </summary>
        internal static async Task<string> UsbBulkReadResponseAsync(UsbDevice usbDevice)
        {
            Stream input = usbDevice.DefaultInterface.BulkInPipes[0].InputStream.AsStreamForRead();
            MemoryStream response = new MemoryStream();
            byte[] buffer = new byte[4096];
            int read;
            while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                response.Write(buffer, 0, read);
            }
            return Encoding.UTF8.GetString(response.ToArray());
        }
    }
}
