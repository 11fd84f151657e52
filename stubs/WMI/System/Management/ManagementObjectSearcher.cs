// Stand-in for System.Management.ManagementObjectSearcher (WMI queries), answering
// "SELECT <properties> FROM <class>" for the classes the code queries from this machine's facts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Runs one WQL query against this machine.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        /// <summary>
        /// The instances of the queried class, each holding the selected properties.
        /// </summary>
        public IEnumerable<ManagementObject> Get()
        {
            Match match = Regex.Match(query ?? "", @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new ArgumentException("Invalid query: " + query);
            }
            Dictionary<string, object> instance = ReadClass(match.Groups[2].Value);
            string[] selected = match.Groups[1].Value.Split(',').Select(p => p.Trim()).ToArray();
            Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> property in instance)
            {
                if (selected.Contains("*") || selected.Contains(property.Key, StringComparer.OrdinalIgnoreCase))
                {
                    properties[property.Key] = property.Value;
                }
            }
            return new[] { new ManagementObject(properties) };
        }

        /// <summary>
        /// The properties of the one instance of a class, read from this machine.
        /// </summary>
        private static Dictionary<string, object> ReadClass(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_computersystemproduct":
                    return new Dictionary<string, object> { { "UUID", ReadUuid() } };
                case "win32_processor":
                    return new Dictionary<string, object> { { "Architecture", ReadArchitecture() } };
                case "win32_operatingsystem":
                    return new Dictionary<string, object> { { "Caption", ReadOsRelease("PRETTY_NAME") ?? Environment.OSVersion.VersionString } };
                default:
                    throw new NotSupportedException("Invalid class: " + className);
            }
        }

        /// <summary>
        /// The firmware's product UUID, or the machine id laid out as a UUID.
        /// </summary>
        private static string ReadUuid()
        {
            string uuid = ReadFirstLine("/sys/class/dmi/id/product_uuid");
            if (string.IsNullOrEmpty(uuid))
            {
                string machineId = ReadFirstLine("/etc/machine-id");
                uuid = string.IsNullOrEmpty(machineId) ? null : Guid.ParseExact(machineId, "N").ToString("D");
            }
            return uuid?.ToUpperInvariant();
        }

        /// <summary>
        /// The Win32_Processor architecture code of this machine's processor.
        /// </summary>
        private static ushort ReadArchitecture()
        {
            switch (RuntimeInformation.OSArchitecture)
            {
                case Architecture.X86:
                    return 0;
                case Architecture.Arm:
                    return 5;
                case Architecture.Arm64:
                    return 12;
                default:
                    return 9;
            }
        }

        private static string ReadOsRelease(string key)
        {
            foreach (string line in File.Exists("/etc/os-release") ? File.ReadAllLines("/etc/os-release") : new string[0])
            {
                if (line.StartsWith(key + "="))
                {
                    return line.Substring(key.Length + 1).Trim('"');
                }
            }
            return null;
        }

        private static string ReadFirstLine(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Dispose()
        {
        }
    }
}
