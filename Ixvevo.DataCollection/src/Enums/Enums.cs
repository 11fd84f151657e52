/*
 * Holds fixed lookup tables and string constants for reading printer data. The tables map printer
 * adapter names to interface names, interface types and connection kinds. The constants cover
 * relative resource paths for two device interfaces, XML element names, and XML namespaces written
 * in braces so they can be prefixed to a local name. Two enums describe a network link's type and
 * state. The dictionaries are readonly references, but any code in this assembly can still change
 * their contents.
 */
using System.Collections.Generic;

namespace Ixvevo.DataCollection.Enums
{
    static class PrinterConfigurations
    {
        /// <summary>
        /// Keys are printer adapter names and values the matching interface names. The default
        /// comparer is case-sensitive, so "WiFi0" finds nothing. The indexer throws
        /// KeyNotFoundException for keys not listed here, such as "usb0", so use TryGetValue for
        /// names read from a device.
        /// </summary>
        public static readonly Dictionary<string, string> NetworkInterfaceNameMap = new Dictionary<string, string>() { { "wifi0", "wlan0" }, { "wifi1", "wlan1" }, { "eth0", "eth0" } };

        /// <summary>
        /// Keys are all lower case, so a type read from a device must be lowered before lookup; an
        /// unlisted type has no entry.
        /// </summary>
        public static readonly Dictionary<string, string> NetworkInterfaceTypeMap = new Dictionary<string, string>() { { "wifiadapter", "wifiStation" }, { "accesspointadapter", "wifiAccessPoint" }, { "ethernetadapter", "wiredEthernet" } };

        /// <summary>
        /// Unlike the name map, this one also covers "usb0", giving four adapter names and their
        /// connection kinds.
        /// </summary>
        public static readonly Dictionary<string, string> ConnectionType = new Dictionary<string, string>() { { "wifi0", "wireless" }, { "wifi1", "WiFi-Direct" }, { "eth0", "ethernet" }, { "usb0", "USB" } };

        /// <summary>
        /// Turns a textual setting into the strings "true" or "false", not into bool values.
        /// </summary>
        public static readonly Dictionary<string, string> FirmwareUpdate = new Dictionary<string, string>() { { "enabled", "true" }, { "disabled", "false" } };
    }
    static class Constants
    {
        /// <summary>
        /// Same text the system-info methods return when a value cannot be read.
        /// </summary>
        public const string UnKnown = "unknown";
        public const string ipv4 = "IPv4";
        public const string ipv6 = "IPv6";
        public const string eth0 = "eth0";
        public const string wifi0 = "wifi0";
        public const string hardwareConfig = "HardwareConfig";
        public const string Adapter = "Adapter";
        public const string ethernet = "ethernet";
        public const string wifiEmbedded = "wifiEmbedded";
        public const string wifiAccessory = "wifiAccessory";
        public const string productConfigDynUri = "/DevMgmt/ProductConfigDyn.xml";
        public const string https = "https://";
        public const string adapters = "/IoMgmt/Adapters";
        public const string ProfilesActive = "/Profiles/Active";
        public const string IsConnected = "IsConnected";
        public const string AdapterProfile = "AdapterProfile";
        public const string WifiProfile = "WifiProfile";
        public const string ResourceUri = "ResourceURI";

        //cdm
        public const string CDM = "/cdm";
        public const string FirmwareVersion = "firmwareVersion";
        public const string CDMadapters = "/cdm/ioConfig/v2/ioAdapters";
        public const string CDMServiceDiscovery = "/cdm/servicesDiscovery";
        public const string DeviceIdentity = "/cdm/system/v1/identity";
        /// <summary>
        /// This path is fixed to the wifi0 adapter.
        /// </summary>
        public const string CDMadaptersConfig = "/cdm/ioConfig/v2/ioAdapters/wifi0/adapterConfig";
        public const string Name = "Name";
        public const string ResourceNode = "ResourceNode";
        public const string ResourceType = "ResourceType";
        public const string IoMgmtResourceType = "IoMgmtResourceType";
        public const string ResourceLink = "ResourceLink";
        public const string Protocols = "/Protocols";

        //Product Informations
        public const string ProductInformation = "ProductInformation";
        public const string SerialNumber = "SerialNumber";
        public const string ProductNumber = "ProductNumber";
        public const string MakeAndModelFamily = "MakeAndModelFamily";
        public const string UUID = "UUID";
        public const string IOConfigUri = "/IoMgmt/IoConfig.xml";
        public const string IoDeviceConfig = "IoDeviceConfig";
        public const string Hostname = "Hostname";

        public const string Usb = "usb";
        public const string Protocol = "Protocol";
        public const string WifiNetwork = "WifiNetwork";
        public const string SignalInfo = "SignalInfo";
        public const string SignalStrength = "SignalStrength";
        public const string FrequencyBand = "FrequencyBand";
        public const string Channel = "Channel";
        public const string BSSID = "BSSID";
        public const string Version = "Version";
        public const string Revision = "Revision";
        public const string Desktop = "Windows.Desktop";
        public const string Phone = "Windows.Mobile";
        public const string Team = "Windows.Team";
        public const string IoT = "Windows.IoT";
        public const string dBm = "dBm";

        //Namespaces
        public const string dd = "{http://www.hp.com/schemas/imaging/con/dictionaries/1.0/}";
        public const string io = "{http://www.hp.com/schemas/imaging/con/ledm/iomgmt/2008/11/30}";
        public const string map = "{http://www.hp.com/schemas/imaging/con/ledm/resourcemap/2009/01/27}";
        public const string wifi = "{http://www.hp.com/schemas/imaging/con/wifi/2009/06/26}";
        public const string fwudyn = "{http://www.hp.com/schemas/imaging/con/ledm/firmwareupdatedyn/2010/12/12}";
        public const string prdcfgdyn = "{http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05}";
        public const string dd3 = "{http://www.hp.com/schemas/imaging/con/dictionaries/2009/04/06}";

        /// <summary>
        /// This is the name of an environment variable, not one of its values.
        /// </summary>
        public const string ProcessorArchitecture = "PROCESSOR_ARCHITECTURE";
        /// <summary>
        /// GetOSArchitecture returns these two values for a 64-bit or a 32-bit operating system.
        /// </summary>
        public const string OSArchitecture64 = "bit_64";
        public const string OSArchitecture32 = "bit_32";

        public const string TwoPointFourGHz = "2.4GHz";
        public const string FiveGHz = "5GHz";
        public const string Auto = "auto";
    }

    /// <summary>
    /// Members take the values 0 upward in declaration order, so a default-initialised field of
    /// either enum reads unknown.
    /// </summary>
    public enum NetworkConnectionType
    {
        unknown,
        notConnected,
        wiFi,
        ethernet,
    }

    /// <summary>
    /// Same rule applies here: unknown is 0 and therefore the default value.
    /// </summary>
    public enum NetworkConnectionState
    {
        unknown,
        disconnected,
        connectedLocal,
        connected,
        connectedInternet,
    }
}
