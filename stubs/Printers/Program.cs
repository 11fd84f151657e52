// Stand-in for the printers (entry point): serves every printer of the machine file until stopped.
using System;
using System.Threading;

namespace Standin.Printers
{
    /// <summary>
    /// Starts the printer stand-in: Printers.exe [certificate.pfx] (default stubs/certs/printer.pfx).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string certificate = args.Length > 0 ? args[0] : System.IO.Path.Combine("stubs", "certs", "printer.pfx");
            using (PrinterStandin standin = new PrinterStandin(certificate).Start())
            {
                Console.WriteLine("printers listening: " + string.Join(", ", standin.Addresses));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
