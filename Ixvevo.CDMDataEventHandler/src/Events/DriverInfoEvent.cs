/*
 * Holds one shared driverConfigInformation event object, seeds its id, version and trigger reason,
 * fills it from a dictionary of driver install results and sends it as JSON. Instance and
 * GetInstance share one static field and build the object lazily on first access.
 * SetDriverInstallInfo copies recognised entries into the object's fields. TrackEvent serializes
 * the object, passes it to EventTracker and clears the static field. Callers should set data first
 * and call TrackEvent last, because data set after that lands on a new object.
 */
using System;
using System.Collections.Generic;
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Schema;
using Ixvevo.CDMDataEventHandler.Tracker;
using Ixvevo.CDMDataEventHandler.Utils;
using Newtonsoft.Json;

namespace Ixvevo.CDMDataEventHandler.Events
{
    public sealed class DriverInfoEvent : DriverInfo
    {
        /// <summary>
        /// Shared by Instance and GetInstance; it is null until first access and becomes null again
        /// after each TrackEvent.
        /// </summary>
        private static DriverInfoEvent _driverInfo;

        /// <summary>
        /// Returns the same object as GetInstance, but typed as the DriverInfo base, so code using
        /// this property cannot call SetDriverInstallInfo or TrackEvent without a cast.
        /// </summary>
        public static DriverInfo Instance
        {
            get
            {
                if (_driverInfo == null)
                {
                    _driverInfo = new DriverInfoEvent();
                }
                return _driverInfo;
            }
        }

        /// <summary>
        /// Uses the same lazy null check as Instance, wrapped in entry and exit logging, and
        /// returns the concrete type.
        /// </summary>
        public static DriverInfoEvent GetInstance()
        {
            LoggerUtil.LogEntry();
            if (_driverInfo == null)
            {
                _driverInfo = new DriverInfoEvent();
            }
            LoggerUtil.LogExit();
            return _driverInfo;
        }

        /// <summary>
        /// Private, so objects come only from Instance or GetInstance; each new object takes its
        /// identity from Constants.EventProperty and is marked as a periodic trigger.
        /// </summary>
        private DriverInfoEvent()
        {
            LoggerUtil.LogEntry();
            var driverId = string.Empty;
            // As an out argument, the string.Empty start value is always replaced by whatever
            // TryGetValue assigns, so it does not act as a fallback when the key is absent.
            Constants.EventProperty.TryGetValue("driverConfigInformation_id", out driverId);
            id = driverId;
            var driverVersion = string.Empty;
            Constants.EventProperty.TryGetValue("driverConfigInformation_version", out driverVersion);
            version = driverVersion;
            eventTriggerReason = "Periodic";
            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Serializes this object, then drops the shared instance so the next event begins with
        /// default values.
        /// </summary>
        public void TrackEvent()
        {
            LoggerUtil.LogEntry();
            // Serializes the object as it stands, so the JSON carries the constructor values plus
            // whatever SetDriverInstallInfo has written since.
            var driverJsonString = JsonConvert.SerializeObject(this);
            EventTracker.GetInstance().TrackEvent(driverJsonString, "driverConfigInformation");
            // After this, Instance or GetInstance builds a new object; data set on the old one is
            // sent again only through a reference the caller kept.
            _driverInfo = null;
            LoggerUtil.LogExit();
        }
        /// <summary>
        /// A null dictionary returns without changes. A null or empty entry leaves its field
        /// untouched, so values written by an earlier call on the same object remain.
        /// </summary>
        public void SetDriverInstallInfo(Dictionary<string, string> driverInstallInfoDictionary)
        {
            LoggerUtil.LogEntry();
            if (driverInstallInfoDictionary == null)
            {
                return;
            }
            try
            {
                //API result data
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["installDriverAPIResultCode"]))
                {
                    installDriverAPIResultCode = SchemaUtil.ValidateDataPatternAndFix(driverInstallInfoDictionary["installDriverAPIResultCode"], "[^a-zA-Z]*", 0);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["updateDriverAPIResultCode"]))
                {
                    updateDriverAPIResultCode = SchemaUtil.ValidateDataPatternAndFix(driverInstallInfoDictionary["updateDriverAPIResultCode"], "[^a-zA-Z]*", 0);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["installDriverAPITimeElapsed"]))
                {
                    // Convert.ToInt32 turns "120" into 120, but it throws on text such as "12.5"
                    // or "abc", which also ends the copy through the catch.
                    installDriverAPITimeElapsed = Convert.ToInt32(driverInstallInfoDictionary["installDriverAPITimeElapsed"]);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["updateDriverAPITimeElapsed"]))
                {
                    updateDriverAPITimeElapsed = Convert.ToInt32(driverInstallInfoDictionary["updateDriverAPITimeElapsed"]);
                }

                //Printer info data
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["printerFriendlyName"]))
                {
                    // The friendly name, the queue flags, the IP address and the network category
                    // are stored exactly as given, with no pattern check.
                    printerFriendlyName = driverInstallInfoDictionary["printerFriendlyName"];
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["printQueueType"]))
                {
                    printQueueType = SchemaUtil.ValidateDataPatternAndFix(driverInstallInfoDictionary["printQueueType"], "[^a-z A-Z]*", 0);
                }

                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["isDefaultQueue"]))
                {
                    isDefaultQueue = driverInstallInfoDictionary["isDefaultQueue"];
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["isSharedQueue"]))
                {
                    isSharedQueue = driverInstallInfoDictionary["isSharedQueue"];
                }

                //Device Data
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["dxpModelName"]))
                {
                    dxpModelName = driverInstallInfoDictionary["dxpModelName"];
                    // The raw value is assigned first and then replaced by the checked value, so
                    // only the checked form remains.
                    dxpModelName = SchemaUtil.ValidateDataPatternAndFix(dxpModelName, "[^\\s\\w\\[\\]\\*(){}/+&!@#$%.-]+", 0);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["hardwareId"]))
                {
                    hardwareId = SchemaUtil.ValidateDataPatternAndFix(driverInstallInfoDictionary["hardwareId"], "[^a-zA-Z0-9 -_]*", 0);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["driverName"]))
                {
                    driverName = SchemaUtil.ValidateDataPatternAndFix(driverInstallInfoDictionary["driverName"], "[^a-zA-Z0-9 -_]+", 0);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["portName"]))
                {
                    portName = SchemaUtil.ValidateDataPatternAndFix(driverInstallInfoDictionary["portName"], "[^a-zA-Z0-9 -_]*", 0);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["ipAddress"]))
                {
                    ipAddress = driverInstallInfoDictionary["ipAddress"];
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["uuid"]))
                {
                    // UUIDs go through SchemaUtil.ValidateUUIDAndFix instead of a pattern call.
                    uuid = SchemaUtil.ValidateUUIDAndFix(driverInstallInfoDictionary["uuid"]);
                }
                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["networkCategory"]))
                {
                    networkCategory = driverInstallInfoDictionary["networkCategory"];
                }

                if (!string.IsNullOrEmpty(driverInstallInfoDictionary["apiFailureErrorContext"]))
                {
                    apiFailureErrorContext = SchemaUtil.ValidateDataPatternAndFix(driverInstallInfoDictionary["apiFailureErrorContext"], "[^\\s\\w&\\\\[\\].:=-]*", 0);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so callers get no sign that the copy
                // stopped partway.
                LoggerUtil.LogException(e);
            }
            LoggerUtil.LogExit();
        }
    }
}
