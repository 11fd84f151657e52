using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// InhTaskFolderHierarchy: current task path e.g. : PrintScanDoctor\MonitorPrintScanDoctor
    /// /// </summary>
    public sealed class DeleteTaskFolderRequest
    {
        /// <summary>/// This parameter will contain the folder path to where the task resides e.g. : PrintScanDoctor\MonitorPrintScanDoctor /// </summary>
        [JsonProperty(PropertyName = "taskFolderHierarchy")]
        public string TaskFolderHierarchy
        {
            get;
            set;
        }
        /// <summary>
        /// Requires a non-empty folder hierarchy, since this path is the only thing sent in the
        /// request.
        /// </summary>
        public DeleteTaskFolderRequest(string inTaskFolderHierarchy)
        {
            string funcName = nameof(DeleteTaskFolderRequest);
            // Verify if the inTaskFolderHierarchy parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            if (String.IsNullOrEmpty(inTaskFolderHierarchy))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(inTaskFolderHierarchy));
                // Thrown through GenerateException with code 0 at Warning level, like the other
                // request constructors.
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            this.TaskFolderHierarchy = inTaskFolderHierarchy;
        }
    }
}
