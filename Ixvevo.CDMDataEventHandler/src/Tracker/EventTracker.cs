/*
 * Collects telemetry events in memory and sends them as one payload. InitializeTelemetry must run
 * first. It creates the event list, stores the version and UUIDs that SendTelemetry later passes
 * to OriginatorDetail, and records the system-info and service-info events. TrackEvent wraps each
 * JSON string in a Schema.Event with a running sequence number and UTC time. SendTelemetry joins
 * the originator and events, dumps the JSON to a temp file, uploads it and waits, then drops the
 * shared instance.
 */
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Events;
using Ixvevo.CDMDataEventHandler.Schema;
using Ixvevo.CDMDataEventHandler.Sender;
using Ixvevo.CDMDataEventHandler.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixvevo.CDMDataEventHandler.Tracker
{
    public sealed class EventTracker
    {
        /// <summary>
        /// Null until InitializeTelemetry runs; TrackEvent and SendTelemetry use it without a
        /// check.
        /// </summary>
        public List<Schema.Event> Events { get; set; }

        private static EventTracker EventTrackerInstance = null;

        private string appVersion { get; set; }
        private string appDeployedUuid { get; set; }
        private string systemUuid { get; set; }

        /// <summary>
        /// Method to get instance of EventTracker class.
        /// </summary>
        /// <returns></returns>
        public static EventTracker GetInstance()
        {
            if (EventTrackerInstance == null)
            {
                EventTrackerInstance = new EventTracker();
            }
            return EventTrackerInstance;
        }

        /// <summary>
        /// Method to create telemetry with parameters as deployed version and system uuid
        /// </summary>
        /// <param name="deployedVersion"></param>
        /// <param name="deployedUuid"></param>
        /// <param name="sysUuid"></param>
        public void InitializeTelemetry(string deployedVersion, string deployedUuid, string psdrNTServiceVersion, string sysUuid, string operatingSystem)
        {
            LoggerUtil.LogEntry();
            //Intializing event list
            Events = new List<Schema.Event>();
            appVersion = deployedVersion;
            appDeployedUuid = deployedUuid;
            systemUuid = sysUuid;

            // Track SysInfoBase
            SysInfoBase sysInfoBaseObj = SysInfoBaseEvent.Instance;

            // "Unknown".ToLower() is "unknown", so only that exact lowercase text is skipped;
            // other casings go on to SchemaUtil.ValidateUUIDAndFix.
            if (!string.IsNullOrEmpty(sysUuid) && sysUuid != "Unknown".ToLower())
            {
                sysInfoBaseObj.sysUuid = SchemaUtil.ValidateUUIDAndFix(sysUuid);
            }

            sysInfoBaseObj.osName = operatingSystem;
            TrackEvent(JsonConvert.SerializeObject(sysInfoBaseObj), "sysInfoBase");

            // Track PsdrSysInfo
            PSDrSysInfo psdrSysInfoObj = PsdrSysInfoEvent.Instance;

            psdrSysInfoObj.psdrNTServiceVersion = SchemaUtil.ValidateDataPatternAndFix(psdrNTServiceVersion, "[^a-zA-Z0-9.:-]*");
            psdrSysInfoObj.mPSDrLibraryVersion = SchemaUtil.ValidateDataPatternAndFix(deployedVersion, "[^a-zA-Z0-9.:-]*");

            // Nulls are dropped here, so PSDrSysInfo fields left null, such as sysConnectionState,
            // are omitted, while the sysInfoBase event above keeps its nulls.
            TrackEvent(JsonConvert.SerializeObject(psdrSysInfoObj, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), "psdrSystemInformation");

            LoggerUtil.LogExit();
        }

        /// <summary>
        /// Method to add event to telemetry
        /// </summary>
        /// <param name="jsonData"></param>
        /// <param name="eventName"></param>
        public void TrackEvent(string jsonData, string eventName)
        {
            LoggerUtil.LogEntry();

            // Assigning event values
            string eventVersion = string.Empty;
            string eventDetailType = string.Empty;
            // TryGetValue must assign its out argument, so the string.Empty starting values never
            // survive. For eventName "sysInfoBase" the keys are "sysInfoBase_version" and
            // "sysInfoBase_type".
            Constants.EventProperty.TryGetValue(eventName + "_version", out eventVersion);
            Constants.EventProperty.TryGetValue(eventName + "_type", out eventDetailType);

            // Parsing the string back into a JSON object makes it nest as structure in the final
            // payload instead of appearing as an escaped string. sequenceNumber counts from 1
            // within the list: the first event after InitializeTelemetry gets 1, the next gets 2.
            Schema.Event eventObj = new Schema.Event() { version = eventVersion, eventCategory = eventName, eventDetailType = eventDetailType, eventDetail = JsonConvert.DeserializeObject(jsonData), sequenceNumber = Events.Count + 1, dateTime = DateTime.Now.ToUniversalTime() };
            // Same truncation as Firmwareinfo's onDate: the negative remainder moves the time down
            // to a multiple of NumberConstants.TEN_THOUSAND ticks.
            eventObj.dateTime = eventObj.dateTime.AddTicks(-1 * eventObj.dateTime.Ticks % NumberConstants.TEN_THOUSAND);

            //create event
            Events.Add(eventObj);
            LoggerUtil.LogExit();
        }
        /// <summary>
        /// Method to send telemetry to telemetry server
        /// </summary>
        public void SendTelemetry()
        {
            LoggerUtil.LogEntry();

            Schema.Originator originator = OriginatorDetail.GetInstanceInstance(appVersion, appDeployedUuid, systemUuid);

            // Assigning telemetry values
            Schema.EventBuffer payload = new Schema.EventBuffer() { originator = originator, events = Events.ToArray() };
            string jsonData = JsonConvert.SerializeObject(payload, Newtonsoft.Json.Formatting.Indented);

            // DumpData has no await inside, so it runs to completion on this thread before the
            // upload task starts.
            DumpData(jsonData);
            Task task = new Task(() =>
            {
                TelemetrySender.UploadData(jsonData);
            });

            task.Start();
            // Cleared before waiting, so any later GetInstance returns a new tracker that needs
            // InitializeTelemetry again.
            EventTrackerInstance = null;
            // Blocks until the upload ends; UploadData's boolean result is not read.
            task.Wait();
            LoggerUtil.LogExit();
        }

        private async void DumpData(string payload)
        {
            LoggerUtil.LogEntry();
            try
            {
                //Dump payload to file
                Guid guid = Guid.NewGuid();
                string fileName = string.Format("psdr_payload_{0}.json", guid.ToString());
                System.IO.File.WriteAllText(System.IO.Path.GetTempPath() + fileName, payload);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit();
        }
    }
}
