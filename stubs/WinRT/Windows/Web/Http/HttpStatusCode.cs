// Stand-in for Windows.Web.Http.HttpStatusCode: the HTTP status codes the code compares.
namespace Windows.Web.Http
{
    /// <summary>
    /// HTTP status codes, numbered as on the wire.
    /// </summary>
    public enum HttpStatusCode
    {
        Ok = 200,
        Accepted = 202,
        Unauthorized = 401,
        Forbidden = 403,
    }
}
