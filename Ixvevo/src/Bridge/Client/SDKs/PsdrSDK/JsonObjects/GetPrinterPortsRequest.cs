using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    ///
    /// Checks whether the direct print port for the specific device is Available or not. /// Json Request: \n
    ///portName -> The IP address of printer woth direct port. //
    /// </summary>
    public sealed class GetPrinterPortsRequest
    {
        /// <summary>/// PortName: The IP address of printer woth direct port. /// </summary>
        [JsonProperty(PropertyName = "portName")]
        public string PortName { get; set; }
        /// <summary>
        /// Only inPortName is checked and stored; inIpAddress takes no part in the request body.
        /// </summary>
        public GetPrinterPortsRequest(string inPortName, string inIpAddress)
        {
            string funcName = nameof(GetPrinterPortsRequest);
            // Verify if the inPortName parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // A null or empty port name is rejected before the object is built.
            if (string.IsNullOrEmpty(inPortName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(PortName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Only portName is serialized for this request.
            this.PortName = inPortName;
        }
    }
}
