// Stand-in for System.Management.ManagementObject: one WMI instance and its properties.
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>
    /// One instance returned by a query; the indexer gives a property's value.
    /// </summary>
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                if (!properties.TryGetValue(propertyName, out object value))
                {
                    throw new ArgumentException("Not found: " + propertyName);
                }
                return value;
            }
        }
    }
}
