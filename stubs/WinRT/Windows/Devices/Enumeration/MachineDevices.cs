// Stand-in support for Windows.Devices.Enumeration: the devices of the machine file as PnP objects
// with Windows' property keys. Read from the file on each search, so a queue the local service
// stand-in adds or deletes shows at once.
//   Device interfaces: one per "printQueues" entry (printer interface class), one per USB printer.
//   Devices: the "deviceNodes" (plus a print queue node for each queue that has none), and one WSD
//   device per printer of "printers" that lists the WSD channel.
//   Device containers: one per printer of "printers" ({uuid}), and this PC's own container that
//   holds the queues of no printer.
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Windows.Devices.Enumeration.Pnp;

namespace Windows.Devices.Enumeration
{
    /// <summary>
    /// Builds the PnP objects of the machine file.
    /// </summary>
    internal static class MachineDevices
    {
        internal const string PrinterInterfaceClass = "{0ecef634-6ef0-472a-8085-5ad023ecbccd}";
        internal const string UsbPrintInterfaceClass = "{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
        internal const string ThisPcContainer = "{00000000-0000-0000-ffff-ffffffffffff}";
        private const string PrinterClassGuid = "{4d36e979-e325-11ce-bfc1-08002be10318}";
        private const string UsbClassGuid = "{36fc9e60-c465-11cf-8056-444553540000}";
        private const uint DefaultVendorId = 0x03F0;

