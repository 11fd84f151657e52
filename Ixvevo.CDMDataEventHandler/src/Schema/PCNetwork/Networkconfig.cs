namespace Ixvevo.CDMDataEventHandler.Schema.PCNetwork
{
    /// <summary>
    /// This is the PC-side network config: only addresses, without the enabled or method fields of
    /// the printer version.
    /// </summary>
    public class Networkconfig
    {
        public Ipv4address ipv4Address { get; set; }
        public Ipv6address ipv6Address { get; set; }

        /// <summary>
        /// Both addresses are always created, so they serialize as zero placeholders when not
        /// filled in.
        /// </summary>
        public Networkconfig()
        {
            ipv4Address = new Ipv4address();
            ipv6Address = new Ipv6address();
        }
    }

    public class Ipv4address
    {
        public string addr { get; set; }
        public string subnetMask { get; set; }

        public Ipv4address()
        {
            addr = "0.0.0.0";
            subnetMask = null;
        }
    }

    public class Ipv6address
    {
        public string addr { get; set; }

        public Ipv6address()
        {
            // This is an all-zero IPv6 placeholder.
            addr = "0000::0000:0000:0000:0000";
        }
    }

}
