/*
 * Checks PrintScanDoctor's initialization, its static verbosity switch and its version lookup. It
 * also checks how the response types turn bridge exceptions into result enums. The verbosity test
 * swaps Console.Out for a StringWriter and restores it in finally. The response test builds
 * BridgeException objects directly, without any world.
 */
using Ixvevo.Bridge.Client.Error;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    [Collection("Standin")]
    public class PrintScanDoctorTests
    {
        [Fact]
        public void InitializeSetsTelemetrySettingsAndVerbosityEchoesTheLog()
        {
            // The original writer is kept so that finally can restore it even when an assertion
            // throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                PrintScanDoctor psd = new PrintScanDoctor();
                // EnableVerbosity is static, so it is switched off before the second Initialize
                // and again in finally in case an earlier step threw.
                PrintScanDoctor.EnableVerbosity(true);
                psd.Initialize(true, "app-instance-1", 3, new List<string> { "Office Printer 9010" });
                PrintScanDoctor.EnableVerbosity(false);
                // The output is captured before the second call so that the first call's log line
                // can be checked on its own.
                string verboseOutput = output.ToString();
                // This two-argument call leaves the frequency and printer list at 1 and null, as
                // the asserts show, and TelemetryUtil's static instance ID takes the newer value.
                psd.Initialize(false, "app-instance-2");

                Assert.Contains("BranoTroAppDeployedUUID = app-instance-1", verboseOutput);
                // With verbosity off, nothing mentioning the second instance ID reaches the
                // console.
                Assert.DoesNotContain("app-instance-2", output.ToString());
                Assert.False(psd.BranoTroUserOptInValue);
                Assert.Equal(1, psd.TelemetrySendingFrequency);
                Assert.Null(psd.TelemetryEnabledPrinterList);
                Assert.Equal("app-instance-2", TelemetryUtil.BranoTroAppInstanceId);
            }
            finally
            {
                PrintScanDoctor.EnableVerbosity(false);
                Console.SetOut(console);
            }
        }

        [Fact]
        public void NTServiceVersionComesFromTheLocalService()
        {
            using (new StandinWorld())
            {
                // The version comes from the machine file, and without the service the call
                // returns "" instead of throwing.
                Standin.Machine.MachineFile.Update(m => m["ntServiceVersion"] = "9.8.7.6");
                Assert.Equal("9.8.7.6", PrintScanDoctor.GetNTServiceVersion());
            }
            using (new StandinWorld(withService: false))
            {
                Assert.Equal("", PrintScanDoctor.GetNTServiceVersion());
            }
        }

        [Fact]
        public void ResponsesMapAccessDeniedMissingExtensionAndServiceErrors()
        {
            // HResult 5 stands for access denied here, and 1722 is wrapped in an
            // AggregateException, which the responses still map to DesktopExtensionNotRunning.
            Exception accessDenied = new BridgeException("denied", null, 5);
            Exception noExtension = new AggregateException(new BridgeException("no endpoint", null, 1722));

            PsdrDORDALIOTaskStatusResponse task = new PsdrDORDALIOTaskStatusResponse();
            // One response object is reused, and each UpdateResponse call overwrites its Result.
            task.UpdateResponse(accessDenied);
            Assert.Equal(PsdrHPSATaskStatusResult.AccessDenied, task.Result);
            task.UpdateResponse(noExtension);
            Assert.Equal(PsdrHPSATaskStatusResult.DesktopExtensionNotRunning, task.Result);
            task.UpdateResponse(new BridgeException("no task", null, PsdrServiceErrors.TaskDoesNotExist));
            Assert.Equal(PsdrHPSATaskStatusResult.TaskDoesNotExist, task.Result);
            // Message takes the text of the exception passed in.
            Assert.Equal("no task", task.Message);

            PsdrDeployMonitorServiceResponse deploy = new PsdrDeployMonitorServiceResponse();
            deploy.UpdateResponse(noExtension);
            Assert.Equal(PsdrDeployMonitorBinariesResult.DesktopExtensionNotRunning, deploy.Result);
            // The success code still maps to Success even when it arrives inside an exception.
            deploy.UpdateResponse(new BridgeException("done", null, PsdrServiceErrors.HpHsaSuccess));
            Assert.Equal(PsdrDeployMonitorBinariesResult.Success, deploy.Result);

            PsdrInstallDXPResponse dxp = new PsdrInstallDXPResponse();
            dxp.UpdateResponse(accessDenied);
            Assert.Equal(PsdrInstallDXPResult.AccessDenied, dxp.Result);
            dxp.UpdateResponse(new BridgeException("bad package", null, PsdrServiceErrors.InvalidMetadataPackageStructure));
            Assert.Equal(PsdrInstallDXPResult.InvalidMetadataPackage, dxp.Result);

            PsdrRetrievePrintQueueNameResponse queueName = new PsdrRetrievePrintQueueNameResponse();
            queueName.UpdateResponse(noExtension);
            Assert.Equal(RetrievePrintQueueNameResult.DesktopExtensionNotRunning, queueName.Result);
            queueName.UpdateResponse(new BridgeException("failed", null, PsdrServiceErrors.InternalError));
            Assert.Equal(RetrievePrintQueueNameResult.InternalError, queueName.Result);

            PsdrGetWiFiPassphraseResponse passphrase = new PsdrGetWiFiPassphraseResponse();
            passphrase.UpdateResponse(new BridgeException("no wlan", null, PsdrServiceErrors.WlanNoInterfaceFound));
            Assert.Equal(PsdrNetworkCategoryResult.WirelessInterfaceNotFound, passphrase.Result);
        }
    }
}
