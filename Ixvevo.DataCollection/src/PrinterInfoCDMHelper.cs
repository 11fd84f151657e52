/*
 * Reads single printer properties over CDM: each getter builds an https URL from the given address
 * and a resource path in Constants, checks support through HttpUtil.IsCDMuriSupported, fetches
 * JSON with HttpUtil.ReadData and takes one field by JSON path. All getters share one contract:
 * the out value is preset to a default, the bool result is true only when a value was obtained,
 * and LoggerUtil records entry and exit. Only the firmware, BSSID, signal strength and band
 * getters read from the device; the rest check the address and return false with their default. No
 * state is shared, so each call makes its own requests and the calls can run in any order.
 */
using CDMBaseObjects;
using Ixvevo.DataCollection.Enums;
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
        /// Returns false for every host and path without contacting the device; the getters below
        /// check support through HttpUtil.IsCDMuriSupported instead.
        /// </summary>
        internal static bool IsCDMUriSupported(string ipOrHostName, string resourcePath)
        {
            return false;
        }

        /// <summary>
        /// Get Firmware Version.
        /// </summary>
        internal static bool GetFirmwareVersion(string ipAddress, out string fwVersion)
        {
            LoggerUtil.LogEntry();

            JObject resourceResult = null;
            // The out value must be assigned before any return, so it is set first; an empty
            // string is what callers get whenever no version is read.
            fwVersion = string.Empty;
            bool isFwRetrived = false;

            // A null or empty address returns false before the try block, so LogExit is not
            // reached and only the entry is logged for this case.
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                // The read happens only when the device reports the identity resource as
                // supported; otherwise the method falls through to return false.
                if (HttpUtil.IsCDMuriSupported(ipAddress, Constants.DeviceIdentity))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    // JObject.Parse throws if the response is not a JSON object, and the catch
                    // below handles that.
                    resourceResult = JObject.Parse(HttpUtil.ReadData("https://" + ipAddress + Constants.DeviceIdentity));

                    // If the path is missing, SelectToken yields null and the Value call throws,
                    // which lands in the catch and leaves fwVersion empty; AdapterConfig only
                    // holds the value in between.
                    adapterConfig.FirmwareVersion = resourceResult.SelectToken(Constants.FirmwareVersion).Value<string>();

                    // An empty version counts as not retrieved, so a true result always comes with
                    // a non-empty fwVersion.
                    if (!String.IsNullOrEmpty(adapterConfig.FirmwareVersion))
                    {
                        fwVersion = adapterConfig.FirmwareVersion;
                        isFwRetrived = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, parse and missing-token exceptions are all logged and swallowed, and
                // the caller sees false.
                LoggerUtil.LogException(ex, "");
            }
            LoggerUtil.LogExit(string.Format("fwVersion={0},status={1}", fwVersion, isFwRetrived));
            return isFwRetrived;
        }

        /// <summary>
        /// GetPrinterConnectionType
        /// </summary>
        internal static bool GetPrinterConnectionType(string ipAddress, out string ConnectionType)
        {
            LoggerUtil.LogEntry();

            // No device read follows the address check, so callers always get false with
            // "unknown".
            ConnectionType = "unknown";
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));
            return isRetrived;
        }
        /// <summary>
        /// GetSSID
        /// </summary>
        internal static bool GetSSID(string ipAddress, out string ssid)
        {
            LoggerUtil.LogEntry();

            // As with the connection type, the result is always false and ssid stays empty.
            ssid = string.Empty;
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));
            return isRetrived;
        }

        /// <summary>
        ///  GetBSSID
        /// </summary>
        internal static bool GetBSSID(string ipAddress, out string associatedBssid)
        {
            LoggerUtil.LogEntry();

            associatedBssid = string.Empty;
            bool isRetrived = false;
            JObject resourceResult = null;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                // Support is checked on Constants.CDMadapters, but the data is read from
                // Constants.CDMadaptersConfig, so both resources must answer for a BSSID to come
                // back.
                if (HttpUtil.IsCDMuriSupported(ipAddress, Constants.CDMadapters))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    // The BSSID comes from wifiStationConfig.wirelessNetwork.bssid, and a missing
                    // segment in that path throws into the catch.
                    resourceResult = JObject.Parse(HttpUtil.ReadData("https://" + ipAddress + Constants.CDMadaptersConfig));

                    //AssociatedBssid
                    adapterConfig.AssociatedBssid = resourceResult.SelectToken("wifiStationConfig.wirelessNetwork.bssid").Value<string>();

                    // A present but empty BSSID leaves associatedBssid empty and the result false.
                    if (!String.IsNullOrEmpty(adapterConfig.AssociatedBssid))
                    {
                        associatedBssid = adapterConfig.AssociatedBssid;
                        isRetrived = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }
            LoggerUtil.LogExit(string.Format("associatedBssid={0},status={1}", associatedBssid, isRetrived));
            return isRetrived;
        }

        /// <summary>
        /// get channel number
        /// </summary>
        internal static bool GetChannel(string ipAddress, out string channel)
        {
            LoggerUtil.LogEntry();

            // The channel is never read; the method returns false with an empty channel once the
            // address check passes.
            channel = string.Empty;


            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));
            return isRetrived;
        }

        /// <summary>
        /// get signal strength
        /// </summary>
        internal static bool GetSignalStrength(string ipAddress, out string signalStrength)
        {
            LoggerUtil.LogEntry();

            signalStrength = string.Empty;
            bool isRetrived = false;
            JObject resourceResult = null;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                // Uses the same support check and adapter config read as GetBSSID, so a failure in
                // either gives false here too.
                if (HttpUtil.IsCDMuriSupported(ipAddress, Constants.CDMadapters))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    // The value is taken from the nested signalStrength.signalStrength field as a
                    // string with no numeric conversion, so callers get the device's text as sent.
                    resourceResult = JObject.Parse(HttpUtil.ReadData("https://" + ipAddress + Constants.CDMadaptersConfig));

                    //Signal Strength "signalStrength"
                    adapterConfig.SignalStrength = resourceResult.SelectToken("wifiStationConfig.wirelessNetwork.signalStrength.signalStrength").Value<string>();

                    if (!String.IsNullOrEmpty(adapterConfig.SignalStrength))
                    {
                        signalStrength = adapterConfig.SignalStrength;
                        isRetrived = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }
            LoggerUtil.LogExit(string.Format("signalStrength={0},status={1}", signalStrength, isRetrived));
            return isRetrived;
        }
        /// <summary>
        /// get frequency band
        /// </summary>
        internal static bool GetFrequencyBand(string ipAddress, out string band)
        {
            LoggerUtil.LogEntry();

            // "unknown" stays in band when the read fails or throws.
            band = "unknown";
            bool isRetrived = false;
            JObject resourceResult = null;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            try
            {
                if (HttpUtil.IsCDMuriSupported(ipAddress, Constants.CDMadapters))
                {
                    AdapterConfig adapterConfig = new AdapterConfig();

                    // Same adapter config resource as the BSSID and signal getters, read again on
                    // each call.
                    resourceResult = JObject.Parse(HttpUtil.ReadData("https://" + ipAddress + Constants.CDMadaptersConfig));

                    //frequency band
                    adapterConfig.Band = resourceResult.SelectToken("wifiStationConfig.band").Value<string>();

                    if (!String.IsNullOrEmpty(adapterConfig.Band))
                    {
                        // Order matters: "band2pt4Or5Ghz" also contains "5Ghz", so testing the
                        // combined value first keeps it from being reported as 5 GHz. For example,
                        // "band2pt4Or5Ghz" gives "both", while "band5Ghz" fails the first two
                        // tests and gives Constants.FiveGHz.
                        if (adapterConfig.Band.Contains("band2pt4Or5Ghz"))
                        {
                            band = "both";
                        }
                        else if (adapterConfig.Band.Contains("2pt4Ghz"))
                        {
                            band = Constants.TwoPointFourGHz;
                        }
                        else if (adapterConfig.Band.Contains("5Ghz"))
                        {
                            band = Constants.FiveGHz;
                        }
                        else
                        {
                            band = "unknown";
                        }

                        // Any non-empty band counts as retrieved, including one that falls to
                        // "unknown" in the else branch, so a true result with "unknown" means the
                        // device sent a value none of the tests matched.
                        isRetrived = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }
            LoggerUtil.LogExit(string.Format("band={0},status={1}", band, isRetrived));
            return isRetrived;
        }

        /// <summary>
        /// get Auto update bit Enabled
        /// </summary>
        internal static bool IsAutoFirmwareUpdateEnabled(string ipAddress, out string autoFWUpdateEnable)
        {
            LoggerUtil.LogEntry();

            // Although the result reads like a flag, it is passed out as a string, and it stays
            // "unknown" because no read follows the address check.
            autoFWUpdateEnable = "unknown";
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));
            return isRetrived;
        }

        /// <summary>
        /// GetConnectionState
        /// </summary>
        internal static bool GetConnectionState(string ipAddress, out string IsConnected)
        {
            LoggerUtil.LogEntry();

            // Always returns false with IsConnected left as "unknown".
            IsConnected = "unknown";
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));
            return isRetrived;
        }

        /// <summary>
        /// IsConnectedToGuestNetwork
        /// </summary>
        internal static bool IsConnectedToGuestNetwork(string ipAddress, out bool IsConnectedToGuestNetwork)
        {
            LoggerUtil.LogEntry();

            // The bool out value defaults to false, so callers must check the return value to tell
            // "not on a guest network" from "not read".
            IsConnectedToGuestNetwork = false;
            bool isRetrived = false;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));
            return isRetrived;
        }


        /// <summary>
        /// GetNetworkInterfaceType
        /// </summary>
        internal static bool GetNetworkInterfaceType(string ipAddress, out string networkInterfaceType)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // No device read follows; the result is false and the value stays "unknown".
            networkInterfaceType = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

        /// <summary>
        /// GetNetworkInterfaceName
        /// </summary>
        internal static bool GetNetworkInterfaceName(string ipAddress, out string networkInterfaceName)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // Returns false with "unknown" for every address.
            networkInterfaceName = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

        /// <summary>
        /// GetIPV4Status
        /// </summary>
        internal static bool GetIPV4Status(string ipAddress, out string ipv4Status)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // No read follows the address check, so the IPv4 status stays "unknown".
            ipv4Status = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

        /// <summary>
        /// GetIPV6Status
        /// </summary>
        internal static bool GetIPV6Status(string ipAddress, out string ipv6Status)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // No read follows the address check, so the IPv6 status stays "unknown".
            ipv6Status = "unknown";
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }
        /// <summary>
        /// Gets Serial Number of the printer.
        /// </summary>
        internal static bool GetSerialNumber(string ipAddress, out string serialNumber)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // The serial number stays empty and the result is false for any address.
            serialNumber = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

        /// <summary>
        /// Gets Hostname of the printer.
        /// </summary>
        internal static bool GetHostname(string ipAddress, out string hostname)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // The hostname stays empty and the result is false for any address.
            hostname = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

        /// <summary>
        /// Gets ProductNumber of the printer.
        /// </summary>
        internal static bool GetProductNumber(string ipAddress, out string productNumber)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // The product number stays empty and the result is false for any address.
            productNumber = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

        /// <summary>
        /// Gets Model Name of the printer.
        /// </summary>
        internal static bool GetFamilyModelName(string ipAddress, out string modelname)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // The model name stays empty and the result is false for any address.
            modelname = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

        /// <summary>
        /// Gets Printer UID from printer.
        /// </summary>
        internal static bool GetPrinterUuid(string ipAddress, out string printerUUid)
        {
            LoggerUtil.LogEntry();

            bool isRetrived = false;
            // The UUID stays empty; the early return and the final return both give false, and the
            // two paths differ only in whether the exit is logged.
            printerUUid = string.Empty;
            if (string.IsNullOrEmpty(ipAddress))
            {
                return isRetrived;
            }

            LoggerUtil.LogExit(string.Format("status={0}", isRetrived));

            return isRetrived;
        }

    }
}
