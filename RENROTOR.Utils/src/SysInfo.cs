using System;
using System.IO;

using DebugLog = HP.SupportFramework.Common.Utilities.DebugLog;

namespace RENROTOR.Utils
{
    /// <summary>
    /// Facts about this PC.
    /// </summary>
    static class SysInfo
    {
        /// <summary>
        /// Where the firmware tables name the system's manufacturer.
        /// </summary>
        private const string SystemVendorFile = "/sys/class/dmi/id/sys_vendor";

        /// <summary>
        /// The system manufacturer the firmware reports; empty when it reports none.
        /// </summary>
        public static string SystemManufacturer
        {
            get
            {
                try
                {
                    return File.Exists(SystemVendorFile) ? File.ReadAllText(SystemVendorFile).Trim() : string.Empty;
                }
                catch (Exception ex)
                {
                    if (DebugLog.IsDebug)
                    {
                        DebugLog.LogDebugMessage("SysInfo - SystemManufacturer - Exception: " + ex.Message, DebugLog.IndentType.None);
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// True when this PC is made by HP.
        /// </summary>
        public static bool IsHPMachine
        {
            get
            {
                string manufacturer = SystemManufacturer;
                return manufacturer.Equals("HP", StringComparison.OrdinalIgnoreCase)
                    || manufacturer.StartsWith("Hewlett-Packard", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
