/*
 * Defines the request and result objects for running printer diagnostic tests and fixes, plus an
 * XML-serialisable tree that records test outcomes and telemetry per printer. PsdrTestResponse is
 * the hub: its constructor creates a PsdrDiagnoseInfo and a PsdrFixInfo, and its SetDiagnoseFailed
 * and SetFixFailed overloads forward to them. Those turn exceptions or UAC outcomes into a result
 * code and message and clear the problem or action list. The XML tree nests PSDrDiagnostics,
 * PrinterDiagnoseInfo, PSDrTestResults, PSDrTest and ListOfAutoFixActionsPerformed, and each
 * constructor creates its child objects, so a freshly built tree has no null collections. Driver
 * install and download use separate request and response types, and the install request hands
 * responses to subscribers through an event.
 */
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Collections.Generic;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;

using Ixvevo.PrintScanDoctor.Issues.Shared;

using System.Xml.Serialization;

namespace Ixvevo.PrintScanDoctor.Enums
{
    public class PsdrDiagnoseInfo
    {
        public DiagnoseResult Result { get; set; }
        public string Message { get; set; }

        public List<DetectedProblemInfo> DetectedProblemList { get; set; }

        /// <summary>
        /// Starts as NotStarted with an empty message and a null problem list. No code in this
        /// class ever creates the list, so readers must null-check DetectedProblemList.
        /// </summary>
        internal PsdrDiagnoseInfo()
        {
            Result = DiagnoseResult.NotStarted;
            Message = "";
            DetectedProblemList = null;
        }

        /// <summary>
        /// Overwrites any earlier result and drops the problem list, so a failure does not carry
        /// problems from an earlier run.
        /// </summary>
        internal void SetDiagnoseFailed(DiagnoseResult result, string message)
        {
            LoggerUtil.LogEntry();
            Result = result;
            Message = message;
            DetectedProblemList = null;
            
            LoggerUtil.LogExit($"Result={result}, Message={message}");
        }

        /// <summary>
        /// Only an explicit Declined maps to UserDeclinedUAC. Every other UacResponse value falls
        /// to DesktopExtensionNotRunning, so this overload is meant to be called once the extension
        /// is known not to be running.
        /// </summary>
        internal void SetDiagnoseFailed(UacResponse uacResponse)
        {
            LoggerUtil.LogEntry();

            if (uacResponse == UacResponse.Declined)
            {
                Result = DiagnoseResult.UserDeclinedUAC;
                Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                Result = DiagnoseResult.DesktopExtensionNotRunning;
                Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            DetectedProblemList = null;

            LoggerUtil.LogExit($"Result={Result}, Message={Message}");
        }

        /// <summary>
        /// Classifies by HResult in a fixed order: invalid printer name first, then RPC server
        /// unavailable, then access denied. Anything else becomes InternalError, with text from
        /// GetInternalErrorString. The RPC and access-denied texts repeat the matching entries in
        /// Errors.NwCategoryMessageMap, so changing one means changing both.
        /// </summary>
        private void _SetDiagnoseFailed(Exception e)
        {
            LoggerUtil.LogEntry();
            LoggerUtil.LogException(e);
            if (PsdrServiceErrors.InvalidPrinterName == e.HResult)
            {
                Result = DiagnoseResult.InvalidPrintQueueName;
                Message = "Invalid print queue name provided";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                Result = DiagnoseResult.DesktopExtensionNotRunning;
                Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == Constants.AccessDenied)
            {
                Result = DiagnoseResult.AccessDenied;
                Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else
            {
                Result = DiagnoseResult.InternalError;
                Message = e.GetInternalErrorString();
            }
            DetectedProblemList = null;

            LoggerUtil.LogExit($"Result={Result}, Message={Message}");
        }

        /// <summary>
        /// Flatten unwraps nested AggregateExceptions, and each inner exception is applied in turn.
        /// Every call overwrites Result and Message, so the last inner exception decides the final
        /// state. For example, inners [access denied, invalid printer name] end as
        /// InvalidPrintQueueName, though both are logged. An aggregate with no inner exceptions
        /// leaves the state unchanged.
        /// </summary>
        internal void SetDiagnoseFailed(Exception ex)
        {
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _SetDiagnoseFailed(e);
                }
            }
            else
            {
                _SetDiagnoseFailed(ex);
            }
        }
    }

