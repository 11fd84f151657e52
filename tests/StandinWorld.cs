using Standin.LocalService;
using System;
using System.IO;
using Xunit;

// Tests share process-wide settings (STANDIN_MACHINE, the service's pipe, the registry): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A test's own copy of the sample machine file, named by STANDIN_MACHINE while the test runs,
    /// with the local service stand-in hosted in-process.
    /// </summary>
    public sealed class StandinWorld : IDisposable
    {
        private readonly ServiceHost service;

        public string MachinePath { get; }

        public StandinWorld(bool withService = true)
        {
            MachinePath = Path.Combine(Path.GetTempPath(), "machine-" + Guid.NewGuid().ToString("N") + ".json");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.json"), MachinePath);
            Environment.SetEnvironmentVariable("STANDIN_MACHINE", MachinePath);
            service = withService ? ServiceHost.Start() : null;
        }

        public void Dispose()
        {
            service?.Dispose();
            File.Delete(MachinePath);
        }
    }
}
