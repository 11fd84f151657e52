namespace Ixvevo.PrintScanDoctor.Issues.Shared
{
    /// <summary>
    /// State of one device-manager node.
    /// </summary>
    internal enum DeviceStatus
    {
        DEVICE_ENABLED,
        Disabled,
        UninstallNeeded,
        RestartNeeded,
    }
}
