/*
 * Reads machine facts for reporting: the hardware UUID, the processor and operating-system
 * architecture, and the operating-system caption, mostly through WMI queries. It also returns a
 * fixed category and screen resolution. One shared instance is built lazily behind Instance. Every
 * method except GetScreenResolution logs entry and exit. The methods that do real work wrap it in
 * try/catch and fall back to "unknown" (or SystemArchitecture.unknown) on any exception, so
 * callers always get a value rather than an error.
 */
using System;
using Ixvevo.DataCollection.Enums;
using System.Management;
using Ixvevo.DataCollection.Utils;

namespace Ixvevo.DataCollection
{
    internal class SystemInfoDotNet : SystemInfo
    {
        /// <summary>
        /// Lazy uses its default thread mode, so the instance is created once, on the first read of
        /// Instance, even if several threads read it at the same time.
        /// </summary>
        private static readonly Lazy<SystemInfo> lazy = new Lazy<SystemInfo>(() => new SystemInfoDotNet());

        public static SystemInfo Instance => lazy.Value;

        public override string GetSystemUUID()
        {
            LoggerUtil.LogEntry();
            string UUID = "unknown";
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                {
                    // If the query returns several rows, the loop keeps the last row's UUID; with
                    // no rows the result stays "unknown". A null UUID property makes ToString
                    // throw, which the catch turns into "unknown".
                    foreach (ManagementObject wmi in searcher.Get())
                    {
                        UUID = wmi["UUID"].ToString();
                    }
                }
            }
            catch(Exception ex)
            {
                LoggerUtil.LogException(ex);
                UUID = "unknown";
            }
            LoggerUtil.LogExit();
            return UUID;
        }

        public override SystemArchitecture GetSystemArchitecture()
        {
            LoggerUtil.LogEntry();
            string processorArchitecureStr = null;
            SystemArchitecture processorArchitecture = SystemArchitecture.unknown;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Architecture FROM Win32_Processor"))
                {
                    // On a machine with several processors the last row's value wins. With no rows
                    // the string stays null, the switch below matches no case and the result stays
                    // unknown.
                    foreach (ManagementObject wmi in searcher.Get())
                    {
                        processorArchitecureStr = wmi["Architecture"].ToString();
                    }
                }
                // 0 is x86 Processor
                // 1 is MIPS Processor
                // 5 is ARM Processor
                // 6 is Intel Itanium
                // 9 is x64
                switch (processorArchitecureStr)
                {
                    case "0":
                        processorArchitecture = SystemArchitecture.x86;
                        break;
                    case "1":
                        processorArchitecture = SystemArchitecture.MIPS;
                        break;
                    case "5":
                        processorArchitecture = SystemArchitecture.ARM;
                        break;
                    // Itanium is reported as unknown, the same result as any code not listed here.
                    case "6":
                        processorArchitecture = SystemArchitecture.unknown;
                        break;
                    case "9":
                        processorArchitecture = SystemArchitecture.x64;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                processorArchitecture = SystemArchitecture.unknown;
            }
            LoggerUtil.LogExit($"system architecture={processorArchitecture}");
            return processorArchitecture;
        }

        public override string GetOSArchitecture()
        {
            LoggerUtil.LogEntry();
            string OSArchitecture = "unknown";
            try
            {
                // Is64BitOperatingSystem describes the operating system, not the process, so a
                // 32-bit process on a 64-bit system still gets bit_64.
                if (Environment.Is64BitOperatingSystem)
                {
                    OSArchitecture = Constants.OSArchitecture64;
                }
                else
                {
                    OSArchitecture = Constants.OSArchitecture32;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                OSArchitecture = "unknown";
            }
            LoggerUtil.LogExit("OS Architecture=" + OSArchitecture);
            return OSArchitecture;
        }

        public override string GetOSName()
        {
            LoggerUtil.LogEntry();
            string OSName = "unknown";
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
                {
                    // Keeps the caption of the last row returned.
                    foreach (ManagementObject wmi in searcher.Get())
                    {
                        OSName = wmi["Caption"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                OSName = "unknown";
            }
            LoggerUtil.LogExit("System OS Name=" + OSName);
            return OSName;
        }

        public override string GetSystemCategory()
        {
            LoggerUtil.LogEntry();
             // Always "desktop"; no query is made.
             string systemCategory = "desktop";
            LoggerUtil.LogExit("System Category =" + systemCategory);
            return systemCategory;
        }

        public override string GetScreenResolution()
        {
            // Returns a constant and, unlike the other methods, writes no log entries.
            return "unknown";
        }
    }
}
