/*
 * Checks PrinterInfo against the printers served at loopback addresses, which answer over CDM or
 * LEDM, and checks SystemInfo against the host the tests run on. Printers builds a world without
 * the service but with printers, then edits a single printer entry before the test queries it.
 * When an address answers nothing, the getters return defaults such as "", 0 or "unknown" instead
 * of throwing. The SystemInfo test recomputes each fact from Linux system files and .NET network
 * APIs and compares the results.
 */
using Ixvevo.DataCollection;
using Ixvevo.DataCollection.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
    [Collection("Standin")]
    public class DataCollectionTests
    {
        /// <summary>
        /// The test's machine file copy with the printer stand-in serving it; the change runs on
        /// the printer at the address.
        /// </summary>
        private static IDisposable Printers(string address = null, Action<JToken> change = null)
        {
            StandinWorld world = new StandinWorld(withService: false, withPrinters: true);
            if (change != null)
            {
                // Single requires exactly one printer with the given address; when change is null
                // the address is never used, so Printers() with no arguments serves the sample
                // printers unchanged.
                MachineFile.Update(m => { change(MachineFile.Section(m, "printers").Single(p => (string)p["ipAddress"] == address)); return 0; });
            }
            return world;
        }

        [Fact]
        public void CdmPrinterGivesFirmwareBssidBandAndSignalFromCdm()
        {
            using (Printers("127.0.0.2", p => { p["ledm"] = false; p["wifi"]["band"] = "both"; }))
            {
                PrinterInfo printer = new PrinterInfo("127.0.0.2");
                // This BSSID is lower case, while the LEDM printer below reports upper case, so
                // each source's spelling reaches the caller as it is.
                Assert.Equal("TWD1FN2412AR", printer.GetFirmwareVersion());
                Assert.Equal("a4:2b:8c:10:22:01", printer.GetBSSID());
                Assert.Equal("both", printer.GetFrequencyBand());
                Assert.Equal(-48, printer.GetSignalStrength());
                // The SSID has no CDM reader, and this printer serves no LEDM.
                Assert.Equal("", printer.GetSSID());
            }
        }

        [Fact]
        public void LedmOnlyPrinterGivesEveryFactFromLedm()
        {
            using (Printers())
            {
                PrinterInfo printer = new PrinterInfo("127.0.0.3");
                Assert.Equal("TH7B8C9D0E", printer.GetSerialNumber());
                Assert.Equal("K7W99A", printer.GetProductNumber());
                Assert.Equal("OfficeJet Sample 8020", printer.GetFamilyModelName());
                Assert.Equal("1c9e7f30-55d2-4b61-8a0e-6f4d2a9b0303", printer.GetPrinterUuid());
                Assert.Equal("HPB0C303", printer.GetHostName());
                Assert.Equal("WBP2CN2409BR", printer.GetFirmwareVersion());
                Assert.Equal("HomeNet-Guest", printer.GetSSID());
                Assert.Equal("A4:2B:8C:10:22:02", printer.GetBSSID());
                Assert.Equal(6, printer.GetChannel());
                Assert.Equal("2.4GHz", printer.GetFrequencyBand());
                Assert.Equal(-61, printer.GetSignalStrength());
                Assert.Equal("wireless", printer.GetPrinterConnectionType());
                Assert.Equal("connected", printer.GetConnectionState());
                Assert.Equal("wlan0", printer.GetNetworkInterfaceName());
                Assert.Equal("wifiStation", printer.GetNetworkInterfaceType());
                // The IP-version checks return the strings "true" and "false", not booleans.
                Assert.Equal("true", printer.CheckforIPV4EnabledStatus());
                Assert.Equal("false", printer.CheckforIPV6EnabledStatus());
                // The guest-network check returns a bool, unlike the string-valued checks around
                // it.
                Assert.True(printer.GetIsConnectedToGuestNetwork());
                Assert.Equal("false", printer.IsAutoFWUpdateEnabled());
            }
        }

        [Fact]
        public void WiredLedmPrinterReportsItsEthernetAdapterAndNoWifi()
        {
            // Switching the connection to eth0 makes the printer wired, and its WiFi facts fall
            // back to "" and 0.
            using (Printers("127.0.0.3", p => { p["connection"] = "eth0"; p["autoFirmwareUpdate"] = true; }))
            {
                PrinterInfo printer = new PrinterInfo("127.0.0.3");
                Assert.Equal("ethernet", printer.GetPrinterConnectionType());
                Assert.Equal("eth0", printer.GetNetworkInterfaceName());
                Assert.Equal("wiredEthernet", printer.GetNetworkInterfaceType());
                Assert.Equal("", printer.GetSSID());
                Assert.Equal(0, printer.GetChannel());
                Assert.Equal("true", printer.IsAutoFWUpdateEnabled());
            }
        }

        [Fact]
        public void AddressWithoutPrinterGivesTheDefaults()
        {
            using (Printers())
            {
                PrinterInfo printer = new PrinterInfo("127.0.0.9");
                Assert.Equal("", printer.GetFirmwareVersion());
                Assert.Equal("", printer.GetSerialNumber());
                Assert.Equal("", printer.GetSSID());
                Assert.Equal(0, printer.GetChannel());
                Assert.Equal(0, printer.GetSignalStrength());
                Assert.Equal("unknown", printer.GetFrequencyBand());
                Assert.Equal("unknown", printer.GetPrinterConnectionType());
                Assert.Equal("unknown", printer.IsAutoFWUpdateEnabled());
                Assert.False(printer.GetIsConnectedToGuestNetwork());
            }
        }

        [Fact]
        public void SystemInfoMatchesThisMachine()
        {
            // No StandinWorld is used here, because SystemInfo.GetInstance reports on the real
            // host.
            SystemInfo system = SystemInfo.GetInstance();
            // Substring(12) drops the "PRETTY_NAME=" prefix, and Trim removes the surrounding
            // quotes.
            string prettyName = File.ReadAllLines("/etc/os-release").First(l => l.StartsWith("PRETTY_NAME=")).Substring(12).Trim('"');
            Assert.Equal(prettyName, system.GetOSName());
            // When the DMI product UUID file is missing, /etc/machine-id, stored as 32 hex digits,
            // is parsed and reformatted with hyphens; either value is compared in upper case.
            string machineId = File.Exists("/sys/class/dmi/id/product_uuid") ? File.ReadAllText("/sys/class/dmi/id/product_uuid").Trim() : Guid.ParseExact(File.ReadAllText("/etc/machine-id").Trim(), "N").ToString();
            Assert.Equal(machineId.ToUpperInvariant(), system.GetSystemUUID());
            Assert.Equal(Environment.Is64BitOperatingSystem ? SystemArchitecture.x64 : SystemArchitecture.x86, system.GetSystemArchitecture());
            Version os = Environment.OSVersion.Version;
            Assert.Equal($"{os.Major}.{os.Minor}.{Math.Max(os.Build, 0)}.{Math.Max(os.Revision, 0)}", system.GetOSVersion());
            string language = CultureInfo.CurrentUICulture.Name;
            // The invariant culture has an empty name, which SystemInfo reports as "unknown".
            Assert.Equal(language == "" ? "unknown" : language, system.GetOSLanguage());

            // The routed adapter is the first non-loopback adapter with a gateway, and First makes
            // the test fail on a host that has none.
            NetworkInterface routed = NetworkInterface.GetAllNetworkInterfaces().First(n =>
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetIPProperties().GatewayAddresses.Any());
            Assert.Equal(routed.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? NetworkConnectionType.wiFi : NetworkConnectionType.ethernet, system.GetConnectionType());
            Assert.Equal(routed.GetIPProperties().UnicastAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Address.ToString(), system.GetIPv4Address());
            // FirstOrDefault with ?. yields null when the adapter has no IPv6 address, and the
            // getter must then return null too.
            Assert.Equal(routed.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetworkV6)?.Address.ToString(), system.GetIPv6Address());
        }

    }
}
