/*
 * Gathers facts about the local Windows machine, such as hardware identity, OS version and locale,
 * the current network connection and details of the connected Wi-Fi network, and returns each as a
 * string, int or enum. Most public getters log entry and exit through LoggerUtil, wrap the
 * platform call in try/catch, and return a default such as "unknown", an empty string or 0 instead
 * of throwing. Callers obtain an object through GetInstance, and a derived type supplies the
 * abstract members. The Wi-Fi getters share one path: take the internet connection profile, read
 * its SSID through GetSSID, find that SSID in an adapter's network report, then read one property
 * of the matching network.
 */
using System;
using System.Linq;
using System.Management;
using Windows.Devices.Input;
using Windows.Globalization;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Security.ExchangeActiveSyncProvisioning;
using Windows.System.Profile;
using Windows.System.UserProfile;

namespace Ixvevo.DataCollection
{
    public abstract class SystemInfo
    {
        /// <summary>
        /// The only state the class keeps; GetInstance overwrites it on every call.
        /// </summary>
        static SystemInfo systemInfo;

        /// <summary>
        /// Returns the DataCollector instance.
        /// </summary>
        public static SystemInfo GetInstance()
        {
            // Reads SystemInfoDotNet.Instance again on each call rather than caching it, so the
            // stored field always matches whatever that property returns at that moment.
            systemInfo = SystemInfoDotNet.Instance;
            return systemInfo;
        }
        #region SystemInfo
        /// <summary>
        /// The six abstract members have no shared implementation here; each derived type decides
        /// how to get them.
        /// </summary>
        public abstract string GetSystemUUID();

        public abstract Enums.SystemArchitecture GetSystemArchitecture();

        public abstract string GetOSArchitecture();

        public abstract string GetOSName();

        public abstract string GetSystemCategory();

        public abstract string GetScreenResolution();

        public string GetSystemBattery()
        { return "unknown"; }

        public string GetSystemManufacturer()
        {
            // The manufacturer, model and SKU getters follow one pattern: each creates its own
            // EasClientDeviceInformation and reads one property. If construction or the read
            // throws, the exception is logged and the empty-string default is returned.
            Utils.LoggerUtil.LogEntry();
            string stm_systemManufacturer = string.Empty;
            try
            {
                //Get the System manufacturer using Windows 8.1 API
                EasClientDeviceInformation eas = new EasClientDeviceInformation();
                stm_systemManufacturer = eas.SystemManufacturer;
            }
            catch (Exception ex)
            {
                Utils.LoggerUtil.LogException(ex);
            }
            Utils.LoggerUtil.LogExit("System Manufacturer = " + stm_systemManufacturer);
            return stm_systemManufacturer;
        }

        public string GetSystemModelName()
        {
            Utils.LoggerUtil.LogEntry();
            string stm_systemmodelname = string.Empty;
            try
            {
                //Get the System product name using Windows 8.1 API
                EasClientDeviceInformation eas = new EasClientDeviceInformation();
                stm_systemmodelname = eas.SystemProductName;
            }
            catch (Exception ex)
            {
                Utils.LoggerUtil.LogException(ex);
            }
            Utils.LoggerUtil.LogExit("System modelname = " + stm_systemmodelname);

            return stm_systemmodelname;
        }

        public string GetSystemSKU()
        {
            Utils.LoggerUtil.LogEntry();
            string stm_systemSku = string.Empty;
            try
            {
                //Get the System sku using Windows 8.1 API
                EasClientDeviceInformation eas = new EasClientDeviceInformation();
                stm_systemSku = eas.SystemSku;
            }
            catch (Exception ex)
            {
                Utils.LoggerUtil.LogException(ex);
            }
            Utils.LoggerUtil.LogExit("System SKU = " + stm_systemSku);

            return stm_systemSku;
        }


        public string GetTouchEnabled()
        {
            Utils.LoggerUtil.LogEntry();
            string touchEnabled = "unknown";
            try
            {
                // Reports "true" if at least one attached pointer device is of the touch type and
                // "false" otherwise. The string stays "unknown" only when enumeration throws.
                touchEnabled = PointerDevice.GetPointerDevices().Any(p => p.PointerDeviceType == PointerDeviceType.Touch) ? "true" : "false";

            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
            }
            Utils.LoggerUtil.LogExit("System Touch Enabled = " + touchEnabled);
            return touchEnabled;
        }
        #endregion

