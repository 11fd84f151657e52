// Stand-in for the local privileged service: the DeviceDetectionService command behind the Bridge's
// DeviceDetectionSDK. It detects the machine file's "printers" on the channels each printer lists
// under "channels" (USB, SNMP, SLP, WSD); a top-level "deviceDetectionDelayMs" slows it down.
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System.Linq;
using System.Threading;

namespace Standin.LocalService
{
    /// <summary>
    /// The device detection command.
    /// </summary>
    public static class DeviceDetectionCommands
    {
        public const string DeviceDetectionService = "DeviceDetectionService";

        public static void Register()
        {
            ServiceHost.Add(DeviceDetectionService, 0, Detect);
        }

        /// <summary>
        /// The printers found on the enabled channels, each with the channels it was found on.
        /// </summary>
        private static JToken Detect(JObject request)
        {
            JObject machine = MachineFile.Load();
            Thread.Sleep((int?)machine["deviceDetectionDelayMs"] ?? 0);
            string[] enabled = new[] { "USB", "SNMP", "SLP", "WSD" }.Where(c => (bool?)request["enable" + c] == true).ToArray();
            JArray devices = new JArray();
            foreach (JObject printer in MachineFile.Section(machine, "printers").OfType<JObject>())
            {
                string[] found = (printer["channels"] ?? new JArray()).Select(c => ((string)c).ToUpperInvariant()).Where(enabled.Contains).ToArray();
                if (found.Length == 0)
                {
                    continue;
                }
                devices.Add(new JObject
                {
                    ["SerialNumber"] = printer["serialNumber"],
                    ["ModelNumber"] = printer["productNumber"] ?? printer["modelNumber"],
                    ["ModelName"] = printer["modelName"],
                    // A printer found on USB only has no network address.
                    ["IpAddress"] = found.Any(c => c != "USB") ? printer["ipAddress"] : null,
                    ["Connections"] = new JArray(found)
                });
            }
            return new JObject { ["DeviceObject"] = devices };
        }
    }
}
