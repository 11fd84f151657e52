/*
 * Plain data classes describing one printer: identity, connection, network addressing, Wi-Fi,
 * firmware and enabled protocols. The constructors fill most fields with placeholders such as
 * "unknown", "readError", a zero GUID or a zero address, and build every nested object up front. A
 * new DeviceInfo therefore has a complete tree that code can fill piece by piece without null
 * checks. Yes/no style fields are strings, which leaves room for the "unknown" placeholder next to
 * real values.
 */
using System;

namespace Ixvevo.CDMDataEventHandler.Schema
{
    /// <summary>
    /// The constructor does not set id and version, so they stay null until assigned. networkConfig
    /// is the Networkconfig of this namespace, which has enable flags and config methods, not the
    /// address-only PCNetwork variant. wifiConfig is the Wificonfig class declared with
    /// PSDrSysInfo.
    /// </summary>
    public class DeviceInfo
    {
        public string id { get; set; }
        public string version { get; set; }
        public string eventTriggerReason { get; set; }
        public string printerModelName { get; set; }
        public string printerFriendlyName { get; set; }
        public string printerSKUNumber { get; set; }
        public string printerUuid { get; set; }
        public string printerSerialNumber { get; set; }
        public string connectionState { get; set; }
        public string printerConnectionType { get; set; }
        public string networkInterfaceName { get; set; }
        public string networkInterfaceType { get; set; }
        public string printerInGuestNetwork { get; set; }
        public string printerHostname { get; set; }
        public Networkconfig networkConfig { get; set; }
        public Wificonfig wifiConfig { get; set; }
        public Firmwareinfo firmwareInfo { get; set; }
        public Protocolsenabled protocolsEnabled { get; set; }

        public DeviceInfo()
        {
            eventTriggerReason = "unknown";
            printerModelName = "unknown";
            printerFriendlyName = "unknown";
            printerSKUNumber = "unknown";
            printerUuid = "00000000-0000-0000-0000-000000000000";
            printerSerialNumber = "unknown";
            connectionState = "unknown";
            printerConnectionType = "unknown";
            networkInterfaceName = "unknown";
            networkInterfaceType = "unknown";
            printerInGuestNetwork = "unknown";
            printerHostname = "unknown";
            firmwareInfo = new Firmwareinfo();
            protocolsEnabled = new Protocolsenabled();
            networkConfig = new Networkconfig();
            wifiConfig = new Wificonfig();
        }
    }

    public class Firmwareinfo
    {
        public string fwVersion { get; set; }
        public DateTime onDate { get; set; }
        public string isLatest { get; set; }
        public string isAutoFWUpdateEnabled { get; set; }

        public Firmwareinfo()
        {
            fwVersion = "unknown";
            onDate = DateTime.Now.ToUniversalTime();
            // Precedence makes this (-Ticks) % TEN_THOUSAND. C# gives the remainder the sign of
            // the dividend, so the result is zero or negative, and AddTicks moves onDate down to
            // the nearest multiple of NumberConstants.TEN_THOUSAND ticks. With a divisor of 10,
            // for example, Ticks 1234567 gives -7 and ends at 1234560. The value is the
            // construction time in UTC.
            onDate = onDate.AddTicks(-1 * onDate.Ticks % NumberConstants.TEN_THOUSAND);

            isLatest = "unknown";
            isAutoFWUpdateEnabled = "unknown";
        }
    }

    public class Protocolsenabled
    {
        public string mdns { get; set; }
        public string wsd { get; set; }
        public string ipp { get; set; }
        public string ipps { get; set; }

        public Protocolsenabled()
        {
            mdns = "unknown";
            wsd = "unknown";
            ipp = "unknown";
            ipps = "unknown";
        }
    }

    public class Networkconfig
    {
        public string ipv4Enabled { get; set; }
        public string ipv4ConfigMethod { get; set; }
        public Ipv4address ipv4Address { get; set; }
        public string ipv6Enabled { get; set; }
        public string ipv6ConfigMethod { get; set; }
        public Ipv6address ipv6Address { get; set; }

        public Networkconfig()
        {
            ipv4Enabled = "unknown";
            ipv4ConfigMethod = "readError";
            ipv4Address = new Ipv4address();
            ipv6Enabled = "unknown";
            ipv6ConfigMethod = "readError";
            ipv6Address = new Ipv6address();
        }
    }

    public class Ipv4address
    {
        public string addr { get; set; }
        public string subnetMask { get; set; }

        public Ipv4address()
        {
            addr = "0.0.0.0";
            // subnetMask defaults to null, unlike addr, so it carries no placeholder text.
            subnetMask = null;
        }
    }

    public class Ipv6address
    {
        public string addr { get; set; }

        public Ipv6address()
        {
            addr = "0000::0000:0000:0000:0000";
        }
    }
}
