// Stand-in for the local privileged service: the WindowsNTService commands behind the Bridge's
// WindowsNTHelper (state, start, stop, get and set startup type), done on the machine file's
// "services": [{name, displayName, state: "running"|"stopped"|..., startupType: "automatic"|
// "manual"|"disabled"|...}]. Answers use Windows' numbers.
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Linq;

namespace Standin.LocalService
{
    /// <summary>
    /// NT service commands of WindowsNTService.
    /// </summary>
    public static class NtServiceCommands
    {
        public const string WindowsNTService = "WindowsNTService";

        /// <summary>
        /// Windows' SERVICE_* states, indexed by their number (1..7).
        /// </summary>
        private static readonly string[] States = { null, "stopped", "startPending", "stopPending", "running", "continuePending", "pausePending", "paused" };

        /// <summary>
        /// Windows' SERVICE_*_START startup types, indexed by their number (0..4).
        /// </summary>
        private static readonly string[] StartupTypes = { "boot", "system", "automatic", "manual", "disabled" };

        public static void Register()
        {
            ServiceHost.Add(WindowsNTService, 0, p => Number(States, Service(MachineFile.Load(), p)["state"]));
            ServiceHost.Add(WindowsNTService, 1, p => MachineFile.Update(m =>
            {
                JObject service = Service(m, p);
                if ((string)service["startupType"] == "disabled")
                {
                    return false;
                }
                service["state"] = "running";
                return true;
            }));
            ServiceHost.Add(WindowsNTService, 2, p => PrintQueueCommands.Change(m => Service(m, p)["state"] = "stopped"));
            ServiceHost.Add(WindowsNTService, 3, p => Number(StartupTypes, Service(MachineFile.Load(), p)["startupType"]));
            ServiceHost.Add(WindowsNTService, 4, p => PrintQueueCommands.Change(m =>
            {
                ulong type = (ulong?)p["startupType"] ?? ulong.MaxValue;
                if (type >= (ulong)StartupTypes.Length)
                {
                    throw new ServiceError(PsdrServiceErrors.InternalError, "invalid startup type " + p["startupType"]);
                }
                Service(m, p)["startupType"] = StartupTypes[type];
            }));
        }

        /// <summary>
        /// Whether the machine file's service of that name is running.
        /// </summary>
        public static bool IsRunning(JObject machine, string name)
        {
            return MachineFile.Section(machine, "services").Any(s => PrintQueueCommands.Same(s["name"], name) && (string)s["state"] == "running");
        }

        private static JObject Service(JObject machine, JObject request)
        {
            string name = SystemCommands.Required(request, "serviceName");
            return MachineFile.Section(machine, "services").OfType<JObject>().FirstOrDefault(s => PrintQueueCommands.Same(s["name"], name))
                ?? throw new ServiceError(PsdrServiceErrors.InternalError, "no NT service " + name);
        }

        private static ulong Number(string[] names, JToken name)
        {
            int index = Array.IndexOf(names, (string)name);
            if (index < 0)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "unknown value " + name);
            }
            return (ulong)index;
        }
    }
}
