// Stand-in for the local privileged service: the DeviceService commands (enable, disable and
// status of device nodes) on the machine file's "deviceNodes", and the PsdrService driver commands
// that act on devices: the driver update (driver store, else Windows Update "windowsUpdateDrivers") and the
// device metadata install ("deviceMetadata").
using Ixvevo.Bridge.Client.SDKs.DeviceSDK.Enums;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Standin.LocalService
{
    /// <summary>
    /// DeviceService commands and the device driver commands of PsdrService. A device node is
    /// {deviceId, deviceClass, hardwareIds, description, present, problemCode, printerName?}.
    /// </summary>
    public static class DeviceCommands
    {
        public const string DeviceService = "DeviceService";

        /// <summary>
        /// Windows' device problem codes (CM_PROB_*) the commands set, and DN_HAS_PROBLEM.
        /// </summary>
        public const uint ProblemNone = 0, ProblemDisabled = 22, DnStarted = 0x8, DnHasProblem = 0x400;

        private const string Success = "0x00000000", NotFound = "0x80070490";

        public static void Register()
        {
            ServiceHost.Add(DeviceService, (uint)DeviceServiceDefines.Functions.DisableDevice, p => MachineFile.Update(m => Change(m, p, ProblemNone, ProblemDisabled)));
            ServiceHost.Add(DeviceService, (uint)DeviceServiceDefines.Functions.EnableDevice, p => MachineFile.Update(m => Change(m, p, ProblemDisabled, ProblemNone)));
            ServiceHost.Add(DeviceService, (uint)DeviceServiceDefines.Functions.GetDeviceStatus, p => Answer(p, Nodes(MachineFile.Load(), p).Select(n => new JObject
            {
                ["deviceId"] = n["deviceId"],
                ["deviceClass"] = n["deviceClass"],
                ["status"] = Status(n)
            })));
            ServiceHost.Add(PrintQueueCommands.PsdrService, 12, p => PrintQueueCommands.Change(m => UpdateDriver(m, SystemCommands.Required(p, "hardwareId"), (string)p["deviceInstanceId"])));
            ServiceHost.Add(PrintQueueCommands.PsdrService, 27, p => PrintQueueCommands.Change(m => InstallMetadata(m, SystemCommands.Required(p, "metadataSourcePath"))));
        }

        /// <summary>
        /// The nodes the request names: its deviceId (wildcards * and ?) matches the node's
        /// instance id or one of its hardware ids, and its deviceClass the node's class; none
        /// matching is the service's DeviceNotFoundError.
        /// </summary>
        private static List<JObject> Nodes(JObject machine, JObject request)
        {
            string deviceId = (string)request["deviceId"], deviceClass = (string)request["deviceClass"];
            if (string.IsNullOrEmpty(deviceId) && string.IsNullOrEmpty(deviceClass))
            {
                throw new ServiceError(DeviceServiceErrors.ParameterMissingError);
            }
            Regex pattern = new Regex("^" + Regex.Escape(deviceId ?? "*").Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            List<JObject> nodes = MachineFile.Section(machine, "deviceNodes").OfType<JObject>().Where(n =>
                (string.IsNullOrEmpty(deviceClass) || PrintQueueCommands.Same(n["deviceClass"], deviceClass))
                && new[] { n["deviceId"] }.Concat(n["hardwareIds"] ?? new JArray()).Any(id => pattern.IsMatch((string)id))).ToList();
            if (nodes.Count == 0)
            {
                throw new ServiceError(DeviceServiceErrors.DeviceNotFoundError);
            }
            return nodes;
        }

        /// <summary>
        /// The reply: the request's deviceId and deviceClass with one entry per matched node.
        /// </summary>
        private static JObject Answer(JObject request, IEnumerable<JObject> devices)
        {
            return new JObject { ["deviceId"] = request["deviceId"], ["deviceClass"] = request["deviceClass"], ["hrStatus"] = Success, ["devices"] = new JArray(devices) };
        }

        /// <summary>
        /// Moves each present node with problem code "from" to "to" (disable: 0 → 22, enable:
        /// 22 → 0); a node not present fails with ERROR_NOT_FOUND as its hrStatus.
        /// </summary>
        private static JObject Change(JObject machine, JObject request, uint from, uint to)
        {
            return Answer(request, Nodes(machine, request).Select(n =>
            {
                bool present = (bool?)n["present"] != false;
                if (present && (uint)(n["problemCode"] ?? 0) == from)
                {
                    n["problemCode"] = to;
                }
                return new JObject { ["deviceId"] = n["deviceId"], ["deviceClass"] = n["deviceClass"], ["hrStatus"] = present ? Success : NotFound };
            }).ToList());
        }

        /// <summary>
        /// A node's status: its problem code, its DN_* status flags (or "Phantom" for a node
        /// not present) and the text Device Manager shows.
        /// </summary>
        private static JObject Status(JObject node)
        {
            uint problem = (uint)(node["problemCode"] ?? 0);
            bool present = (bool?)node["present"] != false;
            string description = !present ? "This device is not connected to the computer." :
                problem == ProblemNone ? "This device is working properly." :
                problem == ProblemDisabled ? "This device is disabled." :
                problem == 14 ? "This device cannot work properly until you restart your computer." : "This device has problem code " + problem + ".";
            return new JObject
            {
                ["deviceProblemCode"] = problem,
                ["deviceProblemStatus"] = present ? (problem == ProblemNone ? DnStarted : DnHasProblem).ToString() : "Phantom",
                ["deviceProblemDescription"] = description,
                ["hrStatus"] = present ? Success : NotFound
            };
        }

        /// <summary>
        /// Installs the driver for the hardware id, from the driver store or else from the Windows
        /// Update catalog (which needs its service running), and gives it to the device's queue.
        /// </summary>
        private static void UpdateDriver(JObject machine, string hardwareId, string deviceInstanceId)
        {
            // The driver store first: the newest staged driver whose INF names the hardware id.
            JToken driver = MachineFile.Section(machine, "stagedDrivers")
                .Where(d => (d["hardwareIds"] ?? new JArray()).Any(id => ((string)id).EndsWith(hardwareId, StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(d => Version.TryParse((string)d["driverVersion"], out Version v) ? v : new Version(0, 0))
                .FirstOrDefault();
            if (driver == null && !NtServiceCommands.IsRunning(machine, "wuauserv"))
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "the Windows Update service is not running");
            }
            driver = driver ?? MachineFile.Section(machine, "windowsUpdateDrivers").FirstOrDefault(d => PrintQueueCommands.Same(d["hardwareId"], hardwareId))
                ?? throw new ServiceError(PsdrServiceErrors.NoUpdatesAvailable);
            JArray drivers = MachineFile.Section(machine, "drivers");
            if (!drivers.Any(d => PrintQueueCommands.Same(d["driverName"], driver["driverName"])))
            {
                drivers.Add(new JObject { ["driverName"] = driver["driverName"], ["driverVersion"] = driver["driverVersion"], ["driverInfPath"] = driver["driverInfPath"] });
            }
            JToken node = MachineFile.Section(machine, "deviceNodes").FirstOrDefault(n => PrintQueueCommands.Same(n["deviceId"], deviceInstanceId));
            if (node?["printerName"] != null)
            {
                PrintQueueCommands.Queue(machine, (string)node["printerName"])["driverName"] = driver["driverName"];
            }
        }

        /// <summary>
        /// Installs the device metadata packages (*.devicemetadata-ms) of a folder, or the one
        /// package file named.
        /// </summary>
        private static void InstallMetadata(JObject machine, string path)
        {
            string[] packages = Directory.Exists(path) ? Directory.GetFiles(path, "*.devicemetadata-ms")
                : File.Exists(path) && path.EndsWith(".devicemetadata-ms", StringComparison.OrdinalIgnoreCase) ? new[] { path } : new string[0];
            if (packages.Length == 0)
            {
                throw new ServiceError(PsdrServiceErrors.InvalidMetadataPackageStructure);
            }
            JArray installed = MachineFile.Section(machine, "deviceMetadata");
            foreach (string package in packages)
            {
                installed.Where(d => PrintQueueCommands.Same(d["fileName"], Path.GetFileName(package))).ToList().ForEach(d => d.Remove());
                installed.Add(new JObject { ["fileName"] = Path.GetFileName(package), ["sourcePath"] = package });
            }
        }
    }
}
