namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Package types of the software lookup (Constants.PACKAGE_TYPE_*).
    /// </summary>
    public enum SoftwarePackageType
    {
        Unknown,
        FullCsi,
        FullKarnak,
        BasicCsi,
        BasicX86,
        BasicX64,
        ModernCsi,
        V4DriverOnly,
        V4DriverOnlyLocalPackage,
    }
}
