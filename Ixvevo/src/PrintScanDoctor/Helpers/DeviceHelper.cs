/*
 * Finds printers over USB, WSD and Wi-Fi Direct and sends device actions (reset, restart,
 * automatic firmware update settings) to a chosen printer as HTTPS PUT requests through
 * LedmHelper. The discovery methods pass one list along: each provider's results are appended to
 * the list returned by the previous step, and the list is only created when the first device is
 * added, so a search that finds nothing returns null. For USB printers, serial number, product
 * number and UUID come from a bulk write/read exchange, and the host name comes from a separate
 * GET. The action methods first run a chain of pre-checks, then build the endpoint URI, send the
 * request and turn the HTTP status into a result enum.
 */
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Usb;
using Windows.Web.Http;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    internal static class DeviceHelper
    {
       #region data members

        /// <summary>
        /// Shared by DiscoverWiFiDirectPrinters and DiscoverAllOnlinePrinters, so the two searches
        /// never run at the same time. The per-provider methods do not take it themselves.
        /// </summary>
        private static readonly object lockObj = new object();

        #endregion


        #region internal methods


        /// <summary>
        /// Returns null rather than an empty list when no usable entry is found; the count log then
        /// prints an empty value.
        /// </summary>
        internal static List<string> DiscoverWiFiDirectPrinters()
        {
            LoggerUtil.LogEntry();
            List<string> hpDeviceList = null;
            lock (lockObj) {
                hpDeviceList = DiscoverWiFiDirectPrinter(hpDeviceList);
            }
            LoggerUtil.LogInfo($"Detected Printers count={hpDeviceList?.Count}");
            LoggerUtil.LogExit();
            return hpDeviceList;
        }


        /// <summary>
        /// Appends to the list it is given and returns it, creating the list only when the first
        /// non-blank name appears. A null provider result is treated as empty.
        /// </summary>
        internal static List<string> DiscoverWiFiDirectPrinter(List<string> hpDeviceList)
        {
            LoggerUtil.LogEntry();
            WsdDeviceProvider wsd = new WsdDeviceProvider(null);
            IEnumerable<string> wifiList = wsd.GetDiscoverWiFiDirectDevicesList();
            foreach (string item in wifiList ?? Enumerable.Empty<string>())
            {
                if (string.IsNullOrWhiteSpace(item))
                    continue;
                hpDeviceList = hpDeviceList ?? new List<string>();
                hpDeviceList.Add(item);
            }
            LoggerUtil.LogExit();
            return hpDeviceList;
        }

        /// <summary>
        /// USB runs first and WSD appends to the same list, so USB entries always come before
        /// network entries in the result.
        /// </summary>
        internal static List<HPDevice> DiscoverAllOnlinePrinters()
        {
            LoggerUtil.LogEntry();
            List<HPDevice> hpDeviceList = null;
            lock (lockObj) {
                hpDeviceList = DiscoverUSBPrinters(hpDeviceList);
                hpDeviceList = DiscoverWSDPrinters(hpDeviceList);
            }
            LoggerUtil.LogInfo($"Detected Printers count={hpDeviceList?.Count}");
            LoggerUtil.LogExit();
            return hpDeviceList;
        }

        /// <summary>
        /// Devices with a blank IpAddress are skipped. HostName falls back to MdnsHostName when
        /// HostName is null or empty, and ContainerId is stored as UUId.
        /// </summary>
        internal static List<HPDevice> DiscoverWSDPrinters(List<HPDevice> hpDeviceList)
        {
            LoggerUtil.LogEntry();
            WsdDeviceProvider wsd = new WsdDeviceProvider(null);
            IEnumerable<Device> wsdList = wsd.GetDiscoveredPrintersList();
            foreach (Device item in wsdList ?? Enumerable.Empty<Device>())
            {
                if (string.IsNullOrWhiteSpace(item.IpAddress))
                    continue;
                hpDeviceList = hpDeviceList ?? new List<HPDevice>();
                hpDeviceList.Add(new HPDevice()
                {
                    ModelName = item.ModelName,
                    SerialNumber = item.SerialNumber,
                    ProductNumber = item.ProductNumber,
                    IpAddress = item.IpAddress,
                    Ipv4Address = item.Ipv4Address,
                    Ipv6Address = item.Ipv6Address,
                    HostName = string.IsNullOrEmpty(item.HostName) ? item.MdnsHostName : item.HostName,
                    UUId = item.ContainerId,
                    VendorId = item.VendorId,
                    ProductId = item.ProductId,
                    Connection = DeviceConnection.Network
                });
            }
            LoggerUtil.LogExit();
            return hpDeviceList;
        }

        /// <summary>
        /// Returns a (serial number, product number, UUID) tuple, in that order, or null when the
        /// device cannot be opened or the read fails. A failed write is only logged; the read is
        /// still attempted.
        /// </summary>
        public static async Task<Tuple<string, string, string>> GetSerialNumberAndProductNumberFromUSBDevice(Device usbDevice)
        {
            LoggerUtil.LogEntry();
            Tuple<string, string, string> devInfo = null;
            var serialNumber = string.Empty;
            var productNumber = string.Empty;
            var uuid = string.Empty;
            // ContainerId is used here as the device id string passed to UsbDevice.FromIdAsync.
            var usbDeviceFromId = await UsbDevice.FromIdAsync(usbDevice.ContainerId);
            if (usbDeviceFromId != null)
            {
                try
                {
                    await HttpUtil.UsbBulkWriteAsync(usbDeviceFromId, $"/DevMgmt/ProductConfigDyn.xml");
                }
                catch (Exception ex)
                {
                   LoggerUtil.LogException(ex);
                }
                // Fixed two-second pause between the write and the read. Because callers handle
                // USB devices one after another, discovery takes at least this long for each USB
                // printer.
                await Task.Delay(2000);

                try
                {
                    var response = await HttpUtil.UsbBulkReadAsync(usbDeviceFromId);
                    // Each value is cut from the raw response text between its opening and closing
                    // tags, not parsed as XML.
                    serialNumber = CommonUtil.StringSlice(response, "<dd:SerialNumber>", "</dd:SerialNumber>");
                    productNumber = CommonUtil.StringSlice(response, "<dd:ProductNumber>", "</dd:ProductNumber>");
                    uuid = CommonUtil.StringSlice(response, "<dd:UUID>", "</dd:UUID>");
                    devInfo = Tuple.Create(serialNumber, productNumber, uuid);
                    LoggerUtil.LogInfo("serialNumber  " + serialNumber);
                    LoggerUtil.LogInfo("productNumber  " + productNumber);
                    LoggerUtil.LogInfo("UUID  " + uuid);
                }
                catch (Exception ex)
                {
                    LoggerUtil.LogException(ex);
                }
                // Runs after both try blocks, because their exceptions are caught and logged.
                usbDeviceFromId.Dispose();
            }
            LoggerUtil.LogExit();
            return devInfo;
        }

        /// <summary>
        /// Queries each USB printer one at a time and also builds a multi-line log of what was
        /// found. When no USB device is present, only the header line is logged.
        /// </summary>
        internal static List<Ixvevo.PrintScanDoctor.Enums.HPDevice> DiscoverUSBPrinters(List<Ixvevo.PrintScanDoctor.Enums.HPDevice> hpDeviceList)
        {
            LoggerUtil.LogEntry();
            string detectedPrinters = "Detected USB Printers:\r\n";
            Int32 currentUsbDevice = 0;
            Tuple<string, string, string> devInfo = Tuple.Create(string.Empty, string.Empty, string.Empty);
            UsbDeviceProvider usb = new UsbDeviceProvider();
            List<Device> usbDeviceList = usb.GetDiscoveredPrintersList();
            if (usbDeviceList != null)
            {
                foreach (var usbDevice in usbDeviceList)
                {
                    // Blocks until the async query finishes, so devices are processed strictly in
                    // sequence. The null fallback resets devInfo to empty strings, so a device
                    // whose query fails never keeps the previous device's values.
                    Task.Run(async () =>
                    {
                        devInfo = await GetSerialNumberAndProductNumberFromUSBDevice(usbDevice)
                            ?? Tuple.Create(string.Empty, string.Empty, string.Empty);
                    }).Wait();

                    var hostName = GetHostNameForUSBDevice(usbDevice);

                    hpDeviceList = hpDeviceList ?? new List<Enums.HPDevice>();
                    hpDeviceList.Add(new Enums.HPDevice()
                    {
                        ModelName = usbDevice.ModelName,
                        SerialNumber = devInfo.Item1,
                        ProductNumber = devInfo.Item2,
                        IpAddress = "",
                        HostName = hostName,
                        UUId = devInfo.Item3,
                        VendorId = usbDevice.VendorId,
                        ProductId = usbDevice.ProductId,
                        Connection = DeviceConnection.Usb
                    });

                    // Pre-increment numbers the first device as 1.
                    detectedPrinters += $"\r\n\t=====> USB Device # {++currentUsbDevice}\r\n";
                    detectedPrinters += "\t=====> ModelName = " + usbDevice.ModelName + "\r\n";
                    detectedPrinters += "\t=====> SerialNumber = " + devInfo.Item1 + "\r\n";
                    detectedPrinters += "\t=====> ProductNumber = " + devInfo.Item2 + "\r\n";
                    detectedPrinters += "\t=====> UUID = " + devInfo.Item3 + "\r\n";
                    detectedPrinters += "\t=====> HostName = " + hostName + "\r\n";
                    // VID and PID are logged in hexadecimal with format "X", e.g. a value of 255
                    // appears as "FF".
                    detectedPrinters += "\t=====> VID = " + usbDevice.VendorId.ToString("X") + "\r\n";
                    detectedPrinters += "\t=====> PID = " + usbDevice.ProductId.ToString("X") + "\r\n";
                    detectedPrinters += "\t=====> DeviceInstanceID = " + usbDevice.ContainerId + "\r\n";
                }
            }

            LoggerUtil.LogMultiLineInfo(detectedPrinters);
            LoggerUtil.LogExit();
            return hpDeviceList;
        }


        /// <summary>
        /// Resets a printer. Supported reset types:
        /// Memory: resets memory on next boot and then power cycles the printer.
        /// Factory defaults: resets everything, including wireless and network settings.
        /// Network: resets all wireless and network settings to factory defaults.
        /// </summary>
        internal static PrinterResetResult ResetPrinter(DeviceConnection connectionType, string deviceIpOrPid, ResetType resetType, string userName, string pwd)
        {
            LoggerUtil.LogEntry();
            PrinterResetResult resetResult = PrinterResetResult.Failed;
            // On failure the pre-check writes the specific reason into resetResult, and that
            // reason is returned unchanged. The reset type is passed as its enum name, e.g.
            // "Memory".
            if (!PerformResetPrinterPreChecks(deviceIpOrPid, connectionType, resetType.ToString(), userName, pwd, ref resetResult))
            {
                return resetResult;
            }

            Uri resetUrl = null;
            string resetUrlBody = string.Empty;

            // Only these three reset types set a URL and body. FactoryDefaults and Network share
            // one endpoint and differ only in the element text, "all" versus "network".
            switch (resetType)
            {
                case ResetType.FactoryDefaults:
                    // For USB connections deviceIpOrPid holds a product id string rather than an
                    // address, so it becomes the URI host; connectionType goes to LedmHelper
                    // alongside it.
                    resetUrl = new Uri($"https://{deviceIpOrPid}/ProductActions/FactoryDefaults");
                    resetUrlBody = @"<prdact:FactoryDefaultToReset xmlns:prdact=""http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30"" xmlns:copy=""http://www.hp.com/schemas/imaging/con/copy/2008/07/07"" xmlns:dd=""http://www.hp.com/schemas/imaging/con/dictionaries/1.0/"" xmlns:dd3=""http://www.hp.com/schemas/imaging/con/dictionaries/2009/04/06"" xmlns:fw=""http://www.hp.com/schemas/imaging/con/firewall/2011/01/05"">all</prdact:FactoryDefaultToReset>";
                    break;
                case ResetType.Network:
                    resetUrl = new Uri($"https://{deviceIpOrPid}/ProductActions/FactoryDefaults");
                    resetUrlBody = @"<prdact:FactoryDefaultToReset xmlns:prdact=""http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30"" xmlns:copy=""http://www.hp.com/schemas/imaging/con/copy/2008/07/07"" xmlns:dd=""http://www.hp.com/schemas/imaging/con/dictionaries/1.0/"" xmlns:dd3=""http://www.hp.com/schemas/imaging/con/dictionaries/2009/04/06"" xmlns:fw=""http://www.hp.com/schemas/imaging/con/firewall/2011/01/05"">network</prdact:FactoryDefaultToReset>";
                    break;
                case ResetType.Memory:
                    resetUrl = new Uri($"https://{deviceIpOrPid}/ProductActions/ResetOnNextBoot");
                    resetUrlBody = @"<prdact:ResetOnNextBoot xsi:schemaLocation =""http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30 ProductActions.xsd"" xmlns:prdact=""http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30"" xmlns:xsi=""http:/www.w3.org/2001/XMLSchema-instance"">semi</prdact:ResetOnNextBoot>";
                    break;
            }
            var result = PrinterResetResult.Failed;
            // No catch in this method, unlike RestartPrinter, so exceptions from building the URI
            // or sending the request reach the caller.
            HttpStatusCode resetHttpStatusCode = LedmHelper.SendHttpPutRequest(connectionType, deviceIpOrPid, resetUrl, resetUrlBody, userName, pwd);
            // The cast maps by underlying number, so DeviceLedmActionsResult and
            // PrinterResetResult must keep matching values for their shared members.
            result = (PrinterResetResult)ParsePrinterResetHttpStatusCode(resetHttpStatusCode);
            if (result == PrinterResetResult.Success && ResetType.Memory == resetType)
            {
                //memory reset doesn't take effect until the printer is restarted.
                result = RestartPrinter(connectionType, deviceIpOrPid, RestartType.PowerCycle,userName,pwd);
            }
            LoggerUtil.LogExit();
            return result;
        }



        /// <summary>
        /// Sends a PUT with an empty body to the power-cycle endpoint chosen by restartType, after
        /// the same pre-checks used for reset. Exceptions are logged and leave the result at
        /// Failed.
        /// </summary>
        internal static PrinterResetResult RestartPrinter(DeviceConnection connectionType, string deviceIpOrPid, RestartType restartType, string userName, string pwd)
        {
            LoggerUtil.LogEntry($"connectionType={connectionType}, deviceIpOrPid={deviceIpOrPid}, restartType={restartType}");
            var result = PrinterResetResult.Failed;
            Uri resetUrl = null;
            if (!PerformResetPrinterPreChecks(deviceIpOrPid, connectionType, restartType.ToString(), userName, pwd,ref result))
            {
                return result;
            }

            try
            {
                // Restart types other than these two leave resetUrl null.
                switch (restartType)
                {
                    case RestartType.PowerCycle:
                        resetUrl = new Uri($"https://{deviceIpOrPid}/ProductActions/PowerCycle");
                        break;
                    case RestartType.DirtyPowerCycle:
                        resetUrl = new Uri($"https://{deviceIpOrPid}/ProductActions/DirtyPowerCycle");
                        break;
                }
                HttpStatusCode resetHttpStatusCode = LedmHelper.SendHttpPutRequest(connectionType, deviceIpOrPid, resetUrl, string.Empty, userName, pwd);
                result = (PrinterResetResult)ParsePrinterResetHttpStatusCode(resetHttpStatusCode);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit();
            return result;
        }

        /// <summary>
        /// Checks support first, then reads the current setting. The PUT is sent only when the
        /// setting is not yet enabled; otherwise FirmwareUpdateAlreadyEnabled is returned without
        /// contacting the update endpoint.
        /// </summary>
        internal static AutoFirmwareUpdateResult EnableAutoFirmwareUpdate(DeviceConnection connectionType, string deviceIpOrPid, string userName, string pwd)
        {
            LoggerUtil.LogEntry($"connectionType={connectionType}, deviceIpOrPid={deviceIpOrPid}");
            var firmwareUpdateResult = AutoFirmwareUpdateResult.Failed;
            try
            {
                if (!PerformAutoFirmwareUpdatePreChecks(deviceIpOrPid, connectionType, userName, pwd, ref firmwareUpdateResult))
                {
                    return firmwareUpdateResult;
                }

                if (!LedmHelper.CheckFirmwareUpdateEnabled(connectionType, deviceIpOrPid))
                {
                    Uri firmwareUpdateUrl = new Uri($"https://{deviceIpOrPid}/FirmwareUpdate/WebFWUpdate/Config");
                    // The body switches on both the automatic check and the automatic update in a
                    // single request.
                    HttpStatusCode firmwareUpdateHttpStatusCode = LedmHelper.SendHttpPutRequest(connectionType, deviceIpOrPid, firmwareUpdateUrl,
                        @"<?xml version=""1.0"" encoding=""UTF-8""?>
                                                <!--  THIS DATA SUBJECT TO DISCLAIMER(S)INCLUDED WITH THE PRODUCT OF ORIGIN. -->
                                                <fwudyn:FirmwareUpdateDyn xsi:schemaLocation=""http://www.hp.com/schemas/imaging/con/ledm/firmwareupdatedyn/2010/12/12 ../../schemas/FirmwareUpdateDyn.xsd"" 
                                                    xmlns:dd=""http://www.hp.com/schemas/imaging/con/dictionaries/1.0/"" xmlns:fwudyn=""http://www.hp.com/schemas/imaging/con/ledm/firmwareupdatedyn/2010/12/12"" 
                                                    xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
	                                                <fwudyn:FirmwareUpdate>
		                                                <fwudyn:Config>
			                                                <fwudyn:AutomaticCheck>enabled</fwudyn:AutomaticCheck>
			                                                <fwudyn:AutomaticUpdate>enabled</fwudyn:AutomaticUpdate>
		                                                </fwudyn:Config>
	                                                </fwudyn:FirmwareUpdate>
                                                </fwudyn:FirmwareUpdateDyn>", userName, pwd);

                    // Reuses the reset status mapping. The cast depends on
                    // AutoFirmwareUpdateResult sharing numeric values with
                    // DeviceLedmActionsResult.
                    firmwareUpdateResult = (AutoFirmwareUpdateResult)ParsePrinterResetHttpStatusCode(firmwareUpdateHttpStatusCode);
                }
                else
                {
                    firmwareUpdateResult = AutoFirmwareUpdateResult.FirmwareUpdateAlreadyEnabled;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit();
            return firmwareUpdateResult;
        }

        /// <summary>
        /// Asks the printer for its I/O configuration over the USB channel, addressed by product id
        /// as the URI host. Returns an empty string when the response is empty or the request
        /// throws.
        /// </summary>
        private static string GetHostNameForUSBDevice(Device usbDevice)
        {
            LoggerUtil.LogEntry();
            string hostName = string.Empty;
            try
            {
                Uri ioConfigUrl = new Uri($"https://{usbDevice.ProductId.ToString()}/IoMgmt/IoConfig.xml");
                string ledmResult = LedmHelper.HttpGetRequest(DeviceConnection.Usb, usbDevice.ProductId.ToString(), ioConfigUrl);
                if (!string.IsNullOrEmpty(ledmResult))
                {
                    // Taken by text slicing between the hostname tags, like the values read in
                    // GetSerialNumberAndProductNumberFromUSBDevice.
                    hostName = CommonUtil.StringSlice(ledmResult, "<dd3:Hostname>", "</dd3:Hostname>");
                    LoggerUtil.LogInfo("Parsing Hostname from LEDM Xml.");
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"Hostname={hostName}");
            return hostName;
        }

        /// <summary>
        /// Maps 200 OK and 202 Accepted to Success, and 401 or 403 to Unauthorized. Any other
        /// status, e.g. 204, 404 or 500, stays FailedInternalError.
        /// </summary>
        private static DeviceLedmActionsResult ParsePrinterResetHttpStatusCode(HttpStatusCode httpStatusCode)
        {
            LoggerUtil.LogEntry();
            var result = DeviceLedmActionsResult.FailedInternalError;
            try
            {
                if (httpStatusCode == HttpStatusCode.Accepted
                   || httpStatusCode == HttpStatusCode.Ok)

                    result = DeviceLedmActionsResult.Success;
                else if (httpStatusCode == HttpStatusCode.Unauthorized
                       || httpStatusCode == HttpStatusCode.Forbidden)
                    result = DeviceLedmActionsResult.Unauthorized;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit();
            return result;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which is written into
        /// resetResult: blank target, then IP validation (network only), then LedmHelper's common
        /// checks, then support for this specific action. On success resetResult is left unchanged.
        /// </summary>
        private static bool PerformResetPrinterPreChecks(string ipOrPid, DeviceConnection connectionType, string resetType, string userName, string pwd, ref PrinterResetResult resetResult)
        {
            LoggerUtil.LogEntry();
            var preCheckSuccess = false;
            DeviceLedmActionsResult deviceCommonActionsResult = DeviceLedmActionsResult.Failed;
            if (string.IsNullOrWhiteSpace(ipOrPid))
            {
                resetResult = PrinterResetResult.InvalidInputParam;
            }
            else if (DeviceConnection.Network == connectionType && !CommonUtil.ValidateIPAddress(ipOrPid))
            {
                resetResult = PrinterResetResult.InvalidIpAddress;
            }
            else if (!LedmHelper.PerformPreChecks(ipOrPid, connectionType, userName, pwd, ref deviceCommonActionsResult))
            {
                // Relies on PrinterResetResult sharing numeric values with
                // DeviceLedmActionsResult, so the common failure reason passes through the cast.
                resetResult = (PrinterResetResult)deviceCommonActionsResult;
            }
            else if (!LedmHelper.CheckProductActionsSupport(connectionType, ipOrPid, resetType))
            {
                resetResult = PrinterResetResult.ProductActionNotSupported;
            }
            else
            {
                preCheckSuccess = true;
            }
            LoggerUtil.LogExit($"preCheckSuccess={preCheckSuccess}");
            return preCheckSuccess;
        }

        /// <summary>
        /// Same order as the reset pre-checks, except the last step checks firmware update support
        /// instead of a named product action. On success firmwareUpdateResult is left unchanged.
        /// </summary>
        private static bool PerformAutoFirmwareUpdatePreChecks(string ipOrPid, DeviceConnection connectionType, string userName, string pwd, ref AutoFirmwareUpdateResult firmwareUpdateResult)
        {
            LoggerUtil.LogEntry();
            var preCheckSuccess = false;
            DeviceLedmActionsResult deviceCommonActionsResult = DeviceLedmActionsResult.Failed;
            if (string.IsNullOrWhiteSpace(ipOrPid))
            {
                firmwareUpdateResult = AutoFirmwareUpdateResult.InvalidInputParam;
            }
            else if (DeviceConnection.Network == connectionType && !CommonUtil.ValidateIPAddress(ipOrPid))
            {
                firmwareUpdateResult = AutoFirmwareUpdateResult.InvalidIpAddress;
            }
            else if (!LedmHelper.PerformPreChecks(ipOrPid, connectionType, userName, pwd, ref deviceCommonActionsResult))
            {
                // The common pre-check's failure reason is cast into AutoFirmwareUpdateResult by
                // underlying value.
                firmwareUpdateResult = (AutoFirmwareUpdateResult)deviceCommonActionsResult;
            }
            else if (!LedmHelper.CheckFirmwareUpdateSupported(connectionType, ipOrPid))
            {
                firmwareUpdateResult = AutoFirmwareUpdateResult.FirmwareUpdateNotSupported;
            }
            else
            {
                preCheckSuccess = true;
            }
            LoggerUtil.LogExit($"preCheckSuccess={preCheckSuccess}");
            return preCheckSuccess;
        }

        #endregion

    }
}
