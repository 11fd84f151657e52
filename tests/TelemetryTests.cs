/*
 * Tests telemetry collection and upload. StartTelemetryService hosts a web-services server on port
 * 443, and Received reads back every request it stored, sorted by file name. The two collection
 * tests call InitializeDataCollection, feed it events, then call FinishDataCollection, and they
 * expect everything to arrive as a single request. The remaining tests check retrying on server
 * errors and SchemaUtil's repair of bad values. Each test that uploads starts its own server
 * inside a using block, so the port is released before the next one.
 */
using Ixvevo.CDMDataEventHandler;
using Ixvevo.CDMDataEventHandler.Events;
using Ixvevo.CDMDataEventHandler.Sender;
using Ixvevo.CDMDataEventHandler.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Standin.Http;
using Standin.WebServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Ixvevo.CDMDataEventHandler: a collection is uploaded to the telemetry stand-in (hosted on 127.0.0.1:443, reached
    /// through the stage host name that stubs/setup.sh points at this machine).
    /// </summary>
    [Collection("Standin")]
    public class TelemetryTests
    {
        /// <summary>
        /// The field names a device event takes. Tests start with all of them empty and set only
        /// the ones they check.
        /// </summary>
        private static readonly string[] DeviceKeys = { "printerModelName", "printerFriendlyName", "printerSKUNumber", "printerUuid", "printerSerialNumber", "connectionState", "printerConnectionType", "networkInterfaceName", "networkInterfaceType", "printerInGuestNetwork", "printerHostname", "fwVersion", "ipv4Address", "ipv6Address", "ipv4Enabled", "ipv6Enabled", "isAutoFWUpdateEnabled", "ssid", "associatedBssid", "channel", "band", "signalQualityStrength" };

        internal static WebServicesServer StartTelemetryService()
        {
            string root = StandinWorld.Root;
            string temp = Path.Combine(Path.GetTempPath(), "telemetry-" + Guid.NewGuid().ToString("N"));
            // Deletes any config file that an earlier run left in the temp folder, before the
            // server starts.
            File.Delete(Path.Combine(Path.GetTempPath(), "HpCdmTelemetryServiceConfig.json"));
            // Port 443 is fixed, unlike the state-API fixture's free port, so only one of these
            // servers can listen at a time.
            return new WebServicesServer(443, Path.Combine(root, "stubs", "certs", "web.pfx"), Path.Combine(temp, "received"), Path.Combine(temp, "content")).Start();
        }

        internal static List<JObject> Received(WebServicesServer server)
        {
            // Unlike SelvoNiaFixture.Received, this applies no path filter: every stored request
            // counts, which is what Single and Count rely on below.
            return Directory.GetFiles(server.ReceivedFolder).OrderBy(f => f).Select(f => JObject.Parse(File.ReadAllText(f))).ToList();
        }

        [Fact]
        public void CollectionArrivesAsOnePayload()
        {
            using (WebServicesServer server = StartTelemetryService())
            {
                Dictionary<string, string> device = DeviceKeys.ToDictionary(k => k, k => "");
                device["printerModelName"] = "Office Printer 9010";
                device["printerUuid"] = "5f0c4b1e-7a42-4d8e-9d3a-2b7c11e0a402";
                device["ipv4Address"] = "127.0.0.2";
                device["channel"] = "6";
                device["signalQualityStrength"] = "-48";
                // A single queue entry, serialized as a JSON array of string maps like the report
                // and driver data below it.
                string queues = JsonConvert.SerializeObject(new[] { new Dictionary<string, string> { ["type"] = "diagnose", ["containerId"] = "0b6e7a1c-8f3d-4b2a-9c4e-1d2f3a4b5c6d", ["diagnoseSuccessCounterVal"] = "3", ["friendlyName"] = "Office Printer 9010" } });
                string report = JsonConvert.SerializeObject(new[] { new Dictionary<string, string> { ["issueFound"] = "true", ["issueId"] = "PrintSpooler", ["diagnoseResult"] = "ProblemFound", ["fixResult"] = "Fixed" } });
                Dictionary<string, string> driverInfo = new[] { "printerFriendlyName", "printQueueType", "isDefaultQueue", "isSharedQueue", "dxpModelName", "hardwareId", "portName", "ipAddress", "uuid", "networkCategory", "apiFailureErrorContext" }.ToDictionary(k => k, k => "");
                driverInfo["driverName"] = "Office Printer 9010 PCL-3";
                driverInfo["installDriverAPIResultCode"] = driverInfo["updateDriverAPIResultCode"] = "0";
                driverInfo["installDriverAPITimeElapsed"] = driverInfo["updateDriverAPITimeElapsed"] = "1200";
                string driver = JsonConvert.SerializeObject(driverInfo);
                // Taken before collection starts, so the payload file written during it is newer.
                // The one-second margin allows for coarse file timestamps.
                DateTime before = DateTime.Now;

                CDMDataHandler.InitializeDataCollection("app", "5.1.0", "9d0f7c32-3a55-4f0f-9e1c-5a2f1c0b7e11", "2.4.1.0", "3D1219C7-0000-4000-8000-000000000001", "Test OS");
                CDMDataHandler.ValidateAndFillDiagnoseInfoSchema(queues, "[]", "[]", report, JsonConvert.SerializeObject(device));
                CDMDataHandler.FillDriverInfoSchema(driver, JsonConvert.SerializeObject(device));
                CDMDataHandler.FinishDataCollection();

                // Single fails the test if the collection went out as more than one request.
                JObject upload = Received(server).Single();
                Assert.Equal("/clienttelemetry/v1/telemetry/client", (string)upload["path"]);
                Assert.Equal("YOUR_TELEMETRY_CLIENT_CREDENTIAL", (string)upload["headers"]["x-apikey"]);
                Assert.Equal("HpPsdr;Windows;1.0.0", (string)upload["headers"]["X-HP-User-Agent"]);
                JObject payload = JObject.Parse((string)upload["body"]);
                Assert.Equal("3D1219C7-0000-4000-8000-000000000001", (string)payload["originator"]["sysUuid"]);
                Assert.Equal("9d0f7c32-3a55-4f0f-9e1c-5a2f1c0b7e11", (string)payload["originator"]["appDeployedUuid"]);
                Assert.Equal("mPSDr/5.1.0", (string)payload["originator"]["appDeployedId"]);
                JArray events = (JArray)payload["events"];
                // After the two system events, each of the two calls that took device data adds a
                // deviceInformation event ahead of its own event.
                Assert.Equal(new[] { "sysInfoBase", "psdrSystemInformation", "deviceInformation", "diagnoseInformation", "deviceInformation", "driverConfigInformation" }, events.Select(e => (string)e["eventCategory"]));
                Assert.Equal("Test OS", (string)events[0]["eventDetail"]["osName"]);
                Assert.Equal("Office Printer 9010", (string)events[2]["eventDetail"]["printerModelName"]);
                Assert.Equal("0b6e7a1c-8f3d-4b2a-9c4e-1d2f3a4b5c6d", (string)events[3]["eventDetail"]["printQueueContainerId"]);
                // The issue sent as the string PrintSpooler is expected to arrive as the number 1.
                Assert.Equal(1, (int)events[3]["eventDetail"]["diagnoseReport"][0]["issueId"]);
                Assert.Equal("ProblemFound", (string)events[3]["eventDetail"]["diagnoseReport"][0]["diagnoseResult"]);
                Assert.Equal("Office Printer 9010 PCL-3", (string)events[5]["eventDetail"]["driverName"]);
                // Besides the upload, a copy of the payload is expected in a temp file matching
                // psdr_payload_*.json, identified by its app uuid.
                Assert.Contains(Directory.GetFiles(Path.GetTempPath(), "psdr_payload_*.json"), f => File.GetLastWriteTime(f) >= before.AddSeconds(-1) && File.ReadAllText(f).Contains("9d0f7c32-3a55-4f0f-9e1c-5a2f1c0b7e11"));
            }
        }

        [Fact]
        public void KeptDeviceEventIsSentWithItsData()
        {
            using (WebServicesServer server = StartTelemetryService())
            {
                Dictionary<string, string> device = DeviceKeys.ToDictionary(k => k, k => "");
                device["printerModelName"] = "Office Printer 9010";
                device["channel"] = "6";
                device["signalQualityStrength"] = "-48";

                CDMDataHandler.InitializeDataCollection("app", "5.1.0", "9d0f7c32-3a55-4f0f-9e1c-5a2f1c0b7e11", "2.4.1.0", "3D1219C7-0000-4000-8000-000000000001", "Test OS");
                // The same event object has its data replaced between the two tracks, and each
                // sent event should carry the data it had when it was tracked.
                DeviceInfoEvent deviceEvent = DeviceInfoEvent.GetInstance();
                deviceEvent.SetDeviceInfo(device);
                deviceEvent.TrackEvent();
                device["printerModelName"] = "Home Printer";
                deviceEvent.SetDeviceInfo(device);
                deviceEvent.TrackEvent();
                CDMDataHandler.FinishDataCollection();

                JArray events = (JArray)JObject.Parse((string)Received(server).Single()["body"])["events"];
                // Skip(2) passes over the two system events that open the collection.
                Assert.Equal(new[] { "Office Printer 9010", "Home Printer" }, events.Skip(2).Select(e => (string)e.SelectToken("eventDetail.printerModelName")));
            }
        }

        [Fact]
        public void UploadFailsAfterThreeErrors()
        {
            using (WebServicesServer server = StartTelemetryService())
            {
                // Every request to the telemetry host name gets a 500 response.
                server.Routes["stage.telemetry-service.example"] = r => StandinResponse.Text(500, "down");
                Assert.False(TelemetrySender.UploadData("{\"events\":[]}"));
                // Three recorded requests means the upload is tried three times before UploadData
                // returns false.
                Assert.Equal(3, Received(server).Count);
            }
        }

        [Fact]
        public void SchemaRulesFixBadValues()
        {
            // An invalid uuid becomes a fixed zero uuid, while a valid braced upper-case one is
            // kept exactly as written.
            Assert.Equal("00000000-0000-0000-0000-000000000000", SchemaUtil.ValidateUUIDAndFix("not-a-uuid"));
            Assert.Equal("{5F0C4B1E-7A42-4D8E-9D3A-2B7C11E0A402}", SchemaUtil.ValidateUUIDAndFix("{5F0C4B1E-7A42-4D8E-9D3A-2B7C11E0A402}"));
            // An IPv6 address in an ipv4 field and an IPv4 address with zero-padded octets are
            // both replaced.
            Assert.Equal("0.0.0.0", SchemaUtil.ValidateAndFixIpAddress("fd00::2", "ipv4"));
            Assert.Equal("0.0.0.0", SchemaUtil.ValidateAndFixIpAddress("127.000.0.2", "ipv4"));
            Assert.Equal("0000::0000:0000:0000:0000", SchemaUtil.ValidateAndFixIpAddress("garbage", "ipv6"));
            Assert.Equal("fd00::2", SchemaUtil.ValidateAndFixIpAddress("fd00::2", "ipv6"));
            // The expected abc matches removing the dash from ab-cd to get abcd, then keeping the
            // first three characters.
            Assert.Equal("abc", SchemaUtil.ValidateDataPatternAndFix("ab-cd", "-", 3));
        }
    }
}
