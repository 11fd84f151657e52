using Ixvevo.PrintScanDoctor.Enums;
using System;
using System.Collections.Generic;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Collects diagnose, install, delete and metadata telemetry and sends it when the user opted
    /// in.
    /// </summary>
    internal static class TelemetryUtil
    {
        /// <summary>
        /// The id of the deployed app instance, set by PrintScanDoctor.Initialize; shared by every
        /// PrintScanDoctor in the process.
        /// </summary>
        internal static string BranoTroAppInstanceId { get; set; }

        internal static void CollectDiagnoseTelemetry(IList<PsdrTestResponse> responses, bool userOptIn)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static void CollectDiagnoseTelemetry(PsdrTestResponse response, bool userOptIn)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// Whether this test result may be sent, given the enabled printers (null for all), the
        /// opt-in and the sending frequency.
        /// </summary>
        internal static bool IsTelemetrySendingAllowed(PsdrTestResponse response, List<string> enabledPrinterList, bool userOptIn, int frequency)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// queueType is "MS Queue" or "Roam Queue"; response may be null.
        /// </summary>
        internal static void CollectTelemetryDataForInstallation(PsdrInstallPrinterResponse response, string queueType, bool userOptIn)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static void CollectTelemetryDataForDeletion(string printQueueName, bool userOptIn)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static void CollectTelemetryDataForInstallMetaData(PsdrInstallDXPResponse response, bool userOptIn)
        {
            throw new NotImplementedException("issue 8");
        }

        internal static string GetIPV6Address(string ipv4Address, string hostName)
        {
            throw new NotImplementedException("issue 8");
        }

        /// <summary>
        /// Fills the response's TelemetryDriverData from the request and the install outcome.
        /// </summary>
        internal static void UpdateTelemetryDataForInstallation(PsdrInstallRequest request, PsdrInstallPrinterResponse response)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
