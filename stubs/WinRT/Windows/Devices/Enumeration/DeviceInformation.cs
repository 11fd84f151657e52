// Stand-in for Windows.Devices.Enumeration.DeviceInformation: the device interfaces of the machine
// file (print queues, USB printers; see MachineDevices), searched with AQS filters.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Enumeration.Pnp;

namespace Windows.Devices.Enumeration
{
    /// <summary>
    /// One device interface and the properties asked for.
    /// </summary>
    public class DeviceInformation
    {
        public string Id { get; }

        public string Name { get; }

        public IReadOnlyDictionary<string, object> Properties { get; }

        public bool IsDefault { get; }

        private DeviceInformation(PnpObject device, string name)
        {
            Id = device.Id;
            Name = name;
            Properties = device.Properties;
            IsDefault = device.IsDefault;
        }

        /// <summary>
        /// The device interfaces matching an AQS filter, with the requested properties.
        /// </summary>
        public static Task<DeviceInformationCollection> FindAllAsync(string aqsFilter, IEnumerable<string> additionalProperties)
        {
            return Task.Run(() => new DeviceInformationCollection(MachineDevices.Load()
                .Where(o => o.Type == PnpObjectType.DeviceInterface && AqsFilter.Matches(aqsFilter, o.Properties))
                .Select(o => new DeviceInformation(o.WithOnly(additionalProperties), o.Properties.TryGetValue("System.ItemNameDisplay", out object name) ? (string)name : ""))
                .ToList()));
        }
    }
}
