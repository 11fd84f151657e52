/*
 * Device service error codes: each one is ErrorParser's application bit OR'd with an index, so
 * index 3 gives 0x20000003. ErrorMessages pairs the codes with their texts for RpcErrorHelper.
 * DeviceSuccess has no entry, so looking it up returns the generic text.
 */
using Ixvevo.Bridge.Client.Error;
using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.SDKs.DeviceSDK.Enums
{
    /// <summary>
    /// Error codes of the device service and their text, built like PsdrServiceErrors.
    /// </summary>
    public sealed class DeviceServiceErrors
    {
        public static int DeviceSuccess = ErrorParser.ServiceApplicationErrorCode(0);

        public static int FunctionNotFoundError = ErrorParser.ServiceApplicationErrorCode(1);

        public static int ParameterMissingError = ErrorParser.ServiceApplicationErrorCode(2);

        /// <summary>
        /// Static initializers run in textual order, so these codes must stay above ErrorMessages.
        /// Otherwise its keys would all read 0 and the duplicate Add would throw.
        /// </summary>
        public static int DeviceNotFoundError = ErrorParser.ServiceApplicationErrorCode(3);

        // Dictionary<ErrorCode, ErrorMessage>
        public static Dictionary<int, string> ErrorMessages = new Dictionary<int, string>()
        {
            { FunctionNotFoundError, "Requested function not supported in device service" },
            { ParameterMissingError, "Either the device id or the device class is required" },
            { DeviceNotFoundError, "No device matches the device id or class" },
        };
    }
}
