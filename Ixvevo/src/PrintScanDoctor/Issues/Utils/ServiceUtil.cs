/*
 * Blocking helpers for Windows services: they read a service's state and startup type, start and
 * stop it, change its startup type, and bring a service to running. The higher-level Ensure
 * methods first read the state, and only when it is not RUNNING do they call the start helper, so
 * an already running service is left alone. Each low-level method runs its asynchronous NT helper
 * on a thread-pool thread, waits for it, and passes its result back unchanged. State and startup
 * type are raw ulong codes that are compared against the ServiceState and ServiceStartupType
 * constants.
 */
using Ixvevo.Bridge.Client.SDKs.WindowsNTSDK;
using Ixvevo.Bridge.Client.SDKs.WindowsNTSDK.ManagementObjects;
using System;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    class ServiceUtil
    {
        /// <summary>
        /// Returns true when the spooler is already running. Otherwise it returns whatever
        /// StartService reports, and in that case it exits without the exit log.
        /// </summary>
        public static bool EnsureSpoolerRunning(out ulong spoolerServiceStatus)
        {
            LoggerUtil.LogEntry();

            // The out value holds the state read before any start attempt, so a caller sees the
            // stopped state even after a successful start.
            spoolerServiceStatus = ServiceUtil.GetServiceStatus("Spooler");
            if (ServiceState.RUNNING != spoolerServiceStatus)
            {
                LoggerUtil.LogInfo("Starting the spooler.");
                return ServiceUtil.StartService("Spooler");
            }

            LoggerUtil.LogExit();
            return true;
        }

        /// <summary>
        /// Unlike EnsureSpoolerRunning, this also switches a non-running service to automatic
        /// startup before starting it, so it keeps starting automatically later on.
        /// </summary>
        public static bool EnsureServiceisRunning(string serviceName)
        {
            LoggerUtil.LogEntry($"serviceName={serviceName}");

            ulong serviceCurrentState = 0;
            var isRunning = true;

            serviceCurrentState = ServiceUtil.GetServiceStatus(serviceName);
            if (ServiceState.RUNNING != serviceCurrentState)
            {
                var serviceCurrentStartupType = ServiceUtil.GetServiceStartupType(serviceName);
                LoggerUtil.LogInfo($"Get GetServiceStartupType={serviceCurrentStartupType}");

                // if service startup type is not automatic, change it to automatic
                if (serviceCurrentStartupType != ServiceStartupType.AUTOMATIC)
                {
                    // The result of changing the startup type is only logged. A failure here does
                    // not stop the start attempt or change the return value.
                    var retValue = ServiceUtil.SetServiceStartupType(serviceName, ServiceStartupType.AUTOMATIC);
                    LoggerUtil.LogInfo($"Set service start type, status={retValue}");
                }

                // Only the start result decides the return value. A service that was already
                // running reports true without any calls beyond the status read.
                isRunning = ServiceUtil.StartService(serviceName);
            }

            LoggerUtil.LogExit($"isRunning={isRunning}");
            return isRunning;
        }        

        public static ulong GetServiceStatus(string serviceName)
        {
            LoggerUtil.LogEntry($"serviceName={serviceName}");

            ulong retServiceState = 0;

            // The state code is compared by callers against ServiceState.RUNNING, so the helper's
            // code must use the same encoding.
            var wnTaskGetServiceStatus = Task.Run(async () => await WindowsNTHelper.GetNTServiceStatusAsync(serviceName));
            wnTaskGetServiceStatus.Wait();

            retServiceState = wnTaskGetServiceStatus.Result;
            LoggerUtil.LogExit($"serviceState={retServiceState}");

            return retServiceState;
        }

        public static bool StartService(string serviceName)
        {
            LoggerUtil.LogEntry($"serviceName={serviceName}");

            var retValue = false;

            var wnTaskStartService = Task.Run(async () => await WindowsNTHelper.StartNTServiceAsync(serviceName));
            wnTaskStartService.Wait();

            retValue = wnTaskStartService.Result;
            LoggerUtil.LogExit($"retValue={retValue}");

            return retValue;
        }

        public static bool StopService(string serviceName)
        {
            LoggerUtil.LogEntry($"serviceName={serviceName}");

            var result = true;

            var wnTaskStopService = Task.Run(async () => await WindowsNTHelper.StopNTServiceAsync(serviceName));
            wnTaskStopService.Wait();

            result = wnTaskStopService.Result;
            LoggerUtil.LogExit($"result={result}");

            return result;
        }

        public static ulong GetServiceStartupType(string serviceName)
        {
            LoggerUtil.LogEntry($"serviceName={serviceName}");

            ulong retValue = 0;

            var wnTaskGetServiceStartType = Task.Run(async () => await WindowsNTHelper.GetNTServiceStartupTypeAsync(serviceName));
            wnTaskGetServiceStartType.Wait();

            retValue = wnTaskGetServiceStartType.Result;
            LoggerUtil.LogExit($"retValue={retValue}");

            return retValue;
        }

        public static bool SetServiceStartupType(string serviceName, ulong serviceStartupType)
        {
            LoggerUtil.LogEntry($"serviceName={serviceName}, serviceStartupType={serviceStartupType}");

            var retValue = false;

            var wnTaskSetServiceStartType = Task.Run(async () => await WindowsNTHelper.SetNTServiceStartupTypeAsync(serviceName, serviceStartupType));
            wnTaskSetServiceStartType.Wait();

            retValue = wnTaskSetServiceStartType.Result;
            LoggerUtil.LogExit($"retValue={retValue}");

            return retValue;
        }
    }
}
