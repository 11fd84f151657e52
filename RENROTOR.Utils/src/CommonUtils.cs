using System;

namespace RENROTOR.Utils
{
    /// <summary>
    /// Facts about the installed product.
    /// </summary>
    static class CommonUtils
    {
        /// <summary>
        /// The installed product's version: the version this library is built with.
        /// </summary>
        public static Version ProductVersion => typeof(CommonUtils).Assembly.GetName().Version;

        /// <summary>
        /// True from version 9 on, where devices are detected through the HSA detection API;
        /// versions below 9 detect through SSF.
        /// </summary>
        public static bool IsRENROTOR9 => ProductVersion.Major >= 9;
    }
}
