// Stand-in for Windows.Networking.Connectivity.NetworkInformation: this machine's interfaces
// (System.Net.NetworkInformation).
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// The connections and local addresses of this machine.
    /// </summary>
    public static class NetworkInformation
    {
        /// <summary>
        /// The connection of the interface that carries the default route (the first up,
        /// non-loopback interface with a gateway, else with an address), or null.
        /// </summary>
        public static ConnectionProfile GetInternetConnectionProfile()
        {
            List<NetworkInterface> candidates = UpInterfaces().Where(n => n.GetIPProperties().UnicastAddresses.Any()).ToList();
            NetworkInterface chosen = candidates.FirstOrDefault(n => n.GetIPProperties().GatewayAddresses.Any()) ?? candidates.FirstOrDefault();
            return chosen == null ? null : new ConnectionProfile(chosen);
        }

        /// <summary>
        /// Every address of every up, non-loopback interface.
        /// </summary>
        public static IReadOnlyList<HostName> GetHostNames()
        {
            return UpInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(a => new HostName(a.Address, AdapterOf(n))))
                .ToList();
        }

        internal static NetworkAdapter AdapterOf(NetworkInterface networkInterface)
        {
            return new NetworkAdapter(networkInterface.Name, (uint)networkInterface.NetworkInterfaceType);
        }

        internal static IEnumerable<NetworkInterface> UpInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n =>
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down);
        }
    }
}
