using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// inRemoteUrl -> remote ftp file to be downloaded\n
    /// inLocalPath -> destination path for the file to be downloaded.
    /// </summary>
    public sealed class FtpFileDownloadRequest
    {
        /// <summary>/// inRemoteUrl -> remote ftp file to be downloaded /// </summary>
        [JsonProperty(PropertyName = "remoteFileUrl")]
        public string RemoteFileUrl { get; set; }
        /// <summary>/// inLocalPath -> destination path for the file to be downloaded. /// </summary>
        [JsonProperty(PropertyName = "localFileName")]
        public string LocalFileName { get; set; }
        /// <summary>
        /// Both the remote URL and the local file name are required; the URL is checked first.
        /// </summary>
        public FtpFileDownloadRequest(string inRemoteUrl, string inLocalFileName)
        {
            string funcName = nameof(FtpFileDownloadRequest);
            // Verify if the inRemoteUrl parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // An empty URL fails here before the local name is looked at.
            if (string.IsNullOrEmpty(inRemoteUrl))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(RemoteFileUrl));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Verify if the localFileName parameter is null or empty
            if (string.IsNullOrEmpty(inLocalFileName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(LocalFileName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Values are stored as given; no URL or path format is checked here.
            this.RemoteFileUrl = inRemoteUrl;
            this.LocalFileName = inLocalFileName;
        }
    }
}
