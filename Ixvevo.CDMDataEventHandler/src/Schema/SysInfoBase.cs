/*
 * Data class for the host computer: hardware, operating system, locale and screen details. The
 * constructor sets every descriptive field to "unknown" and sysUuid to a zero GUID, leaving only
 * id and version null. InitializeTelemetry overwrites osName with its operatingSystem argument and
 * replaces sysUuid only when a usable value is given. It then serializes with default settings, so
 * null fields appear as JSON nulls.
 */
namespace Ixvevo.CDMDataEventHandler.Schema
{
    /// <summary>
    /// SysInfo Base event class
    /// </summary>
    public class SysInfoBase
    {
        public string id { get; set; }
        public string version { get; set; }
        public string sysUuid { get; set; }
        public string sysArchitecture { get; set; }
        public string sysBattery { get; set; }
        public string sysTouchEnabled { get; set; }
        public string sysManufacturer { get; set; }
        public string sysModelName { get; set; }
        public string sysCategory { get; set; }
        public string sysSKU { get; set; }
        public string osName { get; set; }
        public string osCountry { get; set; }
        public string osLanguage { get; set; }
        public string osArchitecture { get; set; }
        public string osVersion { get; set; }
        public string screenResolution { get; set; }

        public SysInfoBase()
        {
            sysUuid = "00000000-0000-0000-0000-000000000000";
            sysArchitecture = "unknown";
            sysBattery = "unknown";
            sysTouchEnabled = "unknown";
            sysManufacturer = "unknown";
            sysModelName = "unknown";
            sysCategory = "unknown";
            sysSKU = "unknown";
            osName = "unknown";
            osCountry = "unknown";
            osLanguage = "unknown";
            osArchitecture = "unknown";
            osVersion = "unknown";
            screenResolution = "unknown";
        }
    }
}
