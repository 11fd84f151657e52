using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    /// functionName -> (PSDR_ExtAppFunctionNames) \n
    /// parameters   -> (string)PSDR_ExtAppRequest xml string.
    /// </summary>
    public struct ExecuteRunCommandFunctionRequest
    {
        /// <summary>/// functionName -> (PSDR_ExtAppFunctionNames) /// </summary>
        [JsonProperty(PropertyName = "functionName")]
        public string FunctionName {get; set;}
        /// <summary>/// parameters   -> (string)PSDR_ExtAppRequest xml string. /// </summary>
        [JsonProperty(PropertyName = "parameters")]
        public string Parameters {get; set;}
        /// <summary>
        /// This is a struct, so default(ExecuteRunCommandFunctionRequest) skips this constructor
        /// and leaves both fields null; only this constructor enforces non-empty values.
        /// </summary>
        public ExecuteRunCommandFunctionRequest(string functionName, string parameters)
        {
            string funcName = nameof(ExecuteRunCommandFunctionRequest);
            // Verify if the functionName parameter is null or empty \n
            // Send error if parameters is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            // The function name is checked first, so when both arguments are empty the error
            // reports functionName.
            if (string.IsNullOrEmpty(functionName))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(functionName));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Parameters must be non-empty too; the exception names parameters as the argument
            // that failed.
            if (string.IsNullOrEmpty(parameters))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(parameters));
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            // Fields are assigned only after both checks pass, so a half-filled request is never
            // built.
            this.FunctionName = functionName;
            this.Parameters = parameters;
        }
    }
}
