// Stand-in for Windows.Devices.Enumeration.Pnp.PnpObject: devices, device interfaces and device
// containers of the machine file (see MachineDevices), searched with AQS filters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.Devices.Enumeration.Pnp
{
    /// <summary>
    /// One PnP object and the properties asked for.
    /// </summary>
    public class PnpObject
    {
        public string Id { get; }

        public PnpObjectType Type { get; }

        public IReadOnlyDictionary<string, object> Properties { get; }

        /// <summary>
        /// Whether the object is the default of its kind (the default print queue).
        /// </summary>
        internal bool IsDefault { get; }

        internal PnpObject(string id, PnpObjectType type, IDictionary<string, object> properties, bool isDefault = false)
        {
            Id = id;
            Type = type;
            Properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
            IsDefault = isDefault;
        }

        /// <summary>
        /// The object as a search returns it: only the requested properties it has.
        /// </summary>
        internal PnpObject WithOnly(IEnumerable<string> requestedProperties)
        {
            Dictionary<string, object> selected = new Dictionary<string, object>();
            foreach (string key in requestedProperties ?? Enumerable.Empty<string>())
            {
                if (Properties.TryGetValue(key, out object value) && value != null)
                {
                    selected[key] = value;
                }
            }
            return new PnpObject(Id, Type, selected, IsDefault);
        }

        /// <summary>
        /// The objects of a type matching an AQS filter, with the requested properties.
        /// </summary>
        public static Task<PnpObjectCollection> FindAllAsync(PnpObjectType type, IEnumerable<string> requestedProperties, string aqsFilter)
        {
            return Task.Run(() => new PnpObjectCollection(MachineDevices.Load()
                .Where(o => o.Type == type && AqsFilter.Matches(aqsFilter, o.Properties))
                .Select(o => o.WithOnly(requestedProperties)).ToList()));
        }

        /// <summary>
        /// The object of a type with this id, with the requested properties; an unknown id fails
        /// as WinRT does (element not found).
        /// </summary>
        public static Task<PnpObject> CreateFromIdAsync(PnpObjectType type, string id, IEnumerable<string> requestedProperties)
        {
            return Task.Run(() => MachineDevices.Load().FirstOrDefault(o => o.Type == type && string.Equals(o.Id, id, StringComparison.OrdinalIgnoreCase))?.WithOnly(requestedProperties)
                ?? throw new KeyNotFoundException("Element not found: " + id));
        }
    }
}
