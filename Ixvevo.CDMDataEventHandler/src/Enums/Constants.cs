using System;
using System.Collections.Generic;

namespace Ixvevo.CDMDataEventHandler.Enums
{
    /// <summary>
    /// Shared settings for usage reporting. Everything here is const or static, so the class is
    /// never instantiated. The keys of EventProperty are built as a schema name plus a field
    /// suffix. For example, schemaSysInfoBase "sysInfoBase" plus _version "_version" gives
    /// "sysInfoBase_version", which maps to "1.0.7". Renaming a schema constant or a suffix
    /// therefore breaks the matching dictionary lookup unless the keys change with it. Each pattern
    /// string begins with a negated character class, so a match finds the characters outside the
    /// listed set rather than the allowed ones. Several field-name constants hold the same text
    /// under different names: ISSUE_ID and IssueId are both "issueId", and IPV4ADDRESS and
    /// Ipv4Address are both "ipv4Address". Changing one of a pair changes only the fields written
    /// through that name.
    /// </summary>
    internal class Constants
    {
        #region Constants
        /// <summary>
        /// HTTP status codes the telemetry service answers on success.
        /// </summary>
        public const int Http_Status_OK = 200;
        public const int Http_Status_Accepted = 202;

        /// <summary>
        /// Application id for telemetry reporting
        /// </summary>
        public const string APP_ID = "HPPrintScanDr/1.0.debug";

        /// <summary>
        /// Deployed application name for metrics reporting
        /// </summary>
        public const string APP_DEPLOYED_NAME = "mPSDr/5.0";

        /// <summary>
        /// Deployed Application UUID for telemetry reporting
        /// </summary>
        public const string APP_DEPLOYED_UUID = "YOUR_APP_DEPLOYED_UUID";

        /// <summary>
        /// schema name for SysInfoBase schema
        /// </summary>
        public const string schemaSysInfoBase = "sysInfoBase";

        /// <summary>
        /// schema name for Psdr schema type
        /// </summary>
        public const string schemaPsdrSysInfo = "psdrSystemInformation";

        /// <summary>
        /// schema name for DeviceInformation schema type
        /// </summary>
        public const string schemaDeviceInfo = "deviceInformation";

        /// <summary>
        /// schema name for DiagnoseInformation schema type
        /// </summary>
        public const string schemaDiagnoseInfo = "diagnoseInformation";

        /// <summary>
        /// schema name for DriverConfigInformation schema type
        /// </summary>
        public const string schemaDriverConfigInfo = "driverConfigInformation";

        /// <summary>
        /// schema name for originator information schema
        /// </summary>
        public const string schemaOriginator = "Originator";

        /// <summary>
        /// schema version 
        /// </summary>
        public const string _version = "_version";

        /// <summary>
        /// schema id
        /// </summary>
        public const string _id = "_id";

        /// <summary>
        /// schema type
        /// </summary>
        public const string _type = "_type";

        /// <summary>
        /// For Diagnose event - Issue Id
        /// </summary>
        public const string ISSUE_ID = "issueId";

        /// <summary>
        /// For Diagnose event - Issue Name such as Printer Offline
        /// </summary>
        public const string ISSUE_NAME = "issueName";

        /// <summary>
        /// For Diagnose event - Issue Found is true if issue identified else false
        /// </summary>
        public const string ISSUE_FOUND = "issueFound";

        /// <summary>
        /// For Diagnose event - Events which are detected as problems
        /// Format is of List<Object> that contains different properties
        /// </summary>
        public const string DETECTED_PROBLEMS = "detectedProblems";

        /// <summary>
        /// For Diagnose event - List of fix sequence array
        /// Format is List<Object> which conatins issue ids
        /// </summary>
        public const string FIX_SEQUENCE = "fixSequence";

        /// <summary>
        /// For Diagnose event - Result of the diagnose API
        /// </summary>
        public const string DIAGNOSE_RESULT = "diagnoseResult";

        /// <summary>
        /// Time taken for diagnose API call
        /// </summary>
        public const string DIAGNOSTICAPI_TIMEELAPSED = "diagnosticAPITimeElapsed";

        /// <summary>
        /// For Diagnose event - Failure context that contains the exception message
        /// </summary>
        public const string DIAGNOSEAPI_FAILUREERRORCONTEXT = "diagnoseAPIFailureErrorContext";

        /// <summary>
        /// For Fix event - Failure context that contains the exception message 
        /// </summary>
        public const string FIXAPI_FAILUREERRORCONTEXT = "fixAPIFailureErrorContext";

        /// <summary>
        /// Print Spooler Service problem
        /// </summary>
        public const string PrintSpooler = "PrintSpooler";

        /// <summary>
        /// Issue ID for printSpoolerIssue
        /// </summary>
        public const string PrintSpoolerIssue = "printSpoolerIssue";

        /// <summary>
        /// Print Job Stuck in Queue problem
        /// </summary>
        public const string PrintJobStuckInQueue = "PrintJobStuckInQueue";

