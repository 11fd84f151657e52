// Stand-in for Windows.Networking.HostNameType.
namespace Windows.Networking
{
    /// <summary>
    /// Kind of a host name.
    /// </summary>
    public enum HostNameType
    {
        DomainName,
        Ipv4,
        Ipv6,
    }
}
