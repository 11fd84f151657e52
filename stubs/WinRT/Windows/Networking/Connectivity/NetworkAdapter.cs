// Stand-in for Windows.Networking.Connectivity.NetworkAdapter: one network interface of this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// A network adapter, identified by a GUID made from its interface name.
    /// </summary>
    public class NetworkAdapter
    {
        internal NetworkAdapter(string interfaceName, uint ianaInterfaceType)
        {
            using (MD5 md5 = MD5.Create())
            {
                NetworkAdapterId = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(interfaceName)));
            }
            IanaInterfaceType = ianaInterfaceType;
        }

        public Guid NetworkAdapterId { get; }

        /// <summary>
        /// The IANA interface type (6 Ethernet, 71 IEEE 802.11).
        /// </summary>
        public uint IanaInterfaceType { get; }
    }
}
