namespace Ixvevo.PrintScanDoctor.Issues.Shared
{
    /// <summary>
    /// One device-manager node matching a hardware id, with its state.
    /// </summary>
    internal class DeviceStatusInfo
    {
        public DeviceStatus status { get; set; }
    }
}
