// Stand-in for Windows.Networking.HostName: one address of a network interface of this machine.
using System.Net;
using System.Net.Sockets;
using Windows.Networking.Connectivity;

namespace Windows.Networking
{
    /// <summary>
    /// A local address and the adapter it belongs to.
    /// </summary>
    public class HostName
    {
        internal HostName(IPAddress address, NetworkAdapter adapter)
        {
            Type = address.AddressFamily == AddressFamily.InterNetworkV6 ? HostNameType.Ipv6 : HostNameType.Ipv4;
            CanonicalName = address.ToString();
            IPInformation = new IPInformation(adapter);
        }

        public HostNameType Type { get; }

        public string CanonicalName { get; }

        public IPInformation IPInformation { get; }
    }
}
