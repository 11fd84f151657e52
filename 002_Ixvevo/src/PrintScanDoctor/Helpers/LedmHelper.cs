using Ixvevo.PrintScanDoctor.Enums;
using System;
using Windows.Web.Http;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// LEDM requests to a printer: HTTPS with Basic auth over the network, or raw HTTP over a USB
    /// device's bulk pipes (the product id is the host).
    /// </summary>
    internal static class LedmHelper
    {
        internal static HttpStatusCode SendHttpPutRequest(DeviceConnection connectionType, string ipOrPid, Uri uri, string body, string userName, string pwd)
        {
            throw new NotImplementedException("issue 10");
        }

        internal static string HttpGetRequest(DeviceConnection connectionType, string ipOrPid, Uri uri)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// Checks that the printer answers and accepts the credentials; on failure sets result.
        /// </summary>
        internal static bool PerformPreChecks(string ipOrPid, DeviceConnection connectionType, string userName, string pwd, ref DeviceLedmActionsResult result)
        {
            throw new NotImplementedException("issue 10");
        }

        /// <summary>
        /// Whether the printer's product actions manifest offers the action (a ResetType or
        /// RestartType name).
        /// </summary>
        internal static bool CheckProductActionsSupport(DeviceConnection connectionType, string ipOrPid, string action)
        {
            throw new NotImplementedException("issue 10");
        }

        internal static bool CheckFirmwareUpdateEnabled(DeviceConnection connectionType, string ipOrPid)
        {
            throw new NotImplementedException("issue 10");
        }

        internal static bool CheckFirmwareUpdateSupported(DeviceConnection connectionType, string ipOrPid)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
