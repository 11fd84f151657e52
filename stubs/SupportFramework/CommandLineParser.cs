// Stand-in for the service manager's command-line reader (HP.SupportFramework.ServiceManager.Utilities
// .CommandLineParser), called by SelvoNia.AWS for the session id it sends to the state API.
using System;

namespace HP.SupportFramework.ServiceManager.Utilities
{
    /// <summary>
    /// Reads the options the process was started with.
    /// </summary>
    public static class CommandLineParser
    {
        /// <summary>
        /// The value of a "-SessionId:&lt;id&gt;" (or "/SessionId:&lt;id&gt;") argument, or null when there is none.
        /// </summary>
        public static string SessionId
        {
            get
            {
                foreach (string arg in Environment.GetCommandLineArgs())
                {
                    string option = arg.TrimStart('-', '/');
                    if (option.Length < arg.Length && option.StartsWith("SessionId:", StringComparison.OrdinalIgnoreCase))
                    {
                        return option.Substring("SessionId:".Length);
                    }
                }
                return null;
            }
        }
    }
}
