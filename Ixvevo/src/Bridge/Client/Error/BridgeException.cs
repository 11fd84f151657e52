using System;

namespace Ixvevo.Bridge.Client.Error
{
    /// <summary>
    /// The exception the Bridge throws: HResult carries the service's or the transport's error
    /// code, which callers compare (net48 offers no public HResult setter).
    /// </summary>
    public sealed class BridgeException : Exception
    {
        /// <summary>
        /// Creates the exception with its message, the wrapped cause and the error code.
        /// </summary>
        public BridgeException(string message, Exception innerException, int errorCode)
            : base(message, innerException)
        {
            HResult = errorCode;
        }
    }
}
