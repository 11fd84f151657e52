using Standin.LocalService;
using Standin.Printers;
using System;
using System.IO;
using Xunit;

// Tests share process-wide settings (STANDIN_MACHINE, the service's pipe, the registry): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A test's own copy of the sample machine file, named by STANDIN_MACHINE while the test runs,
    /// with the local service and, when asked, the printer stand-in hosted in-process.
    /// </summary>
    public sealed class StandinWorld : IDisposable
    {
        private readonly ServiceHost service;
        private readonly PrinterStandin printers;

        public string MachinePath { get; }

        /// <summary>
        /// The repository's root folder (where Program.sln is), for the stand-ins' certificates and content.
        /// </summary>
        public static string Root
        {
            get
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "Program.sln")))
                {
                    root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
                }
                return root;
            }
        }

        public StandinWorld(bool withService = true, bool withPrinters = false)
        {
            MachinePath = Path.Combine(Path.GetTempPath(), "machine-" + Guid.NewGuid().ToString("N") + ".json");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.json"), MachinePath);
            Environment.SetEnvironmentVariable("STANDIN_MACHINE", MachinePath);
            service = withService ? ServiceHost.Start() : null;
            printers = withPrinters ? new PrinterStandin(Path.Combine(Root, "stubs", "certs", "printer.pfx")).Start() : null;
        }

        public void Dispose()
        {
            printers?.Dispose();
            service?.Dispose();
            File.Delete(MachinePath);
        }
    }
}
