using Ixvevo.PrintScanDoctor.Enums;
using System;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Runs one diagnostic test: collects the queue's diagnostics data, diagnoses the issue of the
    /// request's TestId and fixes it when the request asks.
    /// </summary>
    internal class DiagnosticsRunner
    {
        internal DiagnosticsRunner(PsdrTestRequest request)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// Fills the response's DiagnoseInfo, FixInfo and diagnosticsData.
        /// </summary>
        internal void RunDiagnostics(PsdrTestResponse response)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
