using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK.JsonObjects
{
    /// <summary>
    /// The answer of a device detection.
    /// </summary>
    public sealed class DeviceDetectionResult
    {
        /// <summary>
        /// The detected devices.
        /// </summary>
        public List<DeviceDetectionObjects> DeviceObject { get; set; }
    }
}
