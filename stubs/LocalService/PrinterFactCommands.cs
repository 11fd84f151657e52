// Stand-in for the local privileged service: the PsdrService commands that read facts from a
// printer (serial and product number, its other IP address, LEDM support, WSD discovery by serial
// number), answered from the machine file's "printers" entries as the printer would answer them.
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System.Linq;

namespace Standin.LocalService
{
    /// <summary>
    /// Printer fact commands of PsdrService.
    /// </summary>
    public static class PrinterFactCommands
    {
        /// <summary>
        /// Answers of the LEDM support command: unknown (no printer answers), supported, not supported.
        /// </summary>
        public const uint LedmUnknown = 0, LedmSupported = 1, LedmNotSupported = 2;

        public static void Register()
        {
            string psdr = PrintQueueCommands.PsdrService;
            ServiceHost.Add(psdr, 15, p =>
            {
                JObject machine = MachineFile.Load();
                // WSD discovery runs in the function discovery provider host.
                JObject printer = NtServiceCommands.IsRunning(machine, "fdPHost")
                    ? MachineFile.Section(machine, "printers").OfType<JObject>().FirstOrDefault(q => PrintQueueCommands.Same(q["serialNumber"], SystemCommands.Required(p, "SerialNumber")))
                    : null;
                if (printer == null)
                {
                    throw new ServiceError(PsdrServiceErrors.InstallTimeoutError, "no printer with serial number " + p["SerialNumber"] + " was discovered");
                }
                return new JObject
                {
                    ["UUId"] = printer["uuid"],
                    ["printerName"] = printer["modelName"],
                    ["modelNumber"] = printer["modelNumber"],
                    ["SerialNumber"] = printer["serialNumber"],
                    ["ipAddress"] = "http://" + printer["ipAddress"] + ":3911/" + printer["uuid"]
                };
            });
            ServiceHost.Add(psdr, 35, p =>
            {
                JObject printer = LedmPrinter(p);
                return new JObject { ["SerialNumber"] = printer["serialNumber"], ["ProductNumber"] = printer["productNumber"] };
            });
            ServiceHost.Add(psdr, 36, p =>
            {
                JObject printer = LedmPrinter(p);
                return Address(p).Contains(":") ? printer["ipAddress"] : printer["ipv6Address"];
            });
            ServiceHost.Add(psdr, 37, p =>
            {
                JObject printer = Printer(MachineFile.Load(), Address(p));
                return printer == null ? LedmUnknown : (bool?)printer["ledm"] == false ? LedmNotSupported : LedmSupported;
            });
        }

        /// <summary>
        /// The request's address without brackets or IPv6 zone.
        /// </summary>
        private static string Address(JObject request)
        {
            return SystemCommands.Required(request, "ipAddress").Trim('[', ']').Split('%')[0];
        }

        private static JObject Printer(JObject machine, string address)
        {
            return MachineFile.Section(machine, "printers").OfType<JObject>().FirstOrDefault(q => PrintQueueCommands.Same(q["ipAddress"], address) || PrintQueueCommands.Same(q["ipv6Address"], address));
        }

        /// <summary>
        /// The printer at the request's address that answers LEDM, or the service's InternalError.
        /// </summary>
        private static JObject LedmPrinter(JObject request)
        {
            JObject printer = Printer(MachineFile.Load(), Address(request));
            if (printer == null || (bool?)printer["ledm"] == false)
            {
                throw new ServiceError(PsdrServiceErrors.InternalError, "no LEDM printer answers at " + request["ipAddress"]);
            }
            return printer;
        }
    }
}
