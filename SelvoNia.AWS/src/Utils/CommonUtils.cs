using System;

namespace SelvoNia.Utils
{
    /// <summary>
    /// Names of the service manager reached by reflection, and the facts about the OS that paths depend on.
    /// </summary>
    internal static class CommonUtils
    {
        /// <summary>
        /// The service manager's assembly, loaded by name.
        /// </summary>
        internal const string ServiceManagerDll = "HP.SupportFramework.ServiceManager";

        /// <summary>
        /// The service manager's singleton type: static Instance, instance GetSpecificHostAndKey(string).
        /// </summary>
        internal const string ServiceInterfaceClass = "HP.SupportFramework.ServiceManager.ServiceInterface";

        /// <summary>
        /// Whether the OS is 64-bit.
        /// </summary>
        internal static bool Is64BitSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// The registry segment under Software where 32-bit programs keep their keys on a 64-bit OS
        /// ("Wow6432Node\"), or "" on a 32-bit OS.
        /// </summary>
        internal static string Get64BitPath()
        {
            return Is64BitSystem() ? @"Wow6432Node\" : string.Empty;
        }
    }
}
