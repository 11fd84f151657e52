using Microsoft.Win32;
using System;

namespace RENROTOR.Utils
{
    /// <summary>
    /// The version 9 registry layout of the detected devices: one key holds the values about
    /// the devices as a whole, and one subkey per device (named by its serial number) its values.
    /// </summary>
    class RegistryHelper9
    {
        /// <summary>
        /// The devices key, under HKEY_CURRENT_USER.
        /// </summary>
        public const string DevicesKeyPath = @"Software\RENROTOR\Devices";

        /// <summary>
        /// Writes a string value of a device; an empty deviceKey writes it on the devices key itself.
        /// </summary>
        public void SetValueForDevice(string deviceKey, string valueName, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(deviceKey)))
            {
                key.SetValue(valueName, value ?? string.Empty, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Reads a value of a device; null when the device or the value is not there.
        /// </summary>
        public string GetValueForDevice(string deviceKey, string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(deviceKey)))
            {
                return key?.GetValue(valueName) as string;
            }
        }

        /// <summary>
        /// The keys of the devices saved so far.
        /// </summary>
        public string[] GetDeviceKeys()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(DevicesKeyPath))
            {
                return key == null ? new string[0] : key.GetSubKeyNames();
            }
        }

        private static string KeyPath(string deviceKey)
        {
            return string.IsNullOrEmpty(deviceKey) ? DevicesKeyPath : DevicesKeyPath + @"\" + deviceKey;
        }
    }
}
