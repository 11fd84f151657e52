using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.Bridge.Client.SDKs.WindowsNTSDK;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK;
using Newtonsoft.Json.Linq;
using System;

namespace Example
{
    /// <summary>
    /// The Bridge: lists the print queues, reads the spooler's state and a registry key through the
    /// local service.
    /// </summary>
    public static class BridgeExample
    {
        public static void Run()
        {
            foreach (JToken queue in PsdrHelper.GetPrintQueueListAsync().Result)
            {
                Console.WriteLine("print queue: " + queue["printerName"] + " on " + queue["portName"] + " (" + queue["driverName"] + ")");
            }
            Console.WriteLine("Spooler state (4 = running): " + WindowsNTHelper.GetNTServiceStatusAsync("Spooler").Result);
            Console.WriteLine(@"HKEY_CURRENT_USER\Software exists: " + WindowsRegistryHelper.CheckKeyPathExistsAsync(@"HKEY_CURRENT_USER\Software").Result);
        }
    }
}
