using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// Checks whether the direct print port for the specific device is Available or not , And if the port is available , then Checks for if its Socket Supported(ipp) or LEDM Supported(jetdirect-scanner:raw/jetdirect:raw)\n
    /// Json Request: \n
    /// ipAddress -> To Get SNMP port check result and search the availble port with devide IP address //
    /// </summary>
    public sealed class IsPrinterSupportsLEDMRequest
    {
        /// <summary>/// InIpAddress: IpAddress will be to communicate LEDM call. /// </summary>
        [JsonProperty(PropertyName = "ipAddress")]
        public string IpAddress { get; set; }
        /// <summary>
        /// Requires a non-empty IP address for the support check.
        /// </summary>
        public IsPrinterSupportsLEDMRequest(string inIpAddress)
        {
            string funcName = nameof(IsPrinterSupportsLEDMRequest);
            // Verify if the inIpAddress parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Rejects null or empty; the address format is not checked.
            if (string.IsNullOrEmpty(inIpAddress))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(IpAddress));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Serialized as "ipAddress".
            this.IpAddress = inIpAddress;
        }
    }
}
