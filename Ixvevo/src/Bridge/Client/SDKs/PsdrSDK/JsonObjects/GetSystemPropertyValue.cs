using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// This API is to get System property value\n
    /// Json Request/
    /// WMIQuery   :> (string)Gets the given query to get wmi properties of system. \n
    /// PropertyName   :> (string)Gets the property to get value in the result. \n
    /// </summary>
    public sealed class GetSystemPropertyValue
    {
        /// <summary>/// (string)Gets the property to get value in the result. /// </summary>
        [JsonProperty(PropertyName = "propertyName")]
        public string PropertyName { get; set; }
        /// <summary>/// (string)Gets the given query to get wmi properties of system. /// </summary>
        [JsonProperty(PropertyName = "wmiQuery")]
        public string WMIQuery { get; set; }
        /// <summary>
        /// propertyValue ends up in PropertyName; both arguments must be non-empty, and
        /// propertyValue is checked first.
        /// </summary>
        public GetSystemPropertyValue(string propertyValue, string wmiQuery)
        {
            string funcName = nameof(GetSystemPropertyValue);
            // Verify if the propertyValue parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Checked before wmiQuery, so when both are empty the error names propertyValue.
            if (string.IsNullOrEmpty(propertyValue))
            {
                ArgumentNullException nullException = new ArgumentNullException(nameof(propertyValue));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // The query text is passed on as given; nothing is parsed here.
            if (string.IsNullOrEmpty(wmiQuery))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(wmiQuery));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Stored as "propertyName" and "wmiQuery" in the JSON request.
            this.PropertyName = propertyValue;
            this.WMIQuery = wmiQuery;
        }
    }
}
