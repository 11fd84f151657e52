/*
 * Reads firmware, serial number and SSID from the first printer in the machine file, then the OS
 * name and IPv4 address of this PC.
 */
using Ixvevo.DataCollection;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System;
using System.Linq;

namespace Example
{
    /// <summary>
    /// Data collection: facts read from the sample world's first printer, and facts about this PC.
    /// </summary>
    public static class DataCollectionExample
    {
        public static void Run()
        {
            // First() throws when the "printers" section is empty; Program.Run catches it and
            // reports the failure.
            JToken printer = MachineFile.Section(MachineFile.Load(), "printers").First();
            PrinterInfo printerInfo = new PrinterInfo((string)printer["ipAddress"]);
            Console.WriteLine("printer " + printer["ipAddress"] + ": firmware " + printerInfo.GetFirmwareVersion()
                + ", serial number " + printerInfo.GetSerialNumber() + ", SSID " + printerInfo.GetSSID());
            SystemInfo systemInfo = SystemInfo.GetInstance();
            Console.WriteLine("this PC: " + systemInfo.GetOSName() + ", IPv4 " + systemInfo.GetIPv4Address());
        }
    }
}
