/*
 * Logs a named function call and its parameters, passes both to RunCommandHelper to execute, then
 * logs the helper's response and returns it unchanged.
 */
using Ixvevo.PrintScanDoctor.Issues.Utils;
using Ixvevo.PrintScanDoctor.FunctionProvider;
using Ixvevo.PrintScanDoctor.Helpers;

namespace Ixvevo.PrintScanDoctor.FunctionProvider
{
    /// <summary>
    /// Hallasan Provider to run the RunCommand API
    /// </summary>
    public sealed class HallasanProvider
    {
        private static readonly object lockObj = new object();

        public string RunCommand(string functionName, string parameters)
        {
            LoggerUtil.LogEntry("function Name=" +functionName, '*');
            LoggerUtil.LogMultiLineInfo("parameters=" +parameters);

            string response = RunCommandHelper.ExecuteRunCommandFunction(functionName, parameters);

            // The brackets make an empty response show in the log as "[]".
            LoggerUtil.LogExit("RunCommand Response : [" + response + "]");

            return response;
        }
    }
}
