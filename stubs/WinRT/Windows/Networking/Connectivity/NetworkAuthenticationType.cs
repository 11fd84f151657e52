// Stand-in for Windows.Networking.Connectivity.NetworkAuthenticationType.
namespace Windows.Networking.Connectivity
{
    /// <summary>
    /// Authentication a Wi-Fi network asks for.
    /// </summary>
    public enum NetworkAuthenticationType
    {
        None,
        Open80211,
        SharedKey80211,
        Wpa,
        WpaPsk,
        WpaNone,
        Rsna,
        RsnaPsk,
        Ihv,
    }
}
