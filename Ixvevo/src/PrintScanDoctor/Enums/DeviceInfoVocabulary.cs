using System.Collections.Generic;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Device property keys requested when print queues and their PnP objects are enumerated;
    /// each list holds the keys CommonUtil reads back from the results.
    /// </summary>
    internal static class DeviceInfoVocabulary
    {
        /// <summary>
        /// Properties of a printer device interface (print queue).
        /// </summary>
        internal static IEnumerable<string> RequestedPrintQueueAdditionalProperties { get; } = new List<string>()
        {
            "System.Devices.DeviceInstanceId",
            "System.Devices.ContainerId",
            "System.ItemNameDisplay",
            "System.DeviceInterface.PrinterDriverName",
            "System.DeviceInterface.PrinterPortName",
        };

        /// <summary>
        /// Properties of the PnP device behind a print queue: friendly name, parent, driver and
        /// problem state.
        /// </summary>
        internal static IEnumerable<string> RequestedPrintQueuePnPAdditionalProperties { get; } = new List<string>()
        {
            "{A45C254E-DF1C-4EFD-8020-67D146A850E0},14",
            "System.Devices.Parent",
            "System.Devices.IsNetworkConnected",
            "System.Devices.CategoryIds",
            "{A45C254E-DF1C-4EFD-8020-67D146A850E0},13",
            "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},2",
            "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},3",
            "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},4",
            "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},9",
            "{A45C254E-DF1C-4EFD-8020-67D146A850E0},9",
            "{A45C254E-DF1C-4EFD-8020-67D146A850E0},36",
            "System.Devices.DeviceHasProblem",
            "System.Devices.NotWorkingProperly",
            "System.DeviceInterface.PrinterDriverDirectory",
            "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},5",
            "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},8",
            "{A45C254E-DF1C-4EFD-8020-67D146A850E0},10",
        };

        /// <summary>
        /// Properties of the device container: model name and number.
        /// </summary>
        internal static IEnumerable<string> RequestedContainerPnpProperties { get; } = new List<string>()
        {
            "System.Devices.ModelName",
            "System.Devices.ModelNumber",
        };
    }
}
