using System.Collections.Generic;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Printer status alerts read from the device. result holds the device response code or
    /// status name; deviceStatusList stays null when no status was read.
    /// </summary>
    public class PsdrRetrievePrinterStatusResponse
    {
        public List<RalvaVexStatus> deviceStatusList { get; set; }
        public string result { get; set; }
        public string message { get; set; }

        public PsdrRetrievePrinterStatusResponse()
        {
            deviceStatusList = null;
            result = "";
            message = "";
        }
    }
}
