/*
 * Collects the outcome of installing a device metadata package into Result and Message for the
 * caller to read after one or more UpdateResponse calls. TimeElapsed keeps its constructor value,
 * since nothing in this class sets it. Exceptions are flattened and matched by HResult, and UAC
 * outcomes map to fixed texts. Each update overwrites the fields and logs them, so the last call
 * wins.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Outcome of installing the smart driver's device metadata package (DXP).
    /// </summary>
    public class PsdrInstallDXPResponse
    {
        public PsdrInstallDXPResult Result { get; set; }
        public String Message { get; set; }
        public String TimeElapsed { get; set; }

        /// <summary>
        /// Defaults to FailedInternalError, the internal-failure name this result enum uses, so a
        /// response never updated reports failure.
        /// </summary>
        public PsdrInstallDXPResponse()
        {
            this.Result = PsdrInstallDXPResult.FailedInternalError;
            this.Message = "";
            this.TimeElapsed = "0_0";
        }

        /// <summary>
        /// HResult 5 is access denied, 1722 the desktop extension not running and
        /// InvalidMetadataPackageStructure a package the service rejects.
        /// </summary>
        private void _UpdateInstallDXPResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            // The first match wins. There is no success-code case here, so an exception carrying
            // HpHsaSuccess becomes FailedInternalError.
            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrInstallDXPResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrInstallDXPResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == PsdrServiceErrors.InvalidMetadataPackageStructure)
            {
                this.Result = PsdrInstallDXPResult.InvalidMetadataPackage;
                // The exception's own message about the rejected package is passed through as is.
                this.Message = e.Message;
            }
            else
            {
                this.Result = PsdrInstallDXPResult.FailedInternalError;
                // Passes the Data key under which UtilHelper.GenerateException stores its
                // description.
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        internal void UpdateResponse(Exception ex)
        {
            // Every flattened inner exception is logged and mapped, and the last one decides
            // Result and Message; an empty aggregate changes nothing.
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateInstallDXPResponse(e);
                }
            }
            else
            {
                _UpdateInstallDXPResponse(ex);
            }
        }

        /// <summary>
        /// message defaults to empty and clears any earlier text.
        /// </summary>
        internal void UpdateResponse(PsdrInstallDXPResult result, String message = "")
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        internal void UpdateResponse(UacResponse uacResponse)
        {
            // Timeout and Accepted both map to DesktopExtensionNotRunning; only Declined gets
            // UserDeclinedUAC.
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrInstallDXPResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrInstallDXPResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }
}