        /// <summary>
        /// Issue ID for printJobStuckInQueue
        /// </summary>
        public const string PrintJobStuckInQueueIssue = "printJobStuckInQueueIssue";

        /// <summary>
        /// Device Manager problem
        /// </summary>
        public const string DeviceManager = "DeviceManager";

        /// <summary>
        /// Issue ID for deviceManagerIssue
        /// </summary>
        public const string DeviceManagerIssue = "deviceManagerIssue";

        /// <summary>
        /// Print Queue problem
        /// </summary>
        public const string PrintQueueErrors = "PrintQueueErrors";

        /// <summary>
        /// Port Mismatch problem
        /// </summary>
        public const string PortMismatch = "PortMismatch";

        /// <summary>
        /// Issue ID for portMisMatchIssue
        /// </summary>
        public const string PortMismatchIssue = "portMismatchIssue";

        /// <summary>
        /// Driver Check problem
        /// </summary>
        public const string DriverCheck = "DriverCheck";

        /// <summary>
        /// Printer Offline problem
        /// </summary>
        public const string PrinterOffline = "PrinterOffline";
        
        /// <summary>
        /// No problem identified
        /// </summary>
        public const string NotApplicable = "NotApplicable";

        /// <summary>
        /// For SysInfoBase Schema - Connection state
        /// </summary>
        public const string SYSCONNECTION_STATE = "sysConnectionState";

        /// <summary>
        /// For SysInfoBase Schema - Connection type
        /// </summary>
        public const string SYSCONNECTION_Type = "sysConnectionType";

        /// <summary>
        /// For SysInfoBase Schema - Network Category
        /// </summary>
        public const string SYSNETWORK_CATEGORY = "sysNetworkCategory";

        /// <summary>
        /// For SysInfoBase Schema - Network config
        /// </summary>
        public const string SYSNETWORK_CONFIG = "networkConfig";

        /// <summary>
        /// For SysInfoBase Schema - IPV4 Address
        /// </summary>
        public const string IPV4ADDRESS = "ipv4Address";

        /// <summary>
        /// For SysInfoBase Schema - IPV4 enabled
        /// </summary>
        public const string IPV4ENABLED = "ipv4Enabled";

        /// <summary>
        /// For SysInfoBase Schema - IPV6 Address
        /// </summary>
        public const string IPV6ADDRESS = "ipv6Address";

        /// <summary>
        /// For SysInfoBase Schema - IPV6 enabled
        /// </summary>
        public const string IPV6ENABLED = "ipv6Enabled";

        /// <summary>
        /// For SysInfoBase Schema - Wifi Config
        /// </summary>
        public const string SYSWIFI_CONFIG = "wifiConfig";

        /// <summary>
        /// For Device Information Schema - API result code for driver install
        /// </summary>
        public const string InstallDriverAPIResultCode = "installDriverAPIResultCode";

        /// <summary>
        /// For Device Information Schema - API result code for driver update
        /// </summary>
        public const string UpdateDriverAPIResultCode = "updateDriverAPIResultCode";

        /// <summary>
        /// For Device Information Schema - Api time elapsed for driver install
        /// </summary>
        public const string InstallDriverAPITimeElapsed = "installDriverAPITimeElapsed";

        /// <summary>
        /// For Device Information Schema - Api time elapsed for driver update
        /// </summary>
        public const string UpdateDriverAPITimeElapsed = "updateDriverAPITimeElapsed";

        /// <summary>
        /// Printer Friendly name
        /// </summary>
        public const string PrinterFriendlyName = "printerFriendlyName";

        /// <summary>
        /// Is the printer queue set as default
        /// </summary>
        public const string IsDefaultQueue = "isDefaultQueue";

        /// <summary>
        /// Is the printer being shared ?
        /// </summary>
        public const string IsSharedQueue = "isSharedQueue";

        /// <summary>
        /// For Fix and Driver Config Information Schema - DXP Model
        /// </summary>
        public const string DxpModelName = "dxpModelName";

        /// <summary>
        /// For Driver Config Information Schema - HardwareId
        /// </summary>
        public const string HardwareId = "hardwareId";

        /// <summary>
        /// For Driver Config Information Schema - Driver Name
        /// </summary>
        public const string DriverName = "driverName";

        /// <summary>
        /// For Driver Config Information Schema - Port Name
        /// </summary>
        public const string PortName = "portName";

        /// <summary>
        /// For Driver Config Information Schema - Ip Address
        /// </summary>
        public const string IpAddress = "ipAddress";

        /// <summary>
        /// For Driver Config Information Schema - Uuid
        /// </summary>
        public const string UUID = "UUID";

        /// <summary>
        /// For Driver Config Information Schema - Network Category
        /// </summary>
        public const string NetworkCategory = "networkCategory";

        /// <summary>
        /// For Driver Config Information Schema - Apifailure error context
        /// </summary>
        public const string ApiFailureErrorContext = "apiFailureErrorContext";

        /// <summary>
        /// For All Schemas - Unknown
        /// </summary>
        public const string Unknown = "Unknown";

