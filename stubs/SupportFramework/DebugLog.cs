// Stand-in for the support framework's debug log (HP.SupportFramework.Common.Utilities.DebugLog), called by
// RENROTOR.Utils and SelvoNia.AWS: messages go to the file named by env STANDIN_DEBUG_LOG, when set.
using System;
using System.IO;

namespace HP.SupportFramework.Common.Utilities
{
    /// <summary>
    /// Appends debug messages to a log file while debug logging is on.
    /// </summary>
    public static class DebugLog
    {
        private static readonly object FileLock = new object();

        /// <summary>
        /// How a message is indented in the log.
        /// </summary>
        public enum IndentType
        {
            None
        }

        /// <summary>
        /// The log file, or null when debug logging is off.
        /// </summary>
        private static string LogPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("STANDIN_DEBUG_LOG");
                return string.IsNullOrEmpty(path) ? null : path;
            }
        }

        /// <summary>
        /// True while debug logging is on.
        /// </summary>
        public static bool IsDebug => LogPath != null;

        /// <summary>
        /// Appends one time-stamped line to the debug log; does nothing while debug logging is off.
        /// </summary>
        public static void LogDebugMessage(string message, IndentType indent = IndentType.None)
        {
            string path = LogPath;
            if (path == null)
            {
                return;
            }
            try
            {
                lock (FileLock)
                {
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // A debug log that cannot be written must not break the caller.
            }
        }
    }
}
