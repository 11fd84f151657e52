using System;
using System.Threading.Tasks;

using DebugLog = HP.SupportFramework.Common.Utilities.DebugLog;

namespace RENROTOR.Utils
{
    /// <summary>
    /// Base of the device detection modules.
    /// </summary>
    abstract class DeviceDetection
    {
        /// <summary>
        /// Runs a detection and returns the products detection status.
        /// </summary>
        /// <param name="timeout">The detection timeout in seconds.</param>
        public abstract Task<string> StartDeviceDetection(int timeout);

        /// <summary>
        /// Device detection through SSF, for products below version 9 where HPSSF is installed.
        /// The code base does not show how the SSF detection host is reached, so this throws.
        /// </summary>
        /// <param name="timeoutSeconds">The SSF detection timeout in seconds.</param>
        protected void DeviceDetectionSSF(int timeoutSeconds)
        {
            if (DebugLog.IsDebug)
            {
                DebugLog.LogDebugMessage("DeviceDetection - DeviceDetectionSSF(" + timeoutSeconds + ") - the SSF detection host is not available.", DebugLog.IndentType.None);
            }

            throw new NotSupportedException("The SSF device detection host is not available.");
        }
    }
}
