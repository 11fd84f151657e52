using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Runs a named function of the service.
    /// </summary>
    internal static class RunCommandHelper
    {
        /// <summary>
        /// The function's answer; null when the service could not run it.
        /// </summary>
        internal static string ExecuteRunCommandFunction(string functionName, string parameters)
        {
            LoggerUtil.LogEntry("functionName=" + functionName);

            string response = null;
            try
            {
                Task<string> runTask = Task.Run(async () => await PsdrHelper.ExecuteRunCommandFunctionAsync(functionName, parameters));
                runTask.Wait();
                response = runTask.Result;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
            return response;
        }
    }
}
