using Ixvevo.PrintScanDoctor.Enums;
using Ixvevo.PrintScanDoctor.Issues.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Helpers
{
    /// <summary>
    /// Helper class for Print Scan Doctor Diagnostics APIs
    /// </summary>
    static class DiagnosticsHelper
    {
        private static readonly Object lockObj = new Object();
        private static readonly Object runLockObj = new Object();
        /// <summary>
        /// validate run diagnostics api input params
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        internal static bool ValidateRunDiagnosticsApiInputs(PsdrTestRequest request, PsdrTestResponse response)
        {
            var result = true;

            if (!PsdrServiceHelper.CanRunDiagnostics())
            {
                response.SetDiagnoseFailed(DiagnoseResult.DiagnosticsNotSupported, "Diagnostics is not supported on this system.");
                result = false;
            }
            else if (!Enum.IsDefined(typeof(TestId), request.Id))
            {
                response.SetDiagnoseFailed(DiagnoseResult.InvalidTestId, "Invalid test id provided");
                result = false;
            }
            else if (string.IsNullOrWhiteSpace(request.PrintQueueName) && !string.IsNullOrWhiteSpace(request.SerialNumber) && request.Id != TestId.DetectPrintQueueName)
            {
                response.SetDiagnoseFailed(DiagnoseResult.RetrievePrintQueueNameFailed, "Unable to retrieve Print Queue Name from Serial Number");
                result = false;
            }
            else if (!CommonUtil.IsValidPrintQueue(request))
            {
                response.SetDiagnoseFailed(DiagnoseResult.InvalidPrintQueueName, "Invalid print queue name provided");
                result = false;
            }
            else if (PsdrServiceHelper.GetUACResponse() == UacResponse.Declined)
            {
                response.SetDiagnoseFailed(DiagnoseResult.UserDeclinedUAC, "Desktop extension is not running because user declined the UAC prompt");
                result = false;
            }
            else if (PsdrServiceHelper.GetUACResponse() == UacResponse.Timeout)
            {
                response.SetDiagnoseFailed(DiagnoseResult.DesktopExtensionNotRunning, "Desktop extension is not running because either process launch API failed or UAC prompt was not answered within 30 seconds");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Run Diagnostics for the given test id
        /// This function will invoke the actual driver API based on diagnostic type received
        /// </summary>
        internal static PsdrTestResponse RunDiagnostics(PsdrTestRequest request)
        {
            LoggerUtil.LogEntry($"Id={request.Id}, queueName={request.PrintQueueName}, serialNumber={request.SerialNumber}, Type={request.Type}");

            var response = new PsdrTestResponse(request.Id);

            //Validate input params
            if (false == ValidateRunDiagnosticsApiInputs(request, response))
            {
                return response;
            }

            //Relaunching the PSDR auto fix client in elevated mode if UAC is required(based on value provided by the caller)
            //Return if UAC is declined
            if (!PsdrServiceHelper.EnsurePsdrServiceIsRunningInElevatedMode())
            {
                response.SetDiagnoseFailed(PsdrServiceHelper.GetUACResponse(), PsdrServiceHelper.GetTimeElapsedString(0));
                return response;
            }

            var watch = Stopwatch.StartNew();

            //Diag Impl with timeout - Run Diagnostics api
            lock (lockObj)
            {
                try
                {
                    int timeOut = response.GetPsdrTestTimeOutValueInMilliSeconds(request.Id);
                    
                    // The run fills a response of its own, taken only when it ends in time, and holds
                    // runLockObj, so a run left behind at the timeout neither changes the response
                    // returned nor overlaps the next one.
                    Task<PsdrTestResponse> task = Task.Run<PsdrTestResponse>(() =>
                    {
                        lock (runLockObj)
                        {
                            PsdrTestResponse runResponse = new PsdrTestResponse(request.Id);
                            DiagnosticsRunner runner = new DiagnosticsRunner(request);

                            runner.RunDiagnostics(runResponse);

                            return runResponse;
                        }
                    });
                    if (!task.Wait(timeOut))
                    {
                        response.SetDiagnoseFailed(DiagnoseResult.OperationTimedout, "Operation could not be completed before timeout.");
                        response.FixInfo.Result = FixResult.OperationTimedout;
                    }
                    else
                    {
                        response = task.Result;
                    }
                }
                catch (Exception ex)
                {
                    response.SetDiagnoseFailed(LoggerUtil.AddErrorContext(ex));
                }
            }

            response.TimeElapsed = PsdrServiceHelper.StopTimerAndGetTimeElapsed(watch);

            LoggerUtil.LogExit("[Response] TestID=" + response.Id.ToString()
                + ", DiagnoseInfoResult=" + response.DiagnoseInfo.Result.ToString()
                + ", FixInfoResult=" + response.FixInfo.Result.ToString());
            return response;
        }

        /// <summary>
        /// Run Diagnostics for the given test id with group test request
        /// </summary>
        /// <param name="testID">test id to be specified for the test</param>
        /// <param name="groupTestRequest">group request containing PrintQueueName and SerialNumber</param>
        /// <returns></returns>
        internal static PsdrTestResponse RunDiagnostics(TestId testID, PsdrGroupTestRequest groupTestRequest)
        {
            //copy info to non-group request
            var request = new PsdrTestRequest
            {
                Id = testID,
                PrintQueueName = groupTestRequest.PrintQueueName,
                SerialNumber = groupTestRequest.SerialNumber,
                Type = groupTestRequest.Type
            };

            return RunDiagnostics(request);
        }

        /// <summary>
        /// API to Run Group of Diagnostics Test for the given group request.
        /// </summary>
        /// <param name="groupRequest"> Group Request containing necessary params such as TestId, PrintQueueName,SerialBumber</param>
        /// <returns></returns>
        internal static IList<PsdrTestResponse> RunMultipleTests(PsdrGroupTestRequest groupRequest)
        {
            LoggerUtil.LogEntry();

            IList<PsdrTestResponse> responses = null;
            DeviceUtil.IsDevNodeRetryDone = false;
            if (groupRequest == null)
            {
                LoggerUtil.LogInfo("GroupTestRequest can not be null. Exiting...");
                return responses;
            }

            if (string.IsNullOrWhiteSpace(groupRequest.PrintQueueName) && !string.IsNullOrWhiteSpace(groupRequest.SerialNumber))
            {
                var queueNameResponse = new PsdrRetrievePrintQueueNameResponse();
                Helpers.QueueNameMapHelper.RetrievePrintQueueNamefromSerialNumber(groupRequest.SerialNumber, queueNameResponse);
                groupRequest.PrintQueueName = queueNameResponse.PrintQueueName;
            }
            LoggerUtil.LogInfo("Name=" + groupRequest.PrintQueueName + ", SerialNumber=" + groupRequest.SerialNumber);

            lock (lockObj)
            {
                if (groupRequest.Id == GroupTestId.All)
                {
                    responses = new List<PsdrTestResponse>();

                    foreach (TestId testID in Enum.GetValues(typeof(TestId)))
                    {
                        var response = RunDiagnostics(testID, groupRequest);
                        responses.Add(response);
                    }
                }
                else if (GroupTestId.Multiple == groupRequest.Id && groupRequest.IdList != null)
                {
                    foreach (TestId testID in groupRequest.IdList)
                    {
                        if (responses == null)
                        {
                            responses = new List<PsdrTestResponse>();
                        }
                        var response = RunDiagnostics(testID, groupRequest);

                        responses.Add(response);
                    }
                }
            }

            LoggerUtil.LogExit();
            return responses;
        }



    }
}
