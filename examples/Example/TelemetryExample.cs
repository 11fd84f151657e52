using Ixvevo.CDMDataEventHandler;
using System;
using System.IO;
using System.Linq;

namespace Example
{
    /// <summary>
    /// Ixvevo.CDMDataEventHandler: sends one telemetry collection to the telemetry stand-in and shows what it received.
    /// </summary>
    public static class TelemetryExample
    {
        public static void Run()
        {
            CDMDataHandler.InitializeDataCollection("example", "1.0.0", Guid.NewGuid().ToString(), "2.4.1.0", Guid.NewGuid().ToString(), "Example OS");
            CDMDataHandler.FinishDataCollection();
            // The path is relative to the current directory. Files sort by name and the last one
            // is taken; the result is null when the folder or a match is missing.
            string received = Directory.Exists(Path.Combine("stubs", "received"))
                ? Directory.GetFiles(Path.Combine("stubs", "received"), "*telemetry-service.example.json").OrderBy(f => f).LastOrDefault()
                : null;
            Console.WriteLine("telemetry stand-in received: " + (received ?? "nothing"));
        }
    }
}
