/*
 * Decides whether a network print queue needs a newer discrete driver, and installs one. Diagnose
 * runs only for queues with an IP address. It reads the installed driver name and version, and
 * takes the available package from a local package, or else from a metadata query by model name
 * and product number. It flags an upgrade when the queue uses a class driver or when the installed
 * version is lower than the available one. Fix acts only on the flag Diagnose set on the same
 * instance. It downloads the driver zip, extracts and stages it unless it is already staged,
 * deletes and reinstalls the queue, and removes the temporary zip and folder.
 */
using System;
using System.IO;
using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Helpers;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;

namespace Ixvevo.PrintScanDoctor.Issues.Print
{
    internal class DriverIssue : Issue
    {   
        #region Private Members

        private DiagnosticsData diagnosticsData;
        /// <summary>
        /// Set only by Diagnose and never reset. Fix does nothing unless Diagnose set it to true
        /// first.
        /// </summary>
        private bool driverUpgradeRequired;

        #endregion

        #region Constructors

        /// <summary>
        /// Issue class constructor 
        /// </summary> 
        ///
        /// <param name="diagnosticsData">diagnostic data containing current (system) and final (cloud etc.) information about this printer</param>
        /// <param name="testID">test ID</param>
        ///
        public DriverIssue(DiagnosticsData diagnosticsData, TestId testID)
        {
            this.testID = testID;
            this.diagnosticsData = diagnosticsData;
        }

        #endregion

        #region Public Methods

        public override PsdrDiagnoseInfo Diagnose()
        {
            LoggerUtil.LogEntry();
            SetDiagnoseResult(DiagnoseResult.NoProblemFound);
            UpdateEnsureSpoolerRunningDiagnoseResult(diagnosticsData);
            
            // If collecting the diagnostic data failed, the no-problem result is returned
            // unchanged.
            if (diagnosticsData.diagnosticDataException != null)
            {
                return diagnoseInfo;
            }
            try
            {
                // Queues without an IP address are not checked and keep the no-problem result.
                if (!string.IsNullOrEmpty(diagnosticsData.PrintQueueData.IpAddress))
                {
                    string driverVersion = string.Empty;
                    string driverName = string.Empty;
                    string driverStoreInfPath = string.Empty;
                    SoftwarePackage localDriverPackageInfo = null;
                    InstallDeviceUtil.GetInstalledPrintQueueDetails(diagnosticsData.PrintQueueData.QueueName, out driverVersion, out driverName, out driverStoreInfPath);
                    CommonUtil.FetchModelNameAndProductNumber(diagnosticsData.PrintQueueData.IpAddress, out var modelName, out var productNumber);

                    localDriverPackageInfo = InstallDeviceHelper.GetLocalDriverPackageInfo();

                    // The local package takes precedence. The metadata query by model name and
                    // product number runs only when there is no local package.
                    if (localDriverPackageInfo == null)
                    {
                        localDriverPackageInfo = InstallDeviceHelper.QuerySwlsMetaData(modelName, productNumber);
                    }

                    if (localDriverPackageInfo != null)
                    {
                        var isClassDriver = InstallDeviceUtil.IsClassDriverAssignedToNQueue(driverName);
                        LoggerUtil.LogInfo($" isClassDriver = {isClassDriver}");
                        // An empty or malformed version parses to null and is not compared.
                        Version.TryParse(driverVersion, out var installedDriverVersion);
                        Version.TryParse(localDriverPackageInfo.Version, out var availableDriverversion);

                        // A package with an empty version string is never compared, so no upgrade
                        // is flagged even for a class driver.
                        if (!string.IsNullOrEmpty(localDriverPackageInfo.Version))
                        {
                            // The comparison is lifted over null. If the installed version failed
                            // to parse, null compared with 0 is false, so only the class-driver
                            // check can trigger. If only the available version failed to parse,
                            // any version compares greater than null, so no upgrade is flagged.
                            // Example: installed 1.2.0 against available 1.10.0 compares component
                            // by component, 2 is less than 10, the result is negative, and an
                            // upgrade is flagged.
                            if (isClassDriver || installedDriverVersion?.CompareTo(availableDriverversion) < 0)
                            {
                                driverUpgradeRequired = true;
                                var problemMessage = Messages.ProblemMessages[DetectedProblemId.DiscreteDriverUpgradeRequired];
                                UpdateDiagnoseResultInfo(DetectedProblemId.DiscreteDriverUpgradeRequired, problemMessage);
                            }
                        }
                    }
                }
            }
            catch (AggregateException e)
            {
                SetDiagnoseFailed(e);
            }   

            LoggerUtil.LogExit();
            return diagnoseInfo;
        }

