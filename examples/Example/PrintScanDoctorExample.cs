using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using System;
using System.Collections.Generic;

namespace Example
{
    /// <summary>
    /// PrintScanDoctor: initializes the facade, asks the local service for its version, lists
    /// the print queues and the roam queue's state and runs the DeviceManager test.
    /// </summary>
    public static class PrintScanDoctorExample
    {
        public static void Run()
        {
            PrintScanDoctor psd = new PrintScanDoctor();
            psd.Initialize(false, Guid.NewGuid().ToString());
            Console.WriteLine("local service version: " + PrintScanDoctor.GetNTServiceVersion());
            Console.WriteLine("print queues: " + string.Join(", ", PrintScanDoctor.GetInstalledPrintQueues() ?? new List<string>()));
            bool roamQueueInstalled = psd.IsRoamQueueInstalled(out string roamQueue, out string driverVersion);
            Console.WriteLine($"roam queue installed: {roamQueueInstalled} {roamQueue} {driverVersion}, set as default: {psd.IsRoamQueueInstalledAndSetAsDefault()}");
            PsdrTestResponse deviceManager = psd.RunSingleTest(new PsdrTestRequest { Id = TestId.DeviceManager, PrintQueueName = "Office Printer 9010", Type = RequestType.Diagnose });
            Console.WriteLine("DeviceManager test: " + deviceManager.DiagnoseInfo.Result + " " + deviceManager.DiagnoseInfo.Message);
        }
    }
}
