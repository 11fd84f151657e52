/*
 * Response objects that carry an outcome code and message back from printer install, driver
 * update, network-category, monitor register and unregister, and scheduled-task calls. Each class
 * starts in a failure state from its constructor. Internal UpdateResponse-style overloads then
 * overwrite Result and Message from an explicit result, a UAC outcome or a caught exception.
 * Exception overloads flatten an AggregateException and feed each inner exception through a
 * private mapper that compares its HResult against known codes, so the last inner exception
 * decides the final state. Most updates log the values they end with.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.PrintScanDoctor.Issues;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;

namespace Ixvevo.PrintScanDoctor.Enums

{   // Installer Enums


    /// <summary>
    /// Outcome of a printer install. The constructor's defaults describe an internal failure, so a
    /// response returned without any update reports FailedInternalError with an empty message and
    /// an empty queue name.
    /// </summary>
    public class PsdrInstallPrinterResponse
    {
        public PsdrInstallResult Result { get; set; }
        /// <summary>
        /// Created empty in the constructor so code reading it never meets null; none of the
        /// methods in this class fill it.
        /// </summary>
        internal TelemetryDriverData TelemetryDriverData { get; set; }
        public String Message { get; set; }
        /// <summary>
        /// Kept as a string; callers see the default "0_0" when nothing sets a time on this
        /// response.
        /// </summary>
        public String TimeElapsed { get; set; }
        public String PrintQueueName { get; set; }
        /// <summary>
        /// Only the category overload changes this; the result-setting overloads leave it as it
        /// was.
        /// </summary>
        public PsdrWifiNetworkCategory NetworkCategory { get; set; } 

        public PsdrInstallPrinterResponse()
        {
            this.Result = PsdrInstallResult.FailedInternalError;
            this.Message = "";
            this.TimeElapsed = "0_0";
            this.PrintQueueName = "";
            this.NetworkCategory = PsdrWifiNetworkCategory.Unknown;
            this.TelemetryDriverData = new TelemetryDriverData();
        }

        /// <summary>
        /// Maps the exception first, keeping its message, then forces Result to the caller's value.
        /// Swapping the two lines would let the exception mapping overwrite the chosen result. For
        /// example, an access-denied exception passed with DeviceDiscoveryFailed ends with that
        /// result but the access-denied message.
        /// </summary>
        internal void UpdateResponse
        (
            PsdrInstallResult result,
            Exception ex
        )
        {
            UpdateResponse(ex);
            Result = result;
        }

        internal void UpdateResponse
        (
            Exception ex
        )
        {
            // An AggregateException is flattened so nested aggregates are unwrapped too. Each
            // inner exception is mapped in turn and overwrites the previous one, so the last one
            // wins. If there are no inner exceptions, nothing changes and the defaults remain.
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateInstallPrinterResponse(e);
                }
            }
            else
            {
                _UpdateInstallPrinterResponse(ex);
            }
        }

        /// <summary>
        /// Translates one exception into Result and Message by comparing its HResult against known
        /// codes in order. The first match wins, and any unknown code becomes FailedInternalError
        /// with a text built by CommonUtil from the exception.
        /// </summary>
        private void _UpdateInstallPrinterResponse
        (
            Exception e
        )
        {
            // Entry and exit are logged as a pair around the mapping; the exit line records the
            // chosen values.
            LoggerUtil.LogEntry();
            LoggerUtil.LogException(e);


            // A timeout code from the service is reported as a device discovery failure, not as a
            // generic internal error.
            if (PsdrServiceErrors.InstallTimeoutError == e.HResult)
            {
                this.Result = PsdrInstallResult.DeviceDiscoveryFailed;
                this.Message = "WSD function discovery failed";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrInstallResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrInstallResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else
            {
                this.Result = PsdrInstallResult.FailedInternalError;
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }

            LoggerUtil.LogExit($"Result={ this.Result }, Message={ this.Message }");
        }

        /// <summary>
        /// Sets an explicit outcome without touching PrintQueueName, so a queue name stored earlier
        /// survives.
        /// </summary>
        internal void UpdateResponse
        (
            PsdrInstallResult result,
            String message
        )
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result={ this.Result }, Message={ this.Message }");
        }

        /// <summary>
        /// Changes only NetworkCategory; Result and Message stay as they were, so it can run before
        /// or after a result update.
        /// </summary>
        internal void UpdateResponse(PsdrWifiNetworkCategory category)
        {
            this.NetworkCategory = category;
            LoggerUtil.LogInfo($"NetworkCategory={ this.NetworkCategory }");
        }

        /// <summary>
        /// Replaces all three fields together, storing whatever the caller passes, null included.
        /// </summary>
        internal void UpdateResponse
        (
            PsdrInstallResult result,
            String message,
            String printQueueName
        )
        {
            this.Result = result;
            this.Message = message;
            this.PrintQueueName = printQueueName;
            LoggerUtil.LogInfo($"Result={ this.Result }, Message={ this.Message }, Name={ this.PrintQueueName }");
        }

        /// <summary>
        /// Only Declined is treated as the user's refusal; every other UacResponse value is
        /// reported as DesktopExtensionNotRunning.
        /// </summary>
        internal void UpdateResponse(UacResponse uacResponse)
        {
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrInstallResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrInstallResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result={ this.Result }, Message={ this.Message }");
        }

    }

    // Update Driver Enums
    public class PsdrUpdateDriverResponse
    {
        public PsdrUpdateDriverResult Result { get; set; }
        public String Message { get; set; }
        public String TimeElapsed { get; set; }
        public PsdrWifiNetworkCategory NetworkCategory { get; set; }

        /// <summary>
        /// Defaults to Failed so an untouched response never claims success.
        /// </summary>
        public PsdrUpdateDriverResponse()
        {
            this.Result = PsdrUpdateDriverResult.Failed;
            this.Message = "";
            this.TimeElapsed = "0_0";
            this.NetworkCategory = PsdrWifiNetworkCategory.Unknown;
        }

        /// <summary>
        /// Maps a boolean outcome to Success or Failed with fixed messages, then stores the elapsed
        /// time in whole units of Constants.Second. NetworkCategory is not changed here.
        /// </summary>
        internal void UpdateResponse(Boolean updateDriverStatus, long timeElapsed)
        {
            if(updateDriverStatus)
            {
                this.Result = PsdrUpdateDriverResult.Success;
                this.Message = "Success";
            }
            else
            {
                this.Result = PsdrUpdateDriverResult.Failed;
                this.Message = "Update Driver Failed";
            }
            // Dividing one long by another truncates, so any remainder smaller than
            // Constants.Second is dropped, and an elapsed time below one unit gives "0". The
            // result is a plain number, unlike the "0_0" default.
            this.TimeElapsed = (timeElapsed / Constants.Second).ToString();
        }

    }

     // Network Category Enums
    public class PsdrGetNwCategoryResponse : PsdrNwCategoryResponse
    {
        /// <summary>
        /// Starts as Unknown and changes only through UpdateGetNwCategoryResponse.
        /// </summary>
        public PsdrWifiNetworkCategory Category { get; set; }
        public PsdrGetNwCategoryResponse()
        {
            this.Category = PsdrWifiNetworkCategory.Unknown;
        }

        /// <summary>
        /// Stores the category, then hands result and message to the base update, so an empty
        /// message still gets the map or enum-name fallback.
        /// </summary>
        internal void UpdateGetNwCategoryResponse(PsdrWifiNetworkCategory nwCategory, PsdrNetworkCategoryResult result, string message="")
        {
            this.Category = nwCategory;
            this.UpdateNwCategoryResponse(result, message);
        }
    }

    /// <summary>
    /// Adds nothing to the base; its state is only the shared Result and Message, which start at
    /// InternalError.
    /// </summary>
    public class PsdrSetNwCategoryResponse : PsdrNwCategoryResponse
    {
        public PsdrSetNwCategoryResponse() : base()
        {
        }
    }

    /// <summary>
    /// Base for the get and set network-category responses. Unlike the other response types, its
    /// default Message is non-empty, so an untouched response already carries a text.
    /// </summary>
    public class PsdrNwCategoryResponse
    {
        public PsdrNetworkCategoryResult Result { get; set; }
        public String Message { get; set; }

        public PsdrNwCategoryResponse()
        {
            this.Result = PsdrNetworkCategoryResult.InternalError;
            this.Message = "Internal Library Error";
        }

        /// <summary>
        /// A null or empty message is replaced from Errors.NwCategoryMessageMap, or with the enum
        /// name when the map has no entry. For example, AccessDenied with no message and no map
        /// entry yields the message "AccessDenied".
        /// </summary>
        internal void UpdateNwCategoryResponse(PsdrNetworkCategoryResult result, String message="")
        {
            this.Result = result;
            this.Message = message;
            if (string.IsNullOrEmpty(message))
            {
                this.Message = Errors.NwCategoryMessageMap.ContainsKey(result) ? Errors.NwCategoryMessageMap[result] : result.ToString();
            }
            LoggerUtil.LogInfo($"Result={ this.Result }, Message={ this.Message }");
        }

        /// <summary>
        /// Message is set to the exception text first, so the two wireless branches and the
        /// fallback keep it, while the access-denied and RPC branches replace it with fixed text.
        /// Unlike the other mappers, an unknown code keeps e.Message instead of a CommonUtil-built
        /// string.
        /// </summary>
        private void _UpdateNwCategoryResponse(Exception e)
        {
            LoggerUtil.LogException(e);
            this.Message = e.Message;
            if (PsdrServiceErrors.WlanNoInterfaceFound == e.HResult)
            {
                this.Result = PsdrNetworkCategoryResult.WirelessInterfaceNotFound;
            }
            else if (PsdrServiceErrors.WlanNotConnected == e.HResult)
            {
                this.Result = PsdrNetworkCategoryResult.WirelessNetworkNotConnected;
            }
            else if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrNetworkCategoryResult.AccessDenied;
                this.Message = "Operation could not be completed before timeout.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrNetworkCategoryResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else
            {
                this.Result = PsdrNetworkCategoryResult.InternalError;
            }
            LoggerUtil.LogInfo($"Result={ this.Result }, Message={ this.Message }");
        }

        /// <summary>
        /// Same flattening as in the other response types: every inner exception is mapped in
        /// order, and the last one determines Result and Message.
        /// </summary>
        internal void UpdateNwCategoryResponse(Exception ex)
        {
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateNwCategoryResponse(e);
                }
            }
            else
            {
                _UpdateNwCategoryResponse(ex);
            }
        }
        /// <summary>
        /// Any value other than Declined, not just an unanswered prompt, maps to
        /// DesktopExtensionNotRunning.
        /// </summary>
        internal void UpdateNwCategoryResponse(UacResponse uacResponse)
        {
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrNetworkCategoryResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrNetworkCategoryResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacDeclined = {uacResponse},, Result={ this.Result }, Message={ this.Message }");
        }
    }


    // Register Monitor
    public class PsdrRegisterMonitorResponse
    {
        /// <summary>
        /// Starts at InternalError with an empty message until one of the update methods runs.
        /// </summary>
        public PsdrRegisterMonitorResult Result { get; set; }
        public String Message { get; set; }

        public PsdrRegisterMonitorResponse()
        {
            this.Result = PsdrRegisterMonitorResult.InternalError;
            this.Message = "";
        }

        /// <summary>
        /// The checks run in order: access denied, RPC server unavailable, task already existing,
        /// then the success code. An exception whose HResult equals PsdrServiceErrors.HpHsaSuccess
        /// is reported as Success, so a thrown success code is not counted as a failure.
        /// AlreadyRegistered keeps the service's own exception text.
        /// </summary>
        private void _UpdatePsdrRegisterMonitorResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrRegisterMonitorResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrRegisterMonitorResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == PsdrServiceErrors.TaskAlreadyExist)
            {
                this.Result = PsdrRegisterMonitorResult.AlreadyRegistered;
                this.Message = e.Message;
            }
            else if (e.HResult == PsdrServiceErrors.HpHsaSuccess)
            {
                this.Result = PsdrRegisterMonitorResult.Success;
                this.Message = "Success";
            }
            else
            {
                this.Result = PsdrRegisterMonitorResult.InternalError;
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Flattens an AggregateException and maps each inner exception, leaving the state from the
        /// last one mapped.
        /// </summary>
        internal void UpdateResponse(Exception ex)
        {
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdatePsdrRegisterMonitorResponse(e);
                }
            }
            else
            {
                _UpdatePsdrRegisterMonitorResponse(ex);
            }
        }

        /// <summary>
        /// Sets the outcome directly; an omitted message is stored as an empty string, with no
        /// lookup.
        /// </summary>
        internal void UpdateResponse(PsdrRegisterMonitorResult result, String message = "")
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Declined becomes UserDeclinedUAC; every other value is reported as
        /// DesktopExtensionNotRunning.
        /// </summary>
        internal void UpdateResponse(UacResponse uacResponse)
        {
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrRegisterMonitorResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrRegisterMonitorResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }

    // Unregister Monitor
    public class PsdrUnregisterMonitorResponse
    {
        public PsdrUnregisterMonitorResult Result { get; set; }
        public String Message { get; set; }

        public PsdrUnregisterMonitorResponse()
        {
            this.Result = PsdrUnregisterMonitorResult.InternalError;
            this.Message = "";
        }

        /// <summary>
        /// Mirrors the register mapper, except that TaskDoesNotExist becomes AlreadyUnregistered.
        /// Unregistering something absent therefore gets its own result and the service's message
        /// rather than InternalError. The success code is likewise reported as Success.
        /// </summary>
        private void _UpdateUnregisterMonitorResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrUnregisterMonitorResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrUnregisterMonitorResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == PsdrServiceErrors.TaskDoesNotExist)
            {
                this.Result = PsdrUnregisterMonitorResult.AlreadyUnregistered;
                this.Message = e.Message;
            }
            else if (e.HResult == PsdrServiceErrors.HpHsaSuccess)
            {
                this.Result = PsdrUnregisterMonitorResult.Success;
                this.Message = "Success";
            }
            else
            {
                this.Result = PsdrUnregisterMonitorResult.InternalError;
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Flattens an AggregateException and maps each inner exception; the last one mapped
        /// decides Result and Message.
        /// </summary>
        internal void UpdateResponse(Exception ex)
        {
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateUnregisterMonitorResponse(e);
                }
            }
            else
            {
                _UpdateUnregisterMonitorResponse(ex);
            }
        }

        /// <summary>
        /// Direct assignment; an omitted message leaves Message empty.
        /// </summary>
        internal void UpdateResponse(PsdrUnregisterMonitorResult result, String message = "")
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Declined becomes UserDeclinedUAC; any other value becomes DesktopExtensionNotRunning.
        /// </summary>
        internal void UpdateResponse(UacResponse uacResponse)
        {
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrUnregisterMonitorResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrUnregisterMonitorResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }

    /// <summary>
    /// Outcome of a task-properties query, with the properties carried alongside the result.
    /// </summary>
    public class PsdrGetTaskPropertiesResponse
    {
        public PsdrGetTaskPropertiesResult Result { get; set; }
        public String Message { get; set; }
        public PSDrTaskProperties TaskProperties { get; set;}

        public PsdrGetTaskPropertiesResponse()
        {
            this.Result = PsdrGetTaskPropertiesResult.InternalError;
            this.Message = "";
            // Created empty so TaskProperties is never null, even on failure; none of the update
            // methods here replace or fill it.
            this.TaskProperties = new PSDrTaskProperties();
        }

        /// <summary>
        /// There is no success-code branch here, unlike the monitor mappers, so any exception that
        /// is not access denied, RPC unavailable or TaskDoesNotExist becomes InternalError.
        /// </summary>
        private void _UpdateGetTaskPropertiesResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrGetTaskPropertiesResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrGetTaskPropertiesResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == PsdrServiceErrors.TaskDoesNotExist)
            {
                this.Result = PsdrGetTaskPropertiesResult.TaskDoesNotExist;
                this.Message = e.Message;
            }
            else
            {
                this.Result = PsdrGetTaskPropertiesResult.InternalError;
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Flattens an AggregateException and maps each inner exception in turn; the last one
        /// mapped wins.
        /// </summary>
        internal void UpdateResponse(Exception ex)
        {
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateGetTaskPropertiesResponse(e);
                }
            }
            else
            {
                _UpdateGetTaskPropertiesResponse(ex);
            }
        }

        /// <summary>
        /// Sets Result and Message only; TaskProperties is left untouched.
        /// </summary>
        internal void UpdateResponse(PsdrGetTaskPropertiesResult result, String message = "")
        {
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Declined becomes UserDeclinedUAC; every other value becomes DesktopExtensionNotRunning.
        /// </summary>
        internal void UpdateResponse(UacResponse uacResponse)
        {
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrGetTaskPropertiesResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrGetTaskPropertiesResult.DesktopExtensionNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }

    public class PsdrCreateOrUpdateTaskResponse
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until the three-argument UpdateResponse
        /// runs; the exception and UAC paths never set it.
        /// </summary>
        public String TaskName { get; set; }
        public PsdrCreateOrUpdateTaskResult Result { get; set; }
        public String Message { get; set; }

        public PsdrCreateOrUpdateTaskResponse()
        {
            this.Result = PsdrCreateOrUpdateTaskResult.InternalError;
            this.Message = "";
        }

        /// <summary>
        /// Both the missing-task and existing-task codes are mapped, and each keeps the service's
        /// exception text. RpcServerUnavailable maps to PSDrServiceNotRunning here, not to
        /// DesktopExtensionNotRunning as in the other types.
        /// </summary>
        private void _UpdateCreateOrUpdateTaskResponse(Exception e)
        {
            LoggerUtil.LogException(e);

            if (Constants.AccessDenied == e.HResult)
            {
                this.Result = PsdrCreateOrUpdateTaskResult.AccessDenied;
                this.Message = "Access denied. Only HP signed apps are allowed to access PSDr NT Service and Extension.";
            }
            else if (e.HResult == Constants.RpcServerUnavailable)
            {
                this.Result = PsdrCreateOrUpdateTaskResult.PSDrServiceNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }
            else if (e.HResult == PsdrServiceErrors.TaskDoesNotExist)
            {
                this.Result = PsdrCreateOrUpdateTaskResult.TaskDoesNotExist;
                this.Message = e.Message;
            }
            else if (e.HResult == PsdrServiceErrors.TaskAlreadyExist)
            {
                this.Result = PsdrCreateOrUpdateTaskResult.TaskAlreadyExists;
                this.Message = e.Message;
            }
            else
            {
                this.Result = PsdrCreateOrUpdateTaskResult.InternalError;
                this.Message = CommonUtil.GetInternalErrorString(e, "internalErrorDescription");
            }
            LoggerUtil.LogInfo($"Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Flattens an AggregateException and maps each inner exception; the last one mapped wins,
        /// and TaskName is not touched.
        /// </summary>
        internal void UpdateResponse(Exception ex)
        {
            if (ex is AggregateException)
            {
                foreach (Exception e in (ex as AggregateException).Flatten().InnerExceptions)
                {
                    _UpdateCreateOrUpdateTaskResponse(e);
                }
            }
            else
            {
                _UpdateCreateOrUpdateTaskResponse(ex);
            }
        }


        /// <summary>
        /// The only path that records TaskName; the result and message are stored as given, without
        /// any lookup.
        /// </summary>
        internal void UpdateResponse(String taskName, PsdrCreateOrUpdateTaskResult result, String message = "")
        {
            this.TaskName = taskName;
            this.Result = result;
            this.Message = message;
            LoggerUtil.LogInfo($"TaskName = {this.TaskName}, Result = {this.Result}, Message =  {this.Message}");
        }

        /// <summary>
        /// Non-declined UAC outcomes map to PSDrServiceNotRunning, the same result the
        /// RPC-unavailable exception produces.
        /// </summary>
        internal void UpdateResponse(UacResponse uacResponse)
        {
            if (uacResponse == UacResponse.Declined)
            {
                this.Result = PsdrCreateOrUpdateTaskResult.UserDeclinedUAC;
                this.Message = "Desktop extension is not running because user declined the UAC prompt";
            }
            else
            {
                this.Result = PsdrCreateOrUpdateTaskResult.PSDrServiceNotRunning;
                this.Message = "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds";
            }

            LoggerUtil.LogInfo($"uacResponse = {uacResponse}, Result = {this.Result}, Message = [{this.Message}]");
        }
    }
}
