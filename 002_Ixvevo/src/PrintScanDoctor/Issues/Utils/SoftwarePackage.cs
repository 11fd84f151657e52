using System;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// A software package found by the software lookup.
    /// </summary>
    public class SoftwarePackage
    {
        public SoftwarePackageType PackageType { get; }
        public Uri DownloadUri { get; }
        public string Version { get; }
        public string DriverName { get; }

        public SoftwarePackage(string title, SoftwarePackageType packageType, string name, string description, string version, Uri ftpUrl, Uri helpUrl, double fileSize, string pid, string modelName, string identifier)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
