using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using System;
using System.Diagnostics.Tracing;
using System.Runtime.Serialization;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// printerName -> (string) Windows printer name.
    /// </summary>
    [DataContract]
    public struct PrinterInfoRequest
    {
        /// <summary>/// printerName -> (string) Windows printer name. /// </summary>
        [DataMember]
        private string printerName;
        /// <summary>
        /// DataContract struct: only the private printerName field is serialized.
        /// default(PrinterInfoRequest) skips this check and leaves it null.
        /// </summary>
        public PrinterInfoRequest(string printerName)
        {
            string funcName = nameof(PrinterInfoRequest);
            // Verify if the printerName parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Rejects a null or empty printer name.
            if (string.IsNullOrEmpty(printerName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(printerName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // this. is needed because the parameter hides the field of the same name.
            this.printerName = printerName;
        }
    }
}
