using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK.JsonObjects
{
    /// <summary>
    /// One detected printer.
    /// </summary>
    public sealed class DeviceDetectionObjects
    {
        public string SerialNumber { get; set; }

        /// <summary>
        /// The printer's product number.
        /// </summary>
        public string ModelNumber { get; set; }

        public string ModelName { get; set; }

        /// <summary>
        /// Empty for a printer found on USB only.
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// The channels the printer was found on: USB, SNMP, SLP, WSD.
        /// </summary>
        public List<string> Connections { get; set; }

        /// <summary>
        /// Set by the caller when the printer is the system's default printer.
        /// </summary>
        public bool IsDefaultPrinter { get; set; }
    }
}
