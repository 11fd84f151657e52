using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// metadataSourcePath -> (string) Source location for metadata files.\n
    /// This plugin is responsible to check existance of metadata in metadata service. If exists then install metadata
    /// else return error 'No updates available'
    /// </summary>
    public sealed class InstallDeviceMetadataRequest
    {
        /// <summary>/// metadataSourcePath -> (string) Source location for metadata files. /// </summary>
        [JsonProperty(PropertyName = "metadataSourcePath")]
        public string MetadataSourcePath { get; set; }
        /// <summary>
        /// Requires a non-empty metadata source path, the only field of this request.
        /// </summary>
        public InstallDeviceMetadataRequest(string inMetadataSourcePath)
        {
            string funcName = nameof(InstallDeviceMetadataRequest);
            // Verify if the inMetadataSourcePath parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // Null and empty paths both fail here with code 0 at Warning level.
            if (string.IsNullOrEmpty(inMetadataSourcePath))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(MetadataSourcePath));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Stored as given; no check is made that the path exists.
            this.MetadataSourcePath = inMetadataSourcePath;
        }
    }
}
