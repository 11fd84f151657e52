namespace Ixvevo.Bridge.Client.SDKs.DeviceSDK.Enums
{
    /// <summary>
    /// Definitions shared with the device service.
    /// </summary>
    public static class DeviceServiceDefines
    {
        /// <summary>
        /// The device service's command codes.
        /// </summary>
        public enum Functions : uint
        {
            DisableDevice = 0,
            EnableDevice = 1,
            GetDeviceStatus = 2
        }
    }
}
