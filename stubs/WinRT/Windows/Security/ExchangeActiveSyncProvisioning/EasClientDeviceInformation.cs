// Stand-in for Windows.Security.ExchangeActiveSyncProvisioning.EasClientDeviceInformation: the
// system's maker, product name and SKU from the firmware tables (/sys/class/dmi/id).
using System;
using System.IO;

namespace Windows.Security.ExchangeActiveSyncProvisioning
{
    /// <summary>
    /// Identity of this computer as its firmware reports it; empty where the firmware says nothing.
    /// </summary>
    public class EasClientDeviceInformation
    {
        public string SystemManufacturer { get; } = ReadDmi("sys_vendor");

        public string SystemProductName { get; } = ReadDmi("product_name");

        public string SystemSku { get; } = ReadDmi("product_sku");

        private static string ReadDmi(string name)
        {
            string path = Path.Combine("/sys/class/dmi/id", name);
            try
            {
                return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
