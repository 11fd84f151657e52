using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.Error
{
    /// <summary>
    /// Looks up the text of a service error code in a service's error table.
    /// </summary>
    public class RpcErrorHelper
    {
        private readonly Dictionary<int, string> errorMessages;

        /// <summary>
        /// Creates the helper over the table of one service.
        /// </summary>
        public RpcErrorHelper(Dictionary<int, string> errorMessages)
        {
            this.errorMessages = errorMessages;
        }

        /// <summary>
        /// The table's text for the code, or a generic text naming the code when the table has none.
        /// </summary>
        public string GetErrorMessage(int errorCode)
        {
            return errorMessages != null && errorMessages.TryGetValue(errorCode, out string message)
                ? message
                : "Service error 0x" + errorCode.ToString("X");
        }
    }
}
