// Stand-in for Windows.Devices.Input.PointerDeviceType.
namespace Windows.Devices.Input
{
    /// <summary>
    /// Kind of pointing device.
    /// </summary>
    public enum PointerDeviceType
    {
        Touch,
        Pen,
        Mouse,
    }
}
