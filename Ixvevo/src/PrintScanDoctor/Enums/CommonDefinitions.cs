/*
 * Holds plain data shapes passed between the diagnostics code and its callers, plus one lookup
 * that turns a network-category result code into readable text. The Errors map is filled once
 * during static initialisation. The structs and classes carry no logic of their own. Only
 * FixActionInfo carries an XML serialisation hint.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ixvevo.PrintScanDoctor.Enums
{
    internal static class Errors
    {
        /// <summary>
        /// Entries are added through the collection initialiser's Add, so a repeated key would
        /// throw while the type initialises. Reading an enum value with no entry through the
        /// indexer throws KeyNotFoundException, so a new PsdrNetworkCategoryResult member needs a
        /// matching line here or callers must use TryGetValue.
        /// </summary>
        internal static readonly Dictionary<PsdrNetworkCategoryResult, string> NwCategoryMessageMap = new Dictionary<PsdrNetworkCategoryResult, string>()
        {
            { PsdrNetworkCategoryResult.AccessDenied, "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension."},
            { PsdrNetworkCategoryResult.CannotSetToDomainNW, "Network Category cannot be set to domain"},
            { PsdrNetworkCategoryResult.DesktopExtensionNotRunning, "Desktop extension is not running because either process launch "
                                          + "API failed or UAC prompt was not answered within 30 seconds"},
            { PsdrNetworkCategoryResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system."},
            { PsdrNetworkCategoryResult.InternalError, "Internal Library Error"},
            { PsdrNetworkCategoryResult.InvalidInputParam, "Invalid Input Parameters"},
            { PsdrNetworkCategoryResult.OperationTimedout, "Operation could not be completed before timeout."},
            { PsdrNetworkCategoryResult.Success, "Success"},
            { PsdrNetworkCategoryResult.UserDeclinedUAC, "Desktop extension is not running because user declined the UAC prompt" },
            { PsdrNetworkCategoryResult.WirelessInterfaceNotFound, "No wireless interface was found"},
            { PsdrNetworkCategoryResult.WirelessNetworkNotConnected, "No wireless interface was connected"},
        };
    }

    /// <summary>
    /// As a value type, copying this copies the list reference, not the list. Two copies therefore
    /// share and mutate the same PrinterDataList.
    /// </summary>
    public struct PsdrPrinterTelemetry
    {
        public string PrintQueue { get; set; }
        public string ProductNumber { get; set; }

        public string PrinterUuid { get; set; }
        public List<PrinterData> PrinterDataList { get; set; }
    }

    /// <summary>
    /// Value type holding three strings. Any format for DateTime or Data is whatever the producer
    /// wrote; nothing here parses them.
    /// </summary>
    public struct PrinterData
    {
        public string Guid { get; set; }
        public string DateTime { get; set; }
        public string Data { get; set; }
    }

    public class DetectedProblemInfo
    {
        public DetectedProblemId ProblemId { get; set; }
        public string ProblemStr { get; set; }
    }

    public class FixActionInfo
    {
        public DetectedProblemId ProblemId { get; set; }
        public FixActionId ActionId { get; set; }
        public FixActionStatus Status { get; set; }

        /// <summary>
        /// Excluded from XML output, so after deserialising, ActionStr is null. Only ProblemId,
        /// ActionId and Status round-trip.
        /// </summary>
        [XmlIgnore]
        public string ActionStr { get; set; }
    }

    public class PSDrTaskProperties
    {
        public string TaskName { get; set; }

        public string RegisteredDateTime { get; set; }
        public string LastRunTime { get; set; }
    }
}
