// Stand-in for the local privileged service: the PsdrService scheduled-task commands (create,
// update, enable, disable, unregister, properties, delete folder, monitor running, task state,
// deploy monitor binaries), done on the machine file's "tasks" and "taskFolders" and on "hsa".
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Globalization;
using System.Linq;

namespace Standin.LocalService
{
    /// <summary>
    /// Scheduled-task commands of PsdrService. A task is {taskUri, taskFolderHierarchy, taskName,
    /// enabled, running, registeredTime, lastRunTime, definition (the request that created or last
    /// updated it)}; its state is Windows' TASK_STATE number.
    /// </summary>
    public static class TaskCommands
    {
        /// <summary>
        /// The folder of the HSA monitor's tasks.
        /// </summary>
        public const string HsaTaskFolder = @"HP\HP PSDr";

        /// <summary>
        /// Windows' TASK_STATE numbers, the task state command's answer.
        /// </summary>
        public const uint StateDisabled = 1, StateReady = 3, StateRunning = 4;

        /// <summary>
        /// operationOnTask values of the task requests.
        /// </summary>
        private const int Create = 0, Update = 1, Enable = 2, Disable = 3;

        public static void Register()
        {
            string psdr = PrintQueueCommands.PsdrService;
            ServiceHost.Add(psdr, 29, p => PrintQueueCommands.Change(m => CreateOrUpdate(m, p)));
            ServiceHost.Add(psdr, 22, p => PrintQueueCommands.Change(m => Task(m, p).Remove()));
            ServiceHost.Add(psdr, 31, p => PrintQueueCommands.Change(m => RemoveFolder(m, SystemCommands.Required(p, "taskFolderHierarchy"), false)));
            ServiceHost.Add(psdr, 33, p =>
            {
                JObject task = Task(MachineFile.Load(), p);
                return new JObject
                {
                    ["LastRunTime"] = task["lastRunTime"]?.Type == JTokenType.Date ? ((DateTime)task["lastRunTime"]).ToString("dd/MM/yyyy HH:mm:ss") : "",
                    ["TaskRegisteredTime"] = ((DateTime)task["registeredTime"]).ToString("dd/MM/yyyy")
                };
            });
            ServiceHost.Add(psdr, 39, p =>
            {
                JObject task = Find(MachineFile.Load(), p);
                return task != null && (bool)task["enabled"];
            });
            ServiceHost.Add(psdr, 40, p => State(Task(MachineFile.Load(), p)));
            ServiceHost.Add(psdr, 38, p => PrintQueueCommands.Change(m => SystemCommands.Object(m, "hsa")["monitorFolder"] = SystemCommands.Required(p, "HPPSDrFolderHierarchy")));
        }

        public static uint State(JObject task)
        {
            return !(bool)task["enabled"] ? StateDisabled : (bool?)task["running"] == true ? StateRunning : StateReady;
        }

        /// <summary>
        /// The request's task URI: taskUri, else folder\name.
        /// </summary>
        private static string Uri(JObject request)
        {
            return (string)request["taskUri"] ?? request["taskFolderHierarchy"] + @"\" + SystemCommands.Required(request, "taskName");
        }

        private static JObject Find(JObject machine, JObject request)
        {
            string uri = Uri(request);
            return MachineFile.Section(machine, "tasks").OfType<JObject>().FirstOrDefault(t => PrintQueueCommands.Same(t["taskUri"], uri));
        }

        /// <summary>
        /// The task the request names, or the service's TaskDoesNotExist error.
        /// </summary>
        private static JObject Task(JObject machine, JObject request)
        {
            return Find(machine, request) ?? throw new ServiceError(PsdrServiceErrors.TaskDoesNotExist);
        }

        private static void CreateOrUpdate(JObject machine, JObject request)
        {
            int operation = (int?)request["operationOnTask"] ?? -1;
            if (operation == Create)
            {
                if (Find(machine, request) != null)
                {
                    throw new ServiceError(PsdrServiceErrors.TaskAlreadyExist);
                }
                SystemCommands.Required(request, "execActionPath");
                string uri = Uri(request);
                string folder = uri.Substring(0, Math.Max(0, uri.LastIndexOf('\\')));
                if (!MachineFile.Section(machine, "taskFolders").Any(f => PrintQueueCommands.Same(f, folder)))
                {
                    MachineFile.Section(machine, "taskFolders").Add(folder);
                }
                MachineFile.Section(machine, "tasks").Add(new JObject
                {
                    ["taskUri"] = uri,
                    ["taskFolderHierarchy"] = folder,
                    ["taskName"] = uri.Substring(uri.LastIndexOf('\\') + 1),
                    ["enabled"] = true,
                    ["running"] = false,
                    ["registeredTime"] = DateTime.Now,
                    ["lastRunTime"] = null,
                    ["definition"] = request
                });
                return;
            }
            JObject task = Task(machine, request);
            if (operation == Update)
            {
                ((JObject)task["definition"]).Merge(request);
            }
            else if (operation == Enable || operation == Disable)
            {
                if ((bool)task["enabled"] == (operation == Enable))
                {
                    throw new ServiceError(operation == Enable ? PsdrServiceErrors.TaskAlreadyEnabled : PsdrServiceErrors.TaskAlreadyDisabled);
                }
                task["enabled"] = operation == Enable;
                task["running"] = false;
            }
            else
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "unknown operationOnTask " + operation);
            }
        }

        /// <summary>
        /// Deletes a task folder and the folders below it. Without withTasks a folder that still
        /// holds tasks is not deleted; with it its tasks go too.
        /// </summary>
        public static void RemoveFolder(JObject machine, string folder, bool withTasks)
        {
            Func<JToken, bool> inside = f => PrintQueueCommands.Same(f, folder) || ((string)f).StartsWith(folder + @"\", StringComparison.OrdinalIgnoreCase);
            JArray folders = MachineFile.Section(machine, "taskFolders");
            var tasks = MachineFile.Section(machine, "tasks").Where(t => inside(t["taskFolderHierarchy"])).ToList();
            if (!withTasks)
            {
                if (!folders.Any(f => PrintQueueCommands.Same(f, folder)))
                {
                    throw new ServiceError(PsdrServiceErrors.InternalError, "no task folder " + folder);
                }
                if (tasks.Count > 0)
                {
                    throw new ServiceError(PsdrServiceErrors.InternalError, "the task folder " + folder + " is not empty");
                }
            }
            tasks.ForEach(t => t.Remove());
            folders.Where(inside).ToList().ForEach(f => f.Remove());
        }
    }
}
