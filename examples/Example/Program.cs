/*
 * Runs each example in a fixed order, and a failure in one does not stop the next.
 */
using System;

namespace Example
{
    /// <summary>
    /// Runs each part's example in turn against the stand-ins (start them first: see README.md).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Run("Bridge", BridgeExample.Run);
            Run("RENROTOR", RenrotorExample.Run);
            Run("SelvoNia", SelvoNiaExample.Run);
            Run("DataCollection", DataCollectionExample.Run);
            Run("Telemetry", TelemetryExample.Run);
            Run("PrintScanDoctor", PrintScanDoctorExample.Run);
            Run("PrintScanDoctor install", InstallExample.Run);
            Run("PrintScanDoctor printers", PrinterExample.Run);
        }

        /// <summary>
        /// Prints a header, then runs the example. Any exception is reduced to its message, so one
        /// failing example never ends the program.
        /// </summary>
        private static void Run(string part, Action example)
        {
            Console.WriteLine("== " + part);
            try
            {
                example();
            }
            catch (Exception e)
            {
                Console.WriteLine(part + " failed: " + e.Message);
            }
        }
    }
}
