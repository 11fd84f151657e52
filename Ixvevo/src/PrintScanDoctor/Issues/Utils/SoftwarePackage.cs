using System;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// A software package found by the software lookup.
    /// </summary>
    public class SoftwarePackage
    {
        private readonly string title, name, description, pid, modelName, identifier;
        private readonly Uri helpUri;
        private readonly double fileSize;

        public SoftwarePackageType PackageType { get; }
        public string Version { get; }
        public Uri DownloadUri { get; }

        /// <summary>
        /// The driver the package installs: its name when one is given, else its title (a driver-only
        /// package is titled by the driver it holds).
        /// </summary>
        public string DriverName
        {
            get { return string.IsNullOrEmpty(name) ? title : name; }
        }

        public SoftwarePackage(string title, SoftwarePackageType packageType, string name, string description, string version, Uri ftpUrl, Uri helpUrl, double fileSize, string pid, string modelName, string identifier)
        {
            this.title = title;
            PackageType = packageType;
            this.name = name;
            this.description = description;
            Version = version;
            DownloadUri = ftpUrl;
            helpUri = helpUrl;
            this.fileSize = fileSize;
            this.pid = pid;
            this.modelName = modelName;
            this.identifier = identifier;
        }

        public override string ToString()
        {
            return $"SoftwarePackage: Title={title}, Type={PackageType}, Version={Version}, Description={description}, DownloadUri={DownloadUri}, HelpUri={helpUri}, FileSize={fileSize}, ModelName={modelName}, Pid={pid}, Identifier={identifier}";
        }
    }
}
