namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums
{
    /// <summary>
    /// Category of the connected Wi-Fi network, sent to and read from the service as a number.
    /// </summary>
    public enum WifiNetworkCategory
    {
        Public = 0,
        Private = 1,
        DomainAuthenticated = 2
    }
}