        /// <summary>
        /// For DeviceInfoFieldNames - Uuid
        /// </summary>
        public const string Uuid = "uuid";

        /// <summary>
        /// For DeviceInfoFieldNames - Issue Id
        /// </summary>
        public const string IssueId = "issueId";

        /// <summary>
        /// For DeviceInfoFieldNames - Issue Name
        /// </summary>
        public const string IssueName = "issueName";

        /// <summary>
        /// ProblemFound
        /// </summary>
        public const string ProblemFound = "ProblemFound";

        /// <summary>
        /// NoProblemFound
        /// </summary>
        public const string NoProblemFound = "NoProblemFound";

        /// <summary>
        /// For DeviceInfoFieldNames - Issue Found
        /// </summary>
        public const string IssueFound = "issueFound";

        /// <summary>
        /// For DeviceInfoFieldNames - Print queue type
        /// </summary>
        public const string PrintQueueType = "printQueueType";

        /// <summary>
        /// For DeviceInfoFieldNames - Detected problems
        /// </summary>
        public const string DetectedProblems = "detectedProblems";

        /// <summary>
        /// For DeviceInfoFieldNames - Diagnose result
        /// </summary>
        public const string DiagnoseResult = "diagnoseResult";

        /// <summary>
        /// For DeviceInfoFieldNames - Resolution Details
        /// </summary>
        public const string ResolutionDetails = "resolutionDetails";

        /// <summary>
        /// For DeviceInfoFieldNames - Fix sequence
        /// </summary>
        public const string FixSequence = "fixSequence";

        /// <summary>
        /// For DeviceInfoFieldNames - Fix result
        /// </summary>
        public const string FixResult = "fixResult";

        /// <summary>
        /// For DeviceInfoFieldNames - Diagnostics API time elapsed
        /// </summary>
        public const string DiagnosticsAPITimeElapsed = "diagnosticsAPITimeElapsed";

        /// <summary>
        /// For DeviceInfoFieldNames - Diagnose API Failure Error Context
        /// </summary>
        public const string DiagnoseApiFailureErrorContext = "diagnoseApiFailureErrorContext";

        /// <summary>
        /// For DeviceInfoFieldNames - Fix API Failure Error Context
        /// </summary>
        public const string FixApiFailureErrorContext = "fixApiFailureErrorContext";

        /// <summary>
        /// For DeviceInfoFieldNames - PrintQueueState
        /// </summary>
        public const string PrintQueueState = "printQueueState";

        /// <summary>
        /// For DeviceInfoFieldNames - Friendly Name
        /// </summary>
        public const string FriendlyName = "friendlyName";

        /// <summary>
        /// For DeviceInfoFieldNames - Type
        /// </summary>
        public const string Type = "type";

        /// <summary>
        /// For DeviceInfoFieldNames - IsDefault
        /// </summary>
        public const string IsDefault = "isDefault";

        /// <summary>
        /// For DeviceInfoFieldNames - IsShared
        /// </summary>
        public const string IsShared = "isShared";

        /// <summary>
        /// For DeviceInfoFieldNames - ContainerId
        /// </summary>
        public const string ContainerId = "containerId";

        /// <summary>
        /// For DeviceInfoFieldNames - DiagnoseSuccessCounter
        /// </summary>
        public const string DiagnoseSuccessCounterVal = "diagnoseSuccessCounterVal";

        /// <summary>
        /// For DeviceInfoFieldNames - IsTelemetrySendingThresholdReached
        /// </summary>
        public const string IsTelemetrySendingThresholdReached = "telemetrySendingThresholdReached";

        /// <summary>
        /// For DeviceInfoFieldNames - InstanceId
        /// </summary>
        public const string InstanceId = "instanceId";

        /// <summary>
        /// For DeviceInfoFieldNames - CreationTimePortName
        /// </summary>
        public const string CreationTimePortName = "creationTimePortName";

        /// <summary>
        /// For DeviceInfoFieldNames - PingStatus
        /// </summary>
        public const string PingStatus = "pingStatus";

        /// <summary>
        /// For DeviceInfoFieldNames - IsPrinterPaused
        /// </summary>
        public const string IsPrinterPaused = "isPrinterPaused";

        /// <summary>
        /// For DeviceInfoFieldNames - PrintQueueStatus
        /// </summary>
        public const string PrintQueueStatus = "printQueueStatus";

        /// <summary>
        /// For DeviceInfoFieldNames - PortIpAddress
        /// </summary>
        public const string PortIpAddress = "portIpAddress";

        /// <summary>
        /// For DeviceInfoFieldNames - NumOfJobStuckInQueue
        /// </summary>
        public const string NumOfJobStuckInQueue = "numOfJobStuckInQueue";

        /// <summary>
        /// For DeviceInfoFieldNames - PrinterOfflineFixPortName
        /// </summary>
        public const string PrinterOfflineFixPortName = "printerOfflineFixPortName";

        /// <summary>
        /// For DeviceInfoFieldNames - PrintSubSystemState
        /// </summary>
        public const string PrintSubSystemState = "printSubSystemState";

