/*
 * Exchanges JSON with a container through files in one folder under common application data. It
 * reads the next action from Request.json and deletes it on request, writes progress to
 * Progress.json, and writes results to Results.json. Every method catches all exceptions and logs
 * them only in debug mode, so callers see an empty string, false, or nothing rather than an error.
 * All three SendResultsData overloads share Results.json, so each write replaces the last one.
 */
using HP.SupportAssistant.Engine.Utils;
using HP.SupportFramework.Common.Utilities;
using SelvoNia.CCUx;
using System;
using System.IO;

namespace SelvoNia.AWS
{
    internal class FileOperationUtil
    {
        /// <summary>
        /// Fixed when the type initializes; under CommonApplicationData, so the folder is
        /// machine-wide rather than per user.
        /// </summary>
        private static string _containerPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"HP\HP Support Framework\Resources\HP Device Check");

        /// <summary>
        /// Returns the whole Request.json text, or an empty string if the file is absent or the
        /// read fails. Reading does not remove the file; DeleteAction does.
        /// </summary>
        internal static string ReceiveNextAction()
        {
            try
            {
                string commandFilePath = Path.Combine(_containerPath, "Request.json");
                if (File.Exists(commandFilePath))
                    return File.ReadAllText(commandFilePath);
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - ReceiveNextAction() - Exception: " + ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Does nothing when Request.json is absent; a failed delete is only logged.
        /// </summary>
        internal static void DeleteAction()
        {
            try
            {
                string commandFilePath = Path.Combine(_containerPath, "Request.json");
                if (File.Exists(commandFilePath))
                    File.Delete(commandFilePath);
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - DeleteAction() - Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Serializes the progress and overwrites Progress.json, so only the latest progress
        /// remains.
        /// </summary>
        internal static void SendDiagnosticProgress(DiagnosticProgress diagProgress)
        {
            try
            {
                string diagProgressString = SerializeUtil.Serialize(diagProgress);
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendDiagnosticProgress() - " + diagProgressString);

                File.WriteAllText(Path.Combine(_containerPath, "Progress.json"), diagProgressString);
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendDiagnosticProgress() - Exception: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Returns true only after Results.json has been fully written; a serialization or write
        /// failure returns false.
        /// </summary>
        internal static bool SendResultsData(PSDrDiagnosticResults results)
        {
            try
            {
                string resultsString = SerializeUtil.Serialize(results);
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendResultsData(PSDrDiagnosticResults) - " + resultsString);

                File.WriteAllText(Path.Combine(_containerPath, "Results.json"), resultsString);
                return true;
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendResultsData(PSDrDiagnosticResults) - Exception: " + ex.Message);
            }

            return false;
        }
        /// <summary>
        /// send results to container
        /// </summary>
        internal static bool SendResultsData(WindowsUpdateDiagnosticResults results)
        {
            try
            {
                string resultsString = SerializeUtil.Serialize(results);
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendResultsData(WindowsUpdateDiagnosticResults) - " + resultsString);

                File.WriteAllText(Path.Combine(_containerPath, "Results.json"), resultsString);
                return true;
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendResultsData(WindowsUpdateDiagnosticResults) - Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Follows the same contract as the other overloads, writing to the same Results.json.
        /// </summary>
        internal static bool SendResultsData(DeviceDiscoveryResults results)
        {
            try
            {
                string resultsString = SerializeUtil.Serialize(results);
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendResultsData(DeviceDiscoveryResults) - " + resultsString);

                File.WriteAllText(Path.Combine(_containerPath, "Results.json"), resultsString);
                return true;
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("SelvoNia.AWS.FileOperationUtil - SendResultsData(DeviceDiscoveryResults) - Exception: " + ex.Message);
            }

            return false;
        }

    }
}
