// Stand-in for the local privileged service: the PsdrService commands for print queues, ports and
// drivers, done on the machine file's sections "printQueues", "ports", "drivers" and "stagedDrivers".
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
    /// Print queue, port and driver commands of PsdrService.
    /// </summary>
    public static class PrintQueueCommands
    {
        /// <summary>
        /// Runs the print queue, port and driver commands of PsdrService against the machine file:
        /// Register maps each command number to a handler on ServiceHost, and handlers either read
        /// a section or edit it through Change, which wraps MachineFile.Update and answers true.
        /// Queues, ports and drivers are matched by name with Same, ignoring case, and a missing
        /// queue fails with InvalidPrinterName. Driver entries move in order: StageInfs reads INF
        /// files into "stagedDrivers", AddDriverPackage or InstallPrinter copies a staged entry
        /// into "drivers", and InstallPrinter also adds an "IP_" port and a queue named after the
        /// model, suffixed " (2)", " (3)" and so on when the name is taken.
        /// </summary>
        public const string PsdrService = "PsdrService";

        /// <summary>
        /// Windows' printer status and attribute flags that the queue commands change.
        /// </summary>
        public const uint StatusPaused = 0x1, StatusOffline = 0x80, AttributeDefault = 0x4, AttributeWorkOffline = 0x400;

        public static void Register()
        {
            ServiceHost.Add(PsdrService, 0, p => MachineFile.Load()["ports"] ?? new JArray());
            ServiceHost.Add(PsdrService, 1, p => Queue(MachineFile.Load(), (string)p["printerName"]));
            ServiceHost.Add(PsdrService, 5, p => Change(m =>
            {
                Port(m, (string)p["portName"]);
                Queue(m, (string)p["printerName"])["portName"] = (string)p["portName"];
            }));
            ServiceHost.Add(PsdrService, 6, p => Change(m => AddPort(m, (string)p["portName"], (string)p["ipAddress"])));
            ServiceHost.Add(PsdrService, 7, p => MachineFile.Load()["printQueues"] ?? new JArray());
            ServiceHost.Add(PsdrService, 8, p => MachineFile.Update(m => InstallPrinter(m, (string)p["ipAddress"], (string)p["UUId"])));
            // AddPrinter is the smart driver's install: the queue it adds is the roam queue.
            ServiceHost.Add(PsdrService, 17, p => Change(m =>
            {
                AddQueue(m, (string)p["printerName"], (string)p["portName"], (string)p["driverName"]);
                Queue(m, (string)p["printerName"])["isRoamQueue"] = true;
            }));
            ServiceHost.Add(PsdrService, 18, p => Change(m => AddDriverPackage(m, (string)p["sourceInfFileName"], (string)p["driverName"])));
            ServiceHost.Add(PsdrService, 19, p => Change(m => AddPort(m, (string)p["portName"], null)));
            ServiceHost.Add(PsdrService, 20, p => Change(m =>
            {
                JObject chosen = Queue(m, (string)p["printerName"]);
                foreach (JObject queue in MachineFile.Section(m, "printQueues"))
                {
                    queue["isDefault"] = queue == chosen;
                    queue["attributes"] = queue == chosen ? (uint)queue["attributes"] | AttributeDefault : (uint)queue["attributes"] & ~AttributeDefault;
                }
            }));
            ServiceHost.Add(PsdrService, 24, p => Change(m => Queue(m, (string)p["printerName"]).Remove()));
            ServiceHost.Add(PsdrService, 25, p => DriverInfo(MachineFile.Load(), (string)p["printerName"]));
            ServiceHost.Add(PsdrService, 26, p => Change(m => RemoveDriverPackage(m, (string)p["driverStoreLocation"])));
            ServiceHost.Add(PsdrService, 34, p => Change(m => Queue(m, (string)p["printerName"])["diagonoseAndFixSuccessInfo"] = (string)p["diagonoseAndFixSuccessInfo"]));
            ServiceHost.Add(PsdrService, 41, p => Change(m => StageInfs(m, (string)p["srcPackageDirectory"])));
            ServiceHost.Add(PsdrService, 42, p => MachineFile.Section(MachineFile.Load(), "stagedDrivers").Any(d => Same(d["driverName"], p["driverName"]) && ((string)p["driverVersion"] == "0.0.0.0" || Same(d["driverVersion"], p["driverVersion"]))));
            ServiceHost.Add(PsdrService, 43, p => Change(m => UninstallPrinter(m, (string)p["printQueueName"])));
            ServiceHost.Add(PsdrService, (uint)PrintCommands.Resume, p => Change(m => Flag(Queue(m, (string)p["printerName"]), "status", StatusPaused)));
            ServiceHost.Add(PsdrService, (uint)PrintCommands.SetOnline, p => Change(m => Flag(Queue(m, (string)p["printerName"]), "status", StatusOffline)));
            ServiceHost.Add(PsdrService, (uint)PrintCommands.UncheckUseOffline, p => Change(m => Flag(Queue(m, (string)p["printerName"]), "attributes", AttributeWorkOffline)));
            ServiceHost.Add(PsdrService, (uint)PrintCommands.PurgeJobs, p => Change(m => Queue(m, (string)p["printerName"])["jobs"] = 0));
        }

        /// <summary>
        /// Runs a change on the machine file and answers true.
        /// </summary>
        public static JToken Change(Action<JObject> change)
        {
            return MachineFile.Update(m =>
            {
                change(m);
                return true;
            });
        }

        public static bool Same(JToken a, JToken b)
        {
            return string.Equals((string)a, (string)b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The queue of that name, or the service's InvalidPrinterName error.
        /// </summary>
        public static JObject Queue(JObject machine, string name)
        {
            return MachineFile.Section(machine, "printQueues").OfType<JObject>().FirstOrDefault(q => Same(q["printerName"], name))
                ?? throw new ServiceError(PsdrServiceErrors.InvalidPrinterName);
        }

        private static JObject Port(JObject machine, string name)
        {
            return MachineFile.Section(machine, "ports").OfType<JObject>().FirstOrDefault(q => Same(q["portName"], name))
                ?? throw new ServiceError(PsdrServiceErrors.InternalError, "no port " + name);
        }

        private static void Flag(JObject queue, string key, uint flag)
        {
            queue[key] = (uint)(queue[key] ?? 0) & ~flag;
        }

        private static void AddPort(JObject machine, string name, string ipAddress)
        {
            JArray ports = MachineFile.Section(machine, "ports");
            if (ports.Any(q => Same(q["portName"], name)))
            {
                throw new ServiceError(PsdrServiceErrors.PortNameAlreadyExists);
            }
            ports.Add(new JObject { ["portName"] = name, ["ipAddress"] = ipAddress, ["portType"] = ipAddress == null ? "local" : "tcpip" });
        }

        private static void AddQueue(JObject machine, string name, string portName, string driverName)
        {
            JArray queues = MachineFile.Section(machine, "printQueues");
            if (queues.Any(q => Same(q["printerName"], name)))
            {
                throw new ServiceError(PsdrServiceErrors.PrintQueueNameAlreadyExists);
            }
            Port(machine, portName);
            if (!MachineFile.Section(machine, "drivers").Any(d => Same(d["driverName"], driverName)))
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "no driver " + driverName);
            }
            queues.Add(new JObject
            {
                ["printerName"] = name,
                ["portName"] = portName,
                ["driverName"] = driverName,
                ["status"] = 0,
                ["attributes"] = 0,
                ["jobs"] = 0,
                ["isDefault"] = false
            });
        }

        /// <summary>
        /// Installs the printer found at the address or with the UUID: a TCP/IP port, its driver
        /// (installed or staged for its model) and a queue named after the model.
        /// </summary>
        private static string InstallPrinter(JObject machine, string ipAddress, string uuid)
        {
            JObject printer = MachineFile.Section(machine, "printers").OfType<JObject>().FirstOrDefault(p =>
                (!string.IsNullOrEmpty(ipAddress) && Same(p["ipAddress"], ipAddress)) || (!string.IsNullOrEmpty(uuid) && Same(p["uuid"], uuid)))
                ?? throw new ServiceError(PsdrServiceErrors.InstallTimeoutError);
            string model = (string)printer["modelName"];
            JToken driver = MachineFile.Section(machine, "drivers").FirstOrDefault(d => ((string)d["driverName"]).IndexOf(model, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? MachineFile.Section(machine, "stagedDrivers").FirstOrDefault(d => ((string)d["driverName"]).IndexOf(model, StringComparison.OrdinalIgnoreCase) >= 0);
            if (driver == null)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "no driver for " + model);
            }
            if (!MachineFile.Section(machine, "drivers").Any(d => Same(d["driverName"], driver["driverName"])))
            {
                MachineFile.Section(machine, "drivers").Add(driver.DeepClone());
            }
            string portName = "IP_" + printer["ipAddress"];
            if (!MachineFile.Section(machine, "ports").Any(q => Same(q["portName"], portName)))
            {
                AddPort(machine, portName, (string)printer["ipAddress"]);
            }
            string name = model;
            for (int copy = 2; MachineFile.Section(machine, "printQueues").Any(q => Same(q["printerName"], name)); copy++)
            {
                name = model + " (" + copy + ")";
            }
            AddQueue(machine, name, portName, (string)driver["driverName"]);
            return name;
        }

        private static void UninstallPrinter(JObject machine, string name)
        {
            JObject queue = Queue(machine, name);
            queue.Remove();
            JArray queues = MachineFile.Section(machine, "printQueues");
            if (!queues.Any(q => Same(q["portName"], queue["portName"])))
            {
                MachineFile.Section(machine, "ports").Where(q => Same(q["portName"], queue["portName"]) && (string)q["portType"] == "tcpip").ToList().ForEach(q => q.Remove());
            }
        }

        private static JObject DriverInfo(JObject machine, string queueName)
        {
            string driverName = (string)Queue(machine, queueName)["driverName"];
            JToken driver = MachineFile.Section(machine, "drivers").FirstOrDefault(d => Same(d["driverName"], driverName))
                ?? throw new ServiceError(PsdrServiceErrors.InternalError, "no driver " + driverName);
            return new JObject { ["driverName"] = driverName, ["driverVersion"] = driver["driverVersion"], ["driverInfPath"] = driver["driverInfPath"] };
        }

        /// <summary>
        /// A print queue's "Printer Driver" in the spooler's registry key (Print\Printers\&lt;queue&gt;),
        /// as a registry read answers it; null for any other key or value.
        /// </summary>
        public static JObject RegistryValue(JObject machine, string keyPath, string valueName)
        {
            Match key = Regex.Match(keyPath.Trim('\\'), @"^HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Print\\Printers\\([^\\]+)$", RegexOptions.IgnoreCase);
            JObject queue = key.Success && valueName.Equals("Printer Driver", StringComparison.OrdinalIgnoreCase)
                ? MachineFile.Section(machine, "printQueues").OfType<JObject>().FirstOrDefault(q => Same(q["printerName"], key.Groups[1].Value)) : null;
            return queue == null ? null : new JObject { ["dataType"] = 1, ["dataValue"] = queue["driverName"] };
        }

        /// <summary>
        /// Installs the driver from the INF file itself, or from a staged INF of that path; an
        /// installed driver of that name is kept, or replaced by the INF's other version.
        /// </summary>
        private static void AddDriverPackage(JObject machine, string infFile, string driverName)
        {
            JArray drivers = MachineFile.Section(machine, "drivers");
            JToken installed = drivers.FirstOrDefault(d => Same(d["driverName"], driverName));
            JToken staged = File.Exists(infFile) ? ReadInf(infFile).FirstOrDefault(d => Same(d["driverName"], driverName))
                : MachineFile.Section(machine, "stagedDrivers").FirstOrDefault(d => Same(d["driverName"], driverName) && (Same(d["driverInfPath"], infFile) || Same(d["sourceInfPath"], infFile)));
            if (installed != null && (staged == null || Same(installed["driverVersion"], staged["driverVersion"])))
            {
                return;
            }
            if (staged == null)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, driverName + " is not in " + infFile);
            }
            installed?.Remove();
            drivers.Add(staged.DeepClone());
        }

        private static void RemoveDriverPackage(JObject machine, string driverStoreLocation)
        {
            List<JToken> staged = MachineFile.Section(machine, "stagedDrivers").Where(d => Same(d["driverInfPath"], driverStoreLocation)).ToList();
            if (staged.Count == 0)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "no driver package " + driverStoreLocation);
            }
            staged.ForEach(d => d.Remove());
            MachineFile.Section(machine, "drivers").Where(d => Same(d["driverInfPath"], driverStoreLocation)).ToList().ForEach(d => d.Remove());
        }

        /// <summary>
        /// Stages every INF below the folder: each model the INF names becomes a staged driver with
        /// the INF's version, kept under a driver-store path.
        /// </summary>
        private static void StageInfs(JObject machine, string folder)
        {
            if (!Directory.Exists(folder))
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "no folder " + folder);
            }
            JArray staged = MachineFile.Section(machine, "stagedDrivers");
            // Staging here only records entries in the machine file and copies no files, unlike
            // Windows driver staging, which copies the package into the driver store.
            foreach (string inf in Directory.GetFiles(folder, "*.inf", SearchOption.AllDirectories))
            {
                foreach (JObject driver in ReadInf(inf))
                {
                    staged.Where(d => Same(d["driverName"], driver["driverName"])).ToList().ForEach(d => d.Remove());
                    staged.Add(driver);
                }
            }
        }

        /// <summary>
        /// The drivers an INF file declares: the quoted model names of its model sections, with
        /// the version of its DriverVer line.
        /// </summary>
        public static List<JObject> ReadInf(string infFile)
        {
            if (!File.Exists(infFile))
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "no file " + infFile);
            }
            string version = "0.0.0.0";
            string section = "";
            List<JObject> drivers = new List<JObject>();
            foreach (string raw in File.ReadAllLines(infFile))
            {
                string line = raw.Split(';')[0].Trim();
                Match header = Regex.Match(line, @"^\[(.+)\]$");
                Match driverVer = Regex.Match(line, @"^DriverVer\s*=\s*[^,]*,\s*(\S+)", RegexOptions.IgnoreCase);
                Match model = Regex.Match(line, "^\"([^\"]+)\"\\s*=\\s*[^,]*,?\\s*(.*)$");
                if (header.Success)
                {
                    section = header.Groups[1].Value;
                }
                else if (driverVer.Success)
                {
                    version = driverVer.Groups[1].Value;
                }
                else if (model.Success && !section.Equals("Strings", StringComparison.OrdinalIgnoreCase))
                {
                    drivers.Add(new JObject
                    {
                        ["driverName"] = model.Groups[1].Value,
                        ["hardwareIds"] = new JArray(model.Groups[2].Value.Split(',').Select(id => id.Trim()).Where(id => id.Length > 0)),
                        ["sourceInfPath"] = infFile,
                        ["driverInfPath"] = @"C:\Windows\System32\DriverStore\FileRepository\" + Path.GetFileName(infFile)
                    });
                }
            }
            drivers.ForEach(d => d["driverVersion"] = version);
            return drivers;
        }
    }
}
