/*
 * Tests for PrintScanDoctor's service state, scheduled monitor tasks, print queues, Wi-Fi category
 * and passphrase, the command provider and registry helpers, and the gates that refuse work when
 * the service is absent or elevation is declined. Each test runs inside a StandinWorld without
 * printers, so it starts from the world's default machine file; several tests change it with
 * MachineFile.Update before calling the facade. Steps within a test build on the ones before: the
 * monitor test registers before it reads task properties, and unregisters before it uninstalls.
 * Results are checked both through return values and through the saved machine file.
 */
using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.FunctionProvider;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PrintScanDoctor's service state, monitor tasks, print queues, Wi-Fi and run command through
    /// the facade against the local service stand-in.
    /// </summary>
    [Collection("Standin")]
    public class PsdrServiceQueueTests
    {
        [Fact]
        public void MonitorTasksRegisterReportAndUnregister()
        {
            using (new StandinWorld())
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // The main service runs by default; the monitor service does not until it is
                // registered.
                Assert.True(psd.CanRunDiagnostics());
                Assert.True(PrintScanDoctor.IsPsdrServiceRunning());
                Assert.False(PrintScanDoctor.IsPsdrMonitorServiceRunning());

                Assert.Equal(PsdrRegisterMonitorResult.Success, psd.RegisterMonitorService().Result);
                Assert.True(PrintScanDoctor.IsPsdrMonitorServiceRunning());
                PsdrGetTaskPropertiesResponse properties = psd.GetTaskProperties("Printer Health Monitor");
                Assert.Equal(PsdrGetTaskPropertiesResult.Success, properties.Result);
                // The registration date is compared with today's date formatted as day/month/year.
                Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), properties.TaskProperties.RegisteredDateTime);

                // The second task goes from Ready to Disabled and back, and each switch is
                // confirmed by reading its status again.
                Assert.Equal(PsdrRegisterMonitorResult.Success, psd.RegisterDORDALIOMonitorService().Result);
                Assert.Equal(TaskState.Ready, psd.GetDORDALIOTaskStatus().TaskState);
                Assert.Equal(PsdrHPSATaskStatusResult.Success, psd.DisableDORDALIOMonitorService().Result);
                Assert.Equal(TaskState.Disabled, psd.GetDORDALIOTaskStatus().TaskState);
                Assert.Equal(PsdrHPSATaskStatusResult.Success, psd.EnableDORDALIOMonitorService().Result);
                Assert.Equal(TaskState.Ready, psd.GetDORDALIOTaskStatus().TaskState);

                // After the binaries are deployed, the named app is reported as installed.
                Assert.Equal(PsdrDeployMonitorBinariesResult.Success, psd.DeployMonitorBinaries().Result);
                Assert.Equal(PsdrBoolResult.True, psd.IsAppInstalled("Ixvevo.PrinterApp_q1w2e3r4t5y6z"));
                Assert.Equal(PsdrUnregisterMonitorResult.Success, psd.UnregisterMonitorService().Result);
                Assert.False(PrintScanDoctor.IsPsdrMonitorServiceRunning());
                psd.UnInstallNTServiceAndMonitor();
                // Uninstalling clears the installed flag under "hsa" in the machine file.
                Assert.False((bool)MachineFile.Load()["hsa"]["installed"]);
            }
        }

        [Fact]
        public void PrintQueuesListSetDefaultAndDelete()
        {
            using (new StandinWorld())
            {
                MachineFile.Update(m =>
                {
                    // A local port is added first, because the new queue refers to it by portName.
                    MachineFile.Section(m, "ports").Add(new JObject { ["portName"] = "RQ_PORT", ["portType"] = "local" });
                    // The isRoamQueue flag is what makes this entry the roam queue; it is not the
                    // default queue.
                    MachineFile.Section(m, "printQueues").Add(new JObject { ["printerName"] = "Smart Printing", ["portName"] = "RQ_PORT", ["driverName"] = "Office Printer 9010 PCL-3", ["status"] = 0, ["attributes"] = 0, ["jobs"] = 0, ["isDefault"] = false, ["isRoamQueue"] = true });
                    return true;
                });
                PrintScanDoctor psd = new PrintScanDoctor();

                // The full list also includes the PDF queue, while the system list with argument
                // false leaves it out; both keep the machine file's order.
                Assert.Equal(new[] { "Office Printer 9010", "Microsoft Print to PDF", "Smart Printing" }, PrintScanDoctor.GetInstalledPrintQueues());
                Assert.Equal(new[] { "Office Printer 9010", "Smart Printing" }, PrintScanDoctor.GetInstalledSystemPrintQueues(false).Select(q => q.Name));
                Assert.True(psd.IsRoamQueueInstalled(out string roamQueue, out string driverVersion));
                // The roam queue check also reports the version of the driver that the queue
                // names.
                Assert.Equal(("Smart Printing", "50.2.4502.21410"), (roamQueue, driverVersion));

                // Setting the roam queue as default flips the combined check to True, and setting
                // another queue as default flips it back.
                Assert.Equal(PsdrBoolResult.False, psd.IsRoamQueueInstalledAndSetAsDefault());
                Assert.Equal(PsdrBoolResult.True, psd.SetRoamQueueAsDefault());
                Assert.Equal(PsdrBoolResult.True, psd.IsRoamQueueInstalledAndSetAsDefault());
                Assert.True(psd.SetDefaultPrintQueue("Office Printer 9010"));
                Assert.Equal(PsdrBoolResult.False, psd.IsRoamQueueInstalledAndSetAsDefault());

                Assert.True(psd.DeletePrintQueue("Office Printer 9010"));
                // After both deletes, only the PDF queue remains; deleting a name that does not
                // exist returns false.
                Assert.True(psd.DeleteRoamQueue());
                Assert.Equal(new[] { "Microsoft Print to PDF" }, PrintScanDoctor.GetInstalledPrintQueues());
                Assert.False(psd.IsRoamQueueInstalled());
                Assert.False(psd.DeletePrintQueue("No Such Queue"));
            }
        }

        [Fact]
        public void SerialNumberMapsToItsQueue()
        {
            using (new StandinWorld())
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // The serial maps to a queue by way of the printer it belongs to.
                PsdrRetrievePrintQueueNameResponse found = psd.RetrievePrintQueueNamefromSerialNumber("CN12A3B4C5");
                Assert.Equal(RetrievePrintQueueNameResult.Success, found.Result);
                Assert.Equal("Office Printer 9010", found.PrintQueueName);

                // The second printer answers on the network but has no queue.
                PsdrRetrievePrintQueueNameResponse unmatched = psd.RetrievePrintQueueNamefromSerialNumber("TH7B8C9D0E");
                Assert.Equal(RetrievePrintQueueNameResult.NotFound, unmatched.Result);
                // When no queue is found, the name is an empty string, not null.
                Assert.Equal("", unmatched.PrintQueueName);
            }
        }

        [Fact]
        public void WifiCategoryAndPassphrase()
        {
            using (new StandinWorld())
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // The default network is Private; switching to Public takes effect, but a switch
                // to Domain is refused with its own result.
                Assert.Equal(PsdrWifiNetworkCategory.Private, psd.GetWifiNetworkCategory().Category);
                Assert.Equal(PsdrNetworkCategoryResult.Success, psd.SetWifiNetworkCategory(PsdrWifiNetworkCategory.Public).Result);
                Assert.Equal(PsdrWifiNetworkCategory.Public, psd.GetWifiNetworkCategory().Category);
                Assert.Equal(PsdrNetworkCategoryResult.CannotSetToDomainNW, psd.SetWifiNetworkCategory(PsdrWifiNetworkCategory.Domain).Result);
                // The passphrase is read from the connected network's entry in the machine file.
                Assert.Equal("home-secret-42", psd.GetWirelessPassphrase().Passphrase);

                // With the first network disconnected, reading the category reports
                // WirelessNetworkNotConnected.
                MachineFile.Update(m => ((JObject)m["wifi"])["networks"][0]["connected"] = false);
                Assert.Equal(PsdrNetworkCategoryResult.WirelessNetworkNotConnected, psd.GetWifiNetworkCategory().Result);
            }
        }

        [Fact]
        public void RunCommandAndRegistryGoThroughTheService()
        {
            using (new StandinWorld())
            {
                // A known function returns an XML result, while an unknown function name returns
                // null.
                Assert.Equal("<Result><Status>0</Status></Result>", new HallasanProvider().RunCommand("GetServiceInfo", "<Parameters/>"));
                Assert.Null(new HallasanProvider().RunCommand("NoSuchFunction", "<Parameters/>"));

                // Writes to the real current-user registry, so the test removes its key at the
                // end.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\PsdrServiceQueueTests"))
                {
                    key.SetValue("Mode", "auto");
                }
                // The helpers take the full hive name followed by the subkey path.
                string path = @"HKEY_CURRENT_USER\Software\PsdrServiceQueueTests";
                Assert.Equal("auto", RegistryUtil.GetRegistryValue(path, "Mode"));
                // Deleting the value returns true, and reading it again then gives null.
                Assert.True(RegistryUtil.DeleteRegistryValueAsync(path, "Mode"));
                Assert.Null(RegistryUtil.GetRegistryValue(path, "Mode"));
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\PsdrServiceQueueTests");
                // Once the subtree is deleted, the path no longer counts as existing.
                Assert.False(RegistryUtil.CheckRegistryKeyPathExists(path));
            }
        }

        [Fact]
        public void GatesReportMissingServiceAndDeclinedElevation()
        {
            // One instance is made before either world and used in both, so each result depends on
            // the world in force at call time.
            PrintScanDoctor psd = new PrintScanDoctor();
            using (new StandinWorld(withService: false))
            {
                Assert.False(PrintScanDoctor.IsPsdrServiceRunning());
                // With no service, both the monitor registration and the Wi-Fi change report
                // DesktopExtensionNotRunning.
                Assert.Equal(PsdrRegisterMonitorResult.DesktopExtensionNotRunning, psd.RegisterMonitorService().Result);
                Assert.Equal(PsdrNetworkCategoryResult.DesktopExtensionNotRunning, psd.SetWifiNetworkCategory(PsdrWifiNetworkCategory.Public).Result);
            }
            using (new StandinWorld())
            {
                // With elevation declined, both calls report UserDeclinedUAC instead of doing
                // their work.
                MachineFile.Update(m => m["desktopExtension"]["elevated"] = false);
                Assert.Equal(PsdrRegisterMonitorResult.UserDeclinedUAC, psd.RegisterMonitorService().Result);
                Assert.Equal(PsdrNetworkCategoryResult.UserDeclinedUAC, psd.GetWifiNetworkCategory().Result);
                // The default-queue change is refused, and the first queue in the machine file
                // keeps its default flag.
                Assert.False(psd.SetDefaultPrintQueue("Microsoft Print to PDF"));
                Assert.True((bool)MachineFile.Load()["printQueues"][0]["isDefault"]);
            }
        }
    }
}
