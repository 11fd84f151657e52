/*
 * Records what a device detection found in the registry, under one key per device named by its
 * serial number, using RegistryHelper9 for every read and write. The constructor keeps only the
 * detected devices that have a serial number, and both public methods work from that list.
 * SaveHSAValuesToRegistry writes each device's detected values and Active=True, then sets
 * Active=False on every saved key this run did not find. GetAndSavePIDValuesToRegistry asks
 * networked devices that have no model number for their product number and keeps a retry flag and
 * a retry count per device. Calling SaveHSAValuesToRegistry after it would overwrite a product
 * number found that way with the empty model number, because a null value is written as "".
 */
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
    /// Saves the devices an HSA detection found to the registry, one key per device named by its
    /// serial number, with the DeviceInfo values the detection tells.
    /// </summary>
    class HPSADeviceUtils
    {
        /// <summary>
        /// Holds only devices with a non-empty serial. An empty serial would make RegistryHelper9
        /// write onto the devices key itself rather than a device subkey.
        /// </summary>
        private readonly List<DeviceDetectionObjects> devices;
        /// <summary>
        /// Every value goes under HKEY_CURRENT_USER\Software\RENROTOR\Devices, in a subkey named by
        /// the device's serial number.
        /// </summary>
        private readonly RegistryHelper9 regHelper9 = new RegistryHelper9();

        /// <param name="devices">The detected devices; null when the detection found none or failed.</param>
        public HPSADeviceUtils(List<DeviceDetectionObjects> devices)
        {
            // A null list becomes an empty one, so both methods then write nothing for this run.
            // For example, devices with serials "ABC1" and "" keep only "ABC1".
            this.devices = (devices ?? new List<DeviceDetectionObjects>()).Where(d => !string.IsNullOrEmpty(d.SerialNumber)).ToList();
        }

        /// <summary>
        /// Saves this run's devices as active; every device saved before that this run did not
        /// find is marked inactive.
        /// </summary>
        public void SaveHSAValuesToRegistry()
        {
            // One try covers the whole save. An exception on any device skips the remaining
            // devices and the inactive marking; it is logged only when debug logging is on.
            try
            {
                foreach (DeviceDetectionObjects device in devices)
                {
                    // DeviceInfo only carries the values here; nameof turns its property names
                    // into the registry value names. Connections ["USB","Network"] gives
                    // DetectMethod "USB,Network", and null gives "".
                    DeviceInfo info = new DeviceInfo
                    {
                        SerialNumber = device.SerialNumber,
                        ProductNumber = device.ModelNumber,
                        ProductName = device.ModelName,
                        IpAddress = device.IpAddress,
                        DetectMethod = string.Join(",", device.Connections ?? new List<string>()),
                        IsDefaultPrinter = device.IsDefaultPrinter,
                        Active = true
                    };
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.SerialNumber), info.SerialNumber);
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.ProductNumber), info.ProductNumber);
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.ProductName), info.ProductName);
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.IpAddress), info.IpAddress);
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.DetectMethod), info.DetectMethod);
                    // bool.ToString writes "True" or "False", and RenrotorExample compares against
                    // exactly "True".
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.IsDefaultPrinter), info.IsDefaultPrinter.ToString());
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.Active), info.Active.ToString());
                }

                // The comparison ignores case because registry key names do too, so a saved key
                // "abc1" counts as found serial "ABC1". When this run found no devices, every
                // saved key is marked inactive.
                foreach (string deviceKey in regHelper9.GetDeviceKeys().Except(devices.Select(d => d.SerialNumber), StringComparer.OrdinalIgnoreCase))
                {
                    regHelper9.SetValueForDevice(deviceKey, nameof(DeviceInfo.Active), false.ToString());
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                {
                    DebugLog.LogDebugMessage("HPSADeviceUtils - SaveHSAValuesToRegistry() - Exception: " + ex.Message, DebugLog.IndentType.None);
                }
            }
        }

        /// <summary>
        /// Asks each networked device the detection did not give a product number for its product
        /// number and saves it; a failed lookup is marked for retry and counted.
        /// </summary>
        public void GetAndSavePIDValuesToRegistry()
        {
            // Only devices with an IP address are asked; a device with neither a model number nor
            // an address is skipped and gets no retry values.
            foreach (DeviceDetectionObjects device in devices.Where(d => string.IsNullOrEmpty(d.ModelNumber) && !string.IsNullOrEmpty(d.IpAddress)))
            {
                // A fresh DeviceInfo holds just this device's serial number, lookup result and
                // retry state.
                DeviceInfo info = new DeviceInfo { SerialNumber = device.SerialNumber };
                try
                {
                    // Task.Run plus .Result blocks until the async lookup ends. A fault arrives as
                    // an AggregateException and is caught below.
                    JObject facts = Task.Run(() => PsdrHelper.GetSerialNumberAndProductNumberfromPrinterAsync(device.IpAddress)).Result;
                    // A reply without "ProductNumber" gives null, which the next line treats as a
                    // failure.
                    info.ProductNumber = (string)facts["ProductNumber"];
                    info.PIDRetry = string.IsNullOrEmpty(info.ProductNumber);
                }
                catch (Exception ex)
                {
                    info.PIDRetry = true;
                    if (DebugLog.IsDebug)
                    {
                        DebugLog.LogDebugMessage("HPSADeviceUtils - GetAndSavePIDValuesToRegistry() - Exception: " + ex.Message, DebugLog.IndentType.None);
                    }
                }

                // A second try keeps a registry failure separate from the lookup, so the loop goes
                // on to the next device.
                try
                {
                    // A missing or non-numeric count parses as 0. For example, a stored "2"
                    // becomes 3 after another failure, and any success resets it to 0.
                    int.TryParse(regHelper9.GetValueForDevice(info.SerialNumber, nameof(DeviceInfo.PIDSRetryCount)), out int retries);
                    info.PIDSRetryCount = info.PIDRetry ? retries + 1 : 0;
                    // The product number is written only on success, so a failed lookup never
                    // blanks a number saved earlier.
                    if (!info.PIDRetry)
                    {
                        regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.ProductNumber), info.ProductNumber);
                    }
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.PIDRetry), info.PIDRetry.ToString());
                    regHelper9.SetValueForDevice(info.SerialNumber, nameof(DeviceInfo.PIDSRetryCount), info.PIDSRetryCount.ToString());
                }
                catch (Exception ex)
                {
                    if (DebugLog.IsDebug)
                    {
                        DebugLog.LogDebugMessage("HPSADeviceUtils - GetAndSavePIDValuesToRegistry() - Exception: " + ex.Message, DebugLog.IndentType.None);
                    }
                }
            }
        }
    }
}
