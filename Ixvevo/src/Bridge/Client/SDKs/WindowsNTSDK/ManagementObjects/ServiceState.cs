namespace Ixvevo.Bridge.Client.SDKs.WindowsNTSDK.ManagementObjects
{
    /// <summary>
    /// States of an NT service as GetNTServiceStatusAsync returns them (Windows' SERVICE_* state
    /// numbers: 1 stopped, 2 start pending, 3 stop pending, 4 running, 5 continue pending,
    /// 6 pause pending, 7 paused).
    /// </summary>
    public static class ServiceState
    {
        public const ulong RUNNING = 4;
    }
}
