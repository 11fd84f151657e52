/*
 * Tests for printer-queue installation, the smart driver and the software-lookup parsing, each run
 * inside a fresh PsdInstallWorld. The constructor copies the web content into a unique temp
 * folder, then starts the machine world with printers, then starts a web server on port 443 that
 * serves that copy. Dispose stops them in the reverse order and deletes the folder. A test calls
 * PrintScanDoctor and reads the outcome back from the machine file through Queue and Driver. Edit
 * changes the served copy partway through a test, so a later call sees new content while the stub
 * tree stays untouched.
 */
using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using Standin.WebServices;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Printer install and the smart driver against the local service, the printers and the web
    /// services (software lookup, download hosts on 443, content from stubs/WebServices/content).
    /// </summary>
    public sealed class PsdInstallWorld : IDisposable
    {
        private readonly StandinWorld world;
        private readonly WebServicesServer web;
        /// <summary>
        /// Root of everything this world writes, the copied content and the server's received
        /// folder, so one recursive delete in Dispose removes it all.
        /// </summary>
        private readonly string temp;

        /// <summary>
        /// Private copy of the served content; Edit writes here and never into the shared stub
        /// tree.
        /// </summary>
        public string Content { get; }

        public PsdInstallWorld()
        {
            string root = StandinWorld.Root;
            // The GUID in "N" format (32 hex digits, no hyphens) gives every world its own folder,
            // so File.Copy in Copy never meets a file left by an earlier world.
            temp = Path.Combine(Path.GetTempPath(), "psdinstall-" + Guid.NewGuid().ToString("N"));
            Content = Path.Combine(temp, "content");
            // Runs before the server starts because the server is handed Content as its content
            // folder.
            Copy(Path.Combine(root, "stubs", "WebServices", "content"), Content);
            world = new StandinWorld(withPrinters: true);
            // Arguments are the port, the certificate file, the folder for received data and the
            // content folder; Start returns the server itself, so it is stored directly.
            web = new WebServicesServer(443, Path.Combine(root, "stubs", "certs", "web.pfx"), Path.Combine(temp, "received"), Content).Start();
        }

        /// <summary>
        /// Replaces text in every content file whose name ends so.
        /// </summary>
        public void Edit(string fileNameEnd, string oldText, string newText)
        {
            // The pattern "*" plus the ending matches by name across all subfolders; for example,
            // ".inf" picks up every inf file under Content, however deep.
            foreach (string file in Directory.GetFiles(Content, "*" + fileNameEnd, SearchOption.AllDirectories))
            {
                // Replaces every occurrence in the whole file, and rewrites the file even when the
                // old text is absent.
                File.WriteAllText(file, File.ReadAllText(file).Replace(oldText, newText));
            }
        }

        /// <summary>
        /// Returns null when no queue has that printer name and throws when two do; OfType skips
        /// entries in the section that are not JSON objects.
        /// </summary>
        public static JObject Queue(string name)
        {
            return MachineFile.Section(MachineFile.Load(), "printQueues").OfType<JObject>().SingleOrDefault(q => (string)q["printerName"] == name);
        }

        /// <summary>
        /// Unlike Queue, uses Single, so a missing driver throws as readily as a duplicated one;
        /// this makes a failed install surface as an exception.
        /// </summary>
        public static JToken Driver(string name)
        {
            return MachineFile.Section(MachineFile.Load(), "drivers").Single(d => (string)d["driverName"] == name);
        }

        /// <summary>
        /// Recreates the tree under the target folder, creating each parent folder before its file
        /// is copied.
        /// </summary>
        private static void Copy(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Cuts the source folder plus one separator off each path; for example,
                // "…/content/a/b.xml" becomes "a/b.xml" under the target. This assumes the source
                // path has no trailing separator.
                string target = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public void Dispose()
        {
            // The server is stopped first, while the world and folder it uses still exist.
            web.Dispose();
            world.Dispose();
            // Recursive delete; it throws if a file in the folder is still open.
            Directory.Delete(temp, true);
        }
    }

    /// <summary>
    /// Places the class in the xUnit collection "Standin", whose tests xUnit runs one after another
    /// rather than in parallel.
    /// </summary>
    [Collection("Standin")]
    public class PsdInstallTests
    {
        [Fact]
        public void InstallPrinterDeviceStagesTheDiscreteDriverAndInstallsTheQueue()
        {
            using (new PsdInstallWorld())
            {
                // Installs by address alone; the expected result is that the discrete driver-only
                // package is used.
                PsdrInstallPrinterResponse response = new PrintScanDoctor().InstallPrinterDevice(new PsdrInstallRequest { IpAddress = "127.0.0.2" });

                Assert.Equal(PsdrInstallResult.SuccessDiscreteDriverInstalled, response.Result);
                Assert.Equal("LaserJet Sample 400 MFP", response.PrintQueueName);
                // The queue's driverName must name an existing driver entry, whose version is then
                // the one the software lookup reports.
                Assert.Equal("LaserJet Sample 400 MFP PCL-3", (string)PsdInstallWorld.Queue("LaserJet Sample 400 MFP")["driverName"]);
                Assert.Equal("55.1.4720.1", (string)PsdInstallWorld.Driver("LaserJet Sample 400 MFP PCL-3")["driverVersion"]);
            }
        }

        [Fact]
        public void InstallPrinterDeviceStagesTheLocalPackageOfTheUsersAppConfig()
        {
            using (PsdInstallWorld world = new PsdInstallWorld())
            {
                // A newer driver than the software lookup's, in a folder whose name holds a space.
                string package = Path.Combine(Path.GetDirectoryName(world.Content), "My Drivers", "LJSample400_V4.zip");
                // The folder must exist before ZipFile.Open can create the archive in it.
                Directory.CreateDirectory(Path.GetDirectoryName(package));
                // The inf inside the served package folder, which is named like the zip, is the
                // template for the local package.
                string inf = Path.Combine(world.Content, "downloads.vendor.example", "pub", "softlib", "drivers", "LJSample400_V4.zip", "ljs400.inf");
                using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
                using (StreamWriter entry = new StreamWriter(zip.CreateEntry("ljs400.inf").Open()))
                {
                    // Only the version is changed, so the installed driver's version shows which
                    // of the two packages was used.
                    entry.Write(File.ReadAllText(inf).Replace("55.1.4720.1", "55.1.4720.2"));
                }
                // The config lives under the real user's LocalApplicationData, outside the temp
                // folder, so Dispose would not remove it.
                string config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp", "HpPsdrAppConfig.json");
                Directory.CreateDirectory(Path.GetDirectoryName(config));
                // FtpURL holds a file URI; AbsoluteUri percent-encodes the space in "My Drivers"
                // as %20, which the install has to decode to find the zip.
                File.WriteAllText(config, new JObject
                {
                    ["discreteDriverPackageInfo"] = new JObject { ["Title"] = "LaserJet Sample 400 MFP PCL-3", ["Type"] = "V4DRIVERONLYLOCALPACKAGE", ["Version"] = "55.1.4720.2", ["FtpURL"] = new Uri(package).AbsoluteUri }
                }.ToString());
                // The finally block deletes the config even when an assertion fails, so later
                // installs do not pick up this local package.
                try
                {
                    PsdrInstallPrinterResponse response = new PrintScanDoctor().InstallPrinterDevice(new PsdrInstallRequest { IpAddress = "127.0.0.2" });

                    Assert.Equal(PsdrInstallResult.SuccessDiscreteDriverInstalled, response.Result);
                    Assert.Equal("55.1.4720.2", (string)PsdInstallWorld.Driver("LaserJet Sample 400 MFP PCL-3")["driverVersion"]);
                }
                finally
                {
                    File.Delete(config);
                }
            }
        }

        [Fact]
        public void InstallWithoutDriverOnlyPackageOrWithInvalidAddress()
        {
            using (new PsdInstallWorld())
            {
                // Adds the model's driver entry ahead of the install; the expected result is then
                // a plain driver install rather than a driver-only package.
                MachineFile.Update(m =>
                {
                    MachineFile.Section(m, "drivers").Add(new JObject { ["driverName"] = "OfficeJet Sample 8020 PCL-3", ["driverVersion"] = "10.0.1.0", ["driverInfPath"] = @"C:\Windows\INF\ntprint.inf" });
                    return 0;
                });
                PrintScanDoctor psd = new PrintScanDoctor();

                PsdrInstallPrinterResponse response = psd.InstallPrinterDevice(new PsdrInstallRequest { IpAddress = "127.0.0.3" });
                Assert.Equal(PsdrInstallResult.SuccessDriverInstalled, response.Result);
                Assert.NotNull(PsdInstallWorld.Queue("OfficeJet Sample 8020"));
                // The telemetry error context begins with this reason and a separator, followed by
                // further detail.
                Assert.StartsWith("DriverOnlyPackageNotAvailable : ", response.TelemetryDriverData.apiFailureErrorContext);

                // On a domain network the address and the UUID go to one install; the address alone (no UUID) is enough.
                MachineFile.Update(m => m["wifi"]["networks"][0]["category"] = 2);
                // UUId is set to null explicitly to show the address alone suffices on a domain
                // network.
                Assert.Equal(PsdrInstallResult.SuccessDriverInstalled, psd.InstallPrinterDevice(new PsdrInstallRequest { IpAddress = "127.0.0.3", UUId = null }).Result);

                // An address with only three parts is rejected with InvalidIPaddress.
                Assert.Equal(PsdrInstallResult.InvalidIPaddress, psd.InstallPrinterDevice(new PsdrInstallRequest { IpAddress = "127.0.0" }).Result);
            }
        }

        [Fact]
        public void SmartDriverInstallUpgradeAndMetadataPackage()
        {
            using (PsdInstallWorld world = new PsdInstallWorld())
            {
                PrintScanDoctor psd = new PrintScanDoctor();

                // The smart driver install creates a roam queue whose port is the scheme-like name
                // checked below.
                PsdrInstallPrinterResponse install = psd.InstallSmartDriver();
                Assert.Equal(PsdrInstallResult.Success, install.Result);
                JObject roamQueue = PsdInstallWorld.Queue("Smart Printing");
                Assert.True((bool)roamQueue["isRoamQueue"]);
                Assert.Equal("SmartPrinting:", (string)roamQueue["portName"]);
                Assert.Equal("61.2.1.1", (string)PsdInstallWorld.Driver("Universal Smart Printing")["driverVersion"]);

                // Both the xml description and the inf carry the version, so both are edited to
                // make the upgrade see one consistent newer driver.
                world.Edit(".xml", "61.2.1.1", "61.3.0.0");
                world.Edit(".inf", "61.2.1.1", "61.3.0.0");
                Assert.Equal(PsdrInstallResult.Success, psd.UpgradeSmartDriver().Result);
                Assert.Equal("61.3.0.0", (string)PsdInstallWorld.Driver("Universal Smart Printing")["driverVersion"]);

                // The device metadata package is a separate install with its own result enum.
                PsdrInstallDXPResponse dxp = psd.InstallSmartDriverDeviceMetadataPackage();
                Assert.Equal(PsdrInstallDXPResult.Success, dxp.Result);
                // Single also checks that exactly one metadata entry was written.
                Assert.Equal("SmartPrinting.devicemetadata-ms", (string)MachineFile.Section(MachineFile.Load(), "deviceMetadata").Single()["fileName"]);
            }
        }

        [Fact]
        public void PackageInfoAndSoftwareLookupParseTheServicesReplies()
        {
            using (new PsdInstallWorld())
            {
                // Parses the package info served from the content folder; the links are checked
                // only by their path endings.
                SmartDriverPackageInfo info = new PrintScanDoctor().DownloadSmartDriverPackageInfo();
                Assert.Equal("Universal Smart Printing", info.DriverName);
                Assert.Equal("61.2.1.1", info.DriverVersion);
                Assert.Equal("smartprint.inf", info.DriverInfFileName);
                Assert.Equal("Smart Printing", info.RQueueName);
                Assert.Equal("SmartPrinting:", info.RQueuePortName);
                Assert.EndsWith("/SUPD/SmartDriver.zip", info.DriverPackageDownloadLink);
                Assert.EndsWith("/SUPD/SmartDriverDXP.zip", info.DXPPackageDownloadLink);

                // Lookup by product number returns a driver-only package, whose driver name
                // matches the one the install tests expect.
                SoftwarePackage byNumber = SwlsUtil.QuerySwlsWithProductNumber("7FR54A");
                Assert.Equal(SoftwarePackageType.V4DriverOnly, byNumber.PackageType);
                Assert.Equal("LaserJet Sample 400 MFP PCL-3", byNumber.DriverName);
                Assert.Equal("55.1.4720.1", byNumber.Version);
                Assert.Equal("LaserJet Sample 400 MFP PCL-3", SwlsUtil.QuerySwlsWithModelname("LaserJet Sample 400").DriverName);
                // The other model has only a full software package.
                Assert.Null(SwlsUtil.QuerySwlsWithModelname("OfficeJet Sample 8020"));
            }
        }
    }
}
