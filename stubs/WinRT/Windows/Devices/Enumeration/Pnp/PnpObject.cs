// Stand-in for Windows.Devices.Enumeration.Pnp.PnpObject: devices and device containers of the
// machine file.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Windows.Devices.Enumeration.Pnp
{
    /// <summary>
    /// One PnP object and the properties asked for.
    /// </summary>
    public class PnpObject
    {
        public IReadOnlyDictionary<string, object> Properties { get; }

        /// <summary>
        /// The objects of a type matching an AQS filter, with the requested properties.
        /// </summary>
        public static Task<PnpObjectCollection> FindAllAsync(PnpObjectType type, IEnumerable<string> requestedProperties, string aqsFilter)
        {
            throw new NotImplementedException("issue 7");
        }

        /// <summary>
        /// The object of a type with this id, with the requested properties.
        /// </summary>
        public static Task<PnpObject> CreateFromIdAsync(PnpObjectType type, string id, IEnumerable<string> requestedProperties)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
