/*
 * Collects the result of looking up a print queue into Result, Message and PrintQueueName, which
 * the caller reads after one or more UpdateResponse calls. Each overload overwrites fields in
 * place and logs through LoggerUtil, so the last call decides what the caller sees. Only the
 * three-argument overload sets PrintQueueName, so error and UAC updates leave any earlier name in
 * place.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// The print queue found for a printer serial number. PrintQueueName stays empty when no
    /// queue matches.
    /// </summary>
    public class PsdrRetrievePrintQueueNameResponse
    {
        public RetrievePrintQueueNameResult Result { get; set; }
        public String Message { get; set; }
        public String PrintQueueName { get; set; }
        public String TimeElapsed { get; set; }

        /// <summary>
        /// Defaults to InternalError with an empty queue name, so a response returned without any
        /// update reports failure and no queue.
        /// </summary>
        public PsdrRetrievePrintQueueNameResponse()
        {
            this.Result = RetrievePrintQueueNameResult.InternalError;
            this.Message = "";
            this.PrintQueueName = "";
            this.TimeElapsed = "0_0";
        }

        /// <summary>
        /// HResult 5 is access denied and 1722 the desktop extension not running; anything else is
        /// an internal error. PrintQueueName is left as it is.
        /// </summary>
        private void _UpdateRetrievePrintQueueNameResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            // Only two HResults are told apart, and every other failure becomes InternalError.
            // Because PrintQueueName is not cleared, a name set by an earlier call stays beside
            // the error result.
            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = RetrievePrintQueueNameResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = RetrievePrintQueueNameResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else
            {
                this.Result = RetrievePrintQueueNameResult.InternalError;
                // Passes the Data key under which UtilHelper.GenerateException stores its
                // description.
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        internal void UpdateResponse(Exception ex)
        {
            // Each flattened inner exception is logged and mapped in turn, so the last one decides
            // Result and Message; an empty aggregate leaves the response as it was.
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateRetrievePrintQueueNameResponse(e);
                }
            }
            else
            {
                _UpdateRetrievePrintQueueNameResponse(ex);
            }
        }

        /// <summary>
        /// Leaves PrintQueueName untouched; message defaults to empty and clears any earlier text.
        /// </summary>
        internal void UpdateResponse(RetrievePrintQueueNameResult result, String message = "")
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        internal void UpdateResponse(RetrievePrintQueueNameResult result, String message, String printQueueName)
        {
            // The name is stored before delegating, so the log line written by the two-argument
            // overload comes after every field is set. Passing an empty name gives the same empty
            // PrintQueueName as the no-match case.
            this.PrintQueueName = printQueueName;
            UpdateResponse(result, message);
        }

        internal void UpdateResponse(UacResponse uacResponse)
        {
            // Only Declined gets UserDeclinedUAC; Timeout and Accepted fall to
            // DesktopExtensionNotRunning.
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = RetrievePrintQueueNameResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = RetrievePrintQueueNameResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }
}
