/*
 * Drives PsdrHelper's print queue, port and driver operations inside a StandinWorld and checks
 * each change through the helper's own list and info calls or through the machine file sections.
 * Errors surface as exceptions carrying the service's HResult. A missing argument instead gives an
 * ArgumentNullException as the inner exception, and a world started without its service gives
 * 1722.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Standin")]
    public class BridgeTests
    {
        [Fact]
        public async Task AddedPrinterIsListedWithPortAndDriverUntilDeleted()
        {
            using (new StandinWorld())
            {
                // The port must exist before AddPrinterAsync can name it as the new queue's port.
                Assert.True(await PsdrHelper.CreateTcpIpPortAsync("IP_127.0.0.9", "127.0.0.9"));
                Assert.True(await PsdrHelper.AddPrinterAsync("Test Queue", "IP_127.0.0.9", "Office Printer 9010 PCL-3"));

                // Single fails the test if the new queue appears twice or not at all.
                JObject queue = (await PsdrHelper.GetPrintQueueListAsync()).OfType<JObject>().Single(q => (string)q["printerName"] == "Test Queue");
                Assert.Equal("IP_127.0.0.9", (string)queue["portName"]);
                Assert.Equal("50.2.4502.21410", (string)(await PsdrHelper.GetPrinterDriverInfoAsync("Test Queue"))["driverVersion"]);
                Assert.Contains(await PsdrHelper.GetPrinterPortsListAsync(), p => (string)p["ipAddress"] == "127.0.0.9");

                // After deletion, the queue no longer appears in the queue list.
                Assert.True(await PsdrHelper.DeletePrinterAsync("Test Queue"));
                Assert.DoesNotContain(await PsdrHelper.GetPrintQueueListAsync(), q => (string)q["printerName"] == "Test Queue");
            }
        }

        [Fact]
        public async Task QueueCommandsChangeTheQueue()
        {
            using (new StandinWorld())
            {
                // 0x81 combines the bits 0x1 and 0x80, which PsdDiagnosticsTests detects
                // separately as paused and offline, so both Resume and SetOnline run before the
                // status is expected to read 0.
                MachineFile.Update(m => m["printQueues"][0]["status"] = 0x81);
                Assert.True(await PsdrHelper.SetPrinterInfoAsync("Office Printer 9010", PrintCommands.Resume));
                Assert.True(await PsdrHelper.SetPrinterInfoAsync("Office Printer 9010", PrintCommands.SetOnline));
                // The change of default printer is checked through the isDefault field of the
                // other queue's info.
                Assert.True(await PsdrHelper.SetDefaultPrinterAsync("Microsoft Print to PDF"));

                Assert.Equal(0u, (uint)(await PsdrHelper.GetPrinterInfoAsync("Office Printer 9010"))["status"]);
                Assert.True((bool)(await PsdrHelper.GetPrinterInfoAsync("Microsoft Print to PDF"))["isDefault"]);
                Assert.True(await PsdrHelper.UninstallPrinterAsync("Office Printer 9010"));
                Assert.DoesNotContain(await PsdrHelper.GetPrinterPortsListAsync(), p => (string)p["portName"] == "IP_127.0.0.2");
            }
        }

        [Fact]
        public async Task DriverInfsAreStagedAndInstalled()
        {
            using (new StandinWorld())
            {
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                File.WriteAllLines(Path.Combine(folder, "new.inf"), new[] { "[Version]", "DriverVer=01/02/2024,61.1.2.3", "[Models.NTamd64]", "\"New Printer PCL\" = Install, USBPRINT\\New", "[Strings]", "\"Ignored\" = x" });

                Assert.True(await PsdrHelper.PerformDriverInfsStagingAsync(folder));
                Assert.True(await PsdrHelper.IsDriverStagedInfoAsync("New Printer PCL", "61.1.2.3"));
                // The Strings entry is not staged as a driver, so its lookup returns false.
                Assert.False(await PsdrHelper.IsDriverStagedInfoAsync("Ignored", "0.0.0.0"));
                // Installing from the INF path adds the named driver to the drivers section of the
                // machine file.
                Assert.True(await PsdrHelper.AddPrinterDriverPackageAsync(Path.Combine(folder, "new.inf"), "New Printer PCL", "x64"));
                Assert.Contains(MachineFile.Section(MachineFile.Load(), "drivers"), d => (string)d["driverName"] == "New Printer PCL");

                // The class-driver update gives the device's queue the staged driver of its hardware id.
                Assert.True(await PsdrHelper.TriggerDriverUpdate("New", @"SWD\PRINTENUM\{5F0C4B1E-7A42-4D8E-9D3A-2B7C11E0A402}"));
                Assert.Equal("New Printer PCL", (string)(await PsdrHelper.GetPrinterDriverInfoAsync("Office Printer 9010"))["driverName"]);

                // A device metadata package must be a .devicemetadata-ms file.
                File.WriteAllText(Path.Combine(folder, "printer.devicemetadata-ms"), "package");
                // The folder now contains a .devicemetadata-ms file, so installing from it
                // succeeds, while the INF path on its own fails.
                Assert.True(await PsdrHelper.InstallDXPForSmartDriverAsync(folder));
                Exception invalid = await Assert.ThrowsAnyAsync<Exception>(() => PsdrHelper.InstallDXPForSmartDriverAsync(Path.Combine(folder, "new.inf")));
                Assert.Equal(PsdrServiceErrors.InvalidMetadataPackageStructure, invalid.HResult);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task ErrorsArriveAsTheirHResult()
        {
            using (new StandinWorld())
            {
                // A missing argument throws before anything is sent.
                Exception missing = await Assert.ThrowsAnyAsync<Exception>(() => PsdrHelper.AddLocalPortAsync(""));
                // The wrapping exception has HResult 0 and carries the ArgumentNullException as
                // its inner exception.
                Assert.Equal(0, missing.HResult);
                Assert.IsType<ArgumentNullException>(missing.InnerException);

                // A service error status arrives as that HResult, with the table's text.
                Exception duplicate = await Assert.ThrowsAnyAsync<Exception>(() => PsdrHelper.AddLocalPortAsync("PORTPROMPT:"));
                Assert.Equal(PsdrServiceErrors.PortNameAlreadyExists, duplicate.HResult);
                // The description stored in Data matches the ErrorMessages entry for the same
                // code.
                Assert.Equal(PsdrServiceErrors.ErrorMessages[PsdrServiceErrors.PortNameAlreadyExists], duplicate.Data["internalErrorDescription"]);
                Exception unknownQueue = await Assert.ThrowsAnyAsync<Exception>(() => PsdrHelper.GetPrinterInfoAsync("No Such Queue"));
                Assert.Equal(PsdrServiceErrors.InvalidPrinterName, unknownQueue.HResult);
            }
            // A second world without the service starts only after the first one has been
            // disposed.
            using (new StandinWorld(withService: false))
            {
                // No service: RPC server unavailable.
                Exception noService = await Assert.ThrowsAnyAsync<Exception>(() => PsdrHelper.GetPrintQueueListAsync());
                Assert.Equal(1722, noService.HResult);
            }
        }
    }
}
