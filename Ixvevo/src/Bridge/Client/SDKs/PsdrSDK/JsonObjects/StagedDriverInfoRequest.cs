/*
 * Builds the JSON payload that names a staged driver by name and version, and rejects a null or
 * empty value for either one at construction. The JsonProperty attributes fix the keys as
 * driverName and driverVersion. Each failed check becomes an exception through UtilHelper, which
 * is given the Psdr error messages and EventLevel.Warning.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// driverName -> (string)driver name.
    /// driverVersion -> (string)driver version.
    ///</summary>
    public sealed class StagedDriverInfoRequest
    {
        /// <summary>/// driverName -> (string)driver name. /// </summary>
        [JsonProperty(PropertyName = "driverName")]
        public string driverName { get; set; }

        /// <summary>/// driverVersion -> (string)driver version. /// </summary>
        [JsonProperty(PropertyName = "driverVersion")]
        public string driverVersion { get; set; }

        /// <summary>
        /// The default applies only when the argument is left out. An explicit null or empty
        /// version still fails the second check, so new StagedDriverInfoRequest("x", "") throws.
        /// </summary>
        public StagedDriverInfoRequest(string driverName, string driverVersion = "0.0.0.0")
        {
            string funcName = nameof(StagedDriverInfoRequest);
            // Verify if the driverName parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            if (string.IsNullOrEmpty(driverName))
			{
				// Throw an Exception
				ArgumentNullException nullException = new ArgumentNullException(nameof(driverName));
				throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
			}
			
			if (string.IsNullOrEmpty(driverVersion))
			{
				// Throw an Exception
				ArgumentNullException nullException = new ArgumentNullException(nameof(driverVersion));
				throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
			}

            // The this prefix is needed here because the parameters have exactly the same names as
            // the properties.
            this.driverName = driverName;
            this.driverVersion = driverVersion;
        }
    }
}
