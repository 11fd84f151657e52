using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// Checks whether the direct print port for the specific device is Available or not , And if the port is available , then Gets the MAC Address using LEDM API`s and passes along with the Port Json\n
    /// Json Request :\n
    /// ipAddress -> Get the device Mac address using LEDM API`s for valid device IP Address. \n
    /// </summary>
    public sealed class GetInfoFromLEDMRequest
    {

        /// <summary>/// InIpAddress: IpAddress will be to communicate LEDM call. /// </summary>
        [JsonProperty(PropertyName = "ipAddress")]
        public string IpAddress { get; set; }
        /// <summary>
        /// Only a non-empty IP address is required; its format is not checked here.
        /// </summary>
        public GetInfoFromLEDMRequest(string inIpAddress)
        {
            string funcName = nameof(GetInfoFromLEDMRequest);
            // Verify if the inIpAddress parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Null and empty are treated alike, since string.IsNullOrEmpty covers both.
            if (string.IsNullOrEmpty(inIpAddress))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(IpAddress));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Stored unchanged and serialized as "ipAddress".
            this.IpAddress = inIpAddress;
        }
    }
}
