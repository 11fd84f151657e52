/*
 * Plain property-only classes forming a nested tree: a discovery root holds a version and a list
 * of services, each service holds links, and each link holds hints that carry a method name.
 * AdapterConfig is a separate flat record of four string values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CDMBaseObjects
{
    class CDMServiceDiscovery
    {
        public string Version { get; set; }
        public List<CDMServices> Services { get; set; }
    }

    class CDMServices
    {
        public string Version { get; set; }

        public string ServiceGun { get; set; }

        public string Description { get; set; }
        public List<CDMLinks> Links { get; set; }
    }

    class CDMLinks
    {
        public string Rel { get; set; }
        public string Href { get; set; }

        public List<CDMHints> hints { get; set; }
    }

    class CDMHints
    {
        public string Method { get; set; }

    }

    class AdapterConfig
    {
        /// <summary>
        /// Every value here, signal strength and band included, is held as a string, so any numeric
        /// use must parse it first.
        /// </summary>
        public string  FirmwareVersion { get; set; }
        public string SignalStrength { get; set; }
        public string AssociatedBssid { get; set; }
        public string  Band { get; set; }

    }
}
