// Stand-in for Windows.Devices.Enumeration.DeviceInformationCollection: the result of a search.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Windows.Devices.Enumeration
{
    /// <summary>
    /// The devices a search found.
    /// </summary>
    public class DeviceInformationCollection : ReadOnlyCollection<DeviceInformation>
    {
        public DeviceInformationCollection(IList<DeviceInformation> devices) : base(devices)
        {
        }
    }
}
