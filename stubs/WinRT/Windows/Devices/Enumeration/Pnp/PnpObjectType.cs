// Stand-in for Windows.Devices.Enumeration.Pnp.PnpObjectType: the kinds of PnP object searched.
namespace Windows.Devices.Enumeration.Pnp
{
    /// <summary>
    /// Kinds of PnP object, numbered as in WinRT.
    /// </summary>
    public enum PnpObjectType
    {
        DeviceInterface = 1,
        DeviceContainer = 2,
        Device = 3,
    }
}
