using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Builds software lookup queries and reads their package types.
    /// </summary>
    internal static class SwlsHelper
    {
        internal static Uri ConstructSwlsQueryUri(string modelName, string pid, string productNumber, bool driverOnly)
        {
            throw new NotImplementedException("issue 9");
        }

        internal static SoftwarePackageType MapSoftwarePackageType(string packageType)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
