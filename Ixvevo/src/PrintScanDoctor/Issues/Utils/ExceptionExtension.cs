using System;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Exception helpers used by the response types.
    /// </summary>
    internal static class ExceptionExtension
    {
        /// <summary>
        /// The internal error text of an exception: its "internalErrorDescription" data entry, its
        /// HRESULT and its message (see CommonUtil.GetInternalErrorString).
        /// </summary>
        internal static string GetInternalErrorString(this Exception ex)
        {
            return CommonUtil.GetInternalErrorString(ex, "internalErrorDescription");
        }
    }
}