    /// <summary>
    /// XmlType names the type. The element name actually written comes from the XmlElement
    /// attribute on the property that holds it, here "PSDrTest" in PSDrTestResults.
    /// </summary>
    [XmlType("PSDrTest")]
    public class PSDrTest
    {
        [XmlAttribute("TestId")]
        public TestId Id { get; set; }
        [XmlElement("FixedBy")]
        public string FixedBy { get; set; }
        [XmlElement("DetectedCount")]
        public int DetectedCount { get; set; }
        [XmlElement("FixedCount")]
        public int FixedCount { get; set; }
        [XmlElement("HPSADetectedCount")]
        public string HPSADetectedCount { get; set; }
        [XmlElement("HPSmartDetectedCount")]
        public string HPSmartDetectedCount { get; set; }
        [XmlElement("FixDateTime")]
        public string FixDateTime { get; set; }
        [XmlElement("FixStatus")]
        public FixActionStatus FixStatus { get; set; }

        [XmlElement("ListOfAutoFixActionsPerformed")]
        public ListOfAutoFixActionsPerformed AttemptedFixActionList { get; set; }

        /// <summary>
        /// These defaults make a new test serialise with empty strings, zero counts and an empty
        /// action list instead of omitting elements. XmlSerializer skips null reference properties.
        /// FixStatus starts as Success before any fix has run.
        /// </summary>
        public PSDrTest()
        {
            FixDateTime = "";
            FixedBy = "";
            DetectedCount = 0;
            FixedCount = 0;
            HPSADetectedCount = "";
            HPSmartDetectedCount = "";
            FixStatus = FixActionStatus.Success;
            AttemptedFixActionList = new ListOfAutoFixActionsPerformed();
        }
    }

    [XmlType("ListOfAutoFixActionsPerformed")]
    public class ListOfAutoFixActionsPerformed
    {
        /// <summary>
        /// XmlElement on a list writes each item as a repeated FixActionInfo element directly
        /// inside ListOfAutoFixActionsPerformed, with no extra wrapper element.
        /// </summary>
        [XmlElement("FixActionInfo")]
        public List<FixActionInfo> fixActionInfo { get; set; }

        public ListOfAutoFixActionsPerformed()
        {
            fixActionInfo = new List<FixActionInfo>();
        }
    }

    [XmlType("PSDrTestResults")]
    public class PSDrTestResults
    {
        
        /// <summary>
        /// Same flattening: each test appears as a sibling PSDrTest element under PSDrTestResults.
        /// </summary>
        [XmlElement("PSDrTest")]
        public List<PSDrTest> pSDrTests { get; set; }

        public PSDrTestResults()
        {
            pSDrTests = new List<PSDrTest>();
        }
    }

    [XmlType("PrinterDiagnoseInfo")]
    public class PrinterDiagnoseInfo
    {
        /// <summary>
        /// Holds a single device, written as one Printer element per PrinterDiagnoseInfo.
        /// </summary>
        [XmlElement("Printer")]
        public HPDevice printers { get; set; }

        [XmlElement("PSDrTestResults")]
        public PSDrTestResults PSDrTestResults { get; set; }

        [XmlElement("Telemetry")]
        public Telemetry Telemetry { get; set; }

        public PrinterDiagnoseInfo()
        {
            printers = new HPDevice();
            PSDrTestResults = new PSDrTestResults();
            Telemetry = new Telemetry();
        }
    }

    /// <summary>
    /// Serializable affects runtime binary serialisation only. XmlSerializer relies on the Xml
    /// attributes and the public parameterless constructor.
    /// </summary>
    [Serializable]
    [XmlType("Telemetry")]
    public class Telemetry
    {
        [XmlElement("data")]
        public List<Data> data { get; set; }

        public Telemetry()
        {
            data = new List<Data>();
        }
    }

    [Serializable]
    [XmlType("data")]
    public class Data
    {
        /// <summary>
        /// Each item serialises as an element of the form &lt;data datetime="..."
        /// guid="..."&gt;text&lt;/data&gt;. The date stays a string in whatever format the producer
        /// used, and the Guid is written in its standard string form.
        /// </summary>
        [XmlAttribute("datetime")]
        public string DateTime { get; set; }

        [XmlAttribute("guid")]
        public System.Guid Guid { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType("PSDrDiagnostics")]
    public class PSDrDiagnostics
    {
        [XmlElement("PrinterDiagnoseInfo")]
        public List<PrinterDiagnoseInfo> PrinterDiagnoseInfo { get; set; }

        public PSDrDiagnostics()
        {
            PrinterDiagnoseInfo = new List<PrinterDiagnoseInfo>();
        }

    }

    public class PsdrFixInfo
    {
        public FixResult Result { get; set; }
        public string Message { get; set; }
        public string IPAddress { get; set; }

        public List<FixActionInfo> AttemptedFixActionList { get; set; }

