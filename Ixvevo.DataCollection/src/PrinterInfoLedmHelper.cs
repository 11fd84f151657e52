/*
 * Reads single settings from a networked printer by fetching XML documents over HTTPS and taking
 * the first matching element from each. Every internal getter follows one pattern: it writes a
 * default to its out parameter, returns false for an empty address, then fetches and parses the
 * XML. Any exception is logged and turned into a false result, including the null reference thrown
 * when FirstOrDefault finds no element. The wireless getters share a two-step path:
 * GetConnectedAdapters lists the adapters that report connected, the first non-USB resource URI is
 * chosen, and GetActiveProfiles fetches that adapter's active profile. Most getters first probe
 * LedmURL.ProductConfig through HttpUtil, but GetFamilyModelName checks the static
 * isPrinterLedmSupported flag instead, and the UUID and product-number getters skip the probe and
 * retry.
 */
namespace Ixvevo.DataCollection 
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Enums;
    using Utils;
    using System.Text.RegularExpressions;
    using System.Text;

    /// <summary>
    /// The only state is isPrinterLedmSupported. Every getter issues fresh HTTP requests, so
    /// calling several wireless getters for one printer fetches the adapter list and the active
    /// profile again each time.
    /// </summary>
    static class PrinterInfoLedmHelper 
    {
        /// <summary>
        /// GetFamilyModelName reads this flag. Nothing in this class sets it, so it stays false
        /// until a caller assigns it, and until then that getter returns false without making any
        /// request.
        /// </summary>
        public static bool isPrinterLedmSupported { set; get; }

        /// <summary>
        /// Takes the interface name of the first connected adapter and maps its lowercase form
        /// through PrinterConfigurations.ConnectionType. The result is true even when the name has
        /// no mapping, and then the out value is Unknown.
        /// </summary>
        internal static bool GetPrinterConnectionType(string ipAddress, out string connectionType)
        {
            LoggerUtil.LogEntry();
            // This is assigned before the empty-address check, so the out parameter holds Unknown
            // on every return path, including the early return.
            connectionType = DataCollectionDefaultValues.Unknown;
            bool status = false;

            // This returns before LogExit, so an empty address leaves only the entry record in the
            // log.
            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                // Null means the product configuration probe returned false, or fetching or
                // parsing the adapter list threw. With no connected adapter the sequence is empty
                // rather than null, so execution continues and fails when Value is read on the
                // missing element.
                if (connectedAdapters != null)
                {
                    // Unlike the wireless getters, this lookup does not skip USB entries, so a
                    // connected USB adapter listed first supplies the name. The deferred filter
                    // from GetConnectedAdapters is evaluated here, inside this try.
                    string adapterName = connectedAdapters.Descendants(HPPrintHelperConstants.HardWareConfigXmlNamespace).Descendants(HPPrintHelperConstants.INameXmlNamespace).FirstOrDefault().Value;
                    // When the lowercase name has no entry, TryGetValue writes null into
                    // connectionType, and the next line puts Unknown back.
                    PrinterConfigurations.ConnectionType.TryGetValue(adapterName.ToLower(), out connectionType);
                    connectionType = connectionType ?? DataCollectionDefaultValues.Unknown;
                    status = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("connectionType={0}, status={1}", connectionType, status));
            return status;
        }

        /// <summary>
        /// Returns the revision found under ProductInformation and Version in the product
        /// configuration. Only a non-empty revision counts as success, so an empty element gives
        /// false with an empty string.
        /// </summary>
        internal static bool GetFirmwareVersion(string ipAddress, out string fwVersion)
        {
            LoggerUtil.LogEntry();
            fwVersion = string.Empty;
            bool status = false;

            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                // The read below happens only when HttpUtil.IsLedmUriSupported accepts the product
                // configuration path. A false answer leaves status false without raising an
                // exception.
                if (HttpUtil.IsLedmUriSupported(ipAddress, LedmURL.ProductConfig))
                {
                    XElement productConfigDyn = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.ProductConfig));
                    fwVersion = productConfigDyn.Descendants(HPPrintHelperConstants.ProductInformationXmlNamespace).Descendants(HPPrintHelperConstants.VersionXmlNamespace).Descendants(HPPrintHelperConstants.RevisionXmlNamespace).FirstOrDefault().Value;

                    if (!string.IsNullOrEmpty(fwVersion))
                    {
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("fwVersion={0}, status={1}", fwVersion, status));
            return status;
        }

        /// <summary>
        /// The active wireless profile stores the SSID as hex text, which ConvertHexToAscii
        /// decodes. Status becomes true as soon as a profile was read, even if decoding failed and
        /// ssid is empty.
        /// </summary>
        internal static bool GetSSID(string ipAddress, out string ssid)
        {
            LoggerUtil.LogEntry();
            string hexSsid = string.Empty;
            ssid = string.Empty;
            bool status = false;

            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null)
                {
                    // Picks the first resource URI whose lowercase text differs from the Usb
                    // constant, so the wireless adapter's path is used when a USB link is also
                    // listed. If no such URI exists, FirstOrDefault returns null and reading Value
                    // throws into the catch.
                    string resourceUri = connectedAdapters.Descendants(HPPrintHelperConstants.ResourceUriXmlNamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;
                    // GetActiveProfiles catches its own errors and returns null, so a failed
                    // profile fetch leaves status false without reaching the catch below.
                    XElement activeProfiles = GetActiveProfiles(ipAddress, resourceUri);

                    if (activeProfiles != null)
                    {
                        hexSsid = activeProfiles.Descendants(HPPrintHelperConstants.AdapterProfileXmlNamespace).Descendants(HPPrintHelperConstants.WifiProfileXmlNamespace).Descendants(HPPrintHelperConstants.IoMgmtSsidLedmXmlnamespace).FirstOrDefault().Value;
                        ssid = ConvertHexToAscii(hexSsid);
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            // Only the status is logged here; the decoded SSID is not written to the exit record.
            LoggerUtil.LogExit(String.Format("status={0}", status));
            return status;
        }

        /// <summary>
        /// Uses the same adapter-then-profile path as GetSSID and returns the associated BSSID with
        /// colons between byte pairs. An empty BSSID element leaves status false even though the
        /// profile was read.
        /// </summary>
        internal static bool GetBSSID(string ipAddress, out string associatedBssid)
        {
            LoggerUtil.LogEntry();
            associatedBssid = string.Empty;
            bool status = false;

            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null)
                {
                    string resourceUri = connectedAdapters.Descendants(HPPrintHelperConstants.ResourceUriXmlNamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;
                    XElement activeProfiles = GetActiveProfiles(ipAddress, resourceUri);

                    if (activeProfiles != null)
                    {
                        associatedBssid = activeProfiles.Descendants(HPPrintHelperConstants.AdapterProfileXmlNamespace).Descendants(HPPrintHelperConstants.WifiProfileXmlNamespace).Descendants(HPPrintHelperConstants.IoMgmtBssIdLedmXmlnamespace).FirstOrDefault().Value;

                        if (!string.IsNullOrEmpty(associatedBssid))
                        {
                            // A value without colons is split into pairs: the pattern matches each
                            // two characters not at the end and appends a colon, so "A1B2C3"
                            // becomes "A1:B2:C3". A value that already contains a colon is kept as
                            // read.
                            if (!associatedBssid.Contains(":"))
                                associatedBssid = Regex.Replace(associatedBssid, "..(?!$)", "$0:");

                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status={0}", status));
            return status;
        }

        /// <summary>
        /// Returns the channel text from the active wireless profile exactly as read, without
        /// parsing it as a number. An empty element still counts as success.
        /// </summary>
        internal static bool GetChannel(string ipAddress, out string channel)
        {
            LoggerUtil.LogEntry();
            channel = string.Empty;
            bool status = false;

            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null)
                {
                    string resourceUri = connectedAdapters.Descendants(HPPrintHelperConstants.ResourceUriXmlNamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;
                    XElement activeProfiles = GetActiveProfiles(ipAddress, resourceUri);

                    if (activeProfiles != null)
                    {
                        channel = activeProfiles.Descendants(HPPrintHelperConstants.AdapterProfileXmlNamespace).Descendants(HPPrintHelperConstants.WifiProfileXmlNamespace).Descendants(HPPrintHelperConstants.IoMgmtChannelLedmXmlnamespace).FirstOrDefault().Value;
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("channel={0}, status={1}", channel, status));
            return status;
        }

        /// <summary>
        /// Unlike the other wireless getters, this needs no profile fetch. It reads the dBm value
        /// from the signal info inside the first connected adapter's hardware configuration and
        /// returns it as text.
        /// </summary>
        internal static bool GetSignalStrength(string ipAddress, out string signalStrength)
        {
            LoggerUtil.LogEntry();
            signalStrength = string.Empty;
            bool status = false;

            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null)
                {
                    signalStrength = connectedAdapters.Descendants(HPPrintHelperConstants.HardWareConfigXmlNamespace).Descendants(HPPrintHelperConstants.IoMgmtWifiNetworkLedmXmlnamespace).Descendants(HPPrintHelperConstants.IoMgmtSignalInfoLedmXmlnamespace).Descendants(HPPrintHelperConstants.IoMgmtdBmLedmXmlnamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;
                    status = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("signalStrength={0}, status={1}", signalStrength, status));
            return status;
        }

        /// <summary>
        /// Reports the active profile's band. An explicit band is returned as read, an Auto setting
        /// becomes Both, and any other text leaves Unknown with a false result.
        /// </summary>
        internal static bool GetFrequencyBand(string ipAddress, out string frequencyBand) 
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            frequencyBand = DataCollectionDefaultValues.Unknown;
            bool status = false;

            if(string.IsNullOrEmpty(ipAddress)) return false;

            try 
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if(connectedAdapters != null) 
                {
                    string resourceUri = connectedAdapters.Descendants(HPPrintHelperConstants.ResourceUriXmlNamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;
                    XElement activeProfiles = GetActiveProfiles(ipAddress, resourceUri);

                    if (activeProfiles != null) 
                    {
                        string band = activeProfiles.Descendants(HPPrintHelperConstants.AdapterProfileXmlNamespace).Descendants(HPPrintHelperConstants.WifiProfileXmlNamespace).Descendants(HPPrintHelperConstants.IoMgmtFrequencyBandLedmXmlnamespace).FirstOrDefault().Value;

                        // The TwoPointFourGHz and FiveGHz checks run before the Auto check, so
                        // text containing either constant is returned raw, not normalized, even if
                        // it also contains Auto.
                        if (band.Contains(Constants.TwoPointFourGHz) || band.Contains(Constants.FiveGHz))
                        {
                            frequencyBand = band;
                            status = true;
                        }
                        else if (band.Contains(Constants.Auto)) 
                        {
                            frequencyBand = DataCollectionDefaultValues.Both;
                            status = true;
                        }
                    }
                }
            } 
            catch(Exception ex) 
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("frequencyBand={0}, status={1}", frequencyBand, status));
            return status;
        }

        /// <summary>
        /// Finds out whether automatic firmware update is on. It first reads the firmware update
        /// capability document and then the configuration document that the capability document
        /// points to. The config value is lowercased and mapped through
        /// PrinterConfigurations.FirmwareUpdate.
        /// </summary>
        internal static bool IsAutoFirmwareUpdateEnabled(string ipAddress, out string autoFWUpdate)
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            autoFWUpdate = DataCollectionDefaultValues.Unknown;
            bool status = false;

            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                if (HttpUtil.IsLedmUriSupported(ipAddress, LedmURL.ProductConfig))
                {
                    // This document is read as raw text and searched for the WebFWUpdate path
                    // first. The FWUpdateJob path is tried only when that one is absent, so a
                    // printer listing both uses the web update configuration. If neither path is
                    // listed, the result stays false with Unknown.
                    string uriData = HttpUtil.ReadData("https://" + ipAddress + LedmURL.FirmwareUpdateDyn);

                    if (!string.IsNullOrEmpty(uriData) && uriData.Contains(LedmURL.WebFWUpdate))
                    {
                        // First throws when the element is missing, and the catch turns that into
                        // false. An unmapped value still returns true, with Unknown as the out
                        // value.
                        string autoUpdate = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.WebFWUpdateConfig)).Descendants(HPPrintHelperConstants.FirmwareUpdateDynXmlNamespace).First().Value;

                        if (!string.IsNullOrEmpty(autoUpdate)) 
                        {
                            PrinterConfigurations.FirmwareUpdate.TryGetValue(autoUpdate.ToLower(), out autoFWUpdate);
                            autoFWUpdate = autoFWUpdate ?? DataCollectionDefaultValues.Unknown;
                            status = true;
                        }
                    }
                    else if(!string.IsNullOrEmpty(uriData) && uriData.Contains(LedmURL.FWUpdateJob))
                    {
                        string autoUpdate = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.FWUpdateJobConfig)).Descendants(HPPrintHelperConstants.FirmwareUpdateDynXmlNamespace).First().Value;

                        if (!string.IsNullOrEmpty(autoUpdate)) 
                        {
                            PrinterConfigurations.FirmwareUpdate.TryGetValue(autoUpdate.ToLower(), out autoFWUpdate);
                            autoFWUpdate = autoFWUpdate ?? DataCollectionDefaultValues.Unknown;
                            status = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");               
                status = false;
            }

            LoggerUtil.LogExit(String.Format("autoFWUpdate={0}, status={1}", autoFWUpdate, status));
            return status;
        }

        /// <summary>
        /// Succeeds with the out value Connected when at least one adapter reports connected and
        /// has an IsConnected element. With no connected adapter the element lookup throws, and the
        /// result is false with Unknown.
        /// </summary>
        internal static bool GetConnectionState(string ipAddress, out string isConnected) 
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            isConnected = DataCollectionDefaultValues.Unknown;
            bool status = false;

            if(string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null) 
                {
                    isConnected = connectedAdapters.Descendants(HPPrintHelperConstants.HardWareConfigXmlNamespace).Descendants(HPPrintHelperConstants.IsConnectedXmlNamespace).FirstOrDefault().Value;

                    isConnected = DataCollectionDefaultValues.Connected;             

                    status = true;
                }
            } 
            catch(Exception ex) 
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("isConnected={0}, status={1}", isConnected, status));
            return status;
        }

        /// <summary>
        /// Maps the first non-USB interface name among connected adapters through
        /// NetworkInterfaceNameMap. An unmapped name still returns true with Unknown.
        /// </summary>
        internal static bool GetNetworkInterfaceName(string ipAddress, out string networkInterfaceName) 
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            networkInterfaceName = DataCollectionDefaultValues.Unknown;

            if(string.IsNullOrEmpty(ipAddress)) return status;

            try 
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null) 
                {
                    string name = connectedAdapters.Descendants(HPPrintHelperConstants.HardWareConfigXmlNamespace).Descendants(HPPrintHelperConstants.INameXmlNamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;

                    PrinterConfigurations.NetworkInterfaceNameMap.TryGetValue(name.ToLower(), out networkInterfaceName);
                    networkInterfaceName = networkInterfaceName ?? DataCollectionDefaultValues.Unknown;

                    status = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// Reads the resource type under ResourceNode and ResourceType, skipping USB entries, and
        /// maps its lowercase form through NetworkInterfaceTypeMap. An unmapped type still returns
        /// true with Unknown.
        /// </summary>
        internal static bool GetNetworkInterfaceType(string ipAddress, out string networkInterfaceType) 
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            networkInterfaceType = DataCollectionDefaultValues.Unknown;

            if (string.IsNullOrEmpty(ipAddress)) return status;

            try
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null) 
                {
                    string type = connectedAdapters.Descendants(HPPrintHelperConstants.ResourceNodeXmlNamespace).Descendants(HPPrintHelperConstants.ResourceTypeXmlNamespace).Descendants(HPPrintHelperConstants.IoMgmtResourceTypeLedmXmlnamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;

                    PrinterConfigurations.NetworkInterfaceTypeMap.TryGetValue(type.ToLower(), out networkInterfaceType);
                    networkInterfaceType = networkInterfaceType ?? DataCollectionDefaultValues.Unknown;

                    status = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// Reads whether one IP protocol version is enabled on the connected adapter. It fetches
        /// the protocol document that sits below that adapter's resource URI and returns the
        /// element's text unchanged.
        /// </summary>
        internal static bool CheckInternetProtocolStatus(string ipAddress, string ipVersion, out string protocolStatus) 
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress + ", ipVersion=" + ipVersion);
            bool status = false;
            protocolStatus = DataCollectionDefaultValues.Unknown;

            if (string.IsNullOrEmpty(ipAddress)) return status;

            try 
            {
                IEnumerable<XElement> connectedAdapters = GetConnectedAdapters(ipAddress);

                if (connectedAdapters != null) 
                {
                    // Only URIs nested under ResourceNode and ResourceLink are considered here,
                    // which is narrower than the descendant search the wireless getters use.
                    string resourceUri = connectedAdapters.Descendants(HPPrintHelperConstants.ResourceNodeXmlNamespace).Descendants(HPPrintHelperConstants.ResourceLinkXmlNamespace).Descendants(HPPrintHelperConstants.ResourceUriXmlNamespace).Where(x => x.Value.ToLower() != DataCollectionDefaultValues.Usb).FirstOrDefault().Value;
                    // The request path is the address, then the adapter's resource URI, then the
                    // Protocol suffix. XElement.Parse throws on an empty or malformed body, and
                    // the catch below turns that into false.
                    XElement protocols = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + resourceUri + LedmURL.Protocol));

                    if (protocols != null) 
                    {
                        // The element name is built by appending ipVersion to the IoMgmt namespace
                        // name. The caller has to pass the exact suffix the printer uses, or
                        // FirstOrDefault yields null and the call fails.
                        protocolStatus = protocols.Descendants(HPPrintHelperConstants.IoMgmtProtocolLedmXmlnamespace).Descendants(HPPrintHelperConstants.IoMgmtLedmXmlNamespace + ipVersion).FirstOrDefault().Value;
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// Returns the serial number from the product configuration. Success needs only a parsed
        /// document that contains the element; an empty serial number still counts.
        /// </summary>
        internal static bool GetSerialNumber(string ipAddress, out string serialNumber) 
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            serialNumber = string.Empty;

            if(string.IsNullOrEmpty(ipAddress)) return status;

            try
            {
                if (HttpUtil.IsLedmUriSupported(ipAddress, LedmURL.ProductConfig)) 
                {
                    XElement xml = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.ProductConfig));

                    if(xml != null) 
                    {
                        // Elements checks only direct children of the root, so ProductInformation
                        // must sit at the top level of the document. The serial number itself may
                        // be nested at any depth inside it.
                        serialNumber = xml.Elements(HPPrintHelperConstants.ProductInformationXmlNamespace).Descendants(HPPrintHelperConstants.SerialNumberXmlNamespace).FirstOrDefault().Value;
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// Reads the UUID from the product configuration without the support probe, retrying the
        /// request when an attempt fails.
        /// </summary>
        internal static bool GetPrinterUuid(string ipAddress, out string printerUUid)
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            printerUUid = string.Empty;

            int retryCount = 3;
            if (string.IsNullOrEmpty(ipAddress)) return status;

            // The post-decrement test passes for 3, 2, 1 and 0, so the request runs at most four
            // times and stops at the first success. An attempt that throws is logged and retried
            // at once, with no delay.
            while (retryCount-- >= 0)         // retrying three times when this method fails.
            {
                try
                {
                    XElement xml = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.ProductConfig));

                    if (xml != null)
                    {
                        // A document without the UUID element throws here on every attempt, so the
                        // call uses all four attempts before returning false.
                        printerUUid = xml.Elements(HPPrintHelperConstants.ProductInformationXmlNamespace).Descendants(HPPrintHelperConstants.UUIDXmlNamespace).FirstOrDefault().Value;
                        status = true;
                        break;
                    }
                    else
                    {
                        // Blocks the calling thread until the 500 ms delay finishes before the
                        // next attempt.
                        Task.Run(async () => await Task.Delay(500)).Wait();
                    }
                }
                catch (Exception ex)
                {
                    LoggerUtil.LogException(ex, "");
                    status = false;
                }
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// The probe checks the product configuration path, but the host name is read from a
        /// different document, LedmURL.IoMgmtConfig. IoDeviceConfig must be a direct child of its
        /// root.
        /// </summary>
        internal static bool GetHostName(string ipAddress, out string hostName)
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            hostName = string.Empty;

            if (string.IsNullOrEmpty(ipAddress)) return status;

            try
            {
                if (HttpUtil.IsLedmUriSupported(ipAddress, LedmURL.ProductConfig))
                {
                    XElement xml = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.IoMgmtConfig));

                    if (xml != null)
                    {
                        hostName = xml.Elements(HPPrintHelperConstants.IoMgmtIoDeviceConfigLedmXmlnamespace).Descendants(HPPrintHelperConstants.IoMgmtHostNameLedmXmlNamespace).FirstOrDefault().Value;
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// Returns null when the probe fails or the adapter list cannot be fetched or parsed; both
        /// cases are logged here. Otherwise it returns a possibly empty sequence of adapters that
        /// report connected.
        /// </summary>
        private static IEnumerable<XElement> GetConnectedAdapters(string ipAddress)
        {
            IEnumerable<XElement> adapters = null;
            try
            {
                if (HttpUtil.IsLedmUriSupported(ipAddress, LedmURL.ProductConfig))
                {
                    XElement xml = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.Adapter));

                    if (xml != null) 
                    {
                        // The query is deferred: the filter runs only when a caller enumerates the
                        // result, so a hardware config without an IsConnected element throws
                        // inside the caller's try. The comparison with True is an exact,
                        // case-sensitive match, and one connected hardware config is enough to
                        // include an adapter.
                        adapters = xml.Elements(HPPrintHelperConstants.AdapterXmlNamespace).Where(adapter => adapter.Elements(HPPrintHelperConstants.HardWareConfigXmlNamespace).Any(hwConfig => hwConfig.Element(HPPrintHelperConstants.IsConnectedXmlNamespace).Value == HPPrintHelperConstants.True));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return adapters;
        }

        /// <summary>
        /// Returns null when the address or URI is empty, or after logging any fetch or parse
        /// error. Callers treat null as no profile and report false.
        /// </summary>
        private static XElement GetActiveProfiles(string ipAddress, string resourceUri)
        {
            XElement activeProfiles = null;
            try
            {
                if (!string.IsNullOrEmpty(ipAddress) && !string.IsNullOrEmpty(resourceUri))
                {
                    activeProfiles = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + resourceUri + LedmURL.ActiveProfiles));
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return activeProfiles;
        }

        /// <summary>
        /// Decides from the SSID text alone, through a case-insensitive search for "guest", so
        /// "Home-Guest" counts. The return value is false both when the SSID lookup fails and when
        /// the SSID does not contain the word, so callers cannot tell those cases apart.
        /// </summary>
        internal static bool IsConnectedToGuestNetwork(string ipAddress, out bool IsConnectedToGuestNetwork)
        {
            LoggerUtil.LogEntry();
            string ssid = string.Empty;
            IsConnectedToGuestNetwork = false;
            bool status = false;

            if (string.IsNullOrEmpty(ipAddress)) return false;

            try
            {
                if (GetSSID(ipAddress, out ssid) && !string.IsNullOrEmpty(ssid))
                {
                    ssid = ssid.ToLower();

                    if (ssid.Contains("guest"))
                    {
                        IsConnectedToGuestNetwork = true;
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                IsConnectedToGuestNetwork = false;
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// Follows the same unprobed retry pattern as GetPrinterUuid, reading ProductNumber from
        /// the top-level ProductInformation element.
        /// </summary>
        internal static bool GetProductNumber(string ipAddress, out string productNumber) 
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            productNumber = string.Empty;

            int count = 3;
            if (string.IsNullOrEmpty(ipAddress)) return status;

            // The loop tests 3, 2, 1 and 0, allowing up to four requests. A missing element throws
            // and is retried just like a failed request.
            while(count-- >= 0)         // retrying three times when this method fails.
            {
                try 
                {
                    XElement xml = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.ProductConfig));

                    if(xml != null) 
                    {
                        productNumber = xml.Elements(HPPrintHelperConstants.ProductInformationXmlNamespace).Descendants(HPPrintHelperConstants.ProductNumberXmlNamespace).FirstOrDefault().Value;
                        status = true;
                        break;
                    } 
                    else 
                    {
                        Task.Run(async () => await Task.Delay(500)).Wait();
                    }
                }
                catch (Exception ex)
                {
                    LoggerUtil.LogException(ex, "");
                    status = false;
                }
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        /// <summary>
        /// Makes no probe request. It reads the model family only when isPrinterLedmSupported was
        /// set to true beforehand, and returns false otherwise.
        /// </summary>
        internal static bool GetFamilyModelName(string ipAddress, out string modelname)
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            modelname = string.Empty;

            if (string.IsNullOrEmpty(ipAddress)) return status;

            try
            {
                if (isPrinterLedmSupported)
                {
                    XElement xml = XElement.Parse(HttpUtil.ReadData("https://" + ipAddress + LedmURL.ProductConfig));

                    if (xml != null)
                    {
                        modelname = xml.Elements(HPPrintHelperConstants.ProductInformationXmlNamespace).Descendants(HPPrintHelperConstants.MakeAndModelFamilyXmlNamespace).FirstOrDefault().Value;
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }

        private static string ConvertHexToAscii(string hexString) 
        {
            string ascii = string.Empty;

            try 
            {
                if(!string.IsNullOrEmpty(hexString)) 
                {
                    // Parses two characters starting at each even index as one base-16 byte, so
                    // "4869" becomes bytes 0x48 and 0x69. An odd-length string makes the last
                    // Substring run past the end, and non-hex text throws a FormatException; both
                    // are caught, leaving an empty string.
                    byte[] bytes = Enumerable.Range(0, hexString.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hexString.Substring(x, 2), 16)).ToArray();
                    // Encoding.ASCII turns every byte above 0x7F into '?', so non-ASCII SSID bytes
                    // do not come through unchanged.
                    ascii = Encoding.ASCII.GetString(bytes);
                }
            } 
            catch (Exception ex) 
            {
                LoggerUtil.LogException(ex, "");
            }

            return ascii;
        }

        /// <summary>
        /// Wraps the HttpUtil probe on the product configuration path and maps any exception to
        /// false. It does not update isPrinterLedmSupported; callers must set that flag themselves.
        /// </summary>
        internal static bool IsLedmUriSupported(string ipAddress)
        {
            LoggerUtil.LogEntry("ipAddress=" + ipAddress);
            bool status = false;
            if (string.IsNullOrEmpty(ipAddress)) return status;

            try
            {
                if (HttpUtil.IsLedmUriSupported(ipAddress, LedmURL.ProductConfig))
                {
                    status = true;
                }
            }
            catch(Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                status = false;
            }

            LoggerUtil.LogExit(String.Format("status = {0}", status));
            return status;
        }
    }
}
