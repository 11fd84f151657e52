// Stand-in for Windows.Devices.Input.PointerDevice: the pointing devices the kernel lists in
// /proc/bus/input/devices.
using System;
using System.Collections.Generic;
using System.IO;

namespace Windows.Devices.Input
{
    /// <summary>
    /// One pointing device attached to this computer.
    /// </summary>
    public class PointerDevice
    {
        public PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Touch screens (multi-touch absolute axes) and mice (relative axes) from the kernel's
        /// input device list; none when the list cannot be read.
        /// </summary>
        public static IReadOnlyList<PointerDevice> GetPointerDevices()
        {
            List<PointerDevice> devices = new List<PointerDevice>();
            string list = File.Exists("/proc/bus/input/devices") ? File.ReadAllText("/proc/bus/input/devices") : "";
            foreach (string block in list.Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = "";
                ulong abs = 0;
                bool relative = false;
                foreach (string line in block.Split('\n'))
                {
                    if (line.StartsWith("N: Name="))
                    {
                        name = line.Substring(8).ToLowerInvariant();
                    }
                    else if (line.StartsWith("B: ABS="))
                    {
                        string[] words = line.Substring(7).Trim().Split(' ');
                        abs = Convert.ToUInt64(words[words.Length - 1], 16);
                    }
                    else if (line.StartsWith("B: REL="))
                    {
                        relative = true;
                    }
                }
                // Bit 0x35 is ABS_MT_POSITION_X: a touch surface; a touchpad moves a cursor instead.
                if ((abs & (1UL << 0x35)) != 0 && !name.Contains("touchpad"))
                {
                    devices.Add(new PointerDevice { PointerDeviceType = name.Contains("pen") || name.Contains("stylus") ? PointerDeviceType.Pen : PointerDeviceType.Touch });
                }
                else if (relative || name.Contains("touchpad"))
                {
                    devices.Add(new PointerDevice { PointerDeviceType = PointerDeviceType.Mouse });
                }
            }
            return devices;
        }
    }
}