        /// <summary>
        /// Starts as NotStarted with empty strings and a null action list. No method here fills
        /// that list, so consumers must null-check it.
        /// </summary>
        internal PsdrFixInfo()
        {
            Result = FixResult.NotStarted;
            Message = "";
            IPAddress = "";
            AttemptedFixActionList = null;
        }

        /// <summary>
        /// Every exception maps to FixResult.Failed with the GetInternalErrorString text. Unlike
        /// the diagnose path, HResult is not classified here.
        /// </summary>
        internal void _SetFixFailed(Exception e)
        {
            LoggerUtil.LogException(e);
            Result = FixResult.Failed;
            Message = e.GetInternalErrorString();
            AttemptedFixActionList = null;

            LoggerUtil.LogExit($"Result = {Result}, Message={Message}");
        }

        /// <summary>
        /// Same aggregate handling as the diagnose path: each flattened inner exception is applied
        /// in turn, so the last one's message is kept.
        /// </summary>
        internal void SetFixFailed(Exception ex)
        {
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _SetFixFailed(e);
                }
            }
            else
            {
                _SetFixFailed(ex);
            }
        }


    }

    public class PsdrTestRequest
    {
        public TestId Id { get; set; }

        public string PrintQueueName { get; set; }

        public string SerialNumber { get; set; }

        public RequestType Type { get; set; }
    }

    public class PsdrDeviceDetectionResponse
    {
        public List<HPDevice> DetectedDeviceList { get; set; }
        public List<string> PrinterModelNameList { get; set; }

        internal PsdrDeviceDetectionResponse()
        {
            DetectedDeviceList = null;
            PrinterModelNameList = null;
        }
    }

    public class PsdrDeviceMatchingSerialNumResponse
    {
        public HPDevice DetectedDevice { get; set; }
        public List<string> PrinterModelNameList { get; set; }

        internal PsdrDeviceMatchingSerialNumResponse()
        {
            DetectedDevice = null;
            PrinterModelNameList = null;
        }
    }

    public class PsdrGroupTestRequest
    {
        public GroupTestId Id { get; set; }
        public IList<TestId> IdList { get; set; }
        public string PrintQueueName { get; set; }

        public string SerialNumber { get; set; }

        public RequestType Type { get; set; }
    }

    public class PsdrTestResponse
    {
        public TestId Id { get; set; }
        public PsdrDiagnoseInfo DiagnoseInfo { get; set; }

        public PsdrFixInfo FixInfo { get; set; }

        /// <summary>
        /// Format of value: {TestDurationInSecondsValue}_{TestDurationInMilliSecondsValue}
        /// </summary>
        public string TimeElapsed { get; set; }

        internal DiagnosticsData diagnosticsData { get; set; }

        /// <summary>
        /// A per-instance table, rebuilt for every response object. Tests not listed here fall back
        /// to the default timeout in GetPsdrTestTimeOutValueInMilliSeconds.
        /// </summary>
        private readonly Dictionary<TestId, int> PsdrTestTimeOutMap = new Dictionary<TestId, int>()
        {
            { TestId.PrintSpooler, Constants.RunSingleTestDefaultTimeout },
            { TestId.PrintJobStuckInQueue, Constants.RunSingleTestDefaultTimeout },
            { TestId.DeviceManager, Constants.DeviceManagerTestTimeout },
            { TestId.PrintQueueErrors, Constants.RunSingleTestDefaultTimeout },
            { TestId.DriverCheck, Constants.DriverIssueTimeout },
            { TestId.PrinterOffline, Constants.PrinterOfflineTestTimeout },
            { TestId.PortMismatch, Constants.PortMismatchTestTimeout },
        };

        /// <summary>
        /// TimeElapsed starts as "0_0", which is zero in both parts of the seconds_milliseconds
        /// format.
        /// </summary>
        internal PsdrTestResponse(TestId testId)
        {
            Id = testId;
            DiagnoseInfo = new PsdrDiagnoseInfo();
            FixInfo = new PsdrFixInfo();
            TimeElapsed = "0_0";
            this.diagnosticsData = new DiagnosticsData();
        }

        internal void SetDiagnoseFailed(DiagnoseResult result, string message)
        {
            DiagnoseInfo.SetDiagnoseFailed(result, message);
        }

        /// <summary>
        /// The only failure overload that also records elapsed time. The other overloads leave
        /// TimeElapsed as it was.
        /// </summary>
        internal void SetDiagnoseFailed(UacResponse uacResponse, string timeElapsed)
        {
            DiagnoseInfo.SetDiagnoseFailed(uacResponse);
            TimeElapsed = timeElapsed;
        }

        internal void SetDiagnoseFailed(Exception e)
        {
            DiagnoseInfo.SetDiagnoseFailed(e);
        }

        internal void SetFixFailed(Exception e)
        {
            FixInfo.SetFixFailed(e);
        }

        /// <summary>
        /// Reads the table for the given id, not for this response's own Id. For example,
        /// PortMismatch returns Constants.PortMismatchTestTimeout, while any TestId absent from the
        /// table returns Constants.RunSingleTestDefaultTimeout.
        /// </summary>
        internal int GetPsdrTestTimeOutValueInMilliSeconds(TestId testId)
        {
            int timeOutValueInMs;
            if (PsdrTestTimeOutMap.ContainsKey(testId))
            {
                timeOutValueInMs = PsdrTestTimeOutMap[testId];
            }
            else
            {
                timeOutValueInMs = Constants.RunSingleTestDefaultTimeout;
            }
            return timeOutValueInMs;
        }
    }

    public class PsdrInstallRequest
    {
        public delegate void UpdateDriverEventHandler(PsdrUpdateDriverResponse response);

        public string UUId { get; set; }

        public string IpAddress { get; set; }

        public uint DiscoveryTimeout { get; set; }

        public event UpdateDriverEventHandler UpdateDriverResponse;

        /// <summary>
        /// Logs response.Result before invoking, so a null response throws there. With no
        /// subscribers, the null-conditional call just skips. Handlers run synchronously on the
        /// caller's thread, and an exception from one propagates and skips LogExit.
        /// </summary>
        internal void SendUpdateDriverResponse(PsdrUpdateDriverResponse response)
        {
            LoggerUtil.LogEntry($"Result:{response.Result}, TimeElapsed:{response.TimeElapsed}, Message:{response.Message}");
            UpdateDriverResponse?.Invoke(response);
            LoggerUtil.LogExit();
        }

        public PsdrInstallRequest()
        {
            UUId = "";
            IpAddress = "";
            DiscoveryTimeout = 0;
        }
    }

    public class SmartDriverPackageInfo
    {
        internal const string DriverInfo = "DriverInfo";
        internal const string Type = "type";
        internal const string Version = "Version";
        internal const string Inf = "INF";
        internal const string Name = "Name";
        internal const string Queue = "QUEUE";
        internal const string Port = "PORT";
        internal const string Download = "Download";

        public string DriverPackageDownloadLink { get; set; }

        public string DriverPackageDownloadPath { get; set; }

        public string DriverInfFileName { get; set; }

        public string DXPPackageDownloadLink { get; set; }

        public string DriverVersion { get; set; }

        public string DriverName { get; set; }

        public string RQueueName { get; set; }

        public string RQueuePortName { get; set; }

        /// <summary>
        /// All properties start as empty strings, not null, so readers can concatenate or compare
        /// without null checks until a caller assigns null.
        /// </summary>
        public SmartDriverPackageInfo()
        {
            DriverPackageDownloadLink = "";
            DriverPackageDownloadPath = "";
            DriverInfFileName = "";
            DXPPackageDownloadLink = "";
            DriverVersion = "";
            DriverName = "";
            RQueueName = "";
            RQueuePortName = "";
        }
    }

    public class PsdrDownloadSmartDriverResponse
    {
        public bool Result { get; set; }

        public string Message { get; set; }

        public string TimeElapsed { get; set; }

        public SmartDriverPackageInfo PackageInfo { get; set; }

        /// <summary>
        /// Starts as a failure (Result false) with no package, and TimeElapsed "0_0", until
        /// UpdateResponse is called.
        /// </summary>
        public PsdrDownloadSmartDriverResponse()
        {
            Result = false;
            Message = "";
            TimeElapsed = "0_0";
            PackageInfo = null;
        }

        /// <summary>
        /// Only a null message is replaced by "Success", whatever the result. For example,
        /// UpdateResponse(false, null) leaves Message as "Success", while an empty string is kept
        /// as given.
        /// </summary>
        public void UpdateResponse(bool result, SmartDriverPackageInfo pkgInfo, string message = null)
        {
            Result = result;
            PackageInfo = pkgInfo;
            Message = message is null ? "Success" : message;
        }

        /// <summary>
        /// Takes e.Message directly, so an AggregateException's inner messages are not unpacked,
        /// unlike the diagnose and fix paths above.
        /// </summary>
        public void UpdateResponse(Exception e)
        {
            Result = false;
            PackageInfo = null;
            Message = e.Message;
        }

    }
}
