// Stand-in for Windows.Networking.Connectivity.ConnectionProfile: a network interface of this machine.
using System.Linq;
using System.Net.NetworkInformation;

namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// The connection through one network interface.
    /// </summary>
    public class ConnectionProfile
    {
        private readonly NetworkInterface networkInterface;

        internal ConnectionProfile(NetworkInterface networkInterface)
        {
            this.networkInterface = networkInterface;
            NetworkAdapter = NetworkInformation.AdapterOf(networkInterface);
        }

        public NetworkAdapter NetworkAdapter { get; }

        public bool IsWlanConnectionProfile => networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211;

        public WlanConnectionProfileDetails WlanConnectionProfileDetails => IsWlanConnectionProfile ? new WlanConnectionProfileDetails() : null;

        /// <summary>
        /// Internet access when the interface has a default gateway, else local access.
        /// </summary>
        public NetworkConnectivityLevel GetNetworkConnectivityLevel()
        {
            if (networkInterface.OperationalStatus == OperationalStatus.Down)
            {
                return NetworkConnectivityLevel.None;
            }
            return networkInterface.GetIPProperties().GatewayAddresses.Any() ? NetworkConnectivityLevel.InternetAccess : NetworkConnectivityLevel.LocalAccess;
        }
    }
}
