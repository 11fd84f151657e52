// Stand-in for Windows.Web.Http.Filters.HttpBaseProtocolFilter: the code only creates one.
namespace Windows.Web.Http.Filters
{
    /// <summary>
    /// The base HTTP protocol filter; it holds no settings here.
    /// </summary>
    public class HttpBaseProtocolFilter
    {
    }
}
