using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// SrcPackageDirectory -> (string)Source location for driver files
    ///</summary>
    public sealed class PerformDriverInfsStagingRequest
    {
        /// <summary>/// SrcPackageDirectory -> (string)Source location for driver files /// </summary>
        [JsonProperty(PropertyName = "srcPackageDirectory")]
        public string SrcPackageDirectory {get; set; }
        /// <summary>
        /// Requires a non-empty package source directory.
        /// </summary>
        public PerformDriverInfsStagingRequest(string packageSrc)
        {
            string funcName = nameof(PerformDriverInfsStagingRequest);
            // Verify if the packageSrc parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Throws through GenerateException, naming SrcPackageDirectory.
            if (string.IsNullOrEmpty(packageSrc))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(SrcPackageDirectory));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Stored unchanged as "srcPackageDirectory".
            SrcPackageDirectory = packageSrc;
        }
    }
}
