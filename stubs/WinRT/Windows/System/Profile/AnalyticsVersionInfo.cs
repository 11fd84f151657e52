// Stand-in for Windows.System.Profile.AnalyticsVersionInfo: the operating system's version.
using System;

namespace Windows.System.Profile
{
    /// <summary>
    /// Version facts of the running operating system.
    /// </summary>
    public class AnalyticsVersionInfo
    {
        /// <summary>
        /// The version as a decimal number packing major, minor, build and revision into 16 bits
        /// each, highest first.
        /// </summary>
        public string DeviceFamilyVersion
        {
            get
            {
                Version version = Environment.OSVersion.Version;
                ulong packed = (Part(version.Major) << 48) | (Part(version.Minor) << 32) | (Part(version.Build) << 16) | Part(version.Revision);
                return packed.ToString();
            }
        }

        private static ulong Part(int value)
        {
            return value < 0 ? 0UL : (ulong)value & 0xFFFF;
        }
    }
}
