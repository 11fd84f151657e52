/*
 * Tests device detection and localization. The detection tests each run inside a StandinWorld,
 * call StartDeviceDetection with a timeout in seconds, and then read what was saved through
 * RegistryHelper9. The localization tests drive Localization directly and read its private
 * transNode field by reflection. The constructor clears the devices registry tree before each
 * test, so every detection test starts with no saved devices.
 */
using Microsoft.Win32;
using RENROTOR.Utils;
using Standin.Machine;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Tests
{
    [Collection("Standin")]
    public class RenrotorTests
    {
        public RenrotorTests()
        {
            // xUnit builds a new instance for each test, so this runs before every one. The false
            // argument keeps the call from throwing when the key does not exist yet.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryHelper9.DevicesKeyPath, false);
        }

        /// <summary>
        /// Reads one saved value for a device key. The tests pass an empty device key to read
        /// DevicesScanned.
        /// </summary>
        private static string Saved(string deviceKey, string valueName)
        {
            return new RegistryHelper9().GetValueForDevice(deviceKey, valueName);
        }

        [Fact]
        public async Task DetectedPrintersAreSavedWithTheDefaultPrinterAndScanDate()
        {
            using (new StandinWorld())
            {
                Assert.Equal("OK", await new DeviceDetectionHSA().StartDeviceDetection(30));

                // The scan date is compared as eight digits, year then month then day, in the
                // invariant culture. A run that crosses midnight between detection and this line
                // would see different days.
                Assert.Equal(DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture), Saved("", "DevicesScanned"));
                // Keys are upper-cased and sorted before the comparison, so the check holds
                // whatever case and order the registry returns them in.
                Assert.Equal(new[] { "CN12A3B4C5", "TH7B8C9D0E" }, new RegistryHelper9().GetDeviceKeys().Select(k => k.ToUpperInvariant()).OrderBy(k => k));
                Assert.Equal("7FR54A", Saved("CN12A3B4C5", "ProductNumber"));
                Assert.Equal("LaserJet Sample 400 MFP", Saved("CN12A3B4C5", "ProductName"));
                Assert.Equal("True", Saved("CN12A3B4C5", "IsDefaultPrinter"));
                Assert.Equal("False", Saved("TH7B8C9D0E", "IsDefaultPrinter"));
                // The second printer was found by two methods, which are saved together as one
                // comma-separated value.
                Assert.Equal("USB,WSD", Saved("TH7B8C9D0E", "DetectMethod"));
            }
        }

        [Fact]
        public async Task NoPrintersGiveTheStatusOfThePCsMakerAndDeactivateSavedOnes()
        {
            using (new StandinWorld())
            {
                // A first detection saves the printers, so there is a saved one to deactivate once
                // the machine file lists none.
                await new DeviceDetectionHSA().StartDeviceDetection(30);
                // Empties the machine file's printer list, so the next detection finds no
                // printers.
                MachineFile.Update(m => m["printers"] = new Newtonsoft.Json.Linq.JArray());

                // The expected status depends on the maker of the PC running the test. It is read
                // from the Linux DMI vendor file when that file exists; otherwise the vendor is
                // empty and the non-maker status is expected.
                string vendor = File.Exists("/sys/class/dmi/id/sys_vendor") ? File.ReadAllText("/sys/class/dmi/id/sys_vendor").Trim() : "";
                bool hp = vendor == "HP" || vendor.StartsWith("Hewlett-Packard", StringComparison.OrdinalIgnoreCase);
                Assert.Equal(hp ? "HPPC_NoDevices" : "NonHP_NoDevices", await new DeviceDetectionHSA().StartDeviceDetection(30));
                Assert.Equal("False", Saved("CN12A3B4C5", "Active"));
            }
        }

        [Fact]
        public async Task DetectionSlowerThanTheTimeoutTimesOut()
        {
            using (new StandinWorld())
            {
                // Makes detection take two seconds, longer than the one-second timeout passed
                // below.
                MachineFile.Update(m => m["deviceDetectionDelayMs"] = 2000);
                Assert.Equal("Timeout", await new DeviceDetectionHSA().StartDeviceDetection(1));
                // Nothing is saved when the call times out.
                Assert.Empty(new RegistryHelper9().GetDeviceKeys());
                // The detection goes on in the service; let it finish before the service stops.
                await Task.Delay(2000);
            }
        }

        [Fact]
        public async Task DetectionWithoutTheServiceIsAnError()
        {
            using (new StandinWorld(withService: false))
            {
                // Without the local service, the call is expected to return Error.
                Assert.Equal("Error", await new DeviceDetectionHSA().StartDeviceDetection(30));
            }
        }

        private static string Locale(Localization localization)
        {
            // Returns the element name of the private transNode field, which the tests compare
            // with locale names such as pt-BR.
            return ((XmlNode)typeof(Localization).GetField("transNode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(localization)).Name;
        }

        [Fact]
        public void LanguageAndCountryMapToTheirLocaleAndUnknownOnesToEnglish()
        {
            Localization localization = new Localization();
            // Case does not matter: PT with BR selects pt-BR.
            localization.Initialize("PT", "BR");
            Assert.Equal("pt-BR", Locale(localization));
            // An empty country falls back to the language's default locale, here pt-PT.
            localization.Initialize("pt", "");
            Assert.Equal("pt-PT", Locale(localization));
            localization.Initialize("zh", "tw");
            Assert.Equal("zh-TW", Locale(localization));
            localization.Initialize("nn", "no");
            Assert.Equal("nb-NO", Locale(localization));
            // An unknown pair falls back to en-US, and Initialized is still true afterwards.
            localization.Initialize("xx", "yy");
            Assert.Equal("en-US", Locale(localization));
            Assert.True(Localization.Initialized);
        }

        [Fact]
        public void MissingOrInvalidKeyReturnsTheKey()
        {
            Localization localization = new Localization();
            localization.Initialize("de", "de");
            // A key with no translation comes back unchanged, and so does a key that contains a
            // space.
            Assert.Equal("NoSuchKey", localization.GetTranslationFromKey("NoSuchKey"));
            Assert.Equal("two words", localization.GetTranslationFromKey("two words"));
        }

        [Fact]
        public void RightToLeftModeMirrorsTheFormForArabicOnly()
        {
            Localization localization = new Localization();
            // Each case uses a new form, so settings from the Arabic case cannot carry into the
            // English one.
            using (Form form = new Form())
            {
                localization.Initialize("ar", "sa");
                localization.SetRTLMode(form);
                Assert.Equal(RightToLeft.Yes, form.RightToLeft);
                Assert.True(form.RightToLeftLayout);
            }
            using (Form form = new Form())
            {
                // The same Localization is reused, so re-initializing to English must not leave
                // right-to-left on. The test checks NotEqual Yes because a new form's default is
                // Inherit.
                localization.Initialize("en", "us");
                localization.SetRTLMode(form);
                Assert.NotEqual(RightToLeft.Yes, form.RightToLeft);
                Assert.False(form.RightToLeftLayout);
            }
        }
    }
}
