// Stand-in for the local privileged service: starts the pipe server and runs until stopped.
using System;
using System.Threading;

namespace Standin.LocalService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (ServiceHost host = ServiceHost.Start())
            {
                Console.WriteLine("local service stand-in on pipe " + ServiceHost.EndpointName + ", machine file " + Standin.Machine.MachineFile.Path);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
