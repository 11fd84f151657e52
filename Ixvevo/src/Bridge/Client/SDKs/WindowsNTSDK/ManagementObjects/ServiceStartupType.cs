namespace Ixvevo.Bridge.Client.SDKs.WindowsNTSDK.ManagementObjects
{
    /// <summary>
    /// Startup types of an NT service as the startup-type commands take and return them
    /// (Windows' SERVICE_*_START numbers: 2 automatic, 3 manual, 4 disabled).
    /// </summary>
    public static class ServiceStartupType
    {
        public const ulong AUTOMATIC = 2;
    }
}