        /// <summary>
        /// For DeviceInfoFieldNames - Spooler State
        /// </summary>
        public const string SpoolerState = "spoolerState";

        /// <summary>
        /// For DeviceInfoFieldNames - SpoolerServiceStartUpType
        /// </summary>
        public const string SpoolerServiceStartUpType = "spoolerServiceStartUpType";

        /// <summary>
        /// For DeviceInfoFieldNames - DevMgrPrintQueueNodeStatus
        /// </summary>
        public const string DevMgrPrintQueueNodeStatus = "devMgrPrintQueueNodeStatus";

        /// <summary>
        /// For DeviceInfoFieldNames - DevMgrPrinterNodeStatus
        /// </summary>
        public const string DevMgrPrinterNodeStatus = "devMgrPrinterNodeStatus";

        /// <summary>
        /// For DeviceInfoFieldNames - PrinterState
        /// </summary>
        public const string PrinterState = "printerState";

        /// <summary>
        /// For DeviceInfoFieldNames - FoundPortMismatch
        /// </summary>
        public const string FoundPortMismatch = "foundPortMismatch";

        /// <summary>
        /// For DeviceInfoFieldNames - IsPrinterStatusOffline
        /// </summary>
        public const string IsPrinterStatusOffline = "isPrinterStatusOffline";

        /// <summary>
        /// For DeviceInfoFieldNames - IsPrinterAttributeOffline
        /// </summary>
        public const string IsPrinterAttributeOffline = "isPrinterAttributeOffline";

        /// <summary>
        /// For DeviceInfoFieldNames - State
        /// </summary>
        public const string State = "state";

        /// <summary>
        /// For DeviceInfoFieldNames - PHMTaskState
        /// </summary>
        public const string PHMTaskState = "phmTaskState";

        /// <summary>
        /// For DeviceInfoFieldNames - MonitorTimeTriggerState
        /// </summary>
        public const string MonitorTimeTriggerState = "monitorTimeTriggerState";

        /// <summary>
        /// For DeviceInfoFieldNames - MonitorTimeTriggerInterval
        /// </summary>
        public const string MonitorTimeTriggerInterval = "monitorTimeTriggerInterval";

        /// <summary>
        /// For DeviceInfoFieldNames - MonitorNetworkConnectTriggerState
        /// </summary>
        public const string MonitorNetworkConnectTriggerState = "monitorNetworkConnectTriggerState";

        /// <summary>
        /// For DeviceInfoFieldNames - MonitorPortChangeTriggerState
        /// </summary>
        public const string MonitorPortChangeTriggerState = "monitorPortChangeTriggerState";

        /// <summary>
        /// For DeviceInfoFieldNames - PHMLogonTaskState
        /// </summary>
        public const string PHMLogonTaskState = "phmLogonTaskState";

        /// <summary>
        /// For DeviceInfoFieldNames - MonitorLogonIdleTriggerState
        /// </summary>
        public const string MonitorLogonIdleTriggerState = "monitorLogonIdleTriggerState";

        /// <summary>
        /// For DeviceInfoFieldNames - ConnectionState
        /// </summary>
        public const string ConnectionState = "connectionState";

        /// <summary>
        /// For DeviceInfoFieldNames - Printer model  name
        /// </summary>
        public const string PrinterModelName = "printerModelName";

        /// <summary>
        /// For DeviceInfoFieldNames - PrinterSkuNumber
        /// </summary>
        public const string PrinterSKUNumber = "printerSKUNumber";

        /// <summary>
        /// For DeviceInfoFieldNames - Printer uuid
        /// </summary>
        public const string PrinterUuid = "printerUuid";

        /// <summary>
        /// For DeviceInfoFieldNames - Printer serial number
        /// </summary>
        public const string PrinterSerialNumber = "printerSerialNumber";

        /// <summary>
        /// For DeviceInfoFieldNames - PrinterConnectionType
        /// </summary>
        public const string PrinterConnectionType = "printerConnectionType";

        /// <summary>
        /// For DeviceInfoFieldNames - Network interface name
        /// </summary>
        public const string NetworkInterfaceName = "networkInterfaceName";

        /// <summary>
        /// For DeviceInfoFieldNames - network interface type
        /// </summary>
        public const string NetworkInterfaceType = "networkInterfaceType";

        /// <summary>
        /// For DeviceInfoFieldNames - PrinterInGuestNetwork
        /// </summary>
        public const string PrinterInGuestNetwork = "printerInGuestNetwork";

        /// <summary>
        /// For DeviceInfoFieldNames - PrinterHostname
        /// </summary>
        public const string PrinterHostname = "printerHostname";

        /// <summary>
        /// For DeviceInfoFieldNames - FwVersion
        /// </summary>
        public const string FwVersion = "fwVersion";

        /// <summary>
        /// For DeviceInfoFieldNames - OnDate
        /// </summary>
        public const string OnDate = "onDate";

        /// <summary>
        /// For DeviceInfoFieldNames - IsLatest
        /// </summary>
        public const string IsLatest = "isLatest";

