using Ixvevo.PrintScanDoctor.Issues.Shared;
using System;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Finds the discovered device that belongs to a print queue.
    /// </summary>
    internal class DeviceDiscoveryUtil
    {
        internal Device DiscoverMatchingUsbDevice(DiagnosticsData diagnosticsData)
        {
            throw new NotImplementedException("issue 8");
        }

        internal Device DiscoverMatchingWsdDevice(DiagnosticsData diagnosticsData)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