        #region OSInformation

        public string GetOSVersion()
        {
            Utils.LoggerUtil.LogEntry();
            //            Get OS version
            string OSVersion = "unknown";
            try
            {
                // Each helper parses DeviceFamilyVersion again and takes a different 16-bit slice
                // of it, so the four parts are read in four separate calls. A parse failure in any
                // of them ends in the catch and gives "unknown".
                ulong deviceFamilyVersion = GetOSMajorVersion();
                ulong deviceFamilyMinorVersion = GetOSMinorVersion();
                ulong buildNumber = GetOSBuildNumber();
                ulong revisionNumber = GetOSRevision();
                // For example, the packed value 0x000A00004A610001 gives 10, 0, 0x4A61 = 19041 and
                // 1, so the result is "10.0.19041.1".
                OSVersion = $"{deviceFamilyVersion}.{deviceFamilyMinorVersion}.{buildNumber}.{revisionNumber}";
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
                OSVersion = "unknown";
            }
            Utils.LoggerUtil.LogExit("OS Version = " + OSVersion);

            return OSVersion;
        }

        public string GetOSLanguage()
        {
            Utils.LoggerUtil.LogEntry();
            string language = "unknown";
            //     Get System language
            try
            {
                // Takes the user's first preferred language. If the list is empty, the indexer
                // throws and the catch returns "unknown".
                language = GlobalizationPreferences.Languages[0];
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
                language = "unknown";
            }
            Utils.LoggerUtil.LogExit("OS Language = " + language);
            return language;
        }

        public string GetOSCountry()
        {
            Utils.LoggerUtil.LogEntry();
            string OSCountry = "unknown";
            //            Get Current country

            try
            {

                // The parameterless constructor describes the user's home region, and
                // CodeTwoLetter gives its two-letter region code.
                var geographicRegion = new GeographicRegion();
                OSCountry = geographicRegion.CodeTwoLetter;

            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
                OSCountry = "unknown";
            }
            Utils.LoggerUtil.LogExit("OS Country = " + OSCountry);
            return OSCountry;
        }
        #endregion

        #region NetworkInformation
        //Function to Connection state of a System
        public Enums.NetworkConnectionState GetConnectionState()
        {
            Utils.LoggerUtil.LogEntry();
            Enums.NetworkConnectionState connectionState = Enums.NetworkConnectionState.unknown;
            try
            {
                ConnectionProfile icp = NetworkInformation.GetInternetConnectionProfile();

                // With no internet connection profile the machine counts as disconnected. That is
                // a definite answer, unlike the "unknown" left by an exception.
                if (icp == null)
                {
                    connectionState = Enums.NetworkConnectionState.disconnected;
                }
                else
                {
                    NetworkConnectivityLevel connectivityLevel = icp.GetNetworkConnectivityLevel();

                    // Connectivity levels other than InternetAccess and LocalAccess, such as None
                    // or constrained access, leave the state at unknown.
                    if (connectivityLevel == NetworkConnectivityLevel.InternetAccess)
                        connectionState = Enums.NetworkConnectionState.connectedInternet;
                    else if (connectivityLevel == NetworkConnectivityLevel.LocalAccess)
                        connectionState = Enums.NetworkConnectionState.connectedLocal;
                }
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
                connectionState = Enums.NetworkConnectionState.unknown;
            }
            Utils.LoggerUtil.LogExit("is Internet Connected = " + connectionState);
            return connectionState;

        }

        public Enums.NetworkConnectionType GetConnectionType()
        {
            Utils.LoggerUtil.LogEntry();
            Enums.NetworkConnectionType connectionType = Enums.NetworkConnectionType.unknown;
            ConnectionProfile connectionProfile;
            try
            {
                connectionProfile = NetworkInformation.GetInternetConnectionProfile();

                // A null profile is reported as notConnected. If the adapter is null, both IANA
                // comparisons are false, so the WLAN flag alone decides between wiFi and ethernet.
                if (connectionProfile == null)
                    connectionType = Enums.NetworkConnectionType.notConnected;
                // Mobile broadband (IANA interface types 243 and 244) is neither wireless LAN nor
                // cable, so it stays unknown.
                else if (connectionProfile.NetworkAdapter?.IanaInterfaceType == 243 || connectionProfile.NetworkAdapter?.IanaInterfaceType == 244)
                    connectionType = Enums.NetworkConnectionType.unknown;
                else
                    connectionType = connectionProfile.IsWlanConnectionProfile ? Enums.NetworkConnectionType.wiFi : Enums.NetworkConnectionType.ethernet;
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
            }
            Utils.LoggerUtil.LogExit(string.Format("networkConnectionType = {0}", connectionType));
            return connectionType;
        }