        /// <summary>
        /// For DeviceInfoFieldNames - IsAutoFWUpdateEnabled
        /// </summary>
        public const string IsAutoFWUpdateEnabled = "isAutoFWUpdateEnabled";

        /// <summary>
        /// For DeviceInfoFieldNames - mdns
        /// </summary>
        public const string Mdns = "mdns";

        /// <summary>
        /// For DeviceInfoFieldNames - wsd
        /// </summary>
        public const string Wsd = "wsd";

        /// <summary>
        /// For DeviceInfoFieldNames - ipp
        /// </summary>
        public const string Ipp = "ipp";

        /// <summary>
        /// For DeviceInfoFieldNames - ipps
        /// </summary>
        public const string Ipps = "ipps";

        /// <summary>
        /// For DeviceInfoFieldNames - Ipv4Enabled
        /// </summary>
        public const string Ipv4Enabled = "ipv4Enabled";

        /// <summary>
        /// For DeviceInfoFieldNames - Ipv4ConfigMethod
        /// </summary>
        public const string Ipv4ConfigMethod = "ipv4ConfigMethod";

        /// <summary>
        /// For DeviceInfoFieldNames - Ipv4Address
        /// </summary>
        public const string Ipv4Address = "ipv4Address";

        /// <summary>
        /// Ipv6Enabled
        /// </summary>
        public const string Ipv6Enabled = "ipv6Enabled";

        /// <summary>
        /// For DeviceInfoFieldNames - Ipv6ConfigMethod
        /// </summary>
        public const string Ipv6ConfigMethod = "ipv6ConfigMethod";

        /// <summary>
        /// For DeviceInfoFieldNames - Ipv6Address
        /// </summary>
        public const string Ipv6Address = "ipv6Address";

        /// <summary>
        /// For DeviceInfoFieldNames - Ssid
        /// </summary>
        public const string Ssid = "ssid";

        /// <summary>
        /// For DeviceInfoFieldNames - AssociatedBssid
        /// </summary>
        public const string AssociatedBssid = "associatedBssid";

        /// <summary>
        /// For DeviceInfoFieldNames - Channel
        /// </summary>
        public const string Channel = "channel";

        /// <summary>
        /// For DeviceInfoFieldNames - Band
        /// </summary>
        public const string Band = "band";

        /// <summary>
        /// For DeviceInfoFieldNames - SignalQualityStrength
        /// </summary>
        public const string SignalQualityStrength = "signalQualityStrength";

        /// <summary>
        /// true
        /// </summary>
        public const string True = "true";

        /// <summary>
        /// false
        /// </summary>
        public const string False = "false";

        /// <summary>
        /// initial
        /// </summary>
        public const string Initial = "initial";

        /// <summary>
        /// final
        /// </summary>
        public const string Final = "final";

        /// <summary>
        /// Maximum string length 64
        /// </summary>
        public const int MAX_LENGTH_64 = 64;

        /// <summary>
        /// Maximum string length 32
        /// </summary>
        public const int MAX_LENGTH_32 = 32;

        /// <summary>
        /// Default UUID
        /// </summary>
        public const string DEFAULT_UUID = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// ipv4
        /// </summary>
        public const string Ipv4 = "ipv4";

        /// <summary>
        /// ipv6
        /// </summary>
        public const string Ipv6 = "ipv6";

        /// <summary>
        /// Default ipv4Address
        /// </summary>
        public const string Default_ipv4Address = "0.0.0.0";

        /// <summary>
        /// Default ipv6Address
        /// </summary>
        public const string Default_ipv6Address = "0000::0000:0000:0000:0000";

        #endregion

        /// <summary>
        /// For FixApiFailureErrorContext - Regex pattern
        /// </summary>
        public const string FixApiFailureErrorContextPattern = @"[^\s\w&\\[\].:=-]*";

        /// <summary>
        /// For PrintQueuetypePattern - Regex pattern
        /// </summary>
        public const string PrintQueuetypePattern = @"[^\s\w]+";

        /// <summary>
        /// For PrintQueueContainerIdPattern - Regex pattern
        /// </summary>
        public const string PrintQueueContainerIdPattern = @"[^a-fA-F0-9]{8}-[^a-fA-F0-9]{4}-[^a-fA-F0-9]{4}-[^a-fA-F0-9]{4}-[^a-fA-F0-9]{12}";

        /// <summary>
        /// For IssueNamePattern - Regex pattern
        /// </summary>
        public const string IssueNamePattern = @"[^a-zA-Z]+";

        /// <summary>
        /// For DiagnoseResultPattern - Regex pattern
        /// </summary>
        public const string DiagnoseResultPattern = @"[^a-zA-Z]*";

        /// <summary>
        /// For ResolutionDetailsPattern - Regex pattern
        /// </summary>
        public const string ResolutionDetailsPattern = @"[^\s\w:|>-]*";

        /// <summary>
        /// For FixResultPattern - Regex pattern
        /// </summary>
        public const string FixResultPattern = @"[^a-zA-Z]*";

