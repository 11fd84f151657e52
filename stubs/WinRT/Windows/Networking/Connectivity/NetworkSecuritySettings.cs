// Stand-in for Windows.Networking.Connectivity.NetworkSecuritySettings.
namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// Security of a Wi-Fi network.
    /// </summary>
    public class NetworkSecuritySettings
    {
        internal NetworkSecuritySettings(NetworkAuthenticationType authenticationType)
        {
            NetworkAuthenticationType = authenticationType;
        }

        public NetworkAuthenticationType NetworkAuthenticationType { get; }
    }
}
