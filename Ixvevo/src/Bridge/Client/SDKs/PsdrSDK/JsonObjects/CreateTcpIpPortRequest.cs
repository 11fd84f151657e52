using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// Create a TCP/IP port
    /// </summary>
    public sealed class CreateTcpIpPortRequest
    {
        /// <summary>
        /// The printer port name
        /// portName         : The printer port name that will be newly created.
        /// </summary>
        [JsonProperty(PropertyName = "portName")]
        public string PortName { get; set; }

        /// <summary>
        /// The printer IP address
        /// ipAddress        : IP address of the TCP/IP printer.
        /// </summary>
        [JsonProperty(PropertyName = "ipAddress")]
        public string IpAddress { get; set; }

        /// <summary> 
        /// Constructor for CreateTcpIpPortRequest
        /// </summary>
        public CreateTcpIpPortRequest(string inPortName, string inIpAddress)
        {
            // This name is passed to GenerateException so the error shows which request failed.
            string objectName = "CreateTcpIpPortRequest";
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // The port name is checked before the IP address, so when both are empty only the port
            // name is reported.
            if (string.IsNullOrEmpty(inPortName))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("PortName");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            // The IP address is only checked for being non-empty; its format is not checked here.
            if (string.IsNullOrEmpty(inIpAddress))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("IpAddress");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            // Both properties are assigned only after both checks pass, so the object is never
            // partly filled.
            this.PortName = inPortName;
            this.IpAddress = inIpAddress;
        }
    }
}
