using System;
using System.Collections.Generic;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Reads values from a printer's LEDM documents.
    /// </summary>
    internal static class XmlUtil
    {
        /// <summary>
        /// The IP addresses the printer's network adapters report; host may be "[ipv6]".
        /// </summary>
        internal static List<string> GetIPAddressesFromLEDM(string host)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
