/*
 * Translates numeric Windows service state and start-type codes into display names for logging and
 * reporting. The state constants 1 to 7 and the start-type constants 0 to 4 follow the Win32
 * service numbering, with 0 added as Unknown for state. Both lookups are plain switches with no
 * shared state.
 */
using System;

namespace Ixvevo.PrintScanDoctor.Enums
{
    static class WinServiceState
    {
        /// <summary>
        /// UInt64 constants, so the switch labels below match ulong arguments directly without
        /// casts.
        /// </summary>
        public const UInt64 Unknown = 0;
        public const UInt64 Stopped = 1;
        public const UInt64 StartPending = 2;
        public const UInt64 StopPending = 3;
        public const UInt64 Running = 4;
        public const UInt64 ContinuePending = 5;
        public const UInt64 PausePending = 6;
        public const UInt64 Paused = 7;

        public const string UnknownStr = "Unknown";
        public const string StoppedStr = "Stopped";
        public const string StartPendingStr = "StartPending";
        public const string StopPendingStr = "StopPending";
        public const string RunningStr = "Running";
        public const string ContinuePendingStr = "ContinuePending";
        public const string PausePendingStr = "PausePending";
        public const string PausedStr = "Paused";

        /// <summary>
        /// Values 0 to 7 map to their names, and 0 gives "Unknown". Anything else falls to default
        /// and returns an empty string. For example, 4 returns "Running", but 8 returns "", so an
        /// empty result marks an unrecognised code, not the Unknown state.
        /// </summary>
        public static string GetServiceStateName(UInt64 serviceStateValue)
        {
            string serviceStateName = "";
            switch (serviceStateValue)
            {
                case Unknown:
                    serviceStateName = UnknownStr;
                    break;
                case Stopped:
                    serviceStateName = StoppedStr;
                    break;
                case StartPending:
                    serviceStateName = StartPendingStr;
                    break;
                case StopPending:
                    serviceStateName = StopPendingStr;
                    break;
                case Running:
                    serviceStateName = RunningStr;
                    break;
                case ContinuePending:
                    serviceStateName = ContinuePendingStr;
                    break;
                case PausePending:
                    serviceStateName = PausePendingStr;
                    break;
                case Paused:
                    serviceStateName = PausedStr;
                    break;
                default:
                    break;
            }
            return serviceStateName;
        }
    }

    static class ServiceStartupType
    {
        public const UInt64 BootStart = 0;
        public const UInt64 SystemStart = 1;
        public const UInt64 AutoStart = 2;
        public const UInt64 DemandStart = 3;
        public const UInt64 Disabled = 4;

        /// <summary>
        /// Unmatched values return lowercase "unknown", unlike GetServiceStateName's empty string.
        /// For example, 2 returns "AutoStart" and 9 returns "unknown". Callers comparing results
        /// against a fixed string must allow for that casing.
        /// </summary>
        public static string GetTypeName(UInt64 typeValue)
        {
            string typeStr = "unknown";
            switch (typeValue)
            {
                case BootStart:
                    typeStr = "BootStart";
                    break;
                case SystemStart:
                    typeStr = "SystemStart";
                    break;
                case AutoStart:
                    typeStr = "AutoStart";
                    break;
                case DemandStart:
                    typeStr = "DemandStart";
                    break;
                case Disabled:
                    typeStr = "Disabled";
                    break;
                default:
                    break;
            }
            return typeStr;
        }
    }
}
