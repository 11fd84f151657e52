namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Diagnostic tests a caller can run. GroupTestId.All runs every value in declaration order.
    /// </summary>
    public enum TestId
    {
        PrintSpooler,
        PrintJobStuckInQueue,
        DeviceManager,
        PrintQueueErrors,
        PortMismatch,
        DriverCheck,
        PrinterOffline,
        DetectPrintQueueName,
    }

    /// <summary>
    /// All runs every TestId; Multiple runs the tests listed in the request's IdList.
    /// </summary>
    public enum GroupTestId
    {
        All,
        Multiple,
    }

    /// <summary>
    /// Whether a test only diagnoses or also applies the fix when a problem is found.
    /// </summary>
    public enum RequestType
    {
        Diagnose,
        DiagnoseAndFix,
    }

    /// <summary>
    /// Outcome of the UAC prompt shown when the desktop extension has to run elevated.
    /// </summary>
    public enum UacResponse
    {
        Accepted,
        Declined,
        Timeout,
    }

    public enum DiagnoseResult
    {
        NotStarted,
        NoProblemFound,
        ProblemFound,
        DiagnosticsNotSupported,
        InvalidTestId,
        RetrievePrintQueueNameFailed,
        InvalidPrintQueueName,
        UserDeclinedUAC,
        DesktopExtensionNotRunning,
        OperationTimedout,
        AccessDenied,
        InternalError,
    }

    public enum FixResult
    {
        NotStarted,
        Success,
        Failed,
        OperationTimedout,
    }

    public enum FixActionStatus
    {
        Success,
        Failed,
    }

    /// <summary>
    /// Fix actions; each has its display text in Messages.ActionMessages.
    /// </summary>
    public enum FixActionId
    {
        NoAction,
        StartSpoolerService,
        SetSpoolerServiceStartupTypeAuto,
        ClearAllPrintJobs,
        SetPrinterStatusOnline,
        UncheckUsePrinterOffline,
        SetPrinterStatusResume,
        CheckDeviceOnline,
        CreateTcpIpPort,
        FindExistingMatchingPrinterPort,
        AssignMatchingPrinterPort,
        AssignNewPrinterPort,
        DeviceEnable,
        InstallDiscreteDriver,
        DownloadAndStageDiscreteDriver,
    }

    /// <summary>
    /// Problems a test can detect; each has its display text in Messages.ProblemMessages.
    /// </summary>
    public enum DetectedProblemId
    {
        Unknown,
        SpoolerNotRunning,
        SpoolerServiceStartupTypeNotAuto,
        JobsStuckInPrintQueue,
        UsePrinterOfflineChecked,
        PortMismatchDetected,
        PortIPAddressUnreachable,
        DeviceInstanceIsDisabled,
        PrinterConnectionProblem,
        DiscreteDriverUpgradeRequired,
        PrinterStatePaused,
        PrinterStateError,
        PrinterStatePendingDeletion,
        PrinterStatePaperJam,
        PrinterStateOutOfPaper,
        PrinterStatePaperProblem,
        PrinterStateOffline,
        PrinterStateBusy,
        PrinterStateOutputBinFull,
        PrinterStateNotAvailable,
        PrinterStateNoToner,
        PrinterStatePagePunt,
        PrinterStateUserIntervention,
        PrinterStateOutOfMemory,
        PrinterStateDoorOpen,
        PrinterStateServerUnknown,
        PrinterStateServerOffline,
        PrinterStateNeedDriverUpdate,
        DeviceSWUninstallNeeded,
        DeviceRestartNeeded,
    }
}
