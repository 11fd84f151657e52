/*
 * Holds one shared device-information record that callers fill in and then send as a
 * "deviceInformation" event. A caller gets the record through Instance or GetInstance, writes
 * values into it with SetDeviceInfo, and finishes with TrackEvent. TrackEvent turns the record
 * into JSON, leaving out fields that are still null, passes it to the event tracker and then
 * clears the shared record. The next access therefore builds a new record, which starts again from
 * the id and version settings. SetDeviceInfo only overwrites a field when the incoming value is
 * present, so values from earlier calls in the same cycle stay in place.
 */
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Schema;
using Ixvevo.CDMDataEventHandler.Tracker;
using Ixvevo.CDMDataEventHandler.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixvevo.CDMDataEventHandler.Events
{
    public sealed class DeviceInfoEvent : DeviceInfo
    {
        /// <summary>
        /// The one shared record, created on first access and reset to null by TrackEvent.
        /// </summary>
        private static DeviceInfoEvent _deviceInfo = null;

        /// <summary>
        /// Typed as the base DeviceInfo, so callers using this property cannot reach TrackEvent or
        /// SetDeviceInfo without a cast; GetInstance returns the full type.
        /// </summary>
        public static DeviceInfo Instance
        {
            get
            {
                if (_deviceInfo == null)
                {
                    _deviceInfo = new DeviceInfoEvent();
                }

                return _deviceInfo;
            }
        }

        /// <summary>
        /// Applies the same lazy creation as Instance, with entry and exit logging around it.
        /// </summary>
        public static DeviceInfoEvent GetInstance()
        {
            LoggerUtil.LogEntry();
            if (_deviceInfo == null)
            {
                _deviceInfo = new DeviceInfoEvent();
            }
            LoggerUtil.LogExit();
            return _deviceInfo;
        }

        /// <summary>
        /// Private, so records are created only through Instance or GetInstance; it loads id and
        /// version from the shared event-property table.
        /// </summary>
        private DeviceInfoEvent()
        {
            LoggerUtil.LogEntry();
            string deviceInformation_id = string.Empty;
            Constants.EventProperty.TryGetValue("deviceInformation_id", out deviceInformation_id);
            this.id = deviceInformation_id;

            string deviceInformation_version = string.Empty;
            Constants.EventProperty.TryGetValue("deviceInformation_version", out deviceInformation_version);
            this.version = deviceInformation_version;

            // Every record built here is labelled "Periodic".
            this.eventTriggerReason = "Periodic";
            LoggerUtil.LogExit();
        }

        public void TrackEvent()
        {
            LoggerUtil.LogEntry();

            // NullValueHandling.Ignore drops every null member from the JSON, so fields that no
            // SetDeviceInfo call has filled are omitted instead of being sent as null.
            string jsonStr = JsonConvert.SerializeObject(this, Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

            EventTracker.GetInstance().TrackEvent(jsonStr, "deviceInformation");
            // Clearing the singleton makes the next Instance or GetInstance call build a fresh
            // record. Values from this cycle never carry into that record, and the constructor
            // re-reads id and version.
            _deviceInfo = null;
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Every key below is read with the Dictionary indexer, so a missing key throws
        /// KeyNotFoundException. The catch logs it, and fields assigned before the failing key keep
        /// their new values while later ones stay unchanged. A null or empty value keeps the
        /// field's current value.
        /// </summary>
        public void SetDeviceInfo(Dictionary<string,string> deviceInfoDictionary)
        {
            LoggerUtil.LogEntry();
            try
            {
                // The model name goes through a pattern whose negated class lists the characters
                // that are not allowed: anything other than whitespace, word characters and the
                // listed punctuation.
                if (!string.IsNullOrEmpty(deviceInfoDictionary["printerModelName"]))
                {
                    printerModelName = SchemaUtil.ValidateDataPatternAndFix(deviceInfoDictionary["printerModelName"],
                        "[^\\s\\w\\[\\]\\*(){}/+&!@#$%.-]+", 0);
                }

                this.printerFriendlyName = string.IsNullOrEmpty(deviceInfoDictionary["printerFriendlyName"]) ? this.printerFriendlyName : deviceInfoDictionary["printerFriendlyName"];

                if (!string.IsNullOrEmpty(deviceInfoDictionary["printerSKUNumber"]))
                {
                    // The SKU pattern allows only ASCII letters and digits.
                    printerSKUNumber = SchemaUtil.ValidateDataPatternAndFix(deviceInfoDictionary["printerSKUNumber"],
                        "[^a-zA-Z0-9]+", 0);
                }

                // The UUID is lower-cased after validation, so "ABC…" and "abc…" end up as the
                // same value.
                this.printerUuid = string.IsNullOrEmpty(deviceInfoDictionary["printerUuid"]) ? this.printerUuid : SchemaUtil.ValidateUUIDAndFix(deviceInfoDictionary["printerUuid"]).ToLower();

                if (!string.IsNullOrEmpty(deviceInfoDictionary["printerSerialNumber"]))
                {
                    printerSerialNumber = SchemaUtil.ValidateDataPatternAndFix(deviceInfoDictionary["printerSerialNumber"],
                        "[^a-zA-Z0-9]+", 0);
                }

                this.connectionState = string.IsNullOrEmpty(deviceInfoDictionary["connectionState"]) ? this.connectionState : deviceInfoDictionary["connectionState"];
                this.printerConnectionType = string.IsNullOrEmpty(deviceInfoDictionary["printerConnectionType"]) ? this.printerConnectionType : deviceInfoDictionary["printerConnectionType"];
                this.networkInterfaceName = string.IsNullOrEmpty(deviceInfoDictionary["networkInterfaceName"]) ? this.networkInterfaceName : deviceInfoDictionary["networkInterfaceName"];
                this.networkInterfaceType = string.IsNullOrEmpty(deviceInfoDictionary["networkInterfaceType"]) ? this.networkInterfaceType : deviceInfoDictionary["networkInterfaceType"];
                this.printerInGuestNetwork = string.IsNullOrEmpty(deviceInfoDictionary["printerInGuestNetwork"]) ? this.printerInGuestNetwork : deviceInfoDictionary["printerInGuestNetwork"];

  
                if (!string.IsNullOrEmpty(deviceInfoDictionary["printerHostname"]))
                {
                    // No pattern here, only the MAX_LENGTH_255 limit passed as the third argument.
                    printerHostname = SchemaUtil.ValidateDataPatternAndFix(deviceInfoDictionary["printerHostname"], null, Constants.MAX_LENGTH_255);
                }

                if (!string.IsNullOrEmpty(deviceInfoDictionary["fwVersion"]))
                {
                    // This pattern uses * rather than +, so it can also match empty runs.
                    firmwareInfo.fwVersion = SchemaUtil.ValidateDataPatternAndFix(deviceInfoDictionary["fwVersion"], "[^a-zA-Z 0-9\\[\\]/()_:.-]*", 0);
                }

                this.networkConfig.ipv4Address.addr = string.IsNullOrEmpty(deviceInfoDictionary["ipv4Address"]) ? this.networkConfig.ipv4Address.addr : SchemaUtil.ValidateAndFixIpAddress(deviceInfoDictionary["ipv4Address"],"ipv4");
                this.networkConfig.ipv6Address.addr = string.IsNullOrEmpty(deviceInfoDictionary["ipv6Address"]) ? this.networkConfig.ipv6Address.addr : SchemaUtil.ValidateAndFixIpAddress(deviceInfoDictionary["ipv6Address"],"ipv6");
                this.networkConfig.ipv4Enabled = string.IsNullOrEmpty(deviceInfoDictionary["ipv4Enabled"]) ? this.networkConfig.ipv4Enabled : deviceInfoDictionary["ipv4Enabled"];
                this.networkConfig.ipv6Enabled = string.IsNullOrEmpty(deviceInfoDictionary["ipv6Enabled"]) ? this.networkConfig.ipv6Enabled : deviceInfoDictionary["ipv6Enabled"];
                this.firmwareInfo.isAutoFWUpdateEnabled = string.IsNullOrEmpty(deviceInfoDictionary["isAutoFWUpdateEnabled"]) ? this.firmwareInfo.isAutoFWUpdateEnabled : deviceInfoDictionary["isAutoFWUpdateEnabled"];

                if (!string.IsNullOrEmpty(deviceInfoDictionary["ssid"]))
                {
                    this.wifiConfig.ssid = SchemaUtil.ValidateDataPatternAndFix(deviceInfoDictionary["ssid"], null, Constants.MAX_LENGTH_255);
                }

                this.wifiConfig.associatedBssid = string.IsNullOrEmpty(deviceInfoDictionary["associatedBssid"]) ? this.wifiConfig.associatedBssid : deviceInfoDictionary["associatedBssid"];
                // "0" keeps the current channel. Any other text goes through Convert.ToInt32, so
                // "6" becomes 6, while "" or "abc" throws FormatException. That ends the update
                // before the band and signal fields are set.
                this.wifiConfig.channel = String.Equals(deviceInfoDictionary["channel"], "0", StringComparison.OrdinalIgnoreCase) ? this.wifiConfig.channel : Convert.ToInt32(deviceInfoDictionary["channel"]);
                // A channel missing from ChannelsSupported is set to null, which leaves it out of
                // the JSON. A channel kept from an earlier call is checked again here as well.
                if (!Constants.ChannelsSupported.Contains(this.wifiConfig.channel))
                {
                    this.wifiConfig.channel = null;
                }
                this.wifiConfig.band = string.IsNullOrEmpty(deviceInfoDictionary["band"]) ? this.wifiConfig.band : deviceInfoDictionary["band"];
                // "0" dBm is treated as absent and keeps the previous strength. Other text is
                // parsed, and a parse failure ends the update here. A signalQuality nulled by an
                // earlier call on this instance is built again first.
                this.wifiConfig.signalQuality = this.wifiConfig.signalQuality ?? new Signalquality();
                this.wifiConfig.signalQuality.strengthIndBm = String.Equals(deviceInfoDictionary["signalQualityStrength"], "0", StringComparison.OrdinalIgnoreCase) ? this.wifiConfig.signalQuality.strengthIndBm : Convert.ToInt32(deviceInfoDictionary["signalQualityStrength"]);

                //Fix the value if both signalQualityStrength and signalQualityNoise are null.
                if (this.wifiConfig.signalQuality.strengthIndBm == null
                    && this.wifiConfig.signalQuality.noiseIndBm == null)
                {
                    // With neither strength nor noise set, the whole signalQuality object is
                    // nulled so it is omitted from the JSON rather than sent empty; a later call
                    // builds it again above.
                    this.wifiConfig.signalQuality = null;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged rather than rethrown, so a failed update still leaves the
                // record ready for TrackEvent.
                LoggerUtil.LogException(e);
            }
            LoggerUtil.LogExit();
        }
    }
}
