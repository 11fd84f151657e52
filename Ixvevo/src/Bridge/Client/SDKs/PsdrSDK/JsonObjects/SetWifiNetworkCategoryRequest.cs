using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// Change the network category for the current wireless connection.\n
    /// Json Request :\n
    /// wifiNetworkCategory -> Network category for the current connection. \n
    /// </summary>
    public sealed class SetWifiNetworkCategoryRequest
    {
        /// <summary>/// WifiNetworkCategory: current network category for the specific device. /// </summary>
        [JsonProperty(PropertyName = "wifiNetworkCategory")]
        public WifiNetworkCategory WifiNetworkCategory { get; set; }
        /// <summary>
        /// Only category values 0 through 2 are accepted; any other value cast into the enum is
        /// rejected.
        /// </summary>
        public SetWifiNetworkCategoryRequest(WifiNetworkCategory inWifiNetworkCategory)
        {
            string funcName = nameof(SetWifiNetworkCategoryRequest);
            // Verify if the inWifiNetworkCategory parameter is between 0 and 2
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // The range is checked because an enum can hold any value of its underlying type,
            // not just its named members.
            if ((inWifiNetworkCategory < WifiNetworkCategory.Public) || (inWifiNetworkCategory > WifiNetworkCategory.DomainAuthenticated))
            {
                // Throw an Exception
                ArgumentOutOfRangeException rangeException = new ArgumentOutOfRangeException(nameof(WifiNetworkCategory));
                // Thrown as ArgumentOutOfRangeException, not a null error, but still wrapped by
                // GenerateException.
                throw utilHelper.GenerateException(funcName, rangeException.Message, rangeException, default(int), EventLevel.Warning);
            }
            this.WifiNetworkCategory = inWifiNetworkCategory;
        }
    }
}
