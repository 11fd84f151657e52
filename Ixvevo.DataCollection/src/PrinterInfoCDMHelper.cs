using CDMBaseObjects;
using Ixvevo.DataCollection.Utils;
using Newtonsoft.Json.Linq;
using System;

namespace Ixvevo.DataCollection
{
    /// <summary>
    /// PrinterInfoCDMHelper contains methods to collect different printer info using cdm methods.
    /// </summary>
    internal static class PrinterInfoCDMHelper
    {
        /// <summary>
        /// Always reports the resource as unsupported regardless of the arguments; the Get methods
        /// consult HttpUtil.IsCDMuriSupported instead.
        /// </summary>
        internal static bool IsCDMUriSupported(string ipOrHostName, string resourcePath)
        {
            var isSupported = false;
            return isSupported;
        }

        /// <summary>
        /// Get Firmware Version.
        /// </summary>
        internal static bool GetFirmwareVersion(string ipAddress, out string fwVersion)
        {
            LoggerUtil.LogEntry(' ', nameof(GetFirmwareVersion), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            JObject resourceResult = null;
            string url = string.Empty;
            fwVersion = string.Empty;
            bool isFwRetrived = false;
            string prefixUrl = "https://";

            // An empty or null address returns before any logging of exit, so only the entry is
            // logged for this case.
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                // Reading is attempted only when the printer reports the identity resource as
                // supported; otherwise no request is made and the method returns false with an
                // empty version.
                if (HttpUtil.IsCDMuriSupported(ipAddress, "/cdm/system/v1/identity"))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    // The resource is always fetched over HTTPS on the default port; ipAddress is
                    // concatenated directly, so it must be a bare host or IPv4 address without
                    // scheme or path.
                    resourceResult = JObject.Parse(HttpUtil.ReadData(prefixUrl + ipAddress + "/cdm/system/v1/identity"));

                    // A missing "firmwareVersion" property makes SelectToken return null and the
                    // Value call throw; the catch below turns that into a false result with
                    // fwVersion left empty.
                    adapterConfig.FirmwareVersion = resourceResult.SelectToken("firmwareVersion").Value<string>();

                    if (!String.IsNullOrEmpty(adapterConfig.FirmwareVersion))
                    {
                        fwVersion = adapterConfig.FirmwareVersion.ToString();
                        isFwRetrived = true;
                    }
                }
            }
            catch (Exception exe)
            {
                LoggerUtil.LogException(exe, "", nameof(GetFirmwareVersion),
                    @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            }
            LoggerUtil.LogExit(string.Format("fwVersion={0},status={1}", fwVersion, isFwRetrived),
                nameof(GetFirmwareVersion), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isFwRetrived;
        }

        /// <summary>
        /// GetPrinterConnectionType
        /// </summary>
        internal static bool GetPrinterConnectionType(string ipAddress, out string ConnectionType)
        {
            LoggerUtil.LogEntry(' ', nameof(GetPrinterConnectionType), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            ConnectionType = "unknown";
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetPrinterConnectionType), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }
        /// <summary>
        /// GetSSID
        /// </summary>
        internal static bool GetSSID(string ipAddress, out string ssid)
        {
            LoggerUtil.LogEntry(' ', nameof(GetSSID), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            ssid = string.Empty;
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetSSID), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }

        /// <summary>
        ///  GetBSSID
        /// </summary>
        internal static bool GetBSSID(string ipAddress, out string associatedBssid)
        {
            LoggerUtil.LogEntry(' ', nameof(GetBSSID), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            associatedBssid = string.Empty;
            bool isRetrived = false;
            JObject resourceResult = null;
            string url = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                // Support is checked against the ioAdapters collection, but the read below goes to
                // the wifi0 adapter's config; a printer that exposes the collection without a
                // wifi0 adapter fails in ReadData or parsing and is handled by the catch.
                if (HttpUtil.IsCDMuriSupported(ipAddress, "/cdm/ioConfig/v2/ioAdapters"))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    resourceResult = JObject.Parse(HttpUtil.ReadData("https://" + ipAddress + "/cdm/ioConfig/v2/ioAdapters/wifi0/adapterConfig"));

                    //AssociatedBssid
                    adapterConfig.AssociatedBssid = resourceResult.SelectToken("wifiStationConfig.wirelessNetwork.bssid").Value<string>();

                    if (!String.IsNullOrEmpty(adapterConfig.AssociatedBssid))
                    {
                        associatedBssid = adapterConfig.AssociatedBssid.ToString();
                        isRetrived = true;
                    }
                }
            }
            catch (Exception exe)
            {
                LoggerUtil.LogException(exe, "", nameof(GetBSSID),
                    @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            }
            LoggerUtil.LogExit(string.Format("associatedBssid={0},status={1}", associatedBssid, isRetrived),
                nameof(GetBSSID), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }

        /// <summary>
        /// get channel number
        /// </summary>
        internal static bool GetChannel(string ipAddress, out string channel)
        {
            LoggerUtil.LogEntry(' ', nameof(GetChannel), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            channel = string.Empty;


            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetChannel), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }

        /// <summary>
        /// get signal strength
        /// </summary>
        internal static bool GetSignalStrength(string ipAddress, out string signalStrength)
        {
            LoggerUtil.LogEntry(' ', nameof(GetSignalStrength), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            signalStrength = string.Empty;
            bool isRetrived = false;
            JObject resourceResult = null;
            string url = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                if (HttpUtil.IsCDMuriSupported(ipAddress, "/cdm/ioConfig/v2/ioAdapters"))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    resourceResult = JObject.Parse(HttpUtil.ReadData("https://" + ipAddress + "/cdm/ioConfig/v2/ioAdapters/wifi0/adapterConfig"));

                    //Signal Strength "signalStrength"
                    adapterConfig.SignalStrength = resourceResult.SelectToken("wifiStationConfig.wirelessNetwork.signalStrength.signalStrength").Value<string>();

                    if (!String.IsNullOrEmpty(adapterConfig.SignalStrength))
                    {
                        signalStrength = adapterConfig.SignalStrength.ToString();
                        isRetrived = true;
                    }
                }
            }
            catch (Exception exe)
            {
                LoggerUtil.LogException(exe, "", nameof(GetSignalStrength),
                    @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            }
            LoggerUtil.LogExit(string.Format("signalStrength={0},status={1}", signalStrength, isRetrived),
                nameof(GetSignalStrength), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }
        /// <summary>
        /// get frequency band
        /// </summary>
        internal static bool GetFrequencyBand(string ipAddress, out string band)
        {
            LoggerUtil.LogEntry(' ', nameof(GetFrequencyBand), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            // The band defaults to "unknown" rather than empty, so callers see "unknown" both when
            // the read fails and when the printer reports an unrecognised band.
            band = "unknown";
            bool isRetrived = false;
            JObject resourceResult = null;
            string url = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                if (HttpUtil.IsCDMuriSupported(ipAddress, "/cdm/ioConfig/v2/ioAdapters"))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    resourceResult = JObject.Parse(HttpUtil.ReadData("https://" + ipAddress + "/cdm/ioConfig/v2/ioAdapters/wifi0/adapterConfig"));

                    //frequency band
                    adapterConfig.Band = resourceResult.SelectToken("wifiStationConfig.band").Value<string>();

                    if (!String.IsNullOrEmpty(adapterConfig.Band))
                    {
                        // The "band2pt4Or5Ghz" check must stay first: that value also contains
                        // "5Ghz", so testing "5Ghz" earlier would report a dual-band adapter as
                        // "5GHz". The "2pt4Ghz" test likewise precedes "5Ghz" so the more specific
                        // match wins.
                        if (adapterConfig.Band.Contains("band2pt4Or5Ghz"))
                        {
                            band = "both";
                        }
                        else if (adapterConfig.Band.Contains("2pt4Ghz"))
                        {
                            band = "2.4GHz";
                        }
                        else if (adapterConfig.Band.Contains("5Ghz"))
                        {
                            band = "5GHz";
                        }
                        else
                        {
                            band = "unknown";
                        }

                        // Success is reported for any non-empty band value, including one that
                        // matches none of the known patterns and maps to "unknown"; only a
                        // missing, null or empty value leaves the result false.
                        isRetrived = true;
                    }
                }
            }
            catch (Exception exe)
            {
                LoggerUtil.LogException(exe, "", nameof(GetFrequencyBand),
                    @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            }
            LoggerUtil.LogExit(string.Format("band={0},status={1}", band, isRetrived),
                nameof(GetFrequencyBand), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }

        /// <summary>
        /// get Auto update bit Enabled
        /// </summary>
        internal static bool IsAutoFirmwareUpdateEnabled(string ipAddress, out string autoFWUpdateEnable)
        {
            LoggerUtil.LogEntry(' ', nameof(IsAutoFirmwareUpdateEnabled), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            autoFWUpdateEnable = "unknown";
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(IsAutoFirmwareUpdateEnabled), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }

        /// <summary>
        /// GetConnectionState
        /// </summary>
        internal static bool GetConnectionState(string ipAddress, out string IsConnected)
        {
            LoggerUtil.LogEntry(' ', nameof(GetConnectionState), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            IsConnected = "unknown";
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetConnectionState), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }

        /// <summary>
        /// IsConnectedToGuestNetwork
        /// </summary>
        internal static bool IsConnectedToGuestNetwork(string ipAddress, out bool IsConnectedToGuestNetwork)
        {
            LoggerUtil.LogEntry(' ', nameof(IsConnectedToGuestNetwork), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            IsConnectedToGuestNetwork = false;
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(IsConnectedToGuestNetwork), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");
            return isRetrived;
        }


        /// <summary>
        /// GetNetworkInterfaceType
        /// </summary>
        internal static bool GetNetworkInterfaceType(string ipAddress, out string networkInterfaceType)
        {
            LoggerUtil.LogEntry(' ', nameof(GetNetworkInterfaceType), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            networkInterfaceType = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetNetworkInterfaceType), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

        /// <summary>
        /// GetNetworkInterfaceName
        /// </summary>
        internal static bool GetNetworkInterfaceName(string ipAddress, out string networkInterfaceName)
        {
            LoggerUtil.LogEntry(' ', nameof(GetNetworkInterfaceName), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            networkInterfaceName = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetNetworkInterfaceName), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

        /// <summary>
        /// GetIPV4Status
        /// </summary>
        internal static bool GetIPV4Status(string ipAddress, out string ipv4Status)
        {
            LoggerUtil.LogEntry(' ', nameof(GetIPV4Status), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            ipv4Status = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetIPV4Status), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

        /// <summary>
        /// GetIPV6Status
        /// </summary>
        internal static bool GetIPV6Status(string ipAddress, out string ipv6Status)
        {
            LoggerUtil.LogEntry(' ', nameof(GetIPV6Status), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            ipv6Status = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetIPV6Status), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }
        /// <summary>
        /// Gets Serial Number of the printer.
        /// </summary>
        internal static bool GetSerialNumber(string ipAddress, out string serialNumber)
        {
            LoggerUtil.LogEntry(' ', nameof(GetSerialNumber), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            serialNumber = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetSerialNumber), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

        /// <summary>
        /// Gets Hostname of the printer.
        /// </summary>
        internal static bool GetHostname(string ipAddress, out string hostname)
        {
            LoggerUtil.LogEntry(' ', nameof(GetHostname), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            hostname = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetHostname), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

        /// <summary>
        /// Gets ProductNumber of the printer.
        /// </summary>
        internal static bool GetProductNumber(string ipAddress, out string productNumber)
        {
            LoggerUtil.LogEntry(' ', nameof(GetProductNumber), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            productNumber = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetProductNumber), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

        /// <summary>
        /// Gets Model Name of the printer.
        /// </summary>
        internal static bool GetFamilyModelName(string ipAddress, out string modelname)
        {
            LoggerUtil.LogEntry(' ', nameof(GetFamilyModelName), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            modelname = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetFamilyModelName), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

        /// <summary>
        /// Gets Printer UID from printer.
        /// </summary>
        internal static bool GetPrinterUuid(string ipAddress, out string printerUUid)
        {
            LoggerUtil.LogEntry(' ', nameof(GetPrinterUuid), FileNamePath: @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            bool isRetrived = false;
            printerUUid = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived),
                nameof(GetPrinterUuid), @"F:\jnks\workspace\Modern_Psdr_Master_Non_UCDE\DataCollection\DataCollector\PrinterInfo\PrinterInfoCDMHelper.cs");

            return isRetrived;
        }

    }
}
