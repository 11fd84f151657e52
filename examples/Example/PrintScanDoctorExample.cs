using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using System;

namespace Example
{
    /// <summary>
    /// PrintScanDoctor: initializes the facade, asks the local service for its version and runs the DeviceManager test.
    /// </summary>
    public static class PrintScanDoctorExample
    {
        public static void Run()
        {
            PrintScanDoctor psd = new PrintScanDoctor();
            psd.Initialize(false, Guid.NewGuid().ToString());
            Console.WriteLine("local service version: " + PrintScanDoctor.GetNTServiceVersion());
            PsdrTestResponse deviceManager = psd.RunSingleTest(new PsdrTestRequest { Id = TestId.DeviceManager, PrintQueueName = "Office Printer 9010", Type = RequestType.Diagnose });
            Console.WriteLine("DeviceManager test: " + deviceManager.DiagnoseInfo.Result + " " + deviceManager.DiagnoseInfo.Message);
        }
    }
}
