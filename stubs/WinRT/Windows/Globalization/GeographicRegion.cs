// Stand-in for Windows.Globalization.GeographicRegion: the user's region from the process culture.
using System.Globalization;

namespace Windows.Globalization
{
    /// <summary>
    /// The user's home region.
    /// </summary>
    public class GeographicRegion
    {
        public string CodeTwoLetter { get; } = RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }
}
