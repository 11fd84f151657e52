using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Reads values from a printer's LEDM documents.
    /// </summary>
    internal static class XmlUtil
    {
        /// <summary>
        /// The IP addresses the printer's network adapters report other than the one asked by;
        /// host may be "[ipv6]". The service reads the printer's adapters.
        /// </summary>
        internal static List<string> GetIPAddressesFromLEDM(string host)
        {
            LoggerUtil.LogEntry($"host={host}");
            List<string> addresses = new List<string>();
            Task<string> task = Task.Run(async () => await PsdrHelper.GetIpAddressfromPrinterAsync(host));
            task.Wait();
            if (!string.IsNullOrEmpty(task.Result))
            {
                addresses.Add(task.Result);
            }
            LoggerUtil.LogExit($"addresses={string.Join(",", addresses)}");
            return addresses;
        }
    }
}
