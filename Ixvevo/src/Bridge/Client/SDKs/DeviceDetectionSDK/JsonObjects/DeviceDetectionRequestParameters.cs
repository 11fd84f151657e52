namespace Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK.JsonObjects
{
    /// <summary>
    /// The discovery channels a detection runs on; a printer found only on channels left off is
    /// not reported.
    /// </summary>
    public sealed class DeviceDetectionRequestParameters
    {
        public bool enableSLP;
        public bool enableSNMP;
        public bool enableUSB;
        public bool enableWSD;
    }
}
