using System;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Registry locations and value names read when matching print queues to devices. Paths
    /// starting with HKEY_LOCAL_MACHINE carry the hive name, while Win32RegistryPrinterPath is
    /// relative to the hive, so the two forms are not interchangeable.
    /// </summary>
    class RegistryConstants
    {
        /// <summary>
        /// Printer specific path for NLP
        /// If the below registry path will change, then we have to change the path.
        /// </summary>
        public const string Win32RegistryPrinterPath = @"SYSTEM\CurrentControlSet\Control\Print\Printers\";

        /// <summary>
        /// NLP Registry paths
        /// </summary>
        public const string RegistryControlPrintPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\";


        /// <summary>
        /// ENUM path which stores VID/PID of all connected devices
        /// </summary>
        public const string RegistryEnumPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\";

        /// <summary>
        /// RegistryPrinterPath
        /// </summary>
        public const string RegistryPrinterPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Printers\";

        /// <summary>
        /// RegistryPortsPath
        /// </summary>
        public const string RegistryPortsPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\";

        /// <summary>
        /// Registry USB path
        /// </summary>
        public const string RegistryUsbPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\";

        /// <summary>
        /// RegistryPrintEnumPath
        /// </summary>
        public const string RegistryPrintEnumPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\SWD\PRINTENUM\";

        /// <summary>
        /// The two WSD paths differ only in the "uuid:" part, so a lookup can be tried with and
        /// without that prefix; both end mid-name and expect an identifier appended directly.
        /// </summary>
        public const string RegistryWsdContainerIdPath1 = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\SWD\DAFWSDProvider\urn:uuid:";
        public const string RegistryWsdContainerIdPath2 = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\SWD\DAFWSDProvider\urn:";
        /// <summary>
        /// Ends with a backslash, so the IPP device key name is appended without a separator.
        /// </summary>
        public const string RegistryIppContainerIdPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\SWD\IPP\";


        /// <summary>
        /// RegistryLocalMachineSoftwarePath
        /// </summary>
        public const string RegistryLocalMachineSoftwarePath = @"HKEY_LOCAL_MACHINE\SOFTWARE\";

        /// <summary>
        /// RegistryHPPrintScanDoctorPath
        /// </summary>
        public const string RegistryHPPrintScanDoctorPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\HP\HPPrintScanDoctor";

        /// <summary>
        /// DeviceInstanceId
        /// </summary>
        public const string DeviceInstanceId = "DeviceInstanceId";

        /// <summary>
        /// ContainerID
        /// </summary>
        public const string ContainerID = "ContainerID";

        /// <summary>
        /// LocationInformation
        /// </summary>
        public const string LocationInformation = "LocationInformation";

        /// <summary>
        /// FriendlyName
        /// </summary>
        public const string FriendlyName = "FriendlyName";

        /// <summary>
        /// HostName
        /// </summary>
        public const string HostName = "HostName";

        /// <summary>
        /// HardwareID
        /// </summary>
        public const string HardwareID = "HardwareID";

        /// <summary>
        /// PrinterDriver
        /// </summary>
        public const string PrinterDriver = "Printer Driver";

        /// <summary>
        /// Mfg
        /// </summary>
        public const string Mfg = "Mfg";

        /// <summary>
        /// Port
        /// </summary>
        public const string Port = "Port";

        /// <summary>
        /// QueueInstanceId
        /// </summary>
        public const string QueueInstanceId = "QueueInstanceId";

        /// <summary>
        /// VendorId
        /// </summary>
        public const string VendorId = "VID_03F0";
    }
}
