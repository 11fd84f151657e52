/*
 * Drives the bridge helpers for the PSDR service, Windows NT services, the registry and device
 * nodes end to end. Each test runs inside a StandinWorld scope and edits that world's machine
 * state through MachineFile between calls, so later calls depend on what earlier calls left
 * behind. Failures are checked by code: ErrorOf runs a call, requires it to throw and returns the
 * exception's HResult. That value is then compared with PsdrServiceErrors or DeviceServiceErrors
 * constants.
 */
using Ixvevo.Bridge.Client.SDKs.DeviceSDK;
using Ixvevo.Bridge.Client.SDKs.DeviceSDK.Enums;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.SDKs.WindowsNTSDK;
using Ixvevo.Bridge.Client.SDKs.WindowsNTSDK.ManagementObjects;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Membership in the Standin collection makes xUnit run these tests one at a time with the
    /// other classes of that collection, so they do not act on the shared machine file, services or
    /// registry concurrently.
    /// </summary>
    [Collection("Standin")]
    public class BridgeServiceTests
    {
        /// <summary>
        /// The JSON object is left open: each call appends its own fields, such as operationOnTask,
        /// plus the closing brace, or just "}" when only the task identity is needed. Each
        /// quadruple backslash in the literal is two characters in the string and one after JSON
        /// parsing.
        /// </summary>
        private const string Task3 = "{\"taskName\":\"HP PSDr Printer Health Monitor\",\"taskUri\":\"HP\\\\HP PSDr\\\\HP PSDr Printer Health Monitor\",\"taskFolderHierarchy\":\"HP\\\\HP PSDr\"";

        /// <summary>
        /// Assert.ThrowsAnyAsync accepts the given exception type or any subclass and fails the
        /// test when the call completes without throwing, so the returned HResult always comes from
        /// a raised exception.
        /// </summary>
        private static async Task<int> ErrorOf(Func<Task> call)
        {
            return (await Assert.ThrowsAnyAsync<Exception>(call)).HResult;
        }

        [Fact]
        public async Task WifiCategoryIsSetAndReadBackAndWlanErrorsArriveAsTheirHResult()
        {
            using (new StandinWorld())
            {
                // The category is set and then read back as its integer value, so the getter
                // reports the enum's numeric form.
                Assert.True(await PsdrHelper.SetWifiNetworkCategoryAsync(WifiNetworkCategory.Public));
                Assert.Equal((int)WifiNetworkCategory.Public, await PsdrHelper.GetWifiNetworkCategoryAsync());
                Assert.Equal("home-secret-42", await PsdrHelper.GetWifiPassphraseAsync());

                // Marking the first network as disconnected makes the category read throw, and its
                // HResult must be WlanNotConnected.
                MachineFile.Update(m => m["wifi"]["networks"][0]["connected"] = false);
                Assert.Equal(PsdrServiceErrors.WlanNotConnected, await ErrorOf(() => PsdrHelper.GetWifiNetworkCategoryAsync()));
                // With the interface list emptied, the passphrase read fails as well, this time
                // with WlanNoInterfaceFound.
                MachineFile.Update(m => m["wifi"]["interfaces"] = new JArray());
                Assert.Equal(PsdrServiceErrors.WlanNoInterfaceFound, await ErrorOf(() => PsdrHelper.GetWifiPassphraseAsync()));
            }
        }

        [Fact]
        public async Task TaskIsCreatedDisabledReadAndUnregistered()
        {
            using (new StandinWorld())
            {
                // operationOnTask 0 with an execActionPath creates the task, and the same prefix
                // with 5 then fetches its properties.
                await PsdrHelper.CreateOrUpdateTaskAsync(Task3 + ",\"operationOnTask\":0,\"execActionPath\":\"C:\\\\monitor.exe\"}");
                JObject properties = await PsdrHelper.GetTaskProperties(Task3 + ",\"operationOnTask\":5}");
                // The registration time is expected as today's local date in day/month/year form,
                // with no time part.
                Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), (string)properties["TaskRegisteredTime"]);
                // Right after creation the status reads 3 and the monitor counts as running;
                // operation 3 below moves the status to 1 and the running check to false.
                Assert.Equal(3u, await PsdrHelper.GetHPSATaskStatus(Task3 + "}"));
                Assert.True(await PsdrHelper.IsMonitorServiceRunning(Task3 + "}"));

                await PsdrHelper.EnableorDisableTaskAsync(Task3 + ",\"operationOnTask\":3}");
                Assert.Equal(1u, await PsdrHelper.GetHPSATaskStatus(Task3 + "}"));
                Assert.False(await PsdrHelper.IsMonitorServiceRunning(Task3 + "}"));

                // operationOnTask 4 unregisters the task first, because deleting a folder that
                // still holds a task fails with InternalError, as the error test shows.
                await PsdrHelper.UnRegisterScheduledTaskAsync(Task3 + ",\"operationOnTask\":4,\"stopTask\":-1}");
                await PsdrHelper.DeleteTaskFolderAsync("HP\\HP PSDr");
                // An empty taskFolders section shows that the folder hierarchy itself was removed,
                // not only the task.
                Assert.Empty(MachineFile.Section(MachineFile.Load(), "taskFolders"));
            }
        }

        [Fact]
        public async Task TaskErrorsArriveAsTheirHResult()
        {
            using (new StandinWorld())
            {
                string create = Task3 + ",\"operationOnTask\":0,\"execActionPath\":\"C:\\\\monitor.exe\"}";
                // Before the task is created, both the property read and the unregister call
                // report TaskDoesNotExist.
                Assert.Equal(PsdrServiceErrors.TaskDoesNotExist, await ErrorOf(() => PsdrHelper.GetTaskProperties(Task3 + ",\"operationOnTask\":5}")));
                Assert.Equal(PsdrServiceErrors.TaskDoesNotExist, await ErrorOf(() => PsdrHelper.UnRegisterScheduledTaskAsync(Task3 + ",\"operationOnTask\":4}")));
                await PsdrHelper.CreateOrUpdateTaskAsync(create);
                // A second create with identical JSON throws TaskAlreadyExist instead of updating
                // the existing task.
                Assert.Equal(PsdrServiceErrors.TaskAlreadyExist, await ErrorOf(() => PsdrHelper.CreateOrUpdateTaskAsync(create)));
                // The newly created task is already enabled, so asking for operation 2 fails with
                // TaskAlreadyEnabled.
                Assert.Equal(PsdrServiceErrors.TaskAlreadyEnabled, await ErrorOf(() => PsdrHelper.EnableorDisableTaskAsync(Task3 + ",\"operationOnTask\":2}")));
                // The folder still holds the task.
                Assert.Equal(PsdrServiceErrors.InternalError, await ErrorOf(() => PsdrHelper.DeleteTaskFolderAsync("HP\\HP PSDr")));

                // Uninstalling the service and monitor removes the monitor's tasks.
                Assert.True(await PsdrHelper.UnInstallNTServiceAndMonitor());
                // The status lookup now fails, which confirms that the task was removed together
                // with the monitor.
                Assert.Equal(PsdrServiceErrors.TaskDoesNotExist, await ErrorOf(() => PsdrHelper.GetHPSATaskStatus(Task3 + "}")));
            }
        }

        [Fact]
        public async Task StoppedServiceReadsStoppedAndDisabledOneStartsOnlyOnceAutomatic()
        {
            using (new StandinWorld())
            {
                // The sample machine starts with Spooler running.
                Assert.Equal(ServiceState.RUNNING, await WindowsNTHelper.GetNTServiceStatusAsync("Spooler"));
                Assert.True(await WindowsNTHelper.StopNTServiceAsync("Spooler"));
                // After the stop, the status is compared as the raw ulong 1.
                Assert.Equal(1ul, await WindowsNTHelper.GetNTServiceStatusAsync("Spooler"));

                // Startup type 4 is passed as a plain integer, and with it StartNTServiceAsync
                // returns false rather than throwing.
                Assert.True(await WindowsNTHelper.SetNTServiceStartupTypeAsync("wuauserv", 4));
                Assert.False(await WindowsNTHelper.StartNTServiceAsync("wuauserv"));
                // Only after the type is set back to AUTOMATIC does the same start call succeed
                // and the state read RUNNING.
                Assert.True(await WindowsNTHelper.SetNTServiceStartupTypeAsync("wuauserv", ServiceStartupType.AUTOMATIC));
                Assert.Equal(ServiceStartupType.AUTOMATIC, await WindowsNTHelper.GetNTServiceStartupTypeAsync("wuauserv"));
                Assert.True(await WindowsNTHelper.StartNTServiceAsync("wuauserv"));
                Assert.Equal(ServiceState.RUNNING, await WindowsNTHelper.GetNTServiceStatusAsync("wuauserv"));
            }
        }

        [Fact]
        public async Task RegistryValuesWrittenThroughWin32ReadBackThroughTheHelper()
        {
            // A fresh GUID in "N" form (32 hex digits, no hyphens) names the subkey, so repeated
            // runs do not reuse each other's key.
            string subKey = @"Software\IxvevoTests\" + Guid.NewGuid().ToString("N");
            // The helper takes the full path with the hive name and a trailing backslash, so
            // appending "Missing" later yields a child key path.
            string keyPath = @"HKEY_CURRENT_USER\" + subKey + @"\";
            // The values are written with the Win32 registry API, and the key is disposed before
            // any helper call reads it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey))
            {
                key.SetValue("ContainerID", "{ABC}");
                // MultiString stores the string array, which the helper reports as REG_MULTI_SZ
                // with a JArray value.
                key.SetValue("HardwareID", new[] { "WSD\\Print", "OfficePrinter9010" }, RegistryValueKind.MultiString);
                // The empty child key gives ReadRegistrySubKeysAsync exactly one entry to list.
                key.CreateSubKey("WSD-1").Dispose();
            }
            // The finally block deletes the whole test key even when an assertion throws.
            try
            {
                using (new StandinWorld())
                {
                    Assert.Equal("{ABC}", (string)(await WindowsRegistryHelper.ReadRegistryValueAsync(keyPath, "ContainerID")).DataValue);
                    var multi = await WindowsRegistryHelper.ReadRegistryValueAsync(keyPath, "HardwareID");
                    Assert.Equal(RegistryValueDataTypes.REG_MULTI_SZ, multi.DataType);
                    Assert.Equal(new[] { "WSD\\Print", "OfficePrinter9010" }, ((JArray)multi.DataValue).ToObject<string[]>());
                    // Mono's registry keeps key names in lower case.
                    Assert.Equal("WSD-1", (await WindowsRegistryHelper.ReadRegistrySubKeysAsync(keyPath)).Keys.Single(), ignoreCase: true);
                    Assert.True(await WindowsRegistryHelper.CheckKeyPathExistsAsync(keyPath));

                    Assert.True(await WindowsRegistryHelper.DeleteRegistryValueAsync(keyPath, "ContainerID"));
                    // A deleted value reads back with a null DataValue instead of an exception,
                    // and deleting it a second time returns false.
                    Assert.Null((await WindowsRegistryHelper.ReadRegistryValueAsync(keyPath, "ContainerID")).DataValue);
                    Assert.False(await WindowsRegistryHelper.DeleteRegistryValueAsync(keyPath, "ContainerID"));
                    Assert.False(await WindowsRegistryHelper.CheckKeyPathExistsAsync(keyPath + "Missing"));
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(subKey);
            }
        }

        [Fact]
        public async Task DeviceNodeIsDisabledAndEnabledByPattern()
        {
            using (new StandinWorld())
            {
                // The pattern puts wildcards around the vendor and product IDs and limits the
                // search to the usb class; the result must list exactly one device ID.
                JObject disabled = await DeviceHelper.DisableAsync("*VID_03F0&PID_1927*", "usb");
                Assert.Equal("USB\\VID_03F0&PID_1927\\CN12A3B4C5", (string)disabled["devices"].Single()["deviceId"]);
                JObject status = await DeviceHelper.GetStatusAsync("*VID_03F0&PID_1927*", "usb");
                // The disabled node reports problem code 22, and it returns to 0 once EnableAsync
                // is called with the exact ID.
                Assert.Equal(22u, (uint)status["devices"][0]["status"]["deviceProblemCode"]);

                await DeviceHelper.EnableAsync("USB\\VID_03F0&PID_1927\\CN12A3B4C5");
                // GetStatusAsync also accepts a bare device ID with no class argument.
                status = await DeviceHelper.GetStatusAsync("USB\\VID_03F0&PID_1927\\CN12A3B4C5");
                Assert.Equal(0u, (uint)status["devices"][0]["status"]["deviceProblemCode"]);
                // The same pattern under the printer class matches nothing, since the device is in
                // the usb class, and the lookup throws DeviceNotFoundError instead of returning an
                // empty list.
                Assert.Equal(DeviceServiceErrors.DeviceNotFoundError, await ErrorOf(() => DeviceHelper.GetStatusAsync("*VID_03F0&PID_1927*", "printer")));
            }
        }

        [Fact]
        public async Task SystemFactsAndDesktopExtension()
        {
            using (new StandinWorld())
            {
                Assert.Equal("2.4.1.0", await PsdrHelper.GetPsdrNTServiceVersionAsync());
                Assert.Equal("Microsoft Windows 11 Pro", await PsdrHelper.GetWMIPropertyValue("Caption", "SELECT * FROM Win32_OperatingSystem"));
                // IsAppInstalled receives an empty first argument and matches on the appFamilyName
                // in the JSON; an unknown family yields false, not an error.
                Assert.True(await PsdrHelper.IsAppInstalled("", "{\"appFamilyName\":\"Ixvevo.PrinterApp_q1w2e3r4t5y6z\"}"));
                Assert.False(await PsdrHelper.IsAppInstalled("", "{\"appFamilyName\":\"Other.App_1\"}"));
                // Run commands take and return XML strings, and GetServiceInfo answers with a
                // Status of 0.
                Assert.Equal("<Result><Status>0</Status></Result>", await PsdrHelper.ExecuteRunCommandFunctionAsync("GetServiceInfo", "<Parameters/>"));

                // The desktop extension counts as elevated until TerminateDesktopExtensionAsync
                // runs, after which the same check returns false.
                Assert.True(await PsdrHelper.IsDesktopExtensionElevatedAsync());
                Assert.True(await PsdrHelper.TerminateDesktopExtensionAsync());
                Assert.False(await PsdrHelper.IsDesktopExtensionElevatedAsync());

                // GetTempFileName creates both files, so the target already exists when the
                // download writes into it.
                string source = Path.GetTempFileName(), target = Path.GetTempFileName();
                File.WriteAllText(source, "package");
                // A file URI built from the local path is enough for FtpDownloadFileAsync, and the
                // copied text is compared afterwards.
                Assert.True(await PsdrHelper.FtpDownloadFileAsync(new Uri(source).AbsoluteUri, target));
                Assert.Equal("package", File.ReadAllText(target));
                File.Delete(source);
                File.Delete(target);
            }
        }

        [Fact]
        public async Task PrinterFactsAndDiscoveryNeedingItsServices()
        {
            using (new StandinWorld())
            {
                JObject numbers = await PsdrHelper.GetSerialNumberAndProductNumberfromPrinterAsync("127.0.0.2");
                Assert.Equal("CN12A3B4C5", (string)numbers["SerialNumber"]);
                // The returned IPv6 address is then passed in brackets to the LEDM check, which
                // yields 1, while an address with no printer yields 0.
                Assert.Equal("fd00::2", await PsdrHelper.GetIpAddressfromPrinterAsync("127.0.0.2"));
                Assert.Equal(1u, await PsdrHelper.IsPrinterSupportsLEDMAsync("[fd00::2]"));
                Assert.Equal(0u, await PsdrHelper.IsPrinterSupportsLEDMAsync("127.0.0.99"));

                // Discovery and Windows Update answer only with their services running.
                Assert.Equal(PsdrServiceErrors.InstallTimeoutError, await ErrorOf(() => PsdrHelper.GetPrinterDetailsAsync("CN12A3B4C5", 1000)));
                // Once fdPHost runs, the same discovery call succeeds, and its ipAddress field is
                // a URI whose host is the printer's IPv4 address.
                Assert.True(await WindowsNTHelper.StartNTServiceAsync("fdPHost"));
                Assert.Equal("127.0.0.2", new Uri((string)(await PsdrHelper.GetPrinterDetailsAsync("CN12A3B4C5", 1000))["ipAddress"]).Host);
                Assert.True(await WindowsNTHelper.StartNTServiceAsync("wuauserv"));
                // With wuauserv running, an unknown model throws NoUpdatesAvailable, while the
                // known model together with the queue's software device ID returns true.
                Assert.Equal(PsdrServiceErrors.NoUpdatesAvailable, await ErrorOf(() => PsdrHelper.TriggerDriverUpdate("Unknown1234", null)));
                Assert.True(await PsdrHelper.TriggerDriverUpdate("OfficePrinter9010E1A2", "SWD\\PRINTENUM\\{5F0C4B1E-7A42-4D8E-9D3A-2B7C11E0A402}"));
            }
        }
    }
}