        /// <summary>
        /// For DiagnoseApiFailureErrorContextPattern - Regex pattern
        ///   " c:\\Windows\\SysNative\\WindowsPowerShell\\v1.0\\powershell.exe get-proce";
        /// handling spaces and backward slashs for this error message
        /// </summary>
        public const string DiagnoseApiFailureErrorContextPattern = @"[^\s\w&\\[\].:=-]*";

        /// <summary>
        /// For DxpModelNamePattern - Regex pattern
        /// </summary>
        public const string DxpModelNamePattern = @"[^\s\w\[\]\*(){}/+&!@#$%.-]+";

        /// <summary>
        /// For InstanceIdPattern - Regex pattern
        /// </summary>
        public const string InstanceIdPattern = @"[^a-zA-Z0-9 -_{}]*";

        /// <summary>
        /// For CreationTimePortNamePattern - Regex pattern
        /// </summary>
        public const string CreationTimePortNamePattern = @"[^a-zA-Z0-9 -_]*";

        /// <summary>
        /// For PrinterOfflineFixPortnamePattern - Regex pattern
        /// </summary>
        public const string PrinterOfflineFixPortnamePattern = @"[^a-zA-Z0-9 -_]*";

        /// <summary>
        /// For PortIpAddressPattern - Regex pattern
        /// </summary>
        public const string PortIpAddressPattern = @"[^a-zA-Z0-9 -_]*";

        /// <summary>
        /// For DevMgrPrintQueueNodeStatusPattern - Regex pattern
        /// </summary>
        public const string DevMgrPrintQueueNodeStatusPattern = @"[^a-z A-Z0-9]+";

        /// <summary>
        /// For DevMgrPrinterNodeStatusPattern - Regex pattern
        /// </summary>
        public const string DevMgrPrinterNodeStatusPattern = @"[^a-z A-Z0-9]+";

        /// <summary>
        /// For PrinterStatePattern - Regex pattern
        /// </summary>
        public const string PrinterStatePattern = @"[^a-z A-Z0-9]+";

        /// <summary>
        /// For PrinterModelNamePattern - Regex pattern
        /// </summary>
        public const string PrinterModelNamePattern = @"[^\s\w\[\]\*(){}/+&!@#$%.-]+";

        /// <summary>
        /// For PrinterSKUNumberPattern - Regex pattern
        /// </summary>
        public const string PrinterSKUNumberPattern = @"[^a-zA-Z0-9]+";

        /// <summary>
        /// For PrinterUuidPattern - Regex pattern
        /// </summary>
        public const string PrinterUuidPattern = @"[^a-fA-F0-9]{8}-[^a-fA-F0-9]{4}-[^a-fA-F0-9]{4}-[^a-fA-F0-9]{4}-[^a-fA-F0-9]{12}";

        /// <summary>
        /// For PrinterSerialNumberPattern - Regex pattern
        /// </summary>
        public const string PrinterSerialNumberPattern = @"[^a-zA-Z0-9]+";

        /// <summary>
        /// For FwVersionPattern - Regex pattern
        /// </summary>
        public const string FwVersionPattern = @"[^a-zA-Z 0-9\[\]/()_:.-]*";

        /// <summary>
        /// For AssociatedBssidpattern - Regex pattern
        /// </summary>
        public const string AssociatedBssidpattern = @"([^0-9A-Fa-f]{2}[:-]){5}([0-9A-Fa-f]{2})";

        //******************************//
        // PSDr customized Patterns *//
        //******************************//
        #region private_constants
        /// <summary>
        /// Maximum string length 255
        /// </summary>
        public const int MAX_LENGTH_255 = 255;

        /// <summary>
        /// Maximum string length 17
        /// </summary>
        public const int MAX_LENGTH_17 = 17;

        /// <summary>
        /// InstallDriverAPIResultCodePattern
        /// </summary>
        public const string InstallDriverAPIResultCodePattern = @"[^a-zA-Z]*";

        /// <summary>
        /// UpdateDriverAPIResultCodePattern
        /// </summary>
        public const string UpdateDriverAPIResultCodePattern = @"[^a-zA-Z]*";

        /// <summary>
        /// PrintQueueTypePattern
        /// </summary>
        public const string PrintQueueTypePattern = @"[^a-z A-Z]*";

        /// <summary>
        /// HardwareIdPattern
        /// </summary>
        public const string HardwareIdPattern = @"[^a-zA-Z0-9 -_]*";

        /// <summary>
        /// DriverNamePattern
        /// </summary>
        public const string DriverNamePattern = @"[^a-zA-Z0-9 -_]+";

        /// <summary>
        /// PortNamePattern
        /// </summary>
        public const string PortNamePattern = @"[^a-zA-Z0-9 -_]*";

        /// <summary>
        /// UuidPattern
        /// </summary>
        public const string UuidPattern = @"[^a-fA-F0-9]{8}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{12}";

        /// <summary>
        /// ApiFailureErrorContextPattern
        /// </summary>
        public const string ApiFailureErrorContextPattern = @"[^\s\w&\\[\].:=-]*";

