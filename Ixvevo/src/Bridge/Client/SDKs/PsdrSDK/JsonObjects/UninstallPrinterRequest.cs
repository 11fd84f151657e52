using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// Json Request
    /// 1-> InputMap.PrintQueueName("PrintQueueName")
    /// </summary>
    public sealed class UninstallPrinterRequest
    {
        /// <summary>/// inPrintQueueName: print queue name of the printer /// </summary>
        [JsonProperty(PropertyName = "printQueueName")]
        public string PrintQueueName { get; set; }
        /// <summary>
        /// Requires a non-empty print queue name.
        /// </summary>
        public UninstallPrinterRequest(string inPrintQueueName)
        {

            string funcName = nameof(UninstallPrinterRequest);
            // Verify if the inPrintQueueName parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Both sides of the && test the same argument, so this is a plain null-or-empty check.
            if (string.IsNullOrEmpty(inPrintQueueName) && string.IsNullOrEmpty(inPrintQueueName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(PrintQueueName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Serialized as "printQueueName".
            this.PrintQueueName = inPrintQueueName;
        }
    }
}
