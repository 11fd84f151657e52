/*
 * Runs a detection through the local service, then prints the scan count and every device key
 * saved under the devices registry key.
 */
using RENROTOR.Utils;
using System;

namespace Example
{
    /// <summary>
    /// RENROTOR: detects the printers through the local service and shows what was saved to the
    /// registry.
    /// </summary>
    public static class RenrotorExample
    {
        public static void Run()
        {
            // .Result blocks until the detection ends and rethrows a failure as
            // AggregateException.
            Console.WriteLine("detection status: " + new DeviceDetectionHSA().StartDeviceDetection(30).Result);
            RegistryHelper9 registry = new RegistryHelper9();
            // An empty device key reads the value from the devices key itself rather than a device
            // subkey.
            Console.WriteLine("devices scanned: " + registry.GetValueForDevice("", "DevicesScanned"));
            // When the devices key does not exist, there are no keys and the loop prints nothing.
            foreach (string device in registry.GetDeviceKeys())
            {
                // Active must equal "True", the string bool.ToString wrote. A missing value reads
                // as null and shows "(inactive)".
                Console.WriteLine("saved device: " + registry.GetValueForDevice(device, "SerialNumber") + ", " + registry.GetValueForDevice(device, "ProductNumber") + ", "
                    + registry.GetValueForDevice(device, "ProductName") + " at " + registry.GetValueForDevice(device, "IpAddress") + " via " + registry.GetValueForDevice(device, "DetectMethod")
                    + (registry.GetValueForDevice(device, "IsDefaultPrinter") == "True" ? " (default printer)" : "")
                    + (registry.GetValueForDevice(device, "Active") == "True" ? "" : " (inactive)"));
            }
        }
    }
}
