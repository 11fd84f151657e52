/*
 * Maps fix-action and detected-problem enum values to the English descriptions reported for them.
 * Both dictionaries are built once when the class is first touched and are read by key afterwards.
 */
using System.Collections.Generic;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Static and internal, so one shared copy serves every caller in the assembly. The fields are
    /// readonly references, but the Dictionary contents themselves stay mutable to any code in the
    /// assembly.
    /// </summary>
    internal static class Messages
    {
        /// <summary>
        /// Entries go through Dictionary.Add, so listing the same FixActionId twice would throw
        /// during type initialisation, and every later access to Messages would then fail with
        /// TypeInitializationException. Looking up a FixActionId that has no entry through the
        /// indexer throws KeyNotFoundException. NoAction is given its own text, so "no fix" still
        /// resolves to a message instead of failing.
        /// </summary>
        internal static readonly Dictionary<FixActionId, string> ActionMessages = new Dictionary<FixActionId, string>()
        {
            {FixActionId.NoAction, "No fix available"},
            {FixActionId.StartSpoolerService, "Start print spooler service"},
            {FixActionId.SetSpoolerServiceStartupTypeAuto, "Set print spooler service startup type to auto"},
            {FixActionId.ClearAllPrintJobs, "Clear all stuck jobs in the print queue"},
            {FixActionId.SetPrinterStatusOnline, "Set printer status to online"},
            {FixActionId.UncheckUsePrinterOffline, "Uncheck use printer offline"},
            {FixActionId.SetPrinterStatusResume, "Set printer state to resume"},
            { FixActionId.CheckDeviceOnline, "Check if the device is online and discoverable" },
            {FixActionId.CreateTcpIpPort, "Create TCP/IP port"},
            {FixActionId.FindExistingMatchingPrinterPort, "Look for matching printer port"},
            {FixActionId.AssignMatchingPrinterPort, "Assign matching port to print queue"},
            {FixActionId.AssignNewPrinterPort, "Assign newly created or existing TCP/IP printer port to print queue"},
            {FixActionId.DeviceEnable, "Enable the device"},
            { FixActionId.InstallDiscreteDriver, "Download and install Discrete driver" },
            { FixActionId.DownloadAndStageDiscreteDriver, "Download and Stage Discrete driver" },
        };

        /// <summary>
        /// Some states share wording: PrinterStateOffline and PrinterStateServerOffline both map to
        /// "The printer is offline.", so the text alone cannot tell them apart, and the enum value
        /// must be logged when that matters. Unknown has an entry, so an unclassified problem still
        /// resolves. The same duplicate-key and missing-key rules as ActionMessages apply here.
        /// </summary>
        internal static readonly Dictionary<DetectedProblemId, string> ProblemMessages = new Dictionary<DetectedProblemId, string>()
        {
            {DetectedProblemId.Unknown, "Unknown problem"},
            {DetectedProblemId.SpoolerNotRunning, "Print spooler service is not running"},
            {DetectedProblemId.SpoolerServiceStartupTypeNotAuto, "Print spooler service startup type is not auto"},
            {DetectedProblemId.JobsStuckInPrintQueue, "There are print jobs stuck in the queue"},
            {DetectedProblemId.UsePrinterOfflineChecked, "Use Printer offline option is checked"},
            { DetectedProblemId.PortMismatchDetected,  "Found a printer port mismatch" },
            { DetectedProblemId.PortIPAddressUnreachable,  "IP Address of the print queue port is not reachable" },
            {DetectedProblemId.DeviceInstanceIsDisabled, "Device is disabled in device manager"},
            {DetectedProblemId.PrinterConnectionProblem,  "Printer is either powered off or not connected to the system through USB, ethernet or wifi"},
            { DetectedProblemId.DiscreteDriverUpgradeRequired, "Driver upgrade is required" },
            { DetectedProblemId.PrinterStatePaused, "The printer is paused." },
            { DetectedProblemId.PrinterStateError, "The printer is in an error state." },
            { DetectedProblemId.PrinterStatePendingDeletion, "The print queue is being deleted. No more print jobs can be submitted to this queue." },
            { DetectedProblemId.PrinterStatePaperJam, "Paper is stuck in the printer." },
            { DetectedProblemId.PrinterStateOutOfPaper, "The printer is out of paper." },
            { DetectedProblemId.PrinterStatePaperProblem, "The printer has an unspecified paper problem." },
            { DetectedProblemId.PrinterStateOffline, "The printer is offline." },
            { DetectedProblemId.PrinterStateBusy, "Printer is in busy state" },
            { DetectedProblemId.PrinterStateOutputBinFull, "The printer's output bin is full." },
            { DetectedProblemId.PrinterStateNotAvailable, "The printer is not available for printing." },
            { DetectedProblemId.PrinterStateNoToner, "The printer is out of supplies or toner. " },
            { DetectedProblemId.PrinterStatePagePunt, "The printer cannot print the current page." },
            { DetectedProblemId.PrinterStateUserIntervention, "The printer has an error that requires the user to do something." },
            { DetectedProblemId.PrinterStateOutOfMemory, "Printer is out of memory." },
            { DetectedProblemId.PrinterStateDoorOpen, "Printer door is open." },
            { DetectedProblemId.PrinterStateServerUnknown, "Print queue server unknown." },
            { DetectedProblemId.PrinterStateServerOffline, "The printer is offline." },
            { DetectedProblemId.PrinterStateNeedDriverUpdate, "Printer needs driver update." },
            { DetectedProblemId.DeviceSWUninstallNeeded, "Device software needs to be uninstalled in device manager." },
            { DetectedProblemId.DeviceRestartNeeded, "Device needs a restart to finish its setup in device manager." }

        };
    }
}
