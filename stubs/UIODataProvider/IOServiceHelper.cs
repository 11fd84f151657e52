// Stand-in for HPUIODataProvider.IOServiceHelper: reads a printer's status, supplies, born-on date
// and warranty over LEDM from the printer stand-in.
using System;
using System.Collections.Generic;

namespace HPUIODataProvider
{
    /// <summary>
    /// A connection to one printer, given by IP address or USB product id.
    /// </summary>
    public class IOServiceHelper
    {
        /// <summary>
        /// Connects to the printer; the out response says whether it was reached.
        /// </summary>
        public IOServiceHelper(string deviceInput, out UIOResponse response)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// Status categories and alerts: keys StatusCategory1/2, ProductStatusAlertID n, Severity n
        /// and AlertPriority n (n from 1).
        /// </summary>
        public UIOResponse GetPrinterStatus(out Dictionary<string, string> status)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// Ink levels in percent, keyed "K" for a mono printer or "C", "M", "Y", "K".
        /// </summary>
        public UIOResponse GetInkLevel(out Dictionary<string, string> inkLevels)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// State of each supply, keyed by colour.
        /// </summary>
        public UIOResponse GetSuppliesStatus(out Dictionary<string, string> suppliesStatus)
        {
            throw new NotImplementedException("issue 10");
        }

        public UIOResponse GetBornOnDate(out string bornOnDate)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// The warranty state in lower case: active, expired, void or revoked.
        /// </summary>
        public UIOResponse GetDeviceWarrantyStatus(out string warrantyStatus)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
