using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// Get printer details by using the serial number
    /// </summary>
    public sealed class GetPrinterDetailsRequest
    {
    
        /// <summary>
        /// The printer serial number
        /// serialNumber     :   Serial number of the printer whose details have to be retrieved.
        /// </summary>
        [JsonProperty(PropertyName = "SerialNumber")]
        public string serialNumber { get; set; }

        /// <summary>
        /// SSDP discovery timeout
        /// </summary>
        [JsonProperty(PropertyName = "discoveryTimeout")]
        public uint DiscoveryTimeout { get; set; }

        /// <summary> 
        /// Constructor for GetPrinterDetailsRequest
        /// </summary>
        public GetPrinterDetailsRequest( string inserialNumber, uint discoveryTimeout)
        {
            // This name is passed to GenerateException so the error shows which request failed.
            string objectName = "GetPrinterDetailsRequest";
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Only the serial number is checked; a discovery timeout of zero is accepted and sent
            // unchanged.
            if (string.IsNullOrEmpty(inserialNumber))
            {
                // The exception names the lower-case property, which differs from its JSON key
                // "SerialNumber".
                ArgumentNullException argumentNullException = new ArgumentNullException("serialNumber");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            this.serialNumber = inserialNumber;
            this.DiscoveryTimeout = discoveryTimeout;
        }
    }
}
