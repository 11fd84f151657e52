using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// ipAddress -> (string) Printer ip address to install printer.
    /// UUId -> (string) Printer UUID to install printer.
    /// discoveryTime -> (int) discovery time to install printer.
    /// 
    /// Either IP Address or UUID will be passed to this API, if IP Address is passed, UUID will be empty vice versa.
    ///</summary>
    public sealed class InstallPrinterRequest
    {
        /// <summary>/// ipAddress -> (string) Printer ip address to install printer. /// </summary>
        [JsonProperty(PropertyName = "ipAddress")]
        public string IpAddress { get; set; }

        /// <summary>/// UUId -> (string) Printer UUID to install printer. /// </summary>
        [JsonProperty(PropertyName = "UUId")]
        public string UUId { get; set; }

        /// <summary>/// discoveryTimeout -> (int) discovery time to install printer. /// </summary>
        [JsonProperty(PropertyName = "discoveryTimeout")]
        public UInt32 DiscoveryTimeout { get; set; }
        /// <summary>
        /// At least one of IP address or UUID must be non-empty; both may be set. A
        /// discoveryTimeout of 0 is accepted as is.
        /// </summary>
        public InstallPrinterRequest(string inIpAddress, string inUUId, UInt32 discoveryTimeout)
        {
            string funcName = nameof(InstallPrinterRequest);
            // Verify that at least one of inIpAddress and inUUId is neither null nor empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Throws only when both are missing, so a request with just a UUID, or just an IP, is
            // valid.
            if (string.IsNullOrEmpty(inIpAddress) && string.IsNullOrEmpty(inUUId))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(IpAddress));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // An empty identifier is stored as given rather than made null, so it serializes as ""
            // or null to match the input.
            this.IpAddress = inIpAddress;
            this.UUId = inUUId;
            this.DiscoveryTimeout = discoveryTimeout;
        }
    }
}