        /// <summary>
        /// PsdrNTServiceVersionPattern
        /// </summary>
        public const string PsdrNTServiceVersionPattern = @"[^a-zA-Z0-9.:-]*";

        /// <summary>
        /// MPSDrLibraryVersionPattern
        /// </summary>
        public const string MPSDrLibraryVersionPattern = @"[^a-zA-Z0-9.:-]*";

        /// <summary>
        /// AssociatedBssidPattern
        /// </summary>
        public const string AssociatedBssidPattern = @"([^0-9A-Fa-f]{2}[:-]){5}([0-9A-Fa-f]{2})";
        #endregion

        #region Sys_Info_Base_Patterns

        /// <summary>
        /// VersionPattern
        /// </summary>
        public const string VersionPattern = @"[^0-9]+\.[0-9]+\.[0-9]+";

        /// <summary>
        /// SysArchitecturePattern
        /// </summary>
        public const string SysArchitecturePattern = @"[^other_[a-z]+";

        /// <summary>
        /// ScreenResolutionPattern
        /// </summary>
        public const string ScreenResolutionPattern = @"[^0-9]+x[0-9]+";

        /// <summary>
        /// OsVersionPattern
        /// </summary>
        public const string OsVersionPattern = @"[^0-9]+[.][0-9]+[.][0-9]+[.][0-9]+";

        /// <summary>
        /// AppIdPattern
        /// </summary>
        public const string AppIdPattern = @"[^a-zA-Z]+(_[a-zA-Z]+)?/[0-9]+[.][0-9]+[.][0-9]+[.][0-9]+";

        /// <summary>
        /// OsCountryPattern
        /// </summary>
        public const string OsCountryPattern = @"[^A-Z]";

        /// <summary>
        /// OsLanguagePattern
        /// </summary>
        public const string OsLanguagePattern = @"[^a-z]{2}(-[a-zA-Z]+)*";

        /// <summary>
        /// AppDeployedUuidPattern
        /// </summary>
        public const string AppDeployedUuidPattern = @"[^a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}";

        /// <summary>
        /// AppDeployedIdPattern
        /// </summary>
        public const string AppDeployedIdPattern = @"[^a-zA-Z]+(_[-_a-zA-Z0-9]+)?/[0-9]+([.][0-9]+)*";

        /// <summary>
        /// AppSessionUuidPattern
        /// </summary>
        public const string AppSessionUuidPattern = @"[^a-fA-F0-9]{8}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{12}";

        /// <summary>
        /// SysUuidPattern
        /// </summary>
        public const string SysUuidPattern = @"[^a-fA-F0-9]{8}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{4}-[a-fA-F0-9]{12}";

        /// <summary>
        /// SysCategoryPattern
        /// </summary>
        public const string SysCategoryPattern = @"[^desktop|phone|iot|game/console|team|tablet|player|tv|laptop|watch|simulator|car|other_[a-z0-9]+";

        #endregion
        /// <summary>
        /// Both endpoint paths begin with "/", and the base URLs in TelemetryServiceUrlMap have no
        /// trailing slash. Plain concatenation therefore yields a single separator, for example
        /// ".../clienttelemetry" + "/v1/telemetry/client" gives
        /// ".../clienttelemetry/v1/telemetry/client". Adding a trailing slash to a base URL would
        /// produce "//".
        /// </summary>
        internal const string ClientEndPoint = "/v1/telemetry/client";
        internal const string UserEndPoint = "/v1/telemetry/user";
        /// <summary>
        /// Content type sent with JSON request bodies.
        /// </summary>
        internal const string MediaTypeJson = "application/json";
        /// <summary>
        /// Scheme name for an HTTP Authorization header, as defined for basic authentication.
        /// </summary>
        internal const string AuthSchemeBasic = "Basic";
        /// <summary>
        /// Header name under which the API key value is sent.
        /// </summary>
        internal const string AuthApiKey = "x-apikey";
        /// <summary>
        /// Custom header name carrying the client identification in HttpUserAgentValue, separate
        /// from the standard User-Agent header.
        /// </summary>
        internal const string HttpUserAgentName = "X-HP-User-Agent";
        /// <summary>
        /// Semicolon-separated client name, platform and version.
        /// </summary>
        internal const string HttpUserAgentValue = "HpPsdr;Windows;1.0.0";
        /// <summary>
        /// Query parameter names for dry-run and debug modes. QueryParamDisable supplies the
        /// "false" value that turns them off.
        /// </summary>
        internal const string QueryParamKeyDryRun = "dryRun";
        internal const string QueryParamKeyDebug = "debug";
        /// <summary>
        /// String value "false", not a bool, because it is written straight into the query string.
        /// </summary>
        internal const string QueryParamDisable = "false";
        /// <summary>
        /// Upper bound on upload attempts. A value of 0 or less would allow no retries in a loop
        /// that counts up to it.
        /// </summary>
        internal const int MaximumRetries = 3;
        internal const string apiKey = "YOUR_API_KEY";
        /// <summary>
        /// File name only, with no directory, so it is resolved relative to whatever base path the
        /// caller combines it with.
        /// </summary>
        internal const string TelemetryServiceConfigFile = @"HpCdmTelemetryServiceConfig.json";
        /// <summary>
        /// JSON section name under which the server choice is read from the configuration file.
        /// </summary>
        internal const string telemetryServiceJsonName = "telemetryService";
        /// <summary>
        /// These three server names double as the keys of TelemetryServiceUrlMap. A value read from
        /// the configuration file must equal one of them exactly, since the dictionary uses the
        /// default case-sensitive string comparer.
        /// </summary>
        internal const string productionServerJsonName = "production";
        internal const string pieServerJsonName = "pie";
        internal const string stageServerJsonName = "stage";

