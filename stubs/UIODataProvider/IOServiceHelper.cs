// Stand-in for HPUIODataProvider.IOServiceHelper: reads a printer's status, supplies, born-on date
// and warranty over LEDM from the printer stand-in: by IP address over HTTP, or by USB product id
// as raw HTTP over the USB printer's bulk pipes (WinRT stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Windows.Devices.Enumeration;
using Windows.Devices.Usb;

namespace HPUIODataProvider
{
    /// <summary>
    /// A connection to one printer, given by IP address or USB product id.
    /// </summary>
    public class IOServiceHelper
    {
        private const string UsbPrintInterfaceAqs = "System.Devices.InterfaceClassGuid:=\"{28d78fad-5a12-11d1-ae5b-0000f803a8c2}\"";
        private const string ProductIdProperty = "System.DeviceInterface.WinUsb.UsbProductId";

        private readonly string deviceInput;

        /// <summary>
        /// Connects to the printer; the out response says whether it was reached.
        /// </summary>
        public IOServiceHelper(string deviceInput, out UIOResponse response)
        {
            this.deviceInput = deviceInput;
            response = Read("/DevMgmt/DiscoveryTree.xml", out XElement _);
        }

        /// <summary>
        /// Status categories and alerts: keys StatusCategory1/2, ProductStatusAlertID n, Severity n
        /// and AlertPriority n (n from 1).
        /// </summary>
        public UIOResponse GetPrinterStatus(out Dictionary<string, string> status)
        {
            status = null;
            UIOResponse response = Read("/DevMgmt/ProductStatusDyn.xml", out XElement document);
            if (document != null)
            {
                status = new Dictionary<string, string>();
                int n = 0;
                foreach (XElement category in document.Descendants().Where(e => e.Name.LocalName == "StatusCategory").Take(2))
                {
                    status["StatusCategory" + ++n] = category.Value;
                }
                n = 0;
                foreach (XElement alert in document.Descendants().Where(e => e.Name.LocalName == "Alert"))
                {
                    n++;
                    status["ProductStatusAlertID" + n] = Child(alert, "ProductStatusAlertID");
                    status["Severity" + n] = Child(alert, "Severity");
                    status["AlertPriority" + n] = Child(alert, "AlertPriority");
                }
            }
            return response;
        }

        /// <summary>
        /// Ink levels in percent, keyed "K" for a mono printer or "C", "M", "Y", "K"; a multi-colour
        /// cartridge (for example CMY) gives its level to each of its colours.
        /// </summary>
        public UIOResponse GetInkLevel(out Dictionary<string, string> inkLevels)
        {
            inkLevels = null;
            UIOResponse response = Read("/DevMgmt/ConsumableConfigDyn.xml", out XElement document);
            if (document != null)
            {
                inkLevels = new Dictionary<string, string>();
                foreach (XElement supply in Supplies(document))
                {
                    foreach (char colour in Child(supply, "ConsumableLabelCode").Where(c => "CMYK".IndexOf(c) >= 0))
                    {
                        inkLevels[colour.ToString()] = Child(supply, "ConsumablePercentageLevelRemaining");
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// State of each supply, keyed by its label code.
        /// </summary>
        public UIOResponse GetSuppliesStatus(out Dictionary<string, string> suppliesStatus)
        {
            suppliesStatus = null;
            UIOResponse response = Read("/DevMgmt/ConsumableConfigDyn.xml", out XElement document);
            if (document != null)
            {
                suppliesStatus = Supplies(document).ToDictionary(s => Child(s, "ConsumableLabelCode"), s => Child(s, "ConsumableState"));
            }
            return response;
        }

        public UIOResponse GetBornOnDate(out string bornOnDate)
        {
            UIOResponse response = Read("/DevMgmt/ProductWarrantyDyn.xml", out XElement document);
            bornOnDate = document == null ? null : Child(document, "BornOnDate");
            return response;
        }

        /// <summary>
        /// The warranty state in lower case: active, expired, void or revoked.
        /// </summary>
        public UIOResponse GetDeviceWarrantyStatus(out string warrantyStatus)
        {
            UIOResponse response = Read("/DevMgmt/ProductWarrantyDyn.xml", out XElement document);
            warrantyStatus = document == null ? null : Child(document, "WarrantyStatus")?.ToLowerInvariant();
            return response;
        }

        private static IEnumerable<XElement> Supplies(XElement document)
        {
            return document.Descendants().Where(e => e.Name.LocalName == "ConsumableInfo");
        }

        private static string Child(XElement parent, string localName)
        {
            return parent.Descendants().FirstOrDefault(e => e.Name.LocalName == localName)?.Value;
        }

        /// <summary>
        /// GETs the LEDM document; the response carries the printer's HTTP status as its code.
        /// </summary>
        private UIOResponse Read(string path, out XElement document)
        {
            document = null;
            UIOResponse response = new UIOResponse();
            try
            {
                string text = uint.TryParse(deviceInput, out uint productId) ? ReadOverUsb(productId, path, out int code) : ReadOverNetwork(path, out code);
                response.ResponseCode = code.ToString();
                if (code == 200)
                {
                    document = XElement.Parse(text);
                    response.Status = UIOResponse.ResponseStatus.Success;
                }
                else
                {
                    response.Message = "the printer answered " + code + " for " + path;
                }
            }
            catch (Exception e)
            {
                response.Message = "the printer " + deviceInput + " could not be read: " + e.Message;
            }
            return response;
        }

        private string ReadOverNetwork(string path, out int code)
        {
            string host = deviceInput.Contains(":") && !deviceInput.StartsWith("[") ? "[" + deviceInput + "]" : deviceInput;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + host + path);
            request.Timeout = 10000;
            try
            {
                using (HttpWebResponse answer = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(answer.GetResponseStream()))
                {
                    code = (int)answer.StatusCode;
                    return reader.ReadToEnd();
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse answer)
            {
                code = (int)answer.StatusCode;
                return null;
            }
        }

        /// <summary>
        /// Raw HTTP over the bulk pipes of the USB printer with this product id.
        /// </summary>
        private static string ReadOverUsb(uint productId, string path, out int code)
        {
            DeviceInformation usb = DeviceInformation.FindAllAsync(UsbPrintInterfaceAqs, new[] { ProductIdProperty }).Result
                .FirstOrDefault(d => d.Properties.TryGetValue(ProductIdProperty, out object pid) && Convert.ToUInt32(pid) == productId)
                ?? throw new IOException("no USB printer with product id " + productId);
            using (UsbDevice device = UsbDevice.FromIdAsync(usb.Id).Result ?? throw new IOException("the USB printer could not be opened"))
            {
                byte[] request = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHOST: localhost\r\n\r\n");
                device.DefaultInterface.BulkOutPipes[0].OutputStream.AsStreamForWrite().Write(request, 0, request.Length);
                Stream input = device.DefaultInterface.BulkInPipes[0].InputStream.AsStreamForRead();
                MemoryStream answer = new MemoryStream();
                byte[] buffer = new byte[4096];
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    answer.Write(buffer, 0, read);
                }
                string text = Encoding.UTF8.GetString(answer.ToArray());
                int headEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                string[] statusLine = text.Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Split(' ');
                code = statusLine.Length > 1 && int.TryParse(statusLine[1], out int status) ? status : 0;
                return headEnd < 0 ? "" : text.Substring(headEnd + 4);
            }
        }
    }
}
