using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// PortName -> (string) port name of a printer.\n
    /// PrinterName -> (string) Windows printer name.
    /// </summary>
    public sealed class SetPrinterPortRequest
    {
        /// <summary>/// PortName -> (string) port name of a printer. /// </summary>
        [JsonProperty(PropertyName = "portName")]
        public string PortName {get; set;}

        /// <summary>/// PrinterName -> (string) Windows printer name. /// </summary>
        [JsonProperty(PropertyName = "printerName")]
        public string PrinterName {get; set;}

    /// <summary>
    /// Both names are required; the port is checked before the printer, though the printer comes
    /// first in the argument list.
    /// </summary>
    public SetPrinterPortRequest(string inPrinterName, string inPortName)
        {
            string funcName = nameof(SetPrinterPortRequest);

            // Verify if the inPortName parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // When both are empty, the error reports PortName.
            if (string.IsNullOrEmpty(inPortName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(PortName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Verify if the inPrinterName parameter is null or empty
            if (string.IsNullOrEmpty(inPrinterName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(PrinterName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Both fields are stored unchanged.
            this.PrinterName = inPrinterName;
            this.PortName   = inPortName;
        }
    }
}
