// Stand-in for Windows.Networking.Connectivity.IPInformation.
namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// The adapter a local address is bound to.
    /// </summary>
    public class IPInformation
    {
        internal IPInformation(NetworkAdapter adapter)
        {
            NetworkAdapter = adapter;
        }

        public NetworkAdapter NetworkAdapter { get; }
    }
}
