using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Globalization;
using System.Text;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Builds software lookup queries and reads their package types.
    /// </summary>
    internal static class SwlsHelper
    {
        /// <summary>
        /// The software lookup query for a printer, from the SWLS constants: the client, the printer's
        /// model name, pid and product number (each only when given), the OS and this user's language
        /// and country (en/US when the culture names none). With languageFallback the hub language and
        /// country are added as the default en/US, so the lookup falls back to them.
        /// </summary>
        internal static Uri ConstructSwlsQueryUri(string modelName, string pid, string productNumber, bool languageFallback)
        {
            LoggerUtil.LogEntry();

            CultureInfo culture = CultureInfo.CurrentUICulture;
            string language = string.IsNullOrEmpty(culture.TwoLetterISOLanguageName) || culture.TwoLetterISOLanguageName == "iv"
                ? Constants.DEFAULT_LC_VALUE : culture.TwoLetterISOLanguageName;
            string country = Constants.DEFAULT_CC_VALUE;
            try
            {
                if (!culture.IsNeutralCulture && !string.IsNullOrEmpty(culture.Name))
                {
                    country = new RegionInfo(culture.Name).TwoLetterISORegionName;
                }
            }
            catch (ArgumentException ex)
            {
                LoggerUtil.LogException(ex);
            }

            StringBuilder query = new StringBuilder(Constants.SWLSV3_BASE_URL);
            query.Append(Constants.CLIENT_PARAM_STRING).Append(Constants.CLIENT_PARAM_VALUE);
            AppendIfGiven(query, Constants.MODEL_NAME_PARAM_STRING, modelName);
            AppendIfGiven(query, Constants.PRODUCT_NUMBER_PARAM_STRING, productNumber);
            AppendIfGiven(query, Constants.PID_PARAM_STRING, pid);
            Version osVersion = Environment.OSVersion.Version;
            AppendIfGiven(query, Constants.OS_PARAM_STRING, Constants.OS_VALUE_BASE + osVersion.Major + "." + osVersion.Minor);
            AppendIfGiven(query, Constants.LC_PARAM_STRING, language);
            AppendIfGiven(query, Constants.LANG_PARAM_STRING, language);
            AppendIfGiven(query, Constants.CC_PARAM_STRING, country);
            if (languageFallback)
            {
                AppendIfGiven(query, Constants.HUB_LC_PARAM_STRING, Constants.DEFAULT_LC_VALUE);
                AppendIfGiven(query, Constants.HUB_CC_PARAM_STRING, Constants.DEFAULT_CC_VALUE);
            }

            Uri address = new Uri(query.ToString());
            LoggerUtil.LogExit("SWLS query = " + address);
            return address;
        }

        /// <summary>
        /// The package type named by a lookup entry's Type (case ignored); Unknown for any other name.
        /// </summary>
        internal static SoftwarePackageType MapSoftwarePackageType(string packageType)
        {
            switch ((packageType ?? string.Empty).Trim().ToUpperInvariant())
            {
                case Constants.PACKAGE_TYPE_FULLCSI:
                    return SoftwarePackageType.FullCsi;
                case Constants.PACKAGE_TYPE_FULLKARNAK:
                    return SoftwarePackageType.FullKarnak;
                case Constants.PACKAGE_TYPE_BASICCSI:
                    return SoftwarePackageType.BasicCsi;
                case Constants.PACKAGE_TYPE_BASICX86:
                    return SoftwarePackageType.BasicX86;
                case Constants.PACKAGE_TYPE_BASICX64:
                    return SoftwarePackageType.BasicX64;
                case Constants.PACKAGE_TYPE_MODERNCSI:
                    return SoftwarePackageType.ModernCsi;
                case Constants.PACKAGE_TYPE_V4DRIVER_ONLY:
                    return SoftwarePackageType.V4DriverOnly;
                case Constants.PACKAGE_TYPE_V4DRIVERONLY_LOCALPACKAGE:
                    return SoftwarePackageType.V4DriverOnlyLocalPackage;
                default:
                    return SoftwarePackageType.Unknown;
            }
        }

        private static void AppendIfGiven(StringBuilder query, string parameter, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                query.Append(parameter).Append(Uri.EscapeDataString(value.Trim()));
            }
        }
    }
}
