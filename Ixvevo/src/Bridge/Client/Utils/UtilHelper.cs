using Ixvevo.Bridge.Client.Error;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.Utils
{
    /// <summary>
    /// Builds the exceptions the Bridge throws and logs them on the caller's event source.
    /// </summary>
    public class UtilHelper
    {
        /// <summary>
        /// The Data key under which callers read the service's description of the failure.
        /// </summary>
        public const string InternalErrorDescriptionKey = "internalErrorDescription";

        private readonly EventSource logger;
        private readonly RpcErrorHelper errorHelper;

        /// <summary>
        /// Creates the helper for one event source and one service error table.
        /// </summary>
        public UtilHelper(EventSource logger, Dictionary<int, string> errorMessages)
        {
            this.logger = logger;
            this.errorHelper = new RpcErrorHelper(errorMessages);
        }

        /// <summary>
        /// The error table's text for a service error code.
        /// </summary>
        public string GetErrorMessage(int errorCode)
        {
            return errorHelper.GetErrorMessage(errorCode);
        }

        /// <summary>
        /// Logs the failure and returns the exception to throw: its HResult is the error code, its
        /// inner exception the cause, and Data["internalErrorDescription"] the message.
        /// </summary>
        public Exception GenerateException(string functionName, string message, Exception innerException, int errorCode = 0, EventLevel level = EventLevel.Error)
        {
            logger?.Write(functionName, new EventSourceOptions { Level = level }, new { Message = message, ErrorCode = errorCode });
            BridgeException exception = new BridgeException(functionName + ": " + message, innerException, errorCode);
            exception.Data[InternalErrorDescriptionKey] = message;
            return exception;
        }
    }
}
