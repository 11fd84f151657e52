using Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK.JsonObjects;
using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DebugLog = HP.SupportFramework.Common.Utilities.DebugLog;

namespace RENROTOR.Utils
{
    /// <summary>
    /// Tells which detected device is the system's default printer.
    /// </summary>
    class DefaultPrinterUtil
    {
        /// <summary>
        /// Marks the device whose address the default print queue's port points at. When the
        /// print queues cannot be read the devices are returned unmarked.
        /// </summary>
        /// <returns>The same devices, marked.</returns>
        public List<DeviceDetectionObjects> SetDefaultPrinter(List<DeviceDetectionObjects> devices)
        {
            try
            {
                JObject defaultQueue = Task.Run(() => PsdrHelper.GetPrintQueueListAsync()).Result
                    .OfType<JObject>().FirstOrDefault(q => (bool?)q["isDefault"] == true);
                if (defaultQueue == null)
                {
                    return devices;
                }

                JObject port = Task.Run(() => PsdrHelper.GetPrinterPortsListAsync()).Result
                    .OfType<JObject>().FirstOrDefault(p => string.Equals((string)p["portName"], (string)defaultQueue["portName"], StringComparison.OrdinalIgnoreCase));
                string ipAddress = (string)port?["ipAddress"];
                foreach (DeviceDetectionObjects device in devices)
                {
                    device.IsDefaultPrinter = !string.IsNullOrEmpty(ipAddress) && device.IpAddress == ipAddress;
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                {
                    DebugLog.LogDebugMessage("DefaultPrinterUtil - SetDefaultPrinter() - Exception: " + ex.Message, DebugLog.IndentType.None);
                }
            }

            return devices;
        }
    }
}
