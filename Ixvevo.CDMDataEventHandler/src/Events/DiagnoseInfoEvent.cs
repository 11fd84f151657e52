/*
 * Gathers print-diagnostics results into one shared object and sends it as a JSON event. Callers
 * get the object through Instance and fill it with SetDefaultDiagnoseInfo and the Set* methods.
 * Those methods copy values from string dictionaries into inherited arrays at a given index.
 * Callers then call TrackEvent, which serializes the object, hands it to the event tracker under
 * the name "diagnoseInformation" and clears the shared reference, so the next Instance read starts
 * over. Each setter catches and logs its own exceptions, so a missing key or a bad value ends that
 * call partway without reaching the caller.
 */
using Newtonsoft.Json;
using Ixvevo.CDMDataEventHandler.Schema;
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Tracker;
using Ixvevo.CDMDataEventHandler.Utils;
using System;
using System.Collections.Generic;
namespace Ixvevo.CDMDataEventHandler.Events
{
    public sealed class DiagnoseInfoEvent : DiagnoseInfo
    {
        /// <summary>
        /// Shared instance handed out by Instance. It is null until the first read and again after
        /// each TrackEvent.
        /// </summary>
        private static DiagnoseInfoEvent _diagnoseInfo;
        private Printqueueinfo[] GetPrintQueueInfo()
        {
            return this.printQueueInfo;
        }
        private Diagnosereport[] GetDiagnoseReport()
        {
            return this.diagnoseReport;
        }
        private Printsubsysteminfo[] GetPrintSubSystemInfo()
        {
            return this.printSubSystemInfo;
        }
        private PrintHealthMonitorInfo[] GetPrintHealthMonitorInfo()
        {
            return this.printHealthMonitorInfo;
        }
        //Maps the name and index of the issue to the corresponding issue in the Diagnosereport Schema.
        private static void GetNameAndIndexoftheIssueinSchema(string testName, out int issueIndexinSchema, out string issueNameinSchema)
        {
            // Turns a diagnostic test name into the issue id and name stored in a report entry.
            // For example, "PortMismatch" yields 5 and "portMismatchIssue". The switch compares
            // strings exactly, so any unlisted or differently cased name gives 0 and an empty
            // string, which SetDiagnoseReport reads as leave issueId and issueName unchanged.
            LoggerUtil.LogEntry(' ', "GetNameAndIndexoftheIssueinSchema");
            // C# requires both out values to be assigned on every path, including the path through
            // the catch, so they get defaults before the try.
            issueIndexinSchema = 0;
            issueNameinSchema = string.Empty;
            try
            {
                switch (testName)
                {
                    case "PrintSpooler":
                        issueIndexinSchema = 1;
                        issueNameinSchema = "printSpoolerIssue";
                        break;

                    case "PrintJobStuckInQueue":
                        issueIndexinSchema = 2;
                        issueNameinSchema = "printJobStuckInQueueIssue";
                        break;

                    case "DeviceManager":
                        issueIndexinSchema = 3;
                        issueNameinSchema = "deviceManagerIssue";
                        break;

                    case "PrintQueueErrors":
                        issueIndexinSchema = 4;
                        issueNameinSchema = "PrintQueueErrors";
                        break;

                    case "PortMismatch":
                        issueIndexinSchema = 5;
                        issueNameinSchema = "portMismatchIssue";
                        break;

                    case "DriverCheck":
                        issueIndexinSchema = 6;
                        issueNameinSchema = "DriverCheck";
                        break;

                    case "PrinterOffline":
                        issueIndexinSchema = 7;
                        issueNameinSchema = "PrinterOffline";
                        break;

                    default:
                        issueIndexinSchema = 0;
                        issueNameinSchema = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "","GetNameAndIndexoftheIssueinSchema");

            }
            LoggerUtil.LogExit(' ', "GetNameAndIndexoftheIssueinSchema");
        }

        public static DiagnoseInfoEvent Instance
        {
            get
            {
                // The object is built lazily on first read. After TrackEvent clears the field, the
                // next read builds a fresh object with constructor defaults, so nothing set on the
                // previous object carries over.
                if (_diagnoseInfo == null)
                {
                    _diagnoseInfo = new DiagnoseInfoEvent();
                }
                return _diagnoseInfo;
            }
        }

