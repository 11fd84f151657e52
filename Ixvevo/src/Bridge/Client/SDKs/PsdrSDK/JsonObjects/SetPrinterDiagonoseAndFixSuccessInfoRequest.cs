using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// printerName -> (string) Windows printer name.
    /// diagonoseAndFixSuccessInfo -> (string) Troubleshoot tool diagonose and fix success info.
    /// </summary>
    public sealed class SetPrinterDiagonoseAndFixSuccessInfoRequest
    {
        /// <summary>/// diagonoseAndFixSuccessInfo -> (string) Troubleshoot tool diagonose and fix success info. /// </summary>
        [JsonProperty(PropertyName = "diagonoseAndFixSuccessInfo")]
        public string DiagonoseAndFixSuccessInfo { get; set; }

        /// <summary>/// printerName -> (string) Windows printer name. /// </summary>
        [JsonProperty(PropertyName = "printerName")]
        public string PrinterName { get; set; }

        /// <summary>
        /// Only the printer name is required; the success info may be null or empty and is stored
        /// as given.
        /// </summary>
        public SetPrinterDiagonoseAndFixSuccessInfoRequest(string inPrinterName, string diagonoseAndFixSuccessInfo)
        {
            string funcName = nameof(SetPrinterDiagonoseAndFixSuccessInfoRequest);
            // Verify if the inPrinterName parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // A missing printer name throws; the info string is not checked.
            if (string.IsNullOrEmpty(inPrinterName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(PrinterName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Both fields are set only after the printer name passes.
            this.PrinterName   = inPrinterName;
            this.DiagonoseAndFixSuccessInfo = diagonoseAndFixSuccessInfo;
        }
    }
}
