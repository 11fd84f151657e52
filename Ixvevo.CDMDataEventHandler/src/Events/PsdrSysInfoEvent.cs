/*
 * Builds one psdrSystemInformation event object on first access, with id and version from
 * Constants.EventProperty and network and Wi-Fi fields from SystemInfo probes. Each probe result
 * replaces the default inherited from PSDrSysInfo only when it is non-empty or non-zero. The
 * channel and signal-quality values are then pruned, so unsupported or absent readings become
 * null. All the work happens in the constructor, so later reads of Instance return the same data.
 */
using System;
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Schema;
using Ixvevo.CDMDataEventHandler.Utils;
using Ixvevo.DataCollection;

namespace Ixvevo.CDMDataEventHandler.Events
{
    internal sealed class PsdrSysInfoEvent : PSDrSysInfo
    {
        /// <summary>
        /// Private and set only by Instance in this class; nothing here clears it, so the object
        /// built first is reused for every later read.
        /// </summary>
        private static PSDrSysInfo _psdrSysInfo;

        public static PSDrSysInfo Instance
        {
            get
            {
                if (_psdrSysInfo == null)
                {
                    _psdrSysInfo = new PsdrSysInfoEvent();
                }
                return _psdrSysInfo;
            }
        }

        private PsdrSysInfoEvent()
        {
            LoggerUtil.LogEntry();
            var psdrId = string.Empty;
            Constants.EventProperty.TryGetValue("psdrSystemInformation_id", out psdrId);
            id = psdrId;
            var psdrVersion = string.Empty;
            Constants.EventProperty.TryGetValue("psdrSystemInformation_version", out psdrVersion);
            version = psdrVersion;
            eventTriggerReason = "Periodic";

            // A single SystemInfo object answers every probe below.
            var mDataSystemInfo = SystemInfo.GetInstance();

            //sysConnectionState
            var connectionState = mDataSystemInfo.GetConnectionState().ToString();
            // An empty or "unknown" value keeps the default; any other value is taken.
            sysConnectionState = string.IsNullOrEmpty(connectionState) ||
                                 connectionState == "Unknown".ToLower()
                ? sysConnectionState
                : connectionState;

            //sysConnectionType
            var connectionType = mDataSystemInfo.GetConnectionType().ToString();
            // Uses the same rule as the connection state: an empty or lowercase "unknown" text
            // keeps the default.
            sysConnectionType = string.IsNullOrEmpty(connectionType) ||
                                connectionType == "Unknown".ToLower()
                ? sysConnectionType
                : connectionType;

            //ipv4Address
            var ipv4 = mDataSystemInfo.GetIPv4Address();
            // Only non-empty addresses reach SchemaUtil.ValidateAndFixIpAddress, tagged with the
            // address family to check against.
            networkConfig.ipv4Address.addr = string.IsNullOrEmpty(ipv4)
                ? networkConfig.ipv4Address.addr
                : SchemaUtil.ValidateAndFixIpAddress(ipv4, "ipv4");

            //ipv6Address
            var ipv6 = mDataSystemInfo.GetIPv6Address();
            networkConfig.ipv6Address.addr = string.IsNullOrEmpty(ipv6)
                ? networkConfig.ipv6Address.addr
                : SchemaUtil.ValidateAndFixIpAddress(ipv6, "ipv6");

            var ssid = mDataSystemInfo.GetSSID();
            wifiConfig.ssid = string.IsNullOrEmpty(ssid) ? wifiConfig.ssid : ssid;

            var bssid = mDataSystemInfo.GetBSSID();
            wifiConfig.associatedBssid = string.IsNullOrEmpty(bssid) ? wifiConfig.associatedBssid : bssid;

            var authentication = mDataSystemInfo.GetRouterAuthenticationType();
            wifiConfig.authentication = string.IsNullOrEmpty(authentication)
                ? wifiConfig.authentication
                : authentication;

            //wifiConfig.band
            var band = mDataSystemInfo.GetConnectedPCBand().ToString();
            wifiConfig.band = string.IsNullOrEmpty(band)
                ? wifiConfig.band
                : band;

            // A reading of 0 counts as no reading and keeps the default; any other value is read
            // again and stored.
            wifiConfig.channel = mDataSystemInfo.GetChannelNumberInRouter() == 0
                ? wifiConfig.channel
                : mDataSystemInfo.GetChannelNumberInRouter();

            // This runs after the fallback, so even the default channel becomes null when
            // Constants.ChannelsSupported does not contain it.
            if (!Constants.ChannelsSupported.Contains(wifiConfig.channel))
            {
                wifiConfig.channel = null;
            }

            var routerModelName = mDataSystemInfo.GetRouterModelName();
            wifiConfig.routerModelname = string.IsNullOrEmpty(routerModelName)
                ? wifiConfig.routerModelname
                : routerModelName;

            //wifiConfig.signalQuality
            //strength
            wifiConfig.signalQuality.strengthIndBm = mDataSystemInfo.GetConnectedWirelessSignalStrength() == 0
                ? wifiConfig.signalQuality.strengthIndBm
                : mDataSystemInfo.GetConnectedWirelessSignalStrength();

            //noise 
            var noiseRatio = mDataSystemInfo.GetConnectedWirelessSignalNoiseRatio();
            // Non-empty noise text is parsed with Convert.ToInt32, so "-90" becomes -90. A
            // non-numeric value throws, and nothing in this constructor catches it.
            wifiConfig.signalQuality.noiseIndBm = string.IsNullOrEmpty(noiseRatio)
                ? wifiConfig.signalQuality.noiseIndBm
                : Convert.ToInt32(noiseRatio);

            // When neither strength nor noise holds a value, the whole signalQuality object is
            // dropped instead of being sent with two nulls.
            if (wifiConfig.signalQuality.strengthIndBm == null && wifiConfig.signalQuality.noiseIndBm == null)
            {
                wifiConfig.signalQuality = null;
            }
            LoggerUtil.LogExit();
        }
    }
}
