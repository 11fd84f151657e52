// Stand-in for Windows.Networking.Connectivity.NetworkConnectivityLevel.
namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// How far a connection reaches.
    /// </summary>
    public enum NetworkConnectivityLevel
    {
        None,
        LocalAccess,
        InternetAccess,
    }
}
