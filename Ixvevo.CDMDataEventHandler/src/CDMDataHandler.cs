/*
 * Public static entry points that take JSON strings from the host, turn them into string
 * dictionaries and push them into event singletons, which are then tracked.
 * InitializeDataCollection and FinishDataCollection work on the EventTracker singleton.
 * FillDriverInfoSchema and ValidateAndFillDiagnoseInfoSchema fill DeviceInfoEvent together with
 * either DriverInfoEvent or DiagnoseInfoEvent. Each public method logs entry and exit, and it logs
 * any exception instead of rethrowing it, so bad input leaves events partly filled or untracked
 * and the caller gets no error.
 */
using Ixvevo.CDMDataEventHandler.Utils;
using Ixvevo.CDMDataEventHandler.Events;
using Ixvevo.CDMDataEventHandler.Schema;
using Ixvevo.CDMDataEventHandler.Tracker;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvevo.CDMDataEventHandler
{
    public class CDMDataHandler
    {
        public CDMDataHandler()
        {
        }

        /// <summary>
        /// Hands the deployment and system identifiers to the tracker singleton; a failure there is
        /// only logged.
        /// </summary>
        public static void InitializeDataCollection(string appDeployedName, string appDeployedVersion, string appDeployedUuid, string appNTServiceVersion, string sysUuid, string osName)
        {
            LoggerUtil.LogEntry(' ');

            try
            {
                EventTracker.GetInstance().InitializeTelemetry(appDeployedVersion, appDeployedUuid, appNTServiceVersion, sysUuid, osName);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit(' ');
        }

        public static void FinishDataCollection()
        {
            LoggerUtil.LogEntry(' ');

            try
            {
                // Sends through the same tracker singleton that InitializeDataCollection set up.
                EventTracker.GetInstance().SendTelemetry();
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit(' ');
        }

        public static void ValidateAndFillDiagnoseInfoSchema(string printQueueInfoListJson, string printSubSystemyListJson, string printHealthMontorListJson, string diagnoseInfoListjson, string deviceInfoJson)
        {
            LoggerUtil.LogEntry(' ');

            try
            {
                // FillDiagnoseInfoSchema has its own catch, so this outer catch sees only what
                // escapes that method.
                FillDiagnoseInfoSchema(printQueueInfoListJson, printSubSystemyListJson, printHealthMontorListJson, diagnoseInfoListjson, deviceInfoJson);
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }

            LoggerUtil.LogExit(' ');
        }

        public static void FillDriverInfoSchema(string driverInstallInfo, string deviceInfo)
        {
            LoggerUtil.LogEntry(' ');

            try
            {
                // Both inputs must be flat JSON objects whose values convert to strings; if either
                // parse throws, nothing is set or tracked.
                Dictionary<string, string> driverInstallInfoDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(driverInstallInfo);
                Dictionary<string, string> deviceInfoDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(deviceInfo);
                DriverInfoEvent driverInfoInstance = DriverInfoEvent.GetInstance();

                driverInfoInstance.SetDriverInstallInfo(driverInstallInfoDictionary); 
                DeviceInfoEvent.GetInstance().SetDeviceInfo(deviceInfoDictionary);
                // The device event is tracked before the driver event, so the two are recorded in
                // that order.
                DeviceInfoEvent.GetInstance().TrackEvent();
                driverInfoInstance.TrackEvent();
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }
            LoggerUtil.LogExit(' ');
        }

        /// <summary>
        /// Returns true for an empty list. A missing "issueFound" key throws KeyNotFoundException,
        /// a null value counts as false, and any text that is not a boolean throws FormatException;
        /// the caller's catch handles both exceptions.
        /// </summary>
        private static bool IsAllDiagnoseSuccess(List<Dictionary<string, string>> diagnoseInfoDictionaryList)
        {
            bool isAllSuccess = true;

            foreach (Dictionary<string, string> diagnoseInfoDictionary in diagnoseInfoDictionaryList)
            {
                if (Convert.ToBoolean(diagnoseInfoDictionary["issueFound"]) == true)
                {
                    isAllSuccess = false;
                }
            }

            return isAllSuccess;
        }

        /// <summary>
        /// The five JSON inputs are all parsed before any event field is set, so a malformed input
        /// stops the method before DiagnoseInfoEvent changes.
        /// </summary>
        private static void FillDiagnoseInfoSchema(string printQueueInfoListJson, string printSubSystemListJson, string printHealthMontorListJson, string diagnoseInfoListJson, string deviceInfoJson)
        {
            LoggerUtil.LogEntry(' ');

            try
            {
                DiagnoseInfoEvent diagnoseInfoEventInstance = DiagnoseInfoEvent.Instance;
                List<Dictionary<string,string>> printQueueInfoDictionaryList = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(printQueueInfoListJson);
                List<Dictionary<string, string>> printSubSystemInfoDictionaryList = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(printSubSystemListJson);
                List<Dictionary<string, string>> printHealthMontorInfoDictionaryList = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(printHealthMontorListJson);
                List<Dictionary<string, string>> diagnoseInfoDictionaryList = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(diagnoseInfoListJson);
                Dictionary<string, string> deviceInfoDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(deviceInfoJson);

                // Example: issueFound values "false" and "false" keep the queue's
                // diagnoseSuccessCounterVal, such as "5" giving 5; a single "True" makes the
                // counter 0.
                if (IsAllDiagnoseSuccess(diagnoseInfoDictionaryList))
                {
                    // Only the first print queue supplies type, containerId and the counter. An
                    // empty queue list throws here, so no event is tracked.
                    diagnoseInfoEventInstance.SetDefaultDiagnoseInfo(printQueueInfoDictionaryList[0]["type"], printQueueInfoDictionaryList[0]["containerId"], Convert.ToInt32(printQueueInfoDictionaryList[0]["diagnoseSuccessCounterVal"]));
                }
                else
                {
                    diagnoseInfoEventInstance.SetDefaultDiagnoseInfo(printQueueInfoDictionaryList[0]["type"], printQueueInfoDictionaryList[0]["containerId"], 0);
                }

                // The loop index is passed along as the slot position, so list order decides where
                // each queue lands.
                for (int printQueueInfoListCounter = 0; printQueueInfoListCounter < printQueueInfoDictionaryList.Count; printQueueInfoListCounter++)
                {
                    diagnoseInfoEventInstance.SetPrintQueueInfo(printQueueInfoDictionaryList[printQueueInfoListCounter], printQueueInfoListCounter);
                }

                for (int printSubSystemInfoListCounter = 0; printSubSystemInfoListCounter < printSubSystemInfoDictionaryList.Count; printSubSystemInfoListCounter++)
                {
                    diagnoseInfoEventInstance.SetPrintSubSystemInfo(printSubSystemInfoDictionaryList[printSubSystemInfoListCounter], printSubSystemInfoListCounter);
                }

                // The report array is sized to the diagnose list before SetDiagnoseReport fills it
                // by index.
                diagnoseInfoEventInstance.diagnoseReport = DiagnoseInfo.InitializeReportArray<Diagnosereport>(diagnoseInfoDictionaryList.Count);

                for (int diagnoseInfoListCounter = 0; diagnoseInfoListCounter < diagnoseInfoDictionaryList.Count; diagnoseInfoListCounter++)
                {
                    diagnoseInfoEventInstance.SetDiagnoseReport(diagnoseInfoDictionaryList[diagnoseInfoListCounter], diagnoseInfoListCounter);
                }

                // Device info is tracked before the diagnose event, as in FillDriverInfoSchema.
                DeviceInfoEvent.GetInstance().SetDeviceInfo(deviceInfoDictionary);
                DeviceInfoEvent.GetInstance().TrackEvent();
                diagnoseInfoEventInstance.TrackEvent();
            }
            catch (Exception exception)
            {
                LoggerUtil.LogException(exception);
            }
            LoggerUtil.LogExit(' ');
        }
    }
}
