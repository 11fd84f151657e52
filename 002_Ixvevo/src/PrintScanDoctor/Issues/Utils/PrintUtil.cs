using Newtonsoft.Json.Linq;
using System;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Print queue, driver and port operations of the service.
    /// </summary>
    internal static class PrintUtil
    {
        internal static bool SetDefaultPrinter(string printQueueName)
        {
            throw new NotImplementedException("issue 7");
        }

        internal static string GetPrinterDriverVersion(string printQueueName)
        {
            throw new NotImplementedException("issue 7");
        }

        internal static bool DeletePrinter(string printQueueName)
        {
            throw new NotImplementedException("issue 7");
        }

        internal static bool CheckPortExists(string portName)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static bool UninstallPrinter(string printQueueName)
        {
            throw new NotImplementedException("issue 9");
        }

        /// <summary>
        /// The queue's driver: keys driverName, driverVersion and driverInfPath.
        /// </summary>
        internal static JObject GetPrinterDriverInfo(string printQueueName)
        {
            throw new NotImplementedException("issue 9");
        }

        internal static bool IsDriverStaged(string driverName, string driverVersion)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
