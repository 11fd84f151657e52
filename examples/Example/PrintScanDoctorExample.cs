using Ixvevo.PrintScanDoctor;
using System;

namespace Example
{
    /// <summary>
    /// PrintScanDoctor: initializes the facade and asks the local service for its version.
    /// </summary>
    public static class PrintScanDoctorExample
    {
        public static void Run()
        {
            PrintScanDoctor psd = new PrintScanDoctor();
            psd.Initialize(false, Guid.NewGuid().ToString());
            Console.WriteLine("local service version: " + PrintScanDoctor.GetNTServiceVersion());
        }
    }
}
