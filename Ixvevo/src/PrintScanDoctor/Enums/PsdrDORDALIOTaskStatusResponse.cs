/*
 * Collects the result of a DORDALIO task status query, or of enabling or disabling the task, into
 * Result, Message and TaskState for the caller to read after one or more UpdateResponse calls.
 * Each overload overwrites fields in place, so the last call made decides what the caller sees. An
 * exception is flattened and each inner one is matched by HResult. A UAC outcome maps to a fixed
 * result and message. A task state is stored beside Result without touching it, and every update
 * is logged through LoggerUtil.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Status of the DORDALIO monitor task and the outcome of enabling or disabling it; maps errors
    /// as PsdrRegisterMonitorResponse does.
    /// </summary>
    public class PsdrDORDALIOTaskStatusResponse
    {
        public PsdrHPSATaskStatusResult Result { get; set; }
        public String Message { get; set; }
        public TaskState TaskState { get; set; }

        /// <summary>
        /// Starts at InternalError with an empty Message and an UnKnown state, so a response
        /// returned without any update reports a failure rather than success.
        /// </summary>
        public PsdrDORDALIOTaskStatusResponse()
        {
            this.Result = PsdrHPSATaskStatusResult.InternalError;
            this.Message = "";
            this.TaskState = TaskState.UnKnown;
        }

        /// <summary>
        /// HResult 5 is access denied, 1722 the desktop extension not running; an exception
        /// carrying HpHsaSuccess is reported as Success.
        /// </summary>
        private void _UpdateDORDALIOTaskStatusResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            // The checks are tried in this order and only the first matching HResult sets the
            // fields; the first two cases use fixed texts rather than the exception's message.
            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrHPSATaskStatusResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrHPSATaskStatusResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == PsdrServiceErrors.TaskDoesNotExist)
            {
                this.Result = PsdrHPSATaskStatusResult.TaskDoesNotExist;
                // The exception's own message is passed through unchanged here, unlike the fixed
                // texts of the cases above.
                this.Message = e.Message;
            }
            else if (e.HResult == PsdrServiceErrors.HpHsaSuccess)
            {
                this.Result = PsdrHPSATaskStatusResult.Success;
                this.Message = "Success";
            }
            else
            {
                this.Result = PsdrHPSATaskStatusResult.InternalError;
                // Passes the same Data key that UtilHelper.GenerateException writes its
                // description under, so exceptions built there can supply that stored text.
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        internal void UpdateResponse(Exception ex)
        {
            // An AggregateException is flattened and each inner exception is mapped in turn; every
            // one is logged, but each overwrites Result and Message, so the last inner exception
            // decides them. An aggregate with no inner exceptions leaves the response as it was.
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateDORDALIOTaskStatusResponse(e);
                }
            }
            else
            {
                _UpdateDORDALIOTaskStatusResponse(ex);
            }
        }

        /// <summary>
        /// message defaults to empty, so an earlier Message is cleared when no text is given.
        /// </summary>
        internal void UpdateResponse(PsdrHPSATaskStatusResult result, String message = "")
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Records the task state; Result is left as it is.
        /// </summary>
        internal void UpdateResponse(TaskState taskState, String message)
        {
            // Message is overwritten as well, so text from an earlier error update is replaced by
            // the state text.
            this.TaskState = taskState;
            this.Message = message;
            LoggerUtil.LogInfo($"TaskState = {this.TaskState}, Message =  {this.Message}");
        }

        internal void UpdateResponse(UacResponse uacResponse)
        {
            // Only Declined gets its own result; Timeout and also Accepted fall to
            // DesktopExtensionNotRunning.
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrHPSATaskStatusResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrHPSATaskStatusResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }
}