        public string GetIPv4Address()
        {
            Utils.LoggerUtil.LogEntry();
            var ipAddress = string.Empty;
            var hostNameType = HostNameType.Ipv4;
            try
            {
                var icp = NetworkInformation.GetInternetConnectionProfile();

                // Returns null when there is no profile or adapter. This return leaves the method
                // before LogExit runs, so no exit entry is written in this case.
                if (icp?.NetworkAdapter == null)
                    return null;
                // Looks for the IPv4 host name bound to the same adapter as the internet profile.
                // If none matches, FirstOrDefault yields null and so does the result. If an
                // exception is thrown, the earlier empty string is returned instead.
                ipAddress = NetworkInformation.GetHostNames().FirstOrDefault(hn =>
                                hn.Type == hostNameType &&
                                hn.IPInformation?.NetworkAdapter != null &&
                                hn.IPInformation.NetworkAdapter.NetworkAdapterId == icp.NetworkAdapter.NetworkAdapterId)?
                    .CanonicalName;
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
            }

            Utils.LoggerUtil.LogExit();
            return ipAddress;
        }

        public string GetIPv6Address()
        {
            Utils.LoggerUtil.LogEntry();
            var ipAddress = string.Empty;
            var hostNameType = HostNameType.Ipv6;
            try
            {
                var icp = NetworkInformation.GetInternetConnectionProfile();

                // Works like the IPv4 lookup: null for no profile or adapter, or no matching host
                // name, and an empty string after an exception. The early return likewise skips
                // LogExit.
                if (icp?.NetworkAdapter == null)
                    return null;
                ipAddress = NetworkInformation.GetHostNames().FirstOrDefault(hn =>
                                hn.Type == hostNameType &&
                                hn.IPInformation?.NetworkAdapter != null &&
                                hn.IPInformation.NetworkAdapter.NetworkAdapterId == icp.NetworkAdapter.NetworkAdapterId)?
                    .CanonicalName;
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
            }
            Utils.LoggerUtil.LogExit();
            return ipAddress;
        }

        public string GetSSID()
        {
            Utils.LoggerUtil.LogEntry();
            string connectedSsid = string.Empty;

            try
            {
                ConnectionProfile connectionProfile = NetworkInformation.GetInternetConnectionProfile();

                // With no profile the result stays empty. For a profile that is not a WLAN
                // profile, WlanConnectionProfileDetails is null and the null-conditional call
                // makes the result null.
                if (connectionProfile != null)
                    connectedSsid = connectionProfile.WlanConnectionProfileDetails?.GetConnectedSsid();
            }
            catch (Exception exception)
            {
                Utils.LoggerUtil.LogException(exception);
            }
            Utils.LoggerUtil.LogExit();
            return connectedSsid;
        }

        private Windows.Devices.WiFi.WiFiAvailableNetwork RetrieveAvailableNetworkDetailsMatchingSSID(string ssid)
        {
            Windows.Devices.WiFi.WiFiAvailableNetwork net = null;
            // Runs the async adapter lookup on the thread pool and blocks until it finishes. A
            // failure in FindAllAdaptersAsync comes out of Wait as an AggregateException, which
            // callers catch and log.
            var task = System.Threading.Tasks.Task.Run(async () => await Windows.Devices.WiFi.WiFiAdapter.FindAllAdaptersAsync());
            task.Wait();
            // With several Wi-Fi adapters, the first adapter's match is kept; an adapter with no
            // network report is passed over.
            foreach (Windows.Devices.WiFi.WiFiAdapter adapter in task.Result)
            {
                var adaptertype = adapter.NetworkAdapter.IanaInterfaceType; // don't know why this is necessary, but it is

                // NetworkReport holds the results of the adapter's latest scan, so a network
                // missing from that scan is not found even when connected. This method starts no
                // new scan.
                var report = adapter.NetworkReport;
                // The same SSID can appear more than once in the report, for example from several
                // access points; the first entry is taken.
                net = net ?? report?.AvailableNetworks.FirstOrDefault(network => network.Ssid == ssid);
            }
            // Returns null when the adapter list is empty, no adapter has a report, or no reported
            // network has this SSID.
            return net;
        }

