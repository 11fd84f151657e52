using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Newtonsoft.Json.Linq;
using System;

namespace Example
{
    /// <summary>
    /// The Bridge: lists the print queues through the local service.
    /// </summary>
    public static class BridgeExample
    {
        public static void Run()
        {
            foreach (JToken queue in PsdrHelper.GetPrintQueueListAsync().Result)
            {
                Console.WriteLine("print queue: " + queue["printerName"] + " on " + queue["portName"] + " (" + queue["driverName"] + ")");
            }
        }
    }
}
