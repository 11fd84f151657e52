using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// Add a printer
    /// </summary>
    public sealed class AddPrinterRequest
    {
        /// <summary>
        /// The printer name
        /// printerName            : The printer name that is being newly added to the system.
        /// </summary>
        [JsonProperty(PropertyName = "printerName")]
        public string PrinterName { get; set; }

        /// <summary>
        /// The port name
        /// portName     : The printer port name to which the printer has to be installed. 
        /// </summary>
        [JsonProperty(PropertyName = "portName")]
        public string PortName { get; set; }

        /// <summary>
        /// The printer driver name
        /// driverName          : The driver name that is used for printer installation. It is of type string.
        /// </summary>
        [JsonProperty(PropertyName = "driverName")]
        public string DriverName { get; set; }

        /// <summary> 
        /// Constructor for AddPrinterRequest
        /// </summary>
        public AddPrinterRequest(string inPrinterName, string inPortName, string inDriverName)
        {
            // This name is passed to GenerateException so the error shows which request failed.
            string objectName = "AddPrinterRequest";
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // An empty string counts as missing in the same way as null; whitespace-only names
            // still pass the check.
            if (string.IsNullOrEmpty(inPrinterName))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("PrinterName");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            else
            {
                this.PrinterName = inPrinterName;
            }

            // The fields are checked in the order printer, port, driver, and the first empty one
            // throws.
            if (string.IsNullOrEmpty(inPortName))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("PortName");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            else
            {
                this.PortName = inPortName;
            }

            // The driver name is sent as given; whether that driver exists is not checked here.
            if (string.IsNullOrEmpty(inDriverName))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("DriverName");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            else
            {    
                this.DriverName = inDriverName;
            }
        }
    }
}
