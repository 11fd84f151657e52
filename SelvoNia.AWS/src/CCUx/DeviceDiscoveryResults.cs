namespace SelvoNia.CCUx
{
    /// <summary>
    /// The devices a discovery found, written to Results.json.
    /// </summary>
    public class DeviceDiscoveryResults
    {
    }
}
