/*
 * Collects the outcome of deploying the monitor binaries into Result and Message, which the caller
 * reads after one or more UpdateResponse calls. An exception is flattened and each inner one is
 * matched by HResult. A UAC outcome maps to a fixed result and message, and a result already
 * decided by the caller can be set directly. Each call overwrites both fields and logs them
 * through LoggerUtil, so the last call wins.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Outcome of deploying the monitor binaries; maps errors as PsdrRegisterMonitorResponse does.
    /// </summary>
    public class PsdrDeployMonitorServiceResponse
    {
        public PsdrDeployMonitorBinariesResult Result { get; set; }
        public String Message { get; set; }

        /// <summary>
        /// Defaults to InternalError with an empty message, so a response returned without any
        /// update reports failure.
        /// </summary>
        public PsdrDeployMonitorServiceResponse()
        {
            this.Result = PsdrDeployMonitorBinariesResult.InternalError;
            this.Message = "";
        }

        /// <summary>
        /// HResult 5 is access denied, 1722 the desktop extension not running; an exception
        /// carrying HpHsaSuccess is reported as Success.
        /// </summary>
        private void _UpdateDeployMonitorServiceResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            // Only the first matching HResult applies. There is no TaskDoesNotExist case here, so
            // that code falls to InternalError.
            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrDeployMonitorBinariesResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrDeployMonitorBinariesResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == PsdrServiceErrors.HpHsaSuccess)
            {
                this.Result = PsdrDeployMonitorBinariesResult.Success;
                this.Message = "Success";
            }
            else
            {
                this.Result = PsdrDeployMonitorBinariesResult.InternalError;
                // Passes the Data key under which UtilHelper.GenerateException stores its
                // description.
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        internal void UpdateResponse(Exception ex)
        {
            // Each flattened inner exception is logged and mapped in turn, so the last one decides
            // Result and Message; an empty aggregate leaves the defaults.
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateDeployMonitorServiceResponse(e);
                }
            }
            else
            {
                _UpdateDeployMonitorServiceResponse(ex);
            }
        }

        /// <summary>
        /// message defaults to empty and replaces any earlier text.
        /// </summary>
        internal void UpdateResponse(PsdrDeployMonitorBinariesResult result, String message = "")
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        internal void UpdateResponse(UacResponse uacResponse)
        {
            // Timeout and Accepted both fall to DesktopExtensionNotRunning; only Declined is told
            // apart.
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrDeployMonitorBinariesResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrDeployMonitorBinariesResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }
}
