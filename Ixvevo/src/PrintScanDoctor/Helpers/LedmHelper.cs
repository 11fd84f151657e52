/*
 * Sends LEDM requests to a printer and reads its answers, either through HttpWebRequest over the
 * network or as hand-built HTTP request text written to and read from a USB printer's bulk pipes.
 * Each public check builds a resource address with LedmUri, fetches the document through
 * HttpGetRequest and parses the XML for ResourceURI or AutomaticUpdate elements. HttpGetRequest
 * and SendHttpPutRequest choose the transport from the connection type, so one address serves
 * both; over USB only its path and query are sent. Every public method catches exceptions and
 * returns its default (null, 0 or false), so callers see a failure only as that value.
 */
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Windows.Devices.Usb;
using HttpStatusCode = Windows.Web.Http.HttpStatusCode;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// LEDM requests to a printer: HTTPS with Basic auth over the network, or raw HTTP over a USB
    /// device's bulk pipes (the product id is the host).
    /// </summary>
    internal static class LedmHelper
    {
        /// <summary>
        /// PUTs the body to the resource; the printer's HTTP status, or 0 when it did not answer.
        /// </summary>
        internal static HttpStatusCode SendHttpPutRequest(DeviceConnection connectionType, string ipOrPid, Uri uri, string body, string userName, string pwd)
        {
            LoggerUtil.LogEntry($"connectionType={connectionType}, uri={uri?.PathAndQuery}");
            // Stays 0 when an exception is thrown before a status is known, for example when no
            // USB printer has that product id; ParseStatusCode also yields 0 for a response
            // without a status line.
            HttpStatusCode statusCode = 0;
            try
            {
                if (DeviceConnection.Usb == connectionType)
                {
                    // The pieces follow the order of a request's parts, so the body goes last,
                    // after the host part; AuthorizationHeader adds nothing when userName is
                    // empty.
                    string request = Constants.HTTP_PUT + uri.PathAndQuery + Constants.HTTP_VERSION + Constants.ContentTypeText
                        + AuthorizationHeader(userName, pwd) + Constants.LOCALHOST + body;
                    statusCode = (HttpStatusCode)ParseStatusCode(UsbRequest(ipOrPid, request));
                }
                else
                {
                    // The response text is discarded; a PUT reports only its status.
                    statusCode = NetworkRequest("PUT", uri, body, userName, pwd, out string _);
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"statusCode={statusCode}");
            return statusCode;
        }

        /// <summary>
        /// GETs the resource; its text, or null when the printer did not answer it with 200.
        /// </summary>
        internal static string HttpGetRequest(DeviceConnection connectionType, string ipOrPid, Uri uri)
        {
            LoggerUtil.LogEntry($"connectionType={connectionType}, uri={uri?.PathAndQuery}");
            string result = null;
            try
            {
                if (DeviceConnection.Usb == connectionType)
                {
                    string response = UsbRequest(ipOrPid, Constants.HTTP_GET + uri.PathAndQuery + Constants.HTTP_VERSION + Constants.LOCALHOST);
                    // The headers end at the first blank line, and "\r\n\r\n" is four characters
                    // long, so the body starts at headEnd + 4: for "HTTP/1.1 200 OK\r\n\r\n<x/>",
                    // headEnd is 15 and the body starts at index 19, giving "<x/>".
                    int headEnd = response.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    // Both a 200 status and a header end are needed; a 200 without a blank line
                    // gives null, as does a non-200 answer that has a body.
                    result = Constants.HTTP_SUCCESS_OK == ParseStatusCode(response) && headEnd >= 0 ? response.Substring(headEnd + 4) : null;
                }
                else if (HttpStatusCode.Ok != NetworkRequest("GET", uri, null, "", "", out result))
                {
                    // NetworkRequest fills the text for any status it reads without an exception,
                    // so this reset makes only a 200 body reach the caller.
                    result = null;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit();
            return result;
        }

        /// <summary>
        /// Checks that the printer answers LEDM (its discovery tree); on failure sets result.
        /// </summary>
        internal static bool PerformPreChecks(string ipOrPid, DeviceConnection connectionType, string userName, string pwd, ref DeviceLedmActionsResult result)
        {
            LoggerUtil.LogEntry($"connectionType={connectionType}, ipOrPid={ipOrPid}");
            // An empty document fails the check just as null does.
            bool success = !string.IsNullOrEmpty(HttpGetRequest(connectionType, ipOrPid, LedmUri(ipOrPid, Constants.DiscoveryTreeXmlPath)));
            if (!success)
            {
                // Only failure writes result; on success the caller's value is left as it was.
                result = DeviceLedmActionsResult.Failed;
            }
            LoggerUtil.LogExit($"success={success}");
            return success;
        }

        /// <summary>
        /// Whether the printer's product actions manifest offers the action (a ResetType or
        /// RestartType name): every resource the action PUTs must be listed.
        /// </summary>
        internal static bool CheckProductActionsSupport(DeviceConnection connectionType, string ipOrPid, string action)
        {
            LoggerUtil.LogEntry($"action={action}");
            bool supported = false;
            try
            {
                string manifest = HttpGetRequest(connectionType, ipOrPid, LedmUri(ipOrPid, Constants.ProductActionsManifestXmlPath));
                if (!string.IsNullOrEmpty(manifest))
                {
                    var offered = ResourceUris(manifest);
                    string[] needed;
                    switch (action)
                    {
                        // The switch compares strings case-sensitively, so action must be the enum
                        // member's name exactly as written.
                        case nameof(ResetType.FactoryDefaults):
                        case nameof(ResetType.Network):
                            // The FactoryDefaults and Network resets both need the same resource.
                            needed = new[] { Constants.FactoryDefaults };
                            break;
                        case nameof(ResetType.Memory):
                            // A Memory reset needs both resources, and the All below requires
                            // every one of them to be listed.
                            needed = new[] { Constants.ResetOnNextBoot, Constants.PowerCycle };
                            break;
                        case nameof(RestartType.PowerCycle):
                            needed = new[] { Constants.PowerCycle };
                            break;
                        case nameof(RestartType.DirtyPowerCycle):
                            needed = new[] { Constants.DirtyPower };
                            break;
                        default:
                            // An unknown action maps to null, which makes it unsupported whatever
                            // the manifest lists.
                            needed = null;
                            break;
                    }
                    supported = needed != null && needed.All(path => offered.Contains(path, StringComparer.OrdinalIgnoreCase));
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"supported={supported}");
            return supported;
        }

        /// <summary>
        /// Whether the printer updates its firmware by itself (AutomaticUpdate enabled).
        /// </summary>
        internal static bool CheckFirmwareUpdateEnabled(DeviceConnection connectionType, string ipOrPid)
        {
            LoggerUtil.LogEntry();
            bool enabled = false;
            try
            {
                string document = HttpGetRequest(connectionType, ipOrPid, LedmUri(ipOrPid, Constants.FirmwareUpdateDynXmlPath));
                if (!string.IsNullOrEmpty(document))
                {
                    // Trim strips any surrounding braces from the namespace constant, because
                    // XName.Get takes the bare namespace name; only the first AutomaticUpdate
                    // element in document order counts.
                    XElement update = XElement.Parse(document).Descendants(XName.Get(Constants.AutomaticUpdate, Constants.fwudyn.Trim('{', '}'))).FirstOrDefault();
                    // The value is trimmed and lowercased before it is compared, so surrounding
                    // whitespace and capitals do not matter.
                    enabled = update != null && Constants.ENABLED == update.Value.Trim().ToLower();
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"enabled={enabled}");
            return enabled;
        }

        /// <summary>
        /// Whether the printer's discovery tree lists the firmware update document.
        /// </summary>
        internal static bool CheckFirmwareUpdateSupported(DeviceConnection connectionType, string ipOrPid)
        {
            LoggerUtil.LogEntry();
            bool supported = false;
            try
            {
                string tree = HttpGetRequest(connectionType, ipOrPid, LedmUri(ipOrPid, Constants.DiscoveryTreeXmlPath));
                // Each ResourceURI value must equal the path constant as a whole, ignoring case; a
                // value that only contains it does not count.
                supported = !string.IsNullOrEmpty(tree) && ResourceUris(tree).Contains(Constants.FirmwareUpdateDynXmlPath, StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"supported={supported}");
            return supported;
        }

        /// <summary>
        /// The LEDM address of a resource: the IP (IPv6 in brackets) or, for USB, the product id as host.
        /// </summary>
        private static Uri LedmUri(string ipOrPid, string path)
        {
            string host = ipOrPid.Contains(":") && !ipOrPid.StartsWith("[") ? "[" + ipOrPid + "]" : ipOrPid;
            // Over USB this host is never contacted; UsbRequest finds the device by the product
            // id, and only PathAndQuery is sent.
            return new Uri(Constants.HttpsPrefix + host + path);
        }

        /// <summary>
        /// The ResourceURI values of a resource map (discovery tree or manifest).
        /// </summary>
        private static string[] ResourceUris(string document)
        {
            // Parse throws on malformed XML; every caller catches that and reports false.
            return XElement.Parse(document).Descendants(XName.Get(Constants.ResourceURI, Constants.map.Trim('{', '}'))).Select(e => e.Value.Trim()).ToArray();
        }

        private static string AuthorizationHeader(string userName, string pwd)
        {
            // The credentials are "user:pwd" as UTF-8 bytes in Base64, so "a" and "b" give "YTpi";
            // the scheme comes from Constants and the header ends with its own line break.
            return string.IsNullOrEmpty(userName) ? "" : "Authorization: " + Constants.AuthScheme + " " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + pwd)) + "\r\n";
        }

        /// <summary>
        /// One request over HTTPS; the printer's certificate is its own, so any is accepted.
        /// </summary>
        private static HttpStatusCode NetworkRequest(string method, Uri uri, string body, string userName, string pwd, out string responseText)
        {
            responseText = null;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            // 30000 ms is 30 seconds; a timeout throws a WebException that carries no response, so
            // it reaches the caller's catch.
            request.Timeout = 30000;
            request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            if (!string.IsNullOrEmpty(userName))
            {
                request.Headers[HttpRequestHeader.Authorization] = Constants.AuthScheme + " " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + pwd));
            }
            // A null body marks a GET, which gets no content headers and no request stream; an
            // empty string would still send a zero-length body.
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = Constants.MediaTypeText;
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    responseText = reader.ReadToEnd();
                    // Casting through int converts the System.Net status to the Windows.Web.Http
                    // enum by value.
                    return (HttpStatusCode)(int)response.StatusCode;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                // An error status such as 404 arrives as a WebException with a response; its code
                // is returned without reading the body, so responseText stays null.
                LoggerUtil.LogInfo($"{method} {uri.PathAndQuery}: {(int)response.StatusCode}");
                return (HttpStatusCode)(int)response.StatusCode;
            }
        }

        /// <summary>
        /// One raw HTTP request over the bulk pipes of the USB printer with this product id; the
        /// raw response.
        /// </summary>
        private static string UsbRequest(string pid, string request)
        {
            // The product id's string form must equal pid exactly, and the first match is used.
            Device device = new UsbDeviceProvider().GetDiscoveredPrintersList()?.FirstOrDefault(d => d.ProductId.ToString() == pid)
                ?? throw new IOException("no USB printer with product id " + pid);
            // Result blocks the calling thread until the send and the read finish; any failure
            // arrives wrapped in an AggregateException, which callers catch as Exception.
            return Task.Run(async () =>
            {
                // A null device from FromIdAsync becomes an IOException; the using releases the
                // device once the response is read.
                using (UsbDevice usbDevice = await UsbDevice.FromIdAsync(device.ContainerId) ?? throw new IOException("USB printer " + pid + " could not be opened"))
                {
                    await HttpUtil.UsbBulkSendAsync(usbDevice, request);
                    return await HttpUtil.UsbBulkReadResponseAsync(usbDevice);
                }
            }).Result;
        }

        /// <summary>
        /// The status code of a raw HTTP response ("HTTP/1.1 200 OK"), 0 when there is none.
        /// </summary>
        private static int ParseStatusCode(string response)
        {
            // Only the first line counts, split on spaces: "HTTP/1.1 200 OK" gives ["HTTP/1.1",
            // "200", "OK"] and so 200, while null or "" gives a single element and so 0.
            string[] statusLine = (response ?? "").Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Split(' ');
            // A second token that is not a number, such as in "HTTP/1.1 abc", also yields 0.
            return statusLine.Length > 1 && int.TryParse(statusLine[1], out int code) ? code : 0;
        }
    }
}
