/*
 * Tests for PrintScanDoctor's discovery, LEDM support checks, status, supplies, identity, reset
 * and restart, auto firmware update and IPv4/IPv6 lookups. Each test opens World, which starts a
 * StandinWorld with printers, optionally applies a change to the machine file, and hands the world
 * back to be disposed at the end of the test. Printers are reached either by one of two network
 * addresses or by their USB product ids. Printer finds a printer entry by address, both to set up
 * state and to read back what an action did, through MachineFile.Load.
 */
using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PrintScanDoctor's discovery, printer status and supplies, and printer actions against the
    /// printer, WinRT and local service stand-ins.
    /// </summary>
    [Collection("Standin")]
    public class PsdPrinterTests
    {
        /// <summary>
        /// The office printer has admin credentials; the home printer has none, as the firmware
        /// test notes.
        /// </summary>
        private const string Office = "127.0.0.2";
        private const string Home = "127.0.0.3";
        /// <summary>
        /// Product ids are kept as strings because some calls take them as strings, while others
        /// take uint.Parse of them.
        /// </summary>
        private const string OfficeUsbPid = "6439";
        private const string HomeUsbPid = "11031";

        /// <summary>
        /// The test's machine file (after the change) served by the printer stand-in and the
        /// local service in-process.
        /// </summary>
        private static IDisposable World(Action<JObject> change = null)
        {
            // The world is started first so that the change lands in the machine file it serves.
            StandinWorld world = new StandinWorld(withPrinters: true);
            if (change != null)
            {
                // Applied through MachineFile.Update so the edited machine file is saved before
                // any PrintScanDoctor call reads it.
                MachineFile.Update(m => { change(m); return 0; });
            }
            return world;
        }

        private static JObject Printer(JObject machine, string address)
        {
            // Single throws when no printer or more than one printer has that address.
            return MachineFile.Section(machine, "printers").OfType<JObject>().Single(p => (string)p["ipAddress"] == address);
        }

        [Fact]
        public void DiscoveryFindsUsbAndNetworkPrintersAndMatchesASerialFragment()
        {
            using (World())
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                PsdrDeviceDetectionResponse found = psd.DiscoverOnlinePrinters();

                // The USB device is picked out by connection type and product id, because
                // discovery also returns the network devices.
                HPDevice usb = found.DetectedDeviceList.Single(d => d.Connection == DeviceConnection.Usb && d.ProductId == uint.Parse(HomeUsbPid));
                Assert.Equal("TH7B8C9D0E", usb.SerialNumber);
                Assert.Equal("K7W99A", usb.ProductNumber);
                Assert.Equal("OfficeJet Sample 8020", usb.ModelName);
                Assert.Equal("HPB0C303", usb.HostName);
                Assert.Equal(Constants.HPVID, usb.VendorId);
                HPDevice network = found.DetectedDeviceList.Single(d => d.Connection == DeviceConnection.Network && d.SerialNumber == "CN12A3B4C5");
                Assert.Equal("LaserJet Sample 400 MFP", network.ModelName);
                Assert.Equal("7FR54A", network.ProductNumber);
                Assert.Equal(Office, network.Ipv4Address);
                Assert.Equal("fd00::2", network.Ipv6Address);
                Assert.Equal("NPI0A0402", network.HostName);
                // The model name list is expected to hold only the USB printer's model, even
                // though both printers are discovered.
                Assert.Equal(new[] { "OfficeJet Sample 8020" }, found.PrinterModelNameList);

                // A fragment one character shorter than the serial, and in lower case, still
                // matches; a fragment two characters shorter leaves DetectedDevice null.
                Assert.Equal("CN12A3B4C5", psd.DiscoverOnlinePrinterMatchingSerialNumber("n12a3b4c5").DetectedDevice.SerialNumber);
                Assert.Null(psd.DiscoverOnlinePrinterMatchingSerialNumber("12a3b4c5").DetectedDevice);
            }
        }

        [Fact]
        public void LedmSupportByAddressAndByUsbProductId()
        {
            // LEDM is switched off for the home printer only, so the address check and the
            // product-id check must both report NotSupported for it.
            using (World(m => Printer(m, Home)["ledm"] = false))
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                Assert.Equal(DeviceLedmSupport.Supported, psd.CheckDeviceSupportsLedm(Office));
                Assert.Equal(DeviceLedmSupport.NotSupported, psd.CheckDeviceSupportsLedm(Home));
                Assert.Equal(DeviceLedmSupport.Supported, psd.CheckDeviceSupportsLedm(uint.Parse(OfficeUsbPid)));
                Assert.Equal(DeviceLedmSupport.NotSupported, psd.CheckDeviceSupportsLedm(uint.Parse(HomeUsbPid)));
                // A product id that belongs to no printer gives UnKnown rather than NotSupported.
                Assert.Equal(DeviceLedmSupport.UnKnown, psd.CheckDeviceSupportsLedm(4242u));
            }
        }

        [Fact]
        public void DeviceStatusMapsAlertsToStatusAndSeverity()
        {
            // Two categories and two alerts, with cartridgeLow in both and calibrating and
            // jamInPrinter in only one.
            using (World(m => Printer(m, Office)["status"] = JObject.Parse(@"{ ""categories"": [ ""cartridgeLow"", ""calibrating"" ],
                ""alerts"": [ { ""id"": ""cartridgeLow"", ""severity"": ""Warning"", ""priority"": 3 }, { ""id"": ""jamInPrinter"", ""severity"": ""Error"", ""priority"": 1 } ] }")))
            {
                PsdrRetrievePrinterStatusResponse status = new PrintScanDoctor().GetDeviceStatus(Office);
                Assert.Equal("200", status.result);
                // Categories come first in their own order, taking severity and priority from the
                // alert with the same id, else Info and 0; then alerts without a category follow.
                // So cartridgeLow takes Warning 3, calibrating gets Info 0, and jamInPrinter comes
                // last.
                Assert.Equal(new[] { "cartridgeLow Warning 3", "calibrating Info 0", "jamInPrinter Error 1" },
                    status.deviceStatusList.Select(s => $"{s.eStatus} {s.eSeverity} {s.priority}"));
                // No printer at the address: the connection problem, no status list.
                PsdrRetrievePrinterStatusResponse none = new PrintScanDoctor().GetDeviceStatus("127.0.0.9");
                // An address with no printer gives the text "Failed" in result and a null list
                // rather than an empty one.
                Assert.Equal("Failed", none.result);
                Assert.Null(none.deviceStatusList);
            }
        }

        [Fact]
        public void InkLevelsOfAMonoAndAColourPrinterAndSupplyStates()
        {
            using (World())
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // The mono printer reports only a black level.
                PsdrRetrievePrinterSupplyInkLevels mono = psd.GetSupplyInkLevels(Office);
                Assert.Equal(PsdrRetrievePrinterSupplyInkLevels.DeviceColorType.MONO, mono.eColorType);
                Assert.Equal(18, mono.BlackInkLevel);
                // The colour printer by its USB product id.
                PsdrRetrievePrinterSupplyInkLevels colour = psd.GetSupplyInkLevels(HomeUsbPid);
                Assert.Equal(PsdrRetrievePrinterSupplyInkLevels.DeviceColorType.COLOR, colour.eColorType);
                // Levels are compared in cyan, magenta, yellow, black order.
                Assert.Equal(new[] { 72, 65, 8, 54 }, new[] { colour.CyanInkLevel, colour.MegentaInkLevel, colour.YellowInkLevel, colour.BlackInkLevel });
                // GetSupplyStatus is keyed by colour letter; the yellow level of 8 is reported as
                // veryLow.
                Assert.Equal("veryLow", psd.GetSupplyStatus(Home)["Y"]);
            }
        }

        [Fact]
        public void SerialProductNumberBornOnDateAndWarranty()
        {
            using (World())
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // The serial comes by address, the product number by USB product id; an address
                // with no printer gives null.
                Assert.Equal("CN12A3B4C5", psd.GetPrinterSerialNumber(Office));
                Assert.Equal("K7W99A", psd.GetPrinterProductNumber(HomeUsbPid));
                Assert.Equal("2022-03-14", psd.GetPrinterBornOnDate(Office));
                Assert.Equal(DeviceWarrantyStatus.Active, psd.GetPrinterWarrantyStatus(Office));
                Assert.Equal(DeviceWarrantyStatus.Expired, psd.GetPrinterWarrantyStatus(Home));
                Assert.Null(psd.GetPrinterSerialNumber("127.0.0.9"));
            }
        }

        [Fact]
        public void ResetAndRestartNeedTheCredentialsOverNetworkAndUsb()
        {
            // The office printer lists three product actions; DirtyPowerCycle is not among them.
            using (World(m => Printer(m, Office)["productActions"] = new JArray("FactoryDefaults", "ResetOnNextBoot", "PowerCycle")))
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // Without credentials a network reset is Unauthorized, as is a USB restart with
                // the wrong password.
                Assert.Equal(PrinterResetResult.Unauthorized, psd.ResetPrinter(DeviceConnection.Network, Office, ResetType.Network));
                Assert.Equal(PrinterResetResult.Unauthorized, psd.RestartPrinter(DeviceConnection.Usb, OfficeUsbPid, RestartType.PowerCycle, "admin", "wrong"));
                // The printer's wifi entry is still present after both refused attempts, so a
                // refused call changes nothing.
                Assert.NotNull(Printer(MachineFile.Load(), Office)["wifi"]);

                // With valid credentials, a network reset removes wifi and leaves the printer on
                // eth0, and a memory reset over USB records "semi" as lastReset.
                Assert.Equal(PrinterResetResult.Success, psd.ResetPrinter(DeviceConnection.Network, Office, ResetType.Network, "admin", "printer-admin"));
                Assert.Equal(PrinterResetResult.Success, psd.ResetPrinter(DeviceConnection.Usb, OfficeUsbPid, ResetType.Memory, "admin", "printer-admin"));
                JObject office = Printer(MachineFile.Load(), Office);
                Assert.Null(office["wifi"]);
                Assert.Equal("eth0", (string)office["connection"]);
                Assert.Equal("semi", (string)office["lastReset"]);
                // After both resets, the printer records one power cycle.
                Assert.Equal(1, (int)office["powerCycles"]);

                // The action is refused as not supported even though the credentials are valid.
                Assert.Equal(PrinterResetResult.ProductActionNotSupported, psd.RestartPrinter(DeviceConnection.Network, Office, RestartType.DirtyPowerCycle, "admin", "printer-admin"));
                // A non-numeric host is rejected as InvalidIpAddress, while a well-formed address
                // with no printer behind it gives Failed.
                Assert.Equal(PrinterResetResult.InvalidIpAddress, psd.RestartPrinter(DeviceConnection.Network, "printer", RestartType.PowerCycle));
                Assert.Equal(PrinterResetResult.Failed, psd.RestartPrinter(DeviceConnection.Network, "127.0.0.9", RestartType.PowerCycle));
            }
        }

        [Fact]
        public void EnablingAutoFirmwareUpdateChangesThePrinterOnce()
        {
            // The office printer starts with auto firmware update off, so the first authorised
            // call has something to change.
            using (World(m => Printer(m, Office)["autoFirmwareUpdate"] = false))
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                Assert.Equal(AutoFirmwareUpdateResult.Unauthorized, psd.EnableAutoFirmwareUpdate(DeviceConnection.Network, Office));
                Assert.Equal(AutoFirmwareUpdateResult.Success, psd.EnableAutoFirmwareUpdate(DeviceConnection.Network, Office, "admin", "printer-admin"));
                Assert.True((bool)Printer(MachineFile.Load(), Office)["autoFirmwareUpdate"]);
                // A second call reports FirmwareUpdateAlreadyEnabled instead of Success, so the
                // printer is changed only once.
                Assert.Equal(AutoFirmwareUpdateResult.FirmwareUpdateAlreadyEnabled, psd.EnableAutoFirmwareUpdate(DeviceConnection.Network, Office, "admin", "printer-admin"));
                // The home printer has no admin password; over USB.
                Assert.Equal(AutoFirmwareUpdateResult.Success, psd.EnableAutoFirmwareUpdate(DeviceConnection.Usb, HomeUsbPid));
                // The USB call without credentials succeeds and changes the home printer's entry.
                Assert.True((bool)Printer(MachineFile.Load(), Home)["autoFirmwareUpdate"]);
            }
        }

        [Fact]
        public void Ipv6FromIpv4AndBack()
        {
            using (World())
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // A zone suffix such as "%3" on the IPv6 address does not prevent the match; an
                // IPv6 address no printer has gives null.
                Assert.Equal("fd00::2", psd.GetIPV6AddressFromLEDM(Office));
                Assert.Equal(Office, psd.GetIPV4AddressFromLEDM("fd00::2%3"));
                Assert.Null(psd.GetIPV4AddressFromLEDM("fd00::9"));
            }
        }

    }
}
