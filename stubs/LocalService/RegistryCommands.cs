// Stand-in for the local privileged service: the WindowsRegistryService commands behind the
// Bridge's WindowsRegistryHelper (read value, read subkeys, key exists, delete value), done on
// this machine's registry through Microsoft.Win32.Registry (file-backed under Mono); a print queue's
// key is answered from the machine file (PrintQueueCommands.RegistryValue).
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Standin.LocalService
{
    /// <summary>
    /// Registry commands of WindowsRegistryService; key paths begin with the hive's full name.
    /// </summary>
    public static class RegistryCommands
    {
        public const string WindowsRegistryService = "WindowsRegistryService";

        private static readonly Dictionary<string, RegistryKey> Hives = new Dictionary<string, RegistryKey>(StringComparer.OrdinalIgnoreCase)
        {
            { "HKEY_LOCAL_MACHINE", Registry.LocalMachine },
            { "HKEY_CURRENT_USER", Registry.CurrentUser },
            { "HKEY_CLASSES_ROOT", Registry.ClassesRoot },
            { "HKEY_USERS", Registry.Users },
            { "HKEY_CURRENT_CONFIG", Registry.CurrentConfig }
        };

        /// <summary>
        /// Windows' REG_* numbers of the value kinds.
        /// </summary>
        private static readonly Dictionary<RegistryValueKind, int> Types = new Dictionary<RegistryValueKind, int>
        {
            { RegistryValueKind.String, 1 },
            { RegistryValueKind.ExpandString, 2 },
            { RegistryValueKind.Binary, 3 },
            { RegistryValueKind.DWord, 4 },
            { RegistryValueKind.MultiString, 7 },
            { RegistryValueKind.QWord, 11 }
        };

        public static void Register()
        {
            ServiceHost.Add(WindowsRegistryService, 0, p =>
            {
                JObject queueValue = PrintQueueCommands.RegistryValue(MachineFile.Load(), SystemCommands.Required(p, "keyPath"), (string)p["valueName"] ?? "");
                if (queueValue != null)
                {
                    return queueValue;
                }
                using (RegistryKey key = Open(p, false))
                {
                    string name = (string)p["valueName"] ?? "";
                    object data = key?.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    if (data == null)
                    {
                        return new JObject { ["dataType"] = 0, ["dataValue"] = null };
                    }
                    RegistryValueKind kind = key.GetValueKind(name);
                    JToken value = kind == RegistryValueKind.DWord ? unchecked((uint)(int)data)
                        : kind == RegistryValueKind.QWord ? unchecked((ulong)(long)data)
                        : JToken.FromObject(data);
                    return new JObject { ["dataType"] = Types.TryGetValue(kind, out int type) ? type : 0, ["dataValue"] = value };
                }
            });
            ServiceHost.Add(WindowsRegistryService, 1, p =>
            {
                using (RegistryKey key = Open(p, false))
                {
                    return new JObject { ["keys"] = new JArray(key?.GetSubKeyNames() ?? new string[0]) };
                }
            });
            ServiceHost.Add(WindowsRegistryService, 2, p =>
            {
                using (RegistryKey key = Open(p, false))
                {
                    return key != null;
                }
            });
            ServiceHost.Add(WindowsRegistryService, 3, p =>
            {
                using (RegistryKey key = Open(p, true))
                {
                    string name = (string)p["valueName"] ?? "";
                    if (key == null || !key.GetValueNames().Contains(name, StringComparer.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                    key.DeleteValue(name);
                    return true;
                }
            });
        }

        /// <summary>
        /// Opens the request's key (null when it does not exist); an unknown hive is the service's
        /// InternalError.
        /// </summary>
        private static RegistryKey Open(JObject request, bool writable)
        {
            string path = SystemCommands.Required(request, "keyPath").Trim('\\');
            int slash = path.IndexOf('\\');
            string hive = slash < 0 ? path : path.Substring(0, slash);
            if (!Hives.TryGetValue(hive, out RegistryKey root))
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "unknown hive " + hive);
            }
            return slash < 0 ? root.OpenSubKey("", writable) : root.OpenSubKey(path.Substring(slash + 1), writable);
        }
    }
}
