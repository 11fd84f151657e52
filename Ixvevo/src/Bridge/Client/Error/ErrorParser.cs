namespace Ixvevo.Bridge.Client.Error
{
    /// <summary>
    /// Turns the small indexes of the service error tables into error codes.
    /// </summary>
    public static class ErrorParser
    {
        /// <summary>
        /// Customer bit of an HRESULT: service application codes never equal a Win32 code such as
        /// 5 (access denied), 6 or 1722 (RPC server unavailable), nor 0, which validation errors carry.
        /// </summary>
        private const int ServiceApplicationFacility = 0x20000000;

        /// <summary>
        /// The error code of the service application error with this index; distinct per index.
        /// </summary>
        public static int ServiceApplicationErrorCode(int index)
        {
            return ServiceApplicationFacility | index;
        }
    }
}
