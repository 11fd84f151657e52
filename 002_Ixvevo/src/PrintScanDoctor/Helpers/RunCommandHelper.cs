using System;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Runs a named function of the service.
    /// </summary>
    internal static class RunCommandHelper
    {
        internal static string ExecuteRunCommandFunction(string functionName, string parameters)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
