using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// State of the local service and its desktop extension: whether diagnostics can run, the
    /// elevation and UAC outcome, versions, and the timers the responses report.
    /// </summary>
    internal static class PsdrServiceHelper
    {
        internal static bool CanRunDiagnostics()
        {
            throw new NotImplementedException("issue 7");
        }

        internal static bool IsPsdrServiceRunning()
        {
            throw new NotImplementedException("issue 7");
        }

        internal static bool IsPsdrMonitorServiceRunning()
        {
            throw new NotImplementedException("issue 7");
        }

        internal static string GetVersion()
        {
            throw new NotImplementedException("issue 7");
        }

        /// <summary>
        /// The version the local service reports; empty when it cannot be asked.
        /// </summary>
        internal static string GetNTServiceVersion()
        {
            LoggerUtil.LogEntry();

            string version = "";
            try
            {
                Task<string> task = Task.Run(async () => await PsdrHelper.GetPsdrNTServiceVersionAsync());
                task.Wait();
                version = task.Result;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"version={version}");
            return version;
        }

        /// <summary>
        /// Makes sure the desktop extension runs elevated and records the UAC outcome; false when
        /// it does not.
        /// </summary>
        internal static bool EnsurePsdrServiceIsRunningInElevatedMode()
        {
            throw new NotImplementedException("issue 7");
        }

        /// <summary>
        /// The outcome of the last UAC prompt.
        /// </summary>
        internal static UacResponse GetUACResponse()
        {
            throw new NotImplementedException("issue 7");
        }

        internal static Stopwatch StartTimer()
        {
            throw new NotImplementedException("issue 7");
        }

        /// <summary>
        /// Stops the timer and returns the elapsed time as "{seconds}_{milliseconds}".
        /// </summary>
        internal static string StopTimerAndGetTimeElapsed(Stopwatch timer)
        {
            throw new NotImplementedException("issue 7");
        }

        /// <summary>
        /// A time in milliseconds as "{seconds}_{milliseconds}".
        /// </summary>
        internal static string GetTimeElapsedString(int timeElapsedInMilliseconds)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