        /// <summary>
        /// Fixes the driver issue
        /// </summary>  
        /// <returns>fix information</returns>
        ///
        public override PsdrFixInfo Fix()
        {
            LoggerUtil.LogEntry();
            SetFixResult(FixResult.Success);
            UpdateEnsureSpoolerRunningFixResult(diagnosticsData);
            try
            {
                LoggerUtil.LogInfo($" driverUpgradeRequired = {driverUpgradeRequired}");

                if (driverUpgradeRequired)
                {
                    // The model name and product number are fetched again from the printer's IP
                    // address, because Diagnose does not keep them.
                    CommonUtil.FetchModelNameAndProductNumber(diagnosticsData.PrintQueueData.IpAddress, out var modelName, out var productNumber);
                    var downloadAndStageResult = InstallDeviceHelper.DownloadDriverOnlyZipFromFtp(modelName, productNumber, out var driverZipPath);

                    // Any result other than Success or DriverAlreadyStaged records a failure, with
                    // the result name as the message, and returns before the queue is touched.
                    if (downloadAndStageResult != DownloadAndStageDriverResult.Success && downloadAndStageResult != DownloadAndStageDriverResult.DriverAlreadyStaged)
                    {
                        UpdateFixResultInfo(false, DetectedProblemId.DiscreteDriverUpgradeRequired, FixActionId.InstallDiscreteDriver, downloadAndStageResult.ToString());
                        return fixInfo;
                    }

                    // Only a fresh download needs extracting and staging. DriverAlreadyStaged goes
                    // straight to the queue reinstall.
                    if (downloadAndStageResult == DownloadAndStageDriverResult.Success)
                    {
                        downloadAndStageResult = InstallDeviceHelper.ExtractAndStageDiscreteDriver(driverZipPath);

                        if (downloadAndStageResult != DownloadAndStageDriverResult.Success)
                        {
                            UpdateFixResultInfo(false, DetectedProblemId.DiscreteDriverUpgradeRequired, FixActionId.InstallDiscreteDriver, downloadAndStageResult.ToString());

                            // On an extraction failure, the temporary zip and the folder named
                            // after the zip's file name without its extension are removed before
                            // returning.
                            if (!string.IsNullOrEmpty(driverZipPath))
                            {
                                CommonUtil.TryDeleteFileFromTempDirectory(driverZipPath);
                                CommonUtil.TryDeleteFolderFromTempDirectory(Path.GetFileNameWithoutExtension(driverZipPath));
                            }
                            return fixInfo;
                        }

                    }

                    // Deletes the existing queue and installs the printer again. Its success flag
                    // and response message become the fix result.
                    var result = InstallDeviceHelper.DeleteQueueAndInstallPrinter(diagnosticsData.PrintQueueData.QueueName, diagnosticsData.PrintQueueData.IpAddress, out var installPrinterResponse);
                    UpdateFixResultInfo(result, DetectedProblemId.DiscreteDriverUpgradeRequired, FixActionId.InstallDiscreteDriver, installPrinterResponse.Message);

                    if (result)
                    {
                        // The new driver name is copied into the final queue data only when the
                        // install succeeded.
                        diagnosticsData.finalPrintQueueData.DriverName = installPrinterResponse.TelemetryDriverData.driverName;
                    }

                    // This cleanup runs whether or not the install succeeded.
                    if (!string.IsNullOrEmpty(driverZipPath))
                    {
                        CommonUtil.TryDeleteFileFromTempDirectory(driverZipPath);
                        CommonUtil.TryDeleteFolderFromTempDirectory(Path.GetFileNameWithoutExtension(driverZipPath));
                    }
                }

            }
            catch (AggregateException e)
            {
                SetFixFailed(e);
            }            
            LoggerUtil.LogExit();

            return fixInfo;
        }

        #endregion
    }
}
