// Stand-in for the local privileged service: the PsdrService and HSAService commands about this PC
// and the service itself (desktop extension, NT service version, upgrade and uninstall, WMI values,
// run-command functions, file download, installed apps), done on the machine file's
// "desktopExtension", "ntServiceVersion", "hsa", "wmi", "runCommands" and "apps".
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Standin.LocalService
{
    /// <summary>
    /// System commands of PsdrService and the HSAService commands.
    /// </summary>
    public static class SystemCommands
    {
        public const string HsaService = "HSAService";

        public static void Register()
        {
            string psdr = PrintQueueCommands.PsdrService;
            ServiceHost.Add(psdr, 13, p =>
            {
                JObject extension = Object(MachineFile.Load(), "desktopExtension");
                return (bool?)extension["running"] == true && (bool?)extension["elevated"] == true;
            });
            ServiceHost.Add(psdr, 14, p => PrintQueueCommands.Change(m =>
            {
                JObject extension = Object(m, "desktopExtension");
                extension["running"] = false;
                extension["elevated"] = false;
            }));
            ServiceHost.Add(psdr, 16, p =>
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile((string)p["remoteFileUrl"], (string)p["localFileName"]);
                }
                return true;
            });
            ServiceHost.Add(psdr, 23, p => RunCommand(MachineFile.Load(), (string)p["functionName"], (string)p["parameters"]));
            ServiceHost.Add(psdr, 28, p => MachineFile.Section(MachineFile.Load(), "apps").Any(a => PrintQueueCommands.Same(a["appFamilyName"], Required(p, "appFamilyName"))));
            ServiceHost.Add(psdr, 30, p => MachineFile.Load()["ntServiceVersion"]);
            ServiceHost.Add(psdr, 32, p => WmiValue(MachineFile.Load(), Required(p, "propertyName"), Required(p, "wmiQuery")));
            ServiceHost.Add(HsaService, 0, p => PrintQueueCommands.Change(m =>
            {
                TaskCommands.RemoveFolder(m, TaskCommands.HsaTaskFolder, true);
                JObject hsa = Object(m, "hsa");
                hsa["installed"] = false;
                hsa["monitorFolder"] = null;
            }));
            ServiceHost.Add(HsaService, 1, p => PrintQueueCommands.Change(m =>
            {
                string path = Required(p, "hpSmartInstancePath");
                if (!Directory.Exists(path))
                {
                    throw new ServiceError(PsdrServiceErrors.InternalError, "no folder " + path);
                }
                JObject hsa = Object(m, "hsa");
                hsa["installed"] = true;
                hsa["instancePath"] = path;
            }));
        }

        /// <summary>
        /// The object under the name, created empty when the file has none.
        /// </summary>
        public static JObject Object(JObject machine, string name)
        {
            if (!(machine[name] is JObject value))
            {
                value = new JObject();
                machine[name] = value;
            }
            return value;
        }

        /// <summary>
        /// A request's string parameter, or the service's InternalError when it is missing.
        /// </summary>
        public static string Required(JObject parameters, string name)
        {
            string value = (string)parameters[name];
            if (string.IsNullOrEmpty(value))
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "missing " + name);
            }
            return value;
        }

        /// <summary>
        /// Answers "SELECT props FROM Class [WHERE Prop = 'value']" from the machine file's
        /// "wmi" object (class name → instances): the property of the first matching instance.
        /// </summary>
        private static string WmiValue(JObject machine, string property, string query)
        {
            Match match = Regex.Match(query, @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*=\s*'([^']*)')?\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "invalid query " + query);
            }
            string[] selected = match.Groups[1].Value.Split(',').Select(s => s.Trim()).ToArray();
            if (!selected.Contains("*") && !selected.Contains(property, StringComparer.OrdinalIgnoreCase))
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, property + " is not selected by " + query);
            }
            JArray instances = (machine["wmi"] as JObject)?.Properties().FirstOrDefault(c => c.Name.Equals(match.Groups[2].Value, StringComparison.OrdinalIgnoreCase))?.Value as JArray ?? new JArray();
            JObject instance = instances.OfType<JObject>().FirstOrDefault(i => !match.Groups[3].Success || PrintQueueCommands.Same(Property(i, match.Groups[3].Value), match.Groups[4].Value));
            JToken value = instance == null ? null : Property(instance, property);
            if (value == null)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "no " + property + " for " + query);
            }
            return value.Type == JTokenType.String ? (string)value : value.ToString();
        }

        private static JToken Property(JObject instance, string name)
        {
            return instance.Properties().FirstOrDefault(q => q.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.Value;
        }

        /// <summary>
        /// Runs a function of the machine file's "runCommands" list: its parameters must be XML,
        /// and it answers its result text.
        /// </summary>
        private static string RunCommand(JObject machine, string functionName, string parameters)
        {
            JToken function = MachineFile.Section(machine, "runCommands").FirstOrDefault(f => PrintQueueCommands.Same(f["functionName"], functionName))
                ?? throw new ServiceError(PsdrServiceErrors.FunctionNotFoundError, "no function " + functionName);
            try
            {
                XDocument.Parse(parameters ?? "");
            }
            catch (Exception e)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "the parameters are not XML: " + e.Message);
            }
            return (string)function["result"];
        }
    }
}
