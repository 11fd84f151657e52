/*
 * Each name is a plain concatenation of a namespace prefix and a local name from Constants, with
 * no separator inserted here, so each prefix constant must already end in the exact form the
 * lookup expects. Because both operands are const, every result is itself a compile-time constant
 * and can be used in switch cases and attribute arguments.
 */
namespace Ixvevo.DataCollection.Enums
{
    /// <summary>
    /// Qualified LEDM element names ("{namespace}Local") that PrinterInfoLedmHelper looks up,
    /// joined from the element names and namespaces in <see cref="Constants"/>.
    /// </summary>
    static class HPPrintHelperConstants
    {
        /// <summary>
        /// These three and the later IoMgmt names all start with Constants.io, so one change to
        /// that prefix moves every one of them together.
        /// </summary>
        public const string AdapterXmlNamespace = Constants.io + Constants.Adapter;
        public const string HardWareConfigXmlNamespace = Constants.io + Constants.hardwareConfig;
        public const string IsConnectedXmlNamespace = Constants.io + Constants.IsConnected;
        /// <summary>
        /// Built on the dd prefix, as are Version through UUID further down.
        /// </summary>
        public const string INameXmlNamespace = Constants.dd + Constants.Name;
        /// <summary>
        /// The four resource-map names share the map prefix.
        /// </summary>
        public const string ResourceUriXmlNamespace = Constants.map + Constants.ResourceUri;
        public const string ResourceNodeXmlNamespace = Constants.map + Constants.ResourceNode;
        public const string ResourceLinkXmlNamespace = Constants.map + Constants.ResourceLink;
        public const string ResourceTypeXmlNamespace = Constants.map + Constants.ResourceType;
        public const string IoMgmtResourceTypeLedmXmlnamespace = Constants.io + Constants.IoMgmtResourceType;
        public const string AdapterProfileXmlNamespace = Constants.io + Constants.AdapterProfile;
        /// <summary>
        /// The only name here built on Constants.wifi rather than on io or dd.
        /// </summary>
        public const string WifiProfileXmlNamespace = Constants.wifi + Constants.WifiProfile;
        /// <summary>
        /// The local name is written inline here rather than taken from Constants, so edits to
        /// Constants do not reach it.
        /// </summary>
        public const string IoMgmtSsidLedmXmlnamespace = Constants.io + "SSID";
        public const string IoMgmtBssIdLedmXmlnamespace = Constants.io + Constants.BSSID;
        public const string IoMgmtChannelLedmXmlnamespace = Constants.io + Constants.Channel;
        public const string IoMgmtFrequencyBandLedmXmlnamespace = Constants.io + Constants.FrequencyBand;
        public const string IoMgmtWifiNetworkLedmXmlnamespace = Constants.io + Constants.WifiNetwork;
        public const string IoMgmtSignalInfoLedmXmlnamespace = Constants.io + Constants.SignalInfo;
        public const string IoMgmtdBmLedmXmlnamespace = Constants.io + Constants.dBm;
        public const string IoMgmtProtocolLedmXmlnamespace = Constants.io + Constants.Protocol;

        /// <summary>
        /// Namespace of the per-version elements (IPv4, IPv6) inside a Protocol element; the
        /// caller appends the version name.
        /// </summary>
        public const string IoMgmtLedmXmlNamespace = Constants.io;
        public const string IoMgmtIoDeviceConfigLedmXmlnamespace = Constants.io + Constants.IoDeviceConfig;
        /// <summary>
        /// Built on dd3, not on the dd prefix the other device-description names use.
        /// </summary>
        public const string IoMgmtHostNameLedmXmlNamespace = Constants.dd3 + Constants.Hostname;
        /// <summary>
        /// The only name here built on the prdcfgdyn prefix.
        /// </summary>
        public const string ProductInformationXmlNamespace = Constants.prdcfgdyn + Constants.ProductInformation;
        public const string VersionXmlNamespace = Constants.dd + Constants.Version;
        public const string RevisionXmlNamespace = Constants.dd + Constants.Revision;
        public const string SerialNumberXmlNamespace = Constants.dd + Constants.SerialNumber;
        public const string ProductNumberXmlNamespace = Constants.dd + Constants.ProductNumber;
        public const string MakeAndModelFamilyXmlNamespace = Constants.dd + Constants.MakeAndModelFamily;
        public const string UUIDXmlNamespace = Constants.dd + Constants.UUID;

        /// <summary>
        /// The automatic-update flag of the firmware update config (text enabled or disabled).
        /// </summary>
        public const string FirmwareUpdateDynXmlNamespace = Constants.fwudyn + "AutomaticUpdate";

        /// <summary>
        /// Text of IsConnected for an adapter in use.
        /// </summary>
        public const string True = "true";
    }
}