        /// <summary>
        /// Every PnP object of the machine file.
        /// </summary>
        internal static List<PnpObject> Load()
        {
            JObject machine = MachineFile.Load();
            List<JObject> printers = MachineFile.Section(machine, "printers").OfType<JObject>().ToList();
            List<JObject> nodes = MachineFile.Section(machine, "deviceNodes").OfType<JObject>().ToList();
            List<PnpObject> objects = new List<PnpObject>();

            foreach (JObject queue in MachineFile.Section(machine, "printQueues").OfType<JObject>())
            {
                string name = (string)queue["printerName"];
                JObject printer = PrinterOfQueue(machine, printers, queue);
                string container = printer == null ? ThisPcContainer : Braced((string)printer["uuid"]);
                JObject node = nodes.FirstOrDefault(n => Same(n["printerName"], name));
                string instanceId = (string)node?["deviceId"] ?? @"SWD\PRINTENUM\" + Braced(printer != null ? (string)printer["uuid"] : NameGuid(name)).ToUpperInvariant();
                objects.Add(new PnpObject(InterfaceId(instanceId, PrinterInterfaceClass), PnpObjectType.DeviceInterface, new Dictionary<string, object>
                {
                    ["System.Devices.InterfaceClassGuid"] = PrinterInterfaceClass,
                    ["System.Devices.InterfaceEnabled"] = true,
                    ["System.ItemNameDisplay"] = name,
                    ["System.Devices.DeviceInstanceId"] = instanceId,
                    ["System.Devices.ContainerId"] = container,
                    ["System.DeviceInterface.PrinterName"] = name,
                    ["System.DeviceInterface.PrinterDriverName"] = (string)queue["driverName"],
                    ["System.DeviceInterface.PrinterPortName"] = (string)queue["portName"],
                }, (bool?)queue["isDefault"] == true));
                if (node == null)
                {
                    node = new JObject
                    {
                        ["deviceId"] = instanceId,
                        ["deviceClass"] = "Printer",
                        ["hardwareIds"] = new JArray(@"PRINTENUM\" + Braced(printer != null ? (string)printer["uuid"] : NameGuid(name)), @"PRINTENUM\LocalPrintQueue"),
                        ["present"] = true,
                        ["problemCode"] = 0,
                        ["printerName"] = name
                    };
                    nodes.Add(node);
                }
                node["containerId"] = container;
                node["queue"] = queue;
            }

            foreach (JObject node in nodes)
            {
                objects.Add(Node(machine, node));
            }

            foreach (JObject printer in printers)
            {
                string container = Braced((string)printer["uuid"]);
                objects.Add(new PnpObject(container, PnpObjectType.DeviceContainer, new Dictionary<string, object>
                {
                    ["System.ItemNameDisplay"] = (string)printer["name"] ?? (string)printer["modelName"],
                    ["System.Devices.ModelName"] = (string)printer["modelName"],
                    ["System.Devices.ModelNumber"] = (string)printer["modelNumber"],
                    ["System.Devices.Connected"] = true,
                }));
                List<string> channels = (printer["channels"] as JArray ?? new JArray()).Select(c => (string)c).ToList();
                if (channels.Contains("WSD", StringComparer.OrdinalIgnoreCase))
                {
                    objects.Add(Wsd(printer, container));
                }
                JObject usbNode = nodes.FirstOrDefault(n => Same(n["deviceClass"], "USB") && ((string)n["deviceId"]).EndsWith(@"\" + printer["serialNumber"], StringComparison.OrdinalIgnoreCase));
                if (usbNode != null || channels.Contains("USB", StringComparer.OrdinalIgnoreCase))
                {
                    objects.Add(Usb(printer, usbNode, container));
                }
            }

            objects.Add(new PnpObject(ThisPcContainer, PnpObjectType.DeviceContainer, new Dictionary<string, object>
            {
                ["System.ItemNameDisplay"] = Environment.MachineName,
                ["System.Devices.Connected"] = true,
            }));
            return objects;
        }

        /// <summary>
        /// A device node with its driver's properties (for a print queue node, the queue's driver).
        /// </summary>
        private static PnpObject Node(JObject machine, JObject node)
        {
            string instanceId = (string)node["deviceId"];
            bool printQueueNode = instanceId.StartsWith(@"SWD\PRINTENUM\", StringComparison.OrdinalIgnoreCase);
            string[] hardwareIds = (node["hardwareIds"] as JArray ?? new JArray()).Select(h => (string)h).ToArray();
            bool problem = ((int?)node["problemCode"] ?? 0) != 0;
            Dictionary<string, object> properties = new Dictionary<string, object>
            {
                ["System.Devices.DeviceInstanceId"] = instanceId,
                ["System.ItemNameDisplay"] = (string)node["printerName"] ?? (string)node["description"],
                ["{A45C254E-DF1C-4EFD-8020-67D146A850E0},14"] = (string)node["printerName"] ?? (string)node["description"],
                ["System.Devices.HardwareIds"] = hardwareIds,
                ["System.Devices.Present"] = (bool?)node["present"] != false,
                ["System.Devices.DeviceHasProblem"] = problem,
                ["System.Devices.NotWorkingProperly"] = problem,
                ["{A45C254E-DF1C-4EFD-8020-67D146A850E0},9"] = (string)node["deviceClass"],
                ["{A45C254E-DF1C-4EFD-8020-67D146A850E0},10"] = Same(node["deviceClass"], "USB") ? UsbClassGuid : Same(node["deviceClass"], "Printer") ? PrinterClassGuid : null,
                ["{A45C254E-DF1C-4EFD-8020-67D146A850E0},36"] = (bool?)node["present"] != false ? 0u : 3u,
                ["System.Devices.ContainerId"] = (string)node["containerId"] ?? ThisPcContainer,
            };
            if (printQueueNode)
            {
                properties["System.Devices.Parent"] = @"SWD\PRINTENUM\PrintQueues";
                properties["System.Devices.CategoryIds"] = new[] { "PrintFax.Printer" };
            }
            if (node["queue"] is JObject queue)
            {
                string portType = (string)MachineFile.Section(machine, "ports").FirstOrDefault(p => Same(p["portName"], queue["portName"]))?["portType"];
                properties["System.Devices.IsNetworkConnected"] = portType == "tcpip";
                JObject driver = MachineFile.Section(machine, "drivers").OfType<JObject>().FirstOrDefault(d => Same(d["driverName"], queue["driverName"]));
                if (driver != null)
                {
                    List<string> driverIds = (driver["hardwareIds"] as JArray ?? new JArray()).Select(h => (string)h).ToList();
                    properties["{A8B865DD-2E3D-4094-AD97-E593A70C75D6},3"] = (string)driver["driverVersion"];
                    properties["{A8B865DD-2E3D-4094-AD97-E593A70C75D6},4"] = (string)driver["driverName"];
                    properties["{A8B865DD-2E3D-4094-AD97-E593A70C75D6},5"] = Path.GetFileName(((string)driver["driverInfPath"] ?? "").Replace('\\', '/'));
                    properties["{A8B865DD-2E3D-4094-AD97-E593A70C75D6},8"] = hardwareIds.FirstOrDefault(h => driverIds.Contains(h, StringComparer.OrdinalIgnoreCase)) ?? hardwareIds.FirstOrDefault();
                }
            }
            return new PnpObject(instanceId, PnpObjectType.Device, properties);
        }

        /// <summary>
        /// The WSD device of a network printer: its friendly name is "host (model)".
        /// </summary>
        private static PnpObject Wsd(JObject printer, string container)
        {
            string instanceId = @"SWD\DAFWSDProvider\urn:uuid:" + printer["uuid"];
            List<string> addresses = new List<string> { (string)printer["ipAddress"] };
            if ((bool?)printer["ipv6Enabled"] == true && printer["ipv6Address"] != null)
            {
                addresses.Add((string)printer["ipv6Address"]);
            }
            return new PnpObject(instanceId, PnpObjectType.Device, new Dictionary<string, object>
            {
                ["System.Devices.DeviceInstanceId"] = instanceId,
                ["System.ItemNameDisplay"] = printer["hostName"] + " (" + printer["modelName"] + ")",
                ["System.Devices.HardwareIds"] = new[] { @"WSD\" + printer["uuid"] },
                ["System.Devices.ModelName"] = (string)printer["modelName"],
                ["System.Devices.ModelNumber"] = (string)printer["modelNumber"],
                ["System.Devices.SerialNumber"] = (string)printer["serialNumber"],
                ["System.Devices.IpAddress"] = addresses.ToArray(),
                ["System.Devices.ContainerId"] = container,
                ["System.Devices.Present"] = true,
            });
        }

        /// <summary>
        /// The USB printing interface of a printer on USB; vendor and product id from its USB
        /// device node, else from "usbVendorId"/"usbProductId".
        /// </summary>
        private static PnpObject Usb(JObject printer, JObject usbNode, string container)
        {
            string nodeId = (string)usbNode?["deviceId"] ?? "";
            // Without a USB node or usbVendorId and usbProductId, the vendor and product ids fall
            // back to fixed values here, while Windows reads them from the attached device.
            uint vendorId = HexAfter(nodeId, "VID_") ?? (uint?)printer["usbVendorId"] ?? DefaultVendorId;
            uint productId = HexAfter(nodeId, "PID_") ?? (uint?)printer["usbProductId"] ?? 0;
            string instanceId = usbNode != null ? nodeId : $@"USB\VID_{vendorId:X4}&PID_{productId:X4}\{printer["serialNumber"]}";
            return new PnpObject(InterfaceId(instanceId, UsbPrintInterfaceClass), PnpObjectType.DeviceInterface, new Dictionary<string, object>
            {
                ["System.Devices.InterfaceClassGuid"] = UsbPrintInterfaceClass,
                ["System.Devices.InterfaceEnabled"] = true,
                ["System.ItemNameDisplay"] = (string)printer["modelName"],
                ["System.Devices.DeviceInstanceId"] = instanceId,
                ["System.Devices.ContainerId"] = container,
                ["System.DeviceInterface.WinUsb.UsbVendorId"] = vendorId,
                ["System.DeviceInterface.WinUsb.UsbProductId"] = productId,
                ["System.Devices.SerialNumber"] = (string)printer["serialNumber"],
            });
        }

        /// <summary>
        /// The printer whose address the queue's port names.
        /// </summary>
        private static JObject PrinterOfQueue(JObject machine, List<JObject> printers, JObject queue)
        {
            JToken port = MachineFile.Section(machine, "ports").FirstOrDefault(p => Same(p["portName"], queue["portName"]));
            string address = (string)port?["ipAddress"];
            // A printer that moved to another address stays the queue's through the queue's device node.
            JToken node = MachineFile.Section(machine, "deviceNodes").FirstOrDefault(n => Same(n["printerName"], queue["printerName"]));
            return (string.IsNullOrEmpty(address) ? null : printers.FirstOrDefault(p => Same(p["ipAddress"], address) || Same(p["ipv6Address"], address)))
                ?? printers.FirstOrDefault(p => node != null && p["uuid"] != null && ((string)node["deviceId"]).IndexOf((string)p["uuid"], StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private static uint? HexAfter(string id, string prefix)
        {
            int at = id.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);
            return at < 0 || id.Length < at + prefix.Length + 4 ? (uint?)null : Convert.ToUInt32(id.Substring(at + prefix.Length, 4), 16);
        }

        private static string InterfaceId(string instanceId, string interfaceClass)
        {
            return @"\\?\" + instanceId.Replace('\\', '#') + "#" + interfaceClass;
        }

        private static string Braced(string guid)
        {
            return "{" + guid.Trim('{', '}').ToLowerInvariant() + "}";
        }

        /// <summary>
        /// A GUID that stays the same for the same queue name.
        /// </summary>
        private static string NameGuid(string name)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name ?? ""))).ToString();
            }
        }

        private static bool Same(JToken a, string b)
        {
            return string.Equals((string)a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static bool Same(JToken a, JToken b)
        {
            return string.Equals((string)a, (string)b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
