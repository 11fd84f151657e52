using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using Standin.Machine;
using System;
using System.Linq;

namespace Example
{
    /// <summary>
    /// PrintScanDoctor install: the sample world's first printer by its address (discrete driver from
    /// the software lookup), then the smart driver's roam queue.
    /// </summary>
    public static class InstallExample
    {
        public static void Run()
        {
            PrintScanDoctor psd = new PrintScanDoctor();
            string address = (string)MachineFile.Section(MachineFile.Load(), "printers").First()["ipAddress"];
            PsdrInstallPrinterResponse printer = psd.InstallPrinterDevice(new PsdrInstallRequest { IpAddress = address });
            Console.WriteLine("install " + address + ": " + printer.Result + ", queue " + printer.PrintQueueName + " (" + printer.Message + ")");
            PsdrInstallPrinterResponse smartDriver = psd.InstallSmartDriver();
            Console.WriteLine("smart driver: " + smartDriver.Result + ", queue " + smartDriver.PrintQueueName + " (" + smartDriver.Message + ")");
        }
    }
}
