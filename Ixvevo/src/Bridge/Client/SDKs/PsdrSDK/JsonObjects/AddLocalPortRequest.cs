/*
 * Holds the single port name sent as JSON under the key "portName". The constructor refuses a null
 * or empty name, so an invalid request fails before anything is serialized or sent.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// Add a local port
    /// </summary>
    public sealed class AddLocalPortRequest
    {
        /// <summary>
        /// Printer port name
        /// </summary>
        [JsonProperty(PropertyName = "portName")]
        public string PortName { get; set; }

        /// <summary> 
        /// Constructor for AddLocalPortRequest
        /// </summary>
        public AddLocalPortRequest(string inPortName)
        {
            string objectName = "AddLocalPortRequest";
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Null and "" both take this branch. The ArgumentNullException is built only for its
            // message and inner exception, and the object returned by GenerateException is what
            // gets thrown.
            if (string.IsNullOrEmpty(inPortName))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("PortName");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            this.PortName = inPortName;
        }
    }
}