        public string GetBSSID()
        {
            Utils.LoggerUtil.LogEntry();
            string connectedBssid = string.Empty;

            try
            {
                ConnectionProfile connectionProfile = NetworkInformation.GetInternetConnectionProfile();
                if (connectionProfile != null)
                {
                    // Each call makes its own SSID lookup and its own adapter enumeration, so
                    // calling several Wi-Fi getters in a row repeats that work. When no network
                    // matches, the BSSID is null.
                    string ssid = GetSSID();
                    var net = RetrieveAvailableNetworkDetailsMatchingSSID(ssid);
                    connectedBssid = net?.Bssid;
                }
            }
            catch (Exception exception)
            {
                Utils.LoggerUtil.LogException(exception);
            }
            Utils.LoggerUtil.LogExit();
            return connectedBssid;
        }
        #endregion

        #region Router information
        public string GetRouterModelName() { return "";  }

        public string GetRouterAuthenticationType()
        {
            Utils.LoggerUtil.LogEntry();
            string routerAuthenticationType = "unknown";

            try
            {
                ConnectionProfile connectionProfile = NetworkInformation.GetInternetConnectionProfile();
                if (connectionProfile != null)
                {
                    string ssid = GetSSID();
                    // A null match from the lookup makes the SecuritySettings access throw, and
                    // the catch keeps "unknown". The same holds when the connection is not Wi-Fi
                    // and the SSID is null or empty.
                    var net = RetrieveAvailableNetworkDetailsMatchingSSID(ssid);
                    switch (net.SecuritySettings.NetworkAuthenticationType)
                    {
                        // None and Open80211 both map to "none", and Wpa and WpaNone both map to
                        // "wpaEnterprise". Ihv and any type not listed here leave the initial
                        // "unknown".
                        case NetworkAuthenticationType.None:
                            routerAuthenticationType = "none";
                            break;
                        case NetworkAuthenticationType.Open80211:
                            routerAuthenticationType = "none";
                            break;
                        case NetworkAuthenticationType.SharedKey80211:
                            routerAuthenticationType = "wep";
                            break;
                        case NetworkAuthenticationType.Wpa:
                            routerAuthenticationType = "wpaEnterprise";
                            break;
                        case NetworkAuthenticationType.WpaPsk:
                            routerAuthenticationType = "wpaPsk";
                            break;
                        case NetworkAuthenticationType.WpaNone:
                            routerAuthenticationType = "wpaEnterprise";
                            break;
                        case NetworkAuthenticationType.Rsna:
                            routerAuthenticationType = "wpa2Enterprise";
                            break;
                        case NetworkAuthenticationType.RsnaPsk:
                            routerAuthenticationType = "wpa2Psk";
                            break;
                        case NetworkAuthenticationType.Ihv:
                            routerAuthenticationType = "unknown";
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
            }
            Utils.LoggerUtil.LogExit("Authentication Type  = " + routerAuthenticationType);

            return routerAuthenticationType;
        }

        public int GetChannelNumberInRouter()
        {
            Utils.LoggerUtil.LogEntry();
            int channelNumber = 0;
            try
            {
                ConnectionProfile connectionProfile = NetworkInformation.GetInternetConnectionProfile();
                if (connectionProfile != null)
                {
                    string ssid = GetSSID();
                    var net = RetrieveAvailableNetworkDetailsMatchingSSID(ssid);
                    // Channel numbers are derived from the center frequency in kilohertz. With no
                    // matching network the dereference throws, and the catch keeps channel 0.
                    int centerFrequency = net.ChannelCenterFrequencyInKilohertz;
                    // 2484000 is handled first because the 2.4 GHz formula would give 15 for it:
                    // (72000/1000)/5 + 1 = 14 + 1.
                    if (centerFrequency == 2484000)
                    {
                        channelNumber = 14;
                    }
                    else if (centerFrequency >= 2412000 && centerFrequency <= 2484000)
                    {
                        // The 2.4 GHz channels are 5 MHz apart starting at channel 1. For example,
                        // 2437000 gives (25000/1000)/5 + 1 = 6. Integer division rounds any offset
                        // that is not on the 5 MHz grid down.
                        channelNumber = (((centerFrequency - 2412000) / 1000) / 5) + 1;
                    }
                    else if (centerFrequency >= 5170000 && centerFrequency <= 5825000)
                    {
                        // The 5 GHz formula counts 5 MHz steps from 5170000 as channel 34. For
                        // example, 5180000 gives (10000/1000)/5 + 34 = 36. Frequencies outside
                        // both ranges leave 0.
                        channelNumber = (((centerFrequency - 5170000) / 1000) / 5) + 34;
                    }
                }
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
            }
            Utils.LoggerUtil.LogExit(string.Format("channelNumber  = {0}", channelNumber));

            return channelNumber;
        }
        #endregion

        #region Wi-Fi information

        public string GetConnectedPCBand()
        {
            Utils.LoggerUtil.LogEntry();
            string connectedWiFiBand = "unknown";
            try
            {
                ConnectionProfile connectionProfile = NetworkInformation.GetInternetConnectionProfile();
                if (connectionProfile != null)
                {
                    string ssid = GetSSID();

                    var net = RetrieveAvailableNetworkDetailsMatchingSSID(ssid);

                    // A null match keeps "unknown" here, unlike the channel and signal getters,
                    // which rely on the catch.
                    if (net != null)
                    {
                        int centerFrequency = net.ChannelCenterFrequencyInKilohertz;
                        // The 5 GHz band check starts at 4915000, below the channel method's
                        // 5170000. A frequency between the two is reported as 5 GHz while its
                        // channel number stays 0.
                        if (centerFrequency >= 2412000 && centerFrequency <= 2484000)
                            connectedWiFiBand = Enums.Constants.TwoPointFourGHz;
                        else if (centerFrequency >= 4915000 && centerFrequency <= 5825000)
                            connectedWiFiBand = Enums.Constants.FiveGHz;
                    }
                }

            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
            }
            Utils.LoggerUtil.LogExit("system connected wiFiBand = " + connectedWiFiBand);
            return connectedWiFiBand;
        }

        public int GetConnectedWirelessSignalStrength()
        {
            Utils.LoggerUtil.LogEntry();
            int signalStrength = 0;
            try
            {
                ConnectionProfile connectionProfile = NetworkInformation.GetInternetConnectionProfile();
                if (connectionProfile != null)
                {
                    string ssid = GetSSID();
                    var net = RetrieveAvailableNetworkDetailsMatchingSSID(ssid);
                    // The RSSI is cast to int, which truncates toward zero; for example, -67.5 dBm
                    // becomes -67. A null match throws, and the catch sets 0.
                    signalStrength = (int)net.NetworkRssiInDecibelMilliwatts;
                }
            }
            catch (Exception e)
            {
                Utils.LoggerUtil.LogException(e);
                signalStrength = 0;
            }


            Utils.LoggerUtil.LogExit(string.Format("Wireless signalStrength of system = {0}", signalStrength));
            return signalStrength;
        }

        public string GetConnectedWirelessSignalNoiseRatio()
        { return ""; }

        #endregion

        #region Utility functions

        private static ulong GetOSMajorVersion()
        {
            // DeviceFamilyVersion is a decimal string holding a 64-bit number with four 16-bit
            // fields. This helper masks the top field and shifts it down 48 bits, and the three
            // helpers that follow take the lower fields in turn. ulong.Parse throws on non-numeric
            // text, which GetOSVersion catches.
            return (ulong.Parse(AnalyticsInfo.VersionInfo.DeviceFamilyVersion) & 0xFFFF000000000000L) >> 48;
        }

        private static ulong GetOSMinorVersion()
        {
            return (ulong.Parse(AnalyticsInfo.VersionInfo.DeviceFamilyVersion) & 0x0000FFFF00000000L) >> 32;
        }

        private static ulong GetOSBuildNumber()
        {
            return (ulong.Parse(AnalyticsInfo.VersionInfo.DeviceFamilyVersion) & 0x00000000FFFF0000L) >> 16;
        }

        private static ulong GetOSRevision()
        {
            // The revision is the lowest 16 bits, so no shift is needed.
            return (ulong.Parse(AnalyticsInfo.VersionInfo.DeviceFamilyVersion) & 0x000000000000FFFFL);
        }

        #endregion

    }
}
