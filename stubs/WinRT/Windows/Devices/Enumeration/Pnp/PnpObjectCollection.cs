// Stand-in for Windows.Devices.Enumeration.Pnp.PnpObjectCollection: the result of a search.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Windows.Devices.Enumeration.Pnp
{
    /// <summary>
    /// The PnP objects a search found.
    /// </summary>
    public class PnpObjectCollection : ReadOnlyCollection<PnpObject>
    {
        public PnpObjectCollection(IList<PnpObject> objects) : base(objects)
        {
        }
    }
}
