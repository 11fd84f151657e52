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
            // The enum is cast to int because an enum can hold any value of its underlying type,
            // not just its named members.
            if (((int)inWifiNetworkCategory < 0) || ((int)inWifiNetworkCategory > 2))
            {
                // Throw an Exception
                ArgumentOutOfRangeException nullException = new ArgumentOutOfRangeException(nameof(WifiNetworkCategory));
                // Thrown as ArgumentOutOfRangeException, not a null error, but still wrapped by
                // GenerateException.
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            this.WifiNetworkCategory = inWifiNetworkCategory;
        }
    }
}
