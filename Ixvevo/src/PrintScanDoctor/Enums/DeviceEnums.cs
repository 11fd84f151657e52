namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// How a printer is reached: by its IP address, or by its USB product id.
    /// </summary>
    public enum DeviceConnection
    {
        Network,
        Usb,
    }

    public enum ResetType
    {
        FactoryDefaults,
        Network,
        Memory,
    }

    public enum RestartType
    {
        PowerCycle,
        DirtyPowerCycle,
    }

    /// <summary>
    /// Result of an LEDM action. The values are cast into PrinterResetResult and
    /// AutoFirmwareUpdateResult, so the shared names keep the same numbers there.
    /// </summary>
    internal enum DeviceLedmActionsResult
    {
        Success = 0,
        Failed = 1,
        FailedInternalError = 2,
        Unauthorized = 3,
    }

    public enum PrinterResetResult
    {
        Success = 0,
        Failed = 1,
        FailedInternalError = 2,
        Unauthorized = 3,
        InvalidInputParam,
        InvalidIpAddress,
        ProductActionNotSupported,
    }

    public enum AutoFirmwareUpdateResult
    {
        Success = 0,
        Failed = 1,
        FailedInternalError = 2,
        Unauthorized = 3,
        InvalidInputParam,
        InvalidIpAddress,
        FirmwareUpdateNotSupported,
        FirmwareUpdateAlreadyEnabled,
    }

    public enum DeviceLedmSupport
    {
        UnKnown,
        Supported,
        NotSupported,
    }

    public enum DeviceWarrantyStatus
    {
        Unknown,
        Active,
        Expired,
        Void,
        Revoked,
    }
}
