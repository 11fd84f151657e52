using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.DataCollection;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// State of the local service and its desktop extension: whether diagnostics can run, the
    /// elevation and UAC outcome, versions, and the timers the responses report.
    /// </summary>
    internal static class PsdrServiceHelper
    {
        /// <summary>
        /// How long the UAC prompt that elevates the desktop extension may stay unanswered.
        /// </summary>
        private const int UacPromptTimeout = 30 * Constants.Second;

        /// <summary>
        /// The outcome of the last elevation check; Accepted until a check says otherwise.
        /// </summary>
        private static UacResponse uacResponse = UacResponse.Accepted;

        /// <summary>
        /// False on a Windows build older than the first one whose app containers may ask for
        /// elevation; the build limit is Windows' own, so other hosts of the library pass.
        /// </summary>
        internal static bool CanRunDiagnostics()
        {
            LoggerUtil.LogEntry();

            bool canRunDiagnostics = false;
            try
            {
                canRunDiagnostics = Environment.OSVersion.Platform != PlatformID.Win32NT
                    || new Version(SystemInfo.GetInstance().GetOSVersion()).Build >= Constants.MinimumOSBuildWithAllowElevationCapabilitySupport;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"canRunDiagnostics={canRunDiagnostics}");
            return canRunDiagnostics;
        }

        /// <summary>
        /// True when the service's endpoint answers; a refusal (access denied) or a service error
        /// is an answer too.
        /// </summary>
        internal static bool IsPsdrServiceRunning()
        {
            LoggerUtil.LogEntry();

            bool isRunning = false;
            try
            {
                Task.Run(async () => await PsdrHelper.GetPsdrNTServiceVersionAsync()).Wait();
                isRunning = true;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                Exception[] errors = ex is AggregateException aggregate ? aggregate.Flatten().InnerExceptions.ToArray() : new[] { ex };
                isRunning = !errors.Any(e => e.HResult == Constants.RpcServerUnavailable || e.HResult == Constants.ClientConnectionError || e.HResult == Constants.HP_SERVICE_HOST_UNABLE_TO_LOAD_SERVICE);
            }

            LoggerUtil.LogExit($"isRunning={isRunning}");
            return isRunning;
        }

        /// <summary>
        /// Whether the monitor's scheduled tasks run; false when the service cannot tell.
        /// </summary>
        internal static bool IsPsdrMonitorServiceRunning()
        {
            LoggerUtil.LogEntry();

            bool isRunning = false;
            try
            {
                isRunning = TaskSchedulerUtil.IsMonitorServiceRunning();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"isRunning={isRunning}");
            return isRunning;
        }

        /// <summary>
        /// The version of this library.
        /// </summary>
        internal static string GetVersion()
        {
            return typeof(PsdrServiceHelper).Assembly.GetName().Version.ToString();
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
            LoggerUtil.LogEntry();

            bool isElevated = false;
            try
            {
                // The service brings the extension up elevated behind the UAC prompt; an extension
                // that still does not run elevated means the user declined the prompt.
                Task<bool> elevation = Task.Run(async () => await PsdrHelper.IsDesktopExtensionElevatedAsync());
                if (elevation.Wait(UacPromptTimeout))
                {
                    isElevated = elevation.Result;
                    uacResponse = isElevated ? UacResponse.Accepted : UacResponse.Declined;
                }
                else
                {
                    uacResponse = UacResponse.Timeout;
                }
            }
            catch (Exception ex)
            {
                // No answer: the extension could not be launched.
                LoggerUtil.LogException(ex);
                uacResponse = UacResponse.Timeout;
            }

            LoggerUtil.LogExit($"isElevated={isElevated}, uacResponse={uacResponse}");
            return isElevated;
        }

        /// <summary>
        /// The outcome of the last UAC prompt.
        /// </summary>
        internal static UacResponse GetUACResponse()
        {
            return uacResponse;
        }

        internal static Stopwatch StartTimer()
        {
            return Stopwatch.StartNew();
        }

        /// <summary>
        /// Stops the timer and returns the elapsed time as "{seconds}_{milliseconds}".
        /// </summary>
        internal static string StopTimerAndGetTimeElapsed(Stopwatch timer)
        {
            timer.Stop();
            return GetTimeElapsedString((int)timer.ElapsedMilliseconds);
        }

        /// <summary>
        /// A time in milliseconds as "{seconds}_{milliseconds}": the whole seconds, then the whole
        /// time in milliseconds.
        /// </summary>
        internal static string GetTimeElapsedString(int timeElapsedInMilliseconds)
        {
            return $"{timeElapsedInMilliseconds / Constants.Second}_{timeElapsedInMilliseconds}";
        }
    }
}
