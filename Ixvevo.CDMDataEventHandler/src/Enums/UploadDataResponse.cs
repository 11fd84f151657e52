namespace Ixvevo.CDMDataEventHandler.Enums
{
    /// <summary>
    /// Contains UploadDataResponse body
    /// </summary>
    internal class UploadDataResponse
    {
        /// <summary>
        /// Http response code
        /// </summary>
        internal int          StatusCode { get; set; }

        /// <summary>
        /// Http response message <param>In anything other than success scenarios, message specifies reason for failure</param>
        /// </summary>
        internal string      Message { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal UploadDataResponse()
        {
            // 0 is not a valid HTTP status code, so a response still holding 0 shows that no
            // server reply was recorded.
            StatusCode = 0;
            // Empty rather than null, so callers can read Message without a null check.
            Message = string.Empty;
        }
    }
}
