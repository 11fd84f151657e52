// Stand-in for the local privileged service: a command's failure with the service's error code.
using System;

namespace Standin.LocalService
{
    /// <summary>
    /// Thrown by a command handler; the host answers with the code as the reply's status.
    /// </summary>
    public sealed class ServiceError : Exception
    {
        public int Code { get; }

        public ServiceError(int code, string message = null) : base(message ?? "service error " + code)
        {
            Code = code;
        }
    }
}