        /// <summary>
        /// Constructor - part of singleton object pattern
        /// </summary>
        public DiagnoseInfoEvent()
        {
            LoggerUtil.LogEntry(' ', ".ctor");
            // The callee always assigns an out argument, so this empty default does not survive a
            // failed lookup. A missing key leaves id as whatever TryGetValue assigns on failure,
            // which is null for a Dictionary, not an empty string.
            string id = string.Empty;
            Constants.EventProperty.TryGetValue("diagnoseInformation_id", out id);
            this.id = id;
            string version = string.Empty;
            Constants.EventProperty.TryGetValue("diagnoseInformation_version", out version);
            this.version = version;
            // Each new instance is marked as periodically triggered, and nothing in this class
            // assigns the field again.
            this.eventTriggerReason = "Periodic";
            LoggerUtil.LogExit(' ', ".ctor");
        }
        /// <summary>
        /// Method to track the diagnose report event
        /// </summary>
        public void TrackEvent()
        {
            // TrackEvent sends whatever the object holds when it is called, so all setters for
            // this run must finish first.
            LoggerUtil.LogEntry(' ', "TrackEvent");
            // Serializes this instance in a single line; members that are null are
            // omitted from the JSON rather than sent as null.
            string payLoad = JsonConvert.SerializeObject(this, Formatting.None,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            // The payload is recorded under the event name "diagnoseInformation". A caller that
            // kept a reference to this object can still read it after the shared field is cleared
            // below.
            EventTracker.GetInstance().TrackEvent(payLoad, "diagnoseInformation");
            //flushing the object instance so that fresh instance is created everytime for consecutive runs.
            _diagnoseInfo = null;
            LoggerUtil.LogExit(' ', "TrackEvent");
        }
        //SetDefaultDiagnoseInfo method is used to set default values to Diagnose schema.
        public void SetDefaultDiagnoseInfo(string queueType, string queueContainerId, int diagnoseSuccessCounterVal = 0)
        {
            // Empty strings and a zero counter mean "not supplied" here, and each one leaves the
            // existing value in place.
            LoggerUtil.LogEntry(' ', "SetDefaultDiagnoseInfo");
            try
            {
                if (!string.IsNullOrEmpty(queueType))
                    this.printQueueType = queueType;
                // The container id is passed through SchemaUtil.ValidateUUIDAndFix before it is
                // stored, not copied raw like the queue type.
                if (!string.IsNullOrEmpty(queueContainerId))
                    this.printQueueContainerId = SchemaUtil.ValidateUUIDAndFix(queueContainerId);
                // Zero is both the default and the "not supplied" marker, so this method can never
                // set the counter to 0. Passing 3 stores 3; passing 0 keeps whatever the field
                // already held.
                if (diagnoseSuccessCounterVal != 0)
                    this.diagnoseSuccessCounter = diagnoseSuccessCounterVal;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "", "SetDefaultDiagnoseInfo");

            }
            LoggerUtil.LogExit(' ', "SetDefaultDiagnoseInfo");

        }
        //SetPrintQueueInfo method is used to set the PrintQueueInfo ( part of Diagnose schema ) from PrintQueueInfo Dictionary
        public void SetPrintQueueInfo(Dictionary<string, string> printQInfoDictionary, int index = 0)
        {
            // The dictionary is indexed directly, so every key read below must be present. A
            // missing key throws KeyNotFoundException, and the catch logs it: fields assigned
            // before that key stay set and the ones after it stay unchanged. An empty value also
            // keeps the current field value.
            LoggerUtil.LogEntry(' ', "SetPrintQueueInfo");
            try
            {
                if (!string.IsNullOrEmpty(printQInfoDictionary["printQueueState"]))
                    printQueueInfo[index].printQueueState = printQInfoDictionary["printQueueState"];
                if (!string.IsNullOrEmpty(printQInfoDictionary["friendlyName"]))
                    printQueueInfo[index].friendlyName = printQInfoDictionary["friendlyName"];
                if (!string.IsNullOrEmpty(printQInfoDictionary["isDefault"]))
                    printQueueInfo[index].isDefault = printQInfoDictionary["isDefault"];
                if (!string.IsNullOrEmpty(printQInfoDictionary["isShared"]))
                    printQueueInfo[index].isShared = printQInfoDictionary["isShared"];
                // Identifier-like fields go through SchemaUtil.ValidateDataPatternAndFix with a
                // negated character class naming the characters allowed for that field. State and
                // flag strings are copied as they are.
                if (!string.IsNullOrEmpty(printQInfoDictionary["dxpModelName"]))
                    printQueueInfo[index].dxpModelName = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["dxpModelName"], "[^\\s\\w\\[\\]\\*(){}/+&!@#$%.-]+");
                if (!string.IsNullOrEmpty(printQInfoDictionary["instanceId"]))
                {
                    // This field alone discards an empty result from the pattern check and keeps
                    // the previous instanceId, so a value that reduces to nothing cannot blank an
                    // existing id.
                    string instanceIdVal = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["instanceId"], "[^a-zA-Z0-9 -_{}]*");
                    printQueueInfo[index].instanceId = string.IsNullOrEmpty(instanceIdVal) ? printQueueInfo[index].instanceId : instanceIdVal;
                }
                if (!string.IsNullOrEmpty(printQInfoDictionary["hardwareId"]))
                    printQueueInfo[index].hardwareId = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["hardwareId"], "[^a-zA-Z0-9 -_]*");
                if (!string.IsNullOrEmpty(printQInfoDictionary["driverName"]))
                    printQueueInfo[index].driverName = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["driverName"], "[^a-zA-Z0-9 -_]+");
                if (!string.IsNullOrEmpty(printQInfoDictionary["portName"]))
                    printQueueInfo[index].portName = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["portName"], "[^a-zA-Z0-9 -_]*");
                if (!string.IsNullOrEmpty(printQInfoDictionary["creationTimePortName"]))
                    printQueueInfo[index].creationTimePortName = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["creationTimePortName"], "[^a-zA-Z0-9 -_]*");
                if (!string.IsNullOrEmpty(printQInfoDictionary["pingStatus"]))
                    printQueueInfo[index].pingStatus = printQInfoDictionary["pingStatus"];
                if (!string.IsNullOrEmpty(printQInfoDictionary["isPrinterPaused"]))
                    printQueueInfo[index].isPrinterPaused = printQInfoDictionary["isPrinterPaused"];
                if (!string.IsNullOrEmpty(printQInfoDictionary["printQueueStatus"]))
                    printQueueInfo[index].printQueueStatus = printQInfoDictionary["printQueueStatus"];
                if (!string.IsNullOrEmpty(printQInfoDictionary["portIpAddress"]))
                    printQueueInfo[index].portIpAddress = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["portIpAddress"], "[^a-zA-Z0-9 -_]*");
                // Convert.ToInt32 throws on text that is not numeric or out of range, for example
                // "two". The catch then skips only the printerOfflineFixPortName assignment that
                // follows.
                if (!string.IsNullOrEmpty(printQInfoDictionary["numOfJobStuckInQueue"]))
                    printQueueInfo[index].numOfJobStuckInQueue = Convert.ToInt32(printQInfoDictionary["numOfJobStuckInQueue"]);
                if (!string.IsNullOrEmpty(printQInfoDictionary["printerOfflineFixPortName"]))
                    printQueueInfo[index].printerOfflineFixPortName = SchemaUtil.ValidateDataPatternAndFix(printQInfoDictionary["printerOfflineFixPortName"], "[^a-zA-Z0-9 -_]*");
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "", "SetPrintQueueInfo");

            }
            LoggerUtil.LogExit(' ', "SetPrintQueueInfo");
        }
        //SetDiagnoseReport method is used to set the DiagnoseReport ( part of Diagnose schema ) from diagnoseInfoDictionary
        public void SetDiagnoseReport(Dictionary<string, string> diagnoseInfoDictionary, int index = 0)
        {
            // Fills one diagnoseReport entry. The dictionary must contain every key read below,
            // because a missing key throws and is logged, leaving the later fields unset.
            LoggerUtil.LogEntry(' ', "SetDiagnoseReport");
            try
            {
                int indexValue;
                string issueNameValue="";
               // Maps the name and index of the issue to the corresponding issue in the Diagnosereport Schema.
                GetNameAndIndexoftheIssueinSchema(diagnoseInfoDictionary["issueId"].ToString(), out indexValue, out issueNameValue);
                // An unrecognised test name maps to 0 and an empty name, so neither field is
                // overwritten below.
                if (indexValue > 0)
                    diagnoseReport[index].issueId = indexValue;
                if (!string.IsNullOrEmpty(issueNameValue))
                    diagnoseReport[index].issueName = SchemaUtil.ValidateDataPatternAndFix(issueNameValue,"[^a-zA-Z]+");
                if (!string.IsNullOrEmpty(diagnoseInfoDictionary["diagnoseResult"]))
                    diagnoseReport[index].diagnoseResult = SchemaUtil.ValidateDataPatternAndFix(diagnoseInfoDictionary["diagnoseResult"],"[^a-zA-Z]*");
				// The elapsed time must be integer text. A conversion failure here jumps to the
				// catch, which also skips every result-dependent field below.
				if (!string.IsNullOrEmpty(diagnoseInfoDictionary["diagnosticsAPITimeElapsed"]))
                    diagnoseReport[index].diagnosticsAPITimeElapsed =Convert.ToInt32( diagnoseInfoDictionary["diagnosticsAPITimeElapsed"]);
                // Resolution, fix and error-context fields are filled only when the raw
                // diagnoseResult is not exactly "NoProblemFound". The test uses the dictionary
                // value, not the pattern-checked value stored above, and it is case-sensitive.
                // When no problem was found, those fields keep their previous values.
                if (string.Equals(diagnoseInfoDictionary["diagnoseResult"].ToString(), "NoProblemFound")==false)
                {
                    if (!string.IsNullOrEmpty(diagnoseInfoDictionary["resolutionDetails"]))
                        diagnoseReport[index].resolutionDetails = SchemaUtil.ValidateDataPatternAndFix(diagnoseInfoDictionary["resolutionDetails"],"[^\\s\\w:|>-]*");
                    if (!string.IsNullOrEmpty(diagnoseInfoDictionary["fixResult"]))
                        diagnoseReport[index].fixResult = SchemaUtil.ValidateDataPatternAndFix(diagnoseInfoDictionary["fixResult"],"[^a-zA-Z]*");
                    // Unlike elsewhere in this class, an empty error context is not skipped: it is
                    // stored as "NotApplicable". A report that reaches this branch therefore
                    // always gets both context fields set.
                    if (string.IsNullOrEmpty(diagnoseInfoDictionary["diagnoseApiFailureErrorContext"]))
                        diagnoseReport[index].diagnoseApiFailureErrorContext = "NotApplicable";
                    else
                        diagnoseReport[index].diagnoseApiFailureErrorContext = SchemaUtil.ValidateDataPatternAndFix(diagnoseInfoDictionary["diagnoseApiFailureErrorContext"],"[^\\s\\w&\\\\[\\].:=-]*");
                    if (string.IsNullOrEmpty(diagnoseInfoDictionary["fixApiFailureErrorContext"]))
                        diagnoseReport[index].fixApiFailureErrorContext = "NotApplicable";
                    else
                        diagnoseReport[index].fixApiFailureErrorContext = SchemaUtil.ValidateDataPatternAndFix(diagnoseInfoDictionary["fixApiFailureErrorContext"],"[^\\s\\w&\\\\[\\].:=-]*");
                }
            }
            catch(Exception ex)
            {
                LoggerUtil.LogException(ex, "", "SetDiagnoseReport");

            }
            LoggerUtil.LogExit(' ', "SetDiagnoseReport");
        }
        //SetPrintSubsystemInfo method is used to set PrintSubsystemInfo ( part of diagnose schema ) from printSubSystemDictionary
        public void SetPrintSubSystemInfo(Dictionary<string, string> printSubSystemDictionary, int index = 0)
        {
            // Follows the same pattern as SetPrintQueueInfo: every key must exist, and an empty
            // value keeps the current field value.
            LoggerUtil.LogEntry(' ', "SetPrintSubSystemInfo");
            try
            {
                if (!string.IsNullOrEmpty(printSubSystemDictionary["printSubSystemState"]))
                    printSubSystemInfo[index].printSubSystemState = printSubSystemDictionary["printSubSystemState"];
                // A spoolerState of "Unknown" is handled like an empty value, so a state recorded
                // earlier is not replaced by it.
                if (!string.IsNullOrEmpty(printSubSystemDictionary["spoolerState"]) && printSubSystemDictionary["spoolerState"] != "Unknown")
                    printSubSystemInfo[index].spoolerState = printSubSystemDictionary["spoolerState"];
                if (!string.IsNullOrEmpty(printSubSystemDictionary["spoolerServiceStartUpType"]))
                    printSubSystemInfo[index].spoolerServiceStartUpType = printSubSystemDictionary["spoolerServiceStartUpType"];
                // The device-manager and printer-state strings are checked against a pattern that
                // names letters, digits and spaces. The boolean-like flags below are copied
                // unchanged.
                if (!string.IsNullOrEmpty(printSubSystemDictionary["devMgrPrintQueueNodeStatus"]))
                    printSubSystemInfo[index].devMgrPrintQueueNodeStatus = SchemaUtil.ValidateDataPatternAndFix(printSubSystemDictionary["devMgrPrintQueueNodeStatus"], "[^a-z A-Z0-9]+");
                if (!string.IsNullOrEmpty(printSubSystemDictionary["devMgrPrinterNodeStatus"]))
                    printSubSystemInfo[index].devMgrPrinterNodeStatus = SchemaUtil.ValidateDataPatternAndFix(printSubSystemDictionary["devMgrPrinterNodeStatus"], "[^a-z A-Z0-9]+");
                if (!string.IsNullOrEmpty(printSubSystemDictionary["printerState"]))
                    printSubSystemInfo[index].printerState = SchemaUtil.ValidateDataPatternAndFix(printSubSystemDictionary["printerState"], "[^a-z A-Z0-9]+");
                if (!string.IsNullOrEmpty(printSubSystemDictionary["foundPortMismatch"]))
                    printSubSystemInfo[index].foundPortMismatch = printSubSystemDictionary["foundPortMismatch"];
                if (!string.IsNullOrEmpty(printSubSystemDictionary["isPrinterStatusOffline"]))
                    printSubSystemInfo[index].isPrinterStatusOffline = printSubSystemDictionary["isPrinterStatusOffline"];
                if (!string.IsNullOrEmpty(printSubSystemDictionary["isPrinterAttributeOffline"]))
                    printSubSystemInfo[index].isPrinterAttributeOffline = printSubSystemDictionary["isPrinterAttributeOffline"];
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "", "SetPrintSubSystemInfo");
            }
            LoggerUtil.LogExit(' ', "SetPrintSubSystemInfo");
        }
        //SetPrintHealthMonitorInfo method is used to set PrintHealthMonitorInfo ( part of diagnose schema ) from pHMInfoDictionary
        public void SetPrintHealthMonitorInfo(Dictionary<string, string> pHMInfoDictionary, int index = 0)
        {
            // Each of the eight fields keeps its current value when the dictionary supplies an
            // empty string. As elsewhere, a missing key throws and stops the remaining
            // assignments.
            LoggerUtil.LogEntry(' ', "SetPrintHealthMonitorInfo");
            try
            {
                printHealthMonitorInfo[index].state = string.IsNullOrEmpty(pHMInfoDictionary["state"]) ? printHealthMonitorInfo[index].state : pHMInfoDictionary["state"];
                printHealthMonitorInfo[index].phmTaskState = string.IsNullOrEmpty(pHMInfoDictionary["phmTaskState"]) ? printHealthMonitorInfo[index].phmTaskState : pHMInfoDictionary["phmTaskState"];
                printHealthMonitorInfo[index].monitorTimeTriggerState = string.IsNullOrEmpty(pHMInfoDictionary["monitorTimeTriggerState"]) ? printHealthMonitorInfo[index].monitorTimeTriggerState : pHMInfoDictionary["monitorTimeTriggerState"];
                // The interval is parsed with Convert.ToInt32. For example, "60" stores 60.
                // Non-numeric text throws instead: the three fields above are already updated,
                // while the four trigger and task states after this line keep their old values.
                printHealthMonitorInfo[index].monitorTimeTriggerInterval = string.IsNullOrEmpty(pHMInfoDictionary["monitorTimeTriggerInterval"].ToString()) ? printHealthMonitorInfo[index].monitorTimeTriggerInterval : Convert.ToInt32(pHMInfoDictionary["monitorTimeTriggerInterval"].ToString());
                printHealthMonitorInfo[index].monitorNetworkConnectTriggerState = string.IsNullOrEmpty(pHMInfoDictionary["monitorNetworkConnectTriggerState"]) ? printHealthMonitorInfo[index].monitorNetworkConnectTriggerState : pHMInfoDictionary["monitorNetworkConnectTriggerState"];
                printHealthMonitorInfo[index].monitorPortChangeTriggerState = string.IsNullOrEmpty(pHMInfoDictionary["monitorPortChangeTriggerState"]) ? printHealthMonitorInfo[index].monitorPortChangeTriggerState : pHMInfoDictionary["monitorPortChangeTriggerState"];
                printHealthMonitorInfo[index].phmLogonTaskState = string.IsNullOrEmpty(pHMInfoDictionary["phmLogonTaskState"]) ? printHealthMonitorInfo[index].phmLogonTaskState : pHMInfoDictionary["phmLogonTaskState"];
                printHealthMonitorInfo[index].monitorLogonIdleTriggerState = string.IsNullOrEmpty(pHMInfoDictionary["monitorLogonIdleTriggerState"]) ? printHealthMonitorInfo[index].monitorLogonIdleTriggerState : pHMInfoDictionary["monitorLogonIdleTriggerState"];
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "", "SetPrintHealthMonitorInfo");
            }
            LoggerUtil.LogExit(' ', "SetPrintHealthMonitorInfo");
        }
    }
}
