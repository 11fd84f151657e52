// Stand-in for Windows.Devices.Enumeration.DeviceInformation: device interfaces (print queues)
// of the machine file.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Windows.Devices.Enumeration
{
    /// <summary>
    /// One device interface and the properties asked for.
    /// </summary>
    public class DeviceInformation
    {
        public IReadOnlyDictionary<string, object> Properties { get; }

        public bool IsDefault { get; }

        /// <summary>
        /// The device interfaces matching an AQS filter, with the requested properties.
        /// </summary>
        public static Task<DeviceInformationCollection> FindAllAsync(string aqsFilter, IEnumerable<string> additionalProperties)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