        /// <summary>
        /// Print issues supported by PCA
        /// </summary>
        public enum Print_Issues
        {
            /// <summary>
            /// // Print Spooler Service problem
            /// </summary>
            PrintSpooler,

            /// <summary>
            /// Print Job Stuck in Queue problem
            /// </summary>
            PrintJobStuckInQueue,

            /// <summary>
            /// Device Manager problem
            /// </summary>
            DeviceManager,

            /// <summary>
            /// Print Queue problem
            /// </summary>
            PrintQueueErrors,

            /// <summary>
            /// Port Mismatch problem
            /// </summary>
            PortMismatch,

            /// <summary>
            /// Driver Check problem
            /// </summary>
            DriverCheck,

            /// <summary>
            /// Printer Offline problem
            /// </summary>
            PrinterOffline
        }

        /// <summary>
        /// Scan issues
        /// </summary>
        public enum Scan_Issues
        {
            /// <summary>
            /// Scan driver install
            /// </summary>
            ScanDriverInstall,

            /// <summary>
            /// Scan device connectivity
            /// </summary>
            ScanStatus,

            /// <summary>
            /// Windows(WIA) scan issue
            /// </summary>
            WindowsScan
        }
        #region Telemetry_Event_Property_From_Json

        /// <summary>
        /// Dictionary which contains event properties fetched from Eventing json.
        /// </summary>
        public static Dictionary<string, string> EventProperty = new Dictionary<string, string>() {
            {"sysInfoBase_version" , "1.0.7"},
            {"sysInfoBase_id" , "https://schemas.registry.example/cdm/id/sw/sysInfoBase.schema.json"},
            {"sysInfoBase_type" , "com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.systemInformation.version.1"},
            {"psdrSystemInformation_version" , "1.6.0"},
            {"psdrSystemInformation_id" , "https://schemas.registry.example/cdm/gun/com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.psdrSystemInformation.version.1.schema.json"},
            {"psdrSystemInformation_type" , "com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.psdrSystemInformation.version.1"},
            {"deviceInformation_version" , "1.9.0"},
            {"deviceInformation_id" , "https://schemas.registry.example/cdm/gun/com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.deviceInformation.version.1.schema.json"},
            {"deviceInformation_type" , "com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.deviceInformation.version.1"},
            {"diagnoseInformation_version" , "1.7.0"},
            {"diagnoseInformation_id" , "https://schemas.registry.example/cdm/gun/com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.diagnoseInformation.version.1.schema.json"},
            {"diagnoseInformation_type" , "com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.diagnoseInformation.version.1"},
            {"driverConfigInformation_version" , "1.5.0"},
            {"driverConfigInformation_id" , "https://schemas.registry.example/cdm/gun/com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.driverConfigInformation.version.1.schema.json"},
            {"driverConfigInformation_type" , "com.hp.cdm.platform.software.domain.eventing.resource.eventDetail.type.driverConfigInformation.version.1"},
            {"Originator_version" , "1.0.12"},
            {"Originator_id" , "https://schemas.registry.example/cdm/id/sw/originatorDetail.schema.json"},
            {"Originator_type" , "com.hp.cdm.platform.software.domain.eventing.resource.originatorDetail.type.software.version.1"}
        };

        #endregion
        /// <summary>
        /// List of channels supported in India and Russia
        /// </summary>

        public static readonly List<int?> ChannelsSupported = new List<int?>
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 36, 38, 40, 44, 46, 48, 52, 54, 56, 60, 62, 64, 100, 102, 104, 108, 110, 112, 116, 118, 120, 124, 126, 128, 132, 134, 136, 140, 144, 149, 151, 153, 157, 159, 161, 165
        };

        /// <summary>
        /// Keyed by the server-name constants above. Looking up any other string through the
        /// indexer throws KeyNotFoundException, so callers should use TryGetValue or validate the
        /// configured name first. The map is readonly as a reference only; its entries can still be
        /// changed at run time.
        /// </summary>
        internal static readonly Dictionary<string, string> TelemetryServiceUrlMap = new Dictionary<string,  string>
        {
            {pieServerJsonName,         "https://pie.telemetry-service.example/clienttelemetry"},
            {stageServerJsonName,       "https://stage.telemetry-service.example/clienttelemetry"},
            {productionServerJsonName,  "https://telemetry-service.example/clienttelemetry"}
        };



    }
}
