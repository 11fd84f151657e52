/*
 * Runs one discovery and prints every detected device and the Wi-Fi Direct model names. It then
 * takes the first network printer and asks it for its status and ink levels; without a network
 * printer it stops after the listing.
 */
using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Enums;
using System;
using System.Linq;

namespace Example
{
    /// <summary>
    /// PrintScanDoctor: discovers the sample printers (USB, WSD, Wi-Fi Direct) and prints the first
    /// network printer's status and ink levels (printer stand-in, local service and WinRT stand-ins).
    /// </summary>
    public static class PrinterExample
    {
        public static void Run()
        {
            PrintScanDoctor psd = new PrintScanDoctor();
            PsdrDeviceDetectionResponse found = psd.DiscoverOnlinePrinters();
            // A null device list becomes an empty one, so the loop prints nothing rather than
            // throwing.
            foreach (HPDevice device in found.DetectedDeviceList ?? Enumerable.Empty<HPDevice>().ToList())
            {
                // A USB device has no address to show, so its product id is printed instead of an
                // IP address.
                Console.WriteLine($"{device.Connection}: {device.ModelName} serial {device.SerialNumber} product {device.ProductNumber} {(device.Connection == DeviceConnection.Usb ? "PID " + device.ProductId : device.IpAddress)}");
            }
            Console.WriteLine("Wi-Fi Direct: " + string.Join(", ", found.PrinterModelNameList ?? Enumerable.Empty<string>().ToList()));
            // The null-conditional gives null when the list itself is null, and that skips the
            // status part.
            HPDevice printer = found.DetectedDeviceList?.FirstOrDefault(d => d.Connection == DeviceConnection.Network);
            if (printer != null)
            {
                PsdrRetrievePrinterStatusResponse status = psd.GetDeviceStatus(printer.IpAddress);
                // When deviceStatusList is null, ?. yields null and ?? substitutes an empty
                // sequence, so the line ends with an empty list.
                Console.WriteLine(printer.IpAddress + " status: " + string.Join(", ", status.deviceStatusList?.Select(s => $"{s.eStatus} ({s.eSeverity})") ?? Enumerable.Empty<string>()));
                PsdrRetrievePrinterSupplyInkLevels ink = psd.GetSupplyInkLevels(printer.IpAddress);
                // A mono device prints only its black level; any other colour type prints all four
                // levels.
                Console.WriteLine(ink.eColorType == PsdrRetrievePrinterSupplyInkLevels.DeviceColorType.MONO
                    ? $"ink: K {ink.BlackInkLevel}%"
                    : $"ink: C {ink.CyanInkLevel}% M {ink.MegentaInkLevel}% Y {ink.YellowInkLevel}% K {ink.BlackInkLevel}%");
            }
        }
    }
}
