// Stand-in for Windows.System.Profile.AnalyticsInfo.
namespace Windows.System.Profile
{
    /// <summary>
    /// Facts about the running operating system.
    /// </summary>
    public static class AnalyticsInfo
    {
        public static AnalyticsVersionInfo VersionInfo { get; } = new AnalyticsVersionInfo();
    }
}
