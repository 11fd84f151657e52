/*
 * Runs PrintScanDoctor tests against the sample queue after planting one fault in the machine
 * file. Each test then checks the detected problems, the fix results and the repaired state read
 * back with MachineFile.Load. QueueOf and Spooler find entries in any machine JObject, so the same
 * helpers serve the Update lambdas and the checks after the fix. The driver test also starts a
 * WebServicesServer on port 443 for the software lookup, and the telemetry test uses
 * TelemetryTests' service to see which uploads are sent.
 */
using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using Standin.WebServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RunSingleTest and RunMultipleTests on the sample world's queue, each with its problem
    /// written into the test's own machine file.
    /// </summary>
    [Collection("Standin")]
    public class PsdDiagnosticsTests
    {
        /// <summary>
        /// The name of the sample queue that every test here targets.
        /// </summary>
        private const string Queue = "Office Printer 9010";

        private static JObject QueueOf(JObject machine)
        {
            // First throws when the queue is missing, so a broken setup fails at once.
            return MachineFile.Section(machine, "printQueues").OfType<JObject>().First(q => (string)q["printerName"] == Queue);
        }

        private static JObject Spooler(JObject machine)
        {
            return MachineFile.Section(machine, "services").OfType<JObject>().First(s => (string)s["name"] == "Spooler");
        }

        /// <summary>
        /// A fresh PrintScanDoctor runs each single test in DiagnoseAndFix mode on the sample
        /// queue.
        /// </summary>
        private static PsdrTestResponse DiagnoseAndFix(TestId id)
        {
            return new PrintScanDoctor().RunSingleTest(new PsdrTestRequest { Id = id, PrintQueueName = Queue, Type = RequestType.DiagnoseAndFix });
        }

        /// <summary>
        /// The problem IDs must match in both number and order; an empty AttemptedFixActionList
        /// passes Assert.All, which is why the overall FixResult is also checked.
        /// </summary>
        private static void AssertFixed(PsdrTestResponse response, params DetectedProblemId[] problems)
        {
            Assert.Equal(DiagnoseResult.ProblemFound, response.DiagnoseInfo.Result);
            Assert.Equal(problems, response.DiagnoseInfo.DetectedProblemList.Select(p => p.ProblemId).ToArray());
            Assert.Equal(FixResult.Success, response.FixInfo.Result);
            Assert.All(response.FixInfo.AttemptedFixActionList, a => Assert.Equal(FixActionStatus.Success, a.Status));
        }

        [Fact]
        public void CleanMachineHasNoProblemInAnyOfAllTests()
        {
            using (new StandinWorld())
            {
                // The queue's driver is newer than any the software lookup may offer.
                MachineFile.Update(m => MachineFile.Section(m, "drivers")[0]["driverVersion"] = "99.0.0.0");
                // With GroupTestId.All, the responses must cover every TestId value in the order
                // Enum.GetValues returns them, which is ascending by value.
                IList<PsdrTestResponse> responses = new PrintScanDoctor().RunMultipleTests(new PsdrGroupTestRequest { Id = GroupTestId.All, PrintQueueName = Queue, Type = RequestType.DiagnoseAndFix });

                Assert.Equal(Enum.GetValues(typeof(TestId)).Cast<TestId>().ToArray(), responses.Select(r => r.Id).ToArray());
                Assert.All(responses, r => Assert.Equal(DiagnoseResult.NoProblemFound, r.DiagnoseInfo.Result));
                // DetectPrintQueueName reports the queue's name as its message.
                Assert.Equal(Queue, responses.Single(r => r.Id == TestId.DetectPrintQueueName).DiagnoseInfo.Message);
            }
        }

        [Fact]
        public void StoppedManualSpoolerIsSetAutomaticAndStarted()
        {
            using (new StandinWorld())
            {
                // The block sets both fields, and its last assignment becomes the lambda's value.
                MachineFile.Update(m => { Spooler(m)["state"] = "stopped"; return Spooler(m)["startupType"] = "manual"; });

                // Two problems are expected, the running state first and then the startup type,
                // and the fix leaves Spooler running and automatic.
                AssertFixed(DiagnoseAndFix(TestId.PrintSpooler), DetectedProblemId.SpoolerNotRunning, DetectedProblemId.SpoolerServiceStartupTypeNotAuto);
                Assert.Equal("running", (string)Spooler(MachineFile.Load())["state"]);
                Assert.Equal("automatic", (string)Spooler(MachineFile.Load())["startupType"]);
            }
        }

        [Fact]
        public void StuckJobsAreCleared()
        {
            using (new StandinWorld())
            {
                // Three stuck jobs are detected, and the fix brings the count to 0.
                MachineFile.Update(m => QueueOf(m)["jobs"] = 3);

                AssertFixed(DiagnoseAndFix(TestId.PrintJobStuckInQueue), DetectedProblemId.JobsStuckInPrintQueue);
                Assert.Equal(0, (int)QueueOf(MachineFile.Load())["jobs"]);
            }
        }

        [Fact]
        public void PausedPrinterIsResumedAndJammedOneReportedUnfixed()
        {
            using (new StandinWorld())
            {
                // Status bit 0x1 is detected as paused, and the fix returns the status to 0.
                MachineFile.Update(m => QueueOf(m)["status"] = 0x1);

                AssertFixed(DiagnoseAndFix(TestId.PrintQueueErrors), DetectedProblemId.PrinterStatePaused);
                Assert.Equal(0, (int)QueueOf(MachineFile.Load())["status"]);

                // A paper jam needs the user at the printer: reported, and its fix recorded as failed.
                MachineFile.Update(m => QueueOf(m)["status"] = 0x8);
                // Exactly one problem is detected and the fix result is Failed, so AssertFixed
                // cannot be used here.
                PsdrTestResponse jammed = DiagnoseAndFix(TestId.PrintQueueErrors);
                Assert.Equal(DetectedProblemId.PrinterStatePaperJam, jammed.DiagnoseInfo.DetectedProblemList.Single().ProblemId);
                Assert.Equal(FixResult.Failed, jammed.FixInfo.Result);
            }
        }

        [Fact]
        public void OfflinePrinterIsSetOnline()
        {
            using (new StandinWorld())
            {
                // Status 0x80 and attributes 0x404 give two problems; the fix clears the status
                // and the 0x400 bit, leaving 0x4 as it was.
                MachineFile.Update(m => { QueueOf(m)["status"] = 0x80; return QueueOf(m)["attributes"] = 0x4 | 0x400; });

                AssertFixed(DiagnoseAndFix(TestId.PrinterOffline), DetectedProblemId.PrinterStateOffline, DetectedProblemId.UsePrinterOfflineChecked);
                JObject queue = QueueOf(MachineFile.Load());
                Assert.Equal(0, (int)queue["status"]);
                Assert.Equal(0x4, (int)queue["attributes"]);
            }
        }

        [Fact]
        public void DisabledPrinterNodeIsEnabled()
        {
            // The queue's PnPData key under HKEY_LOCAL_MACHINE, removed again in finally.
            string pnpData = @"SYSTEM\CurrentControlSet\Control\Print\Printers\" + Queue + @"\PnPData";
            using (new StandinWorld())
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(pnpData))
            {
                try
                {
                    // This HardwareID links the queue to the first device node, and problem code
                    // 22 marks that node as disabled.
                    key.SetValue("HardwareID", @"PRINTENUM\{5f0c4b1e-7a42-4d8e-9d3a-2b7c11e0a402}");
                    MachineFile.Update(m => MachineFile.Section(m, "deviceNodes")[0]["problemCode"] = 22);

                    AssertFixed(DiagnoseAndFix(TestId.DeviceManager), DetectedProblemId.DeviceInstanceIsDisabled);
                    Assert.Equal(0, (int)MachineFile.Section(MachineFile.Load(), "deviceNodes")[0]["problemCode"]);
                }
                finally
                {
                    // Passing false as the second argument keeps cleanup from throwing if the key
                    // is already gone.
                    Registry.LocalMachine.DeleteSubKeyTree(pnpData, false);
                }
            }
        }

        [Fact]
        public void PortOfAnOldAddressIsReplacedByTheMatchingPort()
        {
            using (new StandinWorld())
            {
                // The printer moved to 127.0.0.4; a port for that address exists, the queue keeps the old one.
                MachineFile.Update(m =>
                {
                    // Only the printer's address changes and a port for that address is added; the
                    // queue still names IP_127.0.0.2.
                    MachineFile.Section(m, "printers")[0]["ipAddress"] = "127.0.0.4";
                    MachineFile.Section(m, "ports").Add(new JObject { ["portName"] = "IP_127.0.0.4", ["ipAddress"] = "127.0.0.4", ["portType"] = "tcpip" });
                    return true;
                });

                // The fix points the queue at the existing port for the new address.
                AssertFixed(DiagnoseAndFix(TestId.PortMismatch), DetectedProblemId.PortMismatchDetected);
                Assert.Equal("IP_127.0.0.4", (string)QueueOf(MachineFile.Load())["portName"]);
            }
        }

        [Fact]
        public void OldDriverIsReplacedByTheDiscreteDriverOfTheSoftwareLookup()
        {
            // Root is read before the worlds start, to build the certificate and content paths.
            string root = StandinWorld.Root;
            string received = Path.Combine(Path.GetTempPath(), "received-" + Guid.NewGuid().ToString("N"));
            // The sample queue has driver 50.2; the lookup offers the printer's V4 driver 55.1, not installed.
            using (new StandinWorld(withPrinters: true))
            using (new WebServicesServer(443, Path.Combine(root, "stubs", "certs", "web.pfx"), received, Path.Combine(root, "stubs", "WebServices", "content")).Start())
            {
                // A driver version that cannot be read is not compared: no upgrade is flagged.
                MachineFile.Update(m => MachineFile.Section(m, "drivers")[0]["driverVersion"] = "");
                // Once the version is restored to 50.2, the lookup's newer driver is flagged, and
                // the fix installs it.
                Assert.Equal(DiagnoseResult.NoProblemFound, DiagnoseAndFix(TestId.DriverCheck).DiagnoseInfo.Result);
                MachineFile.Update(m => MachineFile.Section(m, "drivers")[0]["driverVersion"] = "50.2.4502.21410");

                AssertFixed(DiagnoseAndFix(TestId.DriverCheck), DetectedProblemId.DiscreteDriverUpgradeRequired);
                // The queue is found by its port because the fix changed its driver.
                JObject queue = MachineFile.Section(MachineFile.Load(), "printQueues").OfType<JObject>().Single(q => (string)q["portName"] == "IP_127.0.0.2");
                Assert.Equal("LaserJet Sample 400 MFP PCL-3", (string)queue["driverName"]);
            }
        }

        [Fact]
        public void DiagnoseEventIsUploadedOnlyWithOptIn()
        {
            using (new StandinWorld())
            using (WebServicesServer server = TelemetryTests.StartTelemetryService())
            {
                // Two stuck jobs give the diagnose event something to report.
                MachineFile.Update(m => QueueOf(m)["jobs"] = 2);
                PrintScanDoctor psd = new PrintScanDoctor();
                // A fresh GUID picks out this run's uploads among everything the server received.
                string instance = Guid.NewGuid().ToString();
                // Diagnose only: the jobs stay in place, so the count 2 appears in the payload.
                PsdrTestRequest request = new PsdrTestRequest { Id = TestId.PrintJobStuckInQueue, PrintQueueName = Queue, Type = RequestType.Diagnose };

                psd.Initialize(false, instance);
                psd.RunSingleTest(request);
                // With the opt-in off, no recorded request body contains the instance ID.
                Assert.DoesNotContain(TelemetryTests.Received(server), r => ((string)r["body"]).Contains(instance));

                psd.Initialize(true, instance);
                psd.RunSingleTest(request);
                // Single requires exactly one upload carrying the instance ID after the opt-in.
                JObject upload = TelemetryTests.Received(server).Single(r => ((string)r["body"]).Contains(instance));
                Assert.Equal("POST", (string)upload["method"]);
                JObject payload = JObject.Parse((string)upload["body"]);
                // The single event with category diagnoseInformation carries the report, whose
                // first entry names the stuck-job issue.
                JObject diagnose = (JObject)payload["events"].Single(e => (string)e["eventCategory"] == "diagnoseInformation")["eventDetail"];
                Assert.Equal("printJobStuckInQueueIssue", (string)diagnose["diagnoseReport"][0]["issueName"]);
                Assert.Equal("ProblemFound", (string)diagnose["diagnoseReport"][0]["diagnoseResult"]);
                Assert.Equal(2, (int)diagnose["printQueueInfo"][0]["numOfJobStuckInQueue"]);
            }
        }
    }
}
