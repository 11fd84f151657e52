namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// A yes/no answer that can also be Unknown when the question could not be answered.
    /// </summary>
    public enum PsdrBoolResult
    {
        Unknown,
        True,
        False,
    }

    public enum PsdrInstallResult
    {
        Success,
        FailedInternalError,
        InvalidInputParam,
        InvalidIPaddress,
        InvalidUUID,
        DiagnosticsNotSupported,
        UserDeclinedUAC,
        DesktopExtensionNotRunning,
        AccessDenied,
        DeviceDiscoveryFailed,
        DriverInstallationFailed,
        PrintQueueCreationFailed,
        OperationTimedout,
        SuccessDriverInstalled,
        SuccessDiscreteDriverInstalled,
        SuccessDriverUpgradeInProgress,
    }

    /// <summary>
    /// Network category of the connected Wi-Fi. Public, Private and Domain carry the numbers the
    /// service uses (0 to 2), so they convert to and from the Bridge's category by value.
    /// </summary>
    public enum PsdrWifiNetworkCategory
    {
        Unknown = -1,
        Public = 0,
        Private = 1,
        Domain = 2,
    }

    public enum PsdrNetworkCategoryResult
    {
        Success,
        InternalError,
        InvalidInputParam,
        AccessDenied,
        CannotSetToDomainNW,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        OperationTimedout,
        UserDeclinedUAC,
        WirelessInterfaceNotFound,
        WirelessNetworkNotConnected,
    }

    public enum PsdrUpdateDriverResult
    {
        Success,
        Failed,
    }

    public enum PsdrRegisterMonitorResult
    {
        Success,
        InternalError,
        AccessDenied,
        AlreadyRegistered,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        UserDeclinedUAC,
    }

    public enum PsdrUnregisterMonitorResult
    {
        Success,
        InternalError,
        AccessDenied,
        AlreadyUnregistered,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        UserDeclinedUAC,
    }

    public enum PsdrGetTaskPropertiesResult
    {
        Success,
        InternalError,
        AccessDenied,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        TaskDoesNotExist,
        UserDeclinedUAC,
    }

    public enum PsdrCreateOrUpdateTaskResult
    {
        Success,
        InternalError,
        AccessDenied,
        DiagnosticsNotSupported,
        PSDrServiceNotRunning,
        TaskAlreadyExists,
        TaskDoesNotExist,
        UserDeclinedUAC,
    }

    public enum PsdrDeployMonitorBinariesResult
    {
        Success,
        InternalError,
        AccessDenied,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        UserDeclinedUAC,
    }

    public enum PsdrHPSATaskStatusResult
    {
        Success,
        InternalError,
        AccessDenied,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        TaskDoesNotExist,
        UserDeclinedUAC,
    }

    /// <summary>
    /// State of a scheduled task, numbered as the service reports it (0 to 4).
    /// </summary>
    public enum TaskState
    {
        UnKnown = 0,
        Disabled = 1,
        Queued = 2,
        Ready = 3,
        Running = 4,
    }

    /// <summary>
    /// Outcome of downloading and staging a discrete driver; the name goes into telemetry and fix
    /// texts.
    /// </summary>
    internal enum DownloadAndStageDriverResult
    {
        Success,
        FailedInternalError,
        DriverExtractionFailed,
        DriverStagingFailed,
        DriverOnlyPackageNotAvailable,
        DriverAlreadyStaged,
        DriverDownloadFailed,
    }

    public enum RetrievePrintQueueNameResult
    {
        Success,
        NotFound,
        InternalError,
        AccessDenied,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        UserDeclinedUAC,
    }

    public enum PsdrInstallDXPResult
    {
        Success,
        FailedInternalError,
        InvalidMetadataPackage,
        AccessDenied,
        DesktopExtensionNotRunning,
        DiagnosticsNotSupported,
        UserDeclinedUAC,
    }
}
