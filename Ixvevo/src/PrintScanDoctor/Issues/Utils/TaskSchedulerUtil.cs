/*
 * Builds JSON requests that describe Windows Task Scheduler tasks running a monitor executable,
 * and hands them one at a time to the asynchronous PsdrHelper SDK, blocking on each call with
 * Task.Run(...).Wait(). The static HPSARegisterMonitorService flag picks the mode: two tasks (one
 * driven by time and event-log triggers, one by logon) in one folder, or a single elevated task in
 * a second folder. The private builders start from fixed registration info per task id, merge
 * shared settings, then add trigger, idle and description keys before serializing. The public
 * register, unregister, enable, status and property methods send those strings; most of them log
 * and rethrow the first failure, which stops the rest of the loop. Registering and unregistering
 * must run with the same flag value, because both the task list and the folder follow it.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK;
using Ixvevo.PrintScanDoctor.Enums;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    static class TaskSchedulerUtil
    {
        /// <summary>
        /// Mode switch shared by every caller in the process. When true, creating tasks,
        /// unregistering them, querying properties and deleting the folder all work on Task3 in the
        /// second folder, and the executable path comes from the current working directory. When
        /// false they work on Task1 and Task2 in the first folder, with a fixed install path. Set
        /// it before RegisterScheduledTask and keep the same value for UnRegisterScheduledTask, so
        /// the unregister requests and folder deletion name what was created.
        /// </summary>
        internal static bool HPSARegisterMonitorService = false;

        /// <summary>
        /// Start boundary for Task1's daily time trigger, as a local time string with no offset.
        /// Adding 24 - Hour + 8 hours always lands on the next calendar day at about 08:00, keeping
        /// the current minutes and seconds. Random.Next(720) then adds 0 to 719 minutes. Example:
        /// at 14:25:10, 24 - 14 + 8 = 18 hours gives 08:25:10 next day, so the result falls between
        /// 08:25:10 and 20:24:10. Called at 23:00, 9 hours are added, again reaching next day about
        /// 08:00.
        /// </summary>
        private static string GetTaskStartBoundry()
        {
            Random random = new Random();
            DateTime now = DateTime.Now;

            // Starting at approx. 8 am, the random number
            // will be between 0 & 720 minutes (12 hours),
            // trigger will fire between 8 am & 8 pm
            return now.AddHours(24 - now.Hour + 8)
                .AddMinutes(random.Next(720)).ToString("yyyy-MM-ddTHH:mm:ss");
        }

        /// <summary>
        /// Start boundary for Task3's time trigger: eight hours from now plus 0 to 179 random
        /// minutes, in the same format as GetTaskStartBoundry but not aligned to a clock hour.
        /// Example: called at 10:00:00, nextRunTime is 18:00:00 and the result lies between
        /// 18:00:00 and 20:59:00 the same day. Called at 20:00:00, it rolls into the next day. The
        /// intermediate values are logged so the chosen time can be traced.
        /// </summary>
        private static string GetHPSATaskStartBoundry()
        {
            String taskStartBoundry = "";
            Random random = new Random();
            DateTime nextRunTime = DateTime.Now.AddHours(8);
            DateTime taskTriggerTime = nextRunTime.AddMinutes(random.Next(180));
            taskStartBoundry = taskTriggerTime.ToString("yyyy-MM-ddTHH:mm:ss");
            LoggerUtil.LogInfo(String.Format("nextRunTime={0}", nextRunTime));
            LoggerUtil.LogInfo(String.Format("After adding random number of minutes,taskTriggerTime={0}", taskTriggerTime));
            LoggerUtil.LogInfo("taskStartBoundry=" + taskStartBoundry);
            return taskStartBoundry;
        }

        /// <summary>
        /// Reports the operating system's bitness, not the process's, so a 32-bit process on 64-bit
        /// Windows still gets "x64". The out value always ends up as one of the two literals,
        /// because both branches overwrite the empty initial value.
        /// </summary>
        internal static void GetOSArchitecture(out string osArchitecture)
        {
            osArchitecture = String.Empty;
            if (System.Environment.Is64BitOperatingSystem)
            {
                osArchitecture = "x64";
            }
            else
            {
                osArchitecture = "x86";
            }
        }
        #region CreateOrUpdateTask

        /// <summary>
        /// Creates a JSON object from the supplied task info and updates the required JSON parameters
        /// </summary>
        /// <param name="taskInfo">
        /// Sample task info :
        /// {"taskName":"TaskSchedulerUtilityTestTask",
        /// "registrationInfoAuthorName":"HP Inc.",
        /// "registrationInfoDescription":"Test task for checking proper func of new task scheduler utility module, by adding time trigger operation.",
        /// "taskFolderHierarchy":"HP\\HP Print Scan Doctor",
        /// "operationOnTask":0,
        /// "principalLogonType":4,
        /// "principalGroupId":"BUILTIN\\Users",
        /// "execActionPath":"C:\\Windows\\system32\\shutdown.exe",
        /// "execActionWorkingDirectory":"C:\\Windows\\system32\\",
        /// "execActionArguments":" /r /f",
        /// "timeTriggerId":"DailyTaskTimeTrigger01",
        /// "timeTriggerEnabled":-1,
        /// "timeTriggerStartBoundary":"2021-09-28T10:00:00",
        /// "timeTriggerEndBoundary":"2040-01-01T12:00:00",
        /// "timeTriggerExecutionTimeLimit":"PT1H",
        /// "timeTriggerRepetitionInterval":"PT24H",
        /// "timeTriggerRepetitionDuration":"P24H",
        /// "timeTriggerRandomDelay":"PT10S"}
        /// 
        /// </param>
        /// <returns>
        /// Updated task info JSON object with mandatory key-values
        /// </returns>
        private static string GetCreateOrUpdateTaskJsonString(string taskInfo)
        {
            LoggerUtil.LogEntry("CreateOrUpdate task JSON request: " + taskInfo);

            // Parsing happens outside the try, so malformed JSON or a root that is not an object
            // throws straight to the caller of CreateOrUpdateTask.
            JObject jObject = JObject.Parse(taskInfo);
            // Errors while filling defaults are only logged. Execution still reaches validation,
            // which then decides whether the request is rejected.
            try
            {
                // ?? keeps a value the caller supplied and fills the key only when it is absent. A
                // key present with an explicit JSON null is a Null-typed JValue rather than a C#
                // null, so it is kept as it is.
                jObject["taskFolderHierarchy"] = jObject["taskFolderHierarchy"] ?? "HP\\HP Print Scan Doctor";
                // The URI built next joins the folder and the name with a backslash. Folder A\B
                // and name X give A\B\X. A missing taskName leaves a trailing backslash, and the
                // validation below then rejects the request. groupId is always overwritten with
                // the built-in users group, whatever the input holds.
                jObject["principalLogonType"] = jObject["principalLogonType"] ?? (int)Constants.TaskLogonType.TASK_LOGON_GROUP;

                // Construct task URI
                jObject["taskUri"] = jObject["taskFolderHierarchy"] + "\\" + jObject["taskName"];

                // Constructing the principal groupId here based on : 
                // https://docs.microsoft.com/en-us/windows/win32/taskschd/principal-groupid
                jObject["groupId"] = "BUILTIN\\Users";
            }
            catch (Exception ex)
            {
                // Swallowed on purpose so that validation below still runs and produces the
                // key-specific message.
                LoggerUtil.LogException(ex, "");
            }

            // Validation runs after the defaults and URI are written. A missing taskName or
            // operationOnTask therefore throws here, naming the key, and nothing reaches the SDK.
            ValidateStringParameters(jObject);
            ValidateVariantBoolParameters(jObject);

            // Update the original JSON string with mandatory keys along with very important task URI
            taskInfo = jObject.ToString();

            LoggerUtil.LogExit("Updated JSON request with mandatory keys: " + taskInfo);

            return taskInfo;
        }

        /// <summary>
        /// Validates JObject for the presence of mandatory keys + values
        /// 
        /// Examples of mandatory keys for task scheduler :
        /// 1. Task name
        /// 2. Operation type :
        ///     0 : Create Task
        ///     5 : Get task properties
        /// </summary>
        /// <param name="jObject"></param>
        private static void ValidateStringParameters(JObject jObject)
        {
            // Only presence is checked. Any token, including an empty string, satisfies the check.
            string jsonKeyMissingPreMessage = "\"";
            string jsonKeyMissingPostMessage = "\" key is not present";

            if (null == jObject["taskName"])
            {
                throw new Exception(jsonKeyMissingPreMessage + "taskName" + jsonKeyMissingPostMessage);
            }

            if (null == jObject["operationOnTask"])
            {
                throw new Exception(jsonKeyMissingPreMessage + "operationOnTask" + jsonKeyMissingPostMessage);
            }

            // Additionally check for EXE path, if the operation demanded is CREATE TASK
            if ((int)Constants.TaskOperation.TaskCreate == jObject["operationOnTask"].Value<int>())
            {
                // execActionPath is required only when operationOnTask converts to the create
                // value; other operations need no action path. operationOnTask must convert to
                // int, or Value<int> throws before this point.
                if (null == jObject["execActionPath"])
                {
                    throw new Exception(jsonKeyMissingPreMessage + "execActionPath" + jsonKeyMissingPostMessage);
                }
            }
        }

        /// <summary>
        /// Validates JObject for the variant bool parameters
        /// </summary>
        /// <param name="jObject"></param>
        private static void ValidateVariantBoolParameters(JObject jObject)
        {
            // Validate values for variant booleans
            List<string> variantBoolKeys = new List<string>()
            {
                "allowDemandStart",
                "allowHardTerminate",
                "appUninstallTriggerEnabled",
                "disallowStartIfOnBatteries",
                "idleSettingRestartOnIdle",
                "idleSettingsStopOnIdleEnd",
                "logonTriggerEnabled",
                "networkConnectTriggerEnabled",
                "portChangeTriggerEnabled",
                "runOnlyIfIdle",
                "runOnlyIfNetworkAvailable",
                "startWhenAvailable",
                "stopIfGoingOnBatteries",
                "timeTriggerEnabled",
                "wakeToRun"
            };

            // Absent keys are skipped, so every flag is optional. Present ones must convert to int
            // and equal one of the two variant constants. The spellings must match the keys the
            // Create*JsonConfig builders write, including idleSettingRestartOnIdle beside
            // idleSettingsStopOnIdleEnd, or a value goes unchecked.
            foreach (string key in variantBoolKeys)
            {
                if (null != jObject[key])
                {
                    // Value<int> also converts numeric strings, so "-1" passes. A non-numeric
                    // value throws a conversion exception instead of the key-named message.
                    IsValidVariantBool(jObject[key].Value<int>(), key);
                }
            }
        }
        #endregion CreateOrUpdateTask

        /// <summary>
        ///  Validates JObject, ensures the given input is a variantBool
        /// </summary>
        /// <param name="variant"></param>
        /// <param name="jsonKey"></param>
        private static void IsValidVariantBool(int variant, string jsonKey)
        {
            string jsonKeyInvalidPreMessage = "\"";
            string jsonKeyInvalidPostMessage = "\" key has an invalid value. Possible values are 0 or -1 ";

            LoggerUtil.LogInfo(String.Format("Validating JSON key value for variant bool. Key = {0}, Value = {1}", jsonKey, variant));

            // The method returns nothing and reports an invalid value only by throwing. As the
            // message states, the accepted values are 0 and -1, the COM VARIANT_BOOL convention in
            // which true is -1.
            if (Constants.VARIANTTRUE != variant && Constants.VARIANTFALSE != variant)
            {
                throw new Exception(jsonKeyInvalidPreMessage + jsonKey + jsonKeyInvalidPostMessage);
            }
        }
        /// <summary>
        ///  Two tasks are created for the regular monitor, one task for the HPSA monitor
        /// </summary>
        /// <returns></returns>
        private static List<string> GetCreateTaskJsonList()
        {
            List<string> createTaskJsonList;
            // Each builder runs when the list is made, so start boundaries and their random
            // minutes are fixed at registration time, not when the tasks run.
            if (!HPSARegisterMonitorService)
            {
                createTaskJsonList = new List<string>
                {
                    CreateTask1JsonConfig(),
                    CreateTask2JsonConfig()
                };
            }
            else
            {
                createTaskJsonList = new List<string>
                {
                    CreateTask3JsonConfig()
                };
            }
            return createTaskJsonList;
        }
        /// <summary>
        /// Gives a fixed name and URI per task id. Each URI is its folder plus the name, and it
        /// must agree with the taskFolderHierarchy the settings helpers set for the same mode:
        /// Task1 and Task2 use the first folder, Task3 and Task4 the second. Any other id returns
        /// an empty object, so a request merged from it would carry no taskName.
        /// </summary>
        private static JObject GetTaskRegInfoJson(string taskId)
        {
            LoggerUtil.LogInfo("Get task registration info for TaskId = " + taskId);
            JObject taskRegInfoJson = new JObject();
            if ("Task1" == taskId)
            {
                taskRegInfoJson["taskName"] = "Printer Health Monitor";
                taskRegInfoJson["taskUri"] = "HP\\HP Print Scan Doctor\\Printer Health Monitor";
            }
            else if ("Task2" == taskId)
            {
                taskRegInfoJson["taskName"] = "Printer Health Monitor Logon";
                taskRegInfoJson["taskUri"] = "HP\\HP Print Scan Doctor\\Printer Health Monitor Logon";
            }
            else if ("Task3" == taskId)
            {
                taskRegInfoJson["taskName"] = "HP PSDr Printer Health Monitor";
                taskRegInfoJson["taskUri"] = "HP\\HP PSDr\\HP PSDr Printer Health Monitor";
            }
            else if ("Task4" == taskId)
            {
                taskRegInfoJson["taskName"] = "HP PSDr Printer Health Monitor Logon";
                taskRegInfoJson["taskUri"] = "HP\\HP PSDr\\HP PSDr Printer Health Monitor Logon";
            }

            return taskRegInfoJson;
        }

        /// <summary>
        /// Settings shared by every create request: the create operation, a group logon principal
        /// for the built-in users group, the executable path, power and start options, and a
        /// 72-hour execution limit (PT72H in ISO 8601). Each Create*JsonConfig merges this object
        /// after the registration info and then adds its own keys. A key it sets later replaces the
        /// value merged here.
        /// </summary>
        private static JObject GetTaskCommonSettingsJson()
        {
            // Step 1. Configure task settings
            JObject taskCommonSettingsJson = new JObject();
            taskCommonSettingsJson["operationOnTask"] = (int)Constants.TaskOperation.TaskCreate;
            taskCommonSettingsJson["registrationInfoAuthorName"] = "HP Inc.";
            // The folder follows the mode flag and must match the folder inside the taskUri that
            // GetTaskRegInfoJson gives for the same mode's tasks.
            taskCommonSettingsJson["taskFolderHierarchy"] = HPSARegisterMonitorService ? "HP\\HP PSDr" : "HP\\HP Print Scan Doctor";
            if (HPSARegisterMonitorService)
            {
                // Directory.GetCurrentDirectory is the process working directory, not the
                // executable's folder, so in this mode the path depends on where the process was
                // started.
                var executionpath = Directory.GetCurrentDirectory() + "\\HPPSDrPrinterHealthMonitor.exe";
                taskCommonSettingsJson["execActionPath"] = executionpath;
            }
            else
            {
                taskCommonSettingsJson["execActionPath"] = "C:\\Program Files\\HPPrintScanDoctor\\HPPrinterHealthMonitor.exe";
            }
            taskCommonSettingsJson["principalLogonType"] = (int)Constants.TaskLogonType.TASK_LOGON_GROUP;
            taskCommonSettingsJson["groupId"] = "BUILTIN\\Users";
            // Variant flags: the task may start and keep running on battery, may wake the
            // computer, does not wait for a network, can be started on demand, starts late after a
            // missed start, and may be force-stopped.
            taskCommonSettingsJson["disallowStartIfOnBatteries"] = Constants.VARIANTFALSE;
            taskCommonSettingsJson["stopIfGoingOnBatteries"] = Constants.VARIANTFALSE;
            taskCommonSettingsJson["wakeToRun"] = Constants.VARIANTTRUE;
            taskCommonSettingsJson["runOnlyIfNetworkAvailable"] = Constants.VARIANTFALSE;
            taskCommonSettingsJson["allowDemandStart"] = Constants.VARIANTTRUE;
            taskCommonSettingsJson["startWhenAvailable"] = Constants.VARIANTTRUE;
            taskCommonSettingsJson["taskExecutionTimeLimit"] = "PT72H";
            taskCommonSettingsJson["allowHardTerminate"] = Constants.VARIANTTRUE;

            return taskCommonSettingsJson;
        }
        /// <summary>
        /// Task1 request: one daily time trigger plus three event-log triggers (package uninstall,
        /// network connected, print-queue device), with idle waiting off. All triggers launch the
        /// common executable. Merge copies properties from each source, and the two sources share
        /// no keys, so their order does not change the result. JObject.ToString serializes with
        /// indentation.
        /// </summary>
        private static string CreateTask1JsonConfig()
        {
            // Create Json object for task1
            JObject psdrTask1JsonConfig = new JObject();

            // Set registration details
            psdrTask1JsonConfig.Merge(GetTaskRegInfoJson("Task1"));

            // Set common task settings for task1
            psdrTask1JsonConfig.Merge(GetTaskCommonSettingsJson());

            psdrTask1JsonConfig["registrationInfoDescription"] = "HP Printer Health Monitor.";

            //  ------------------------------
            //  Time Trigger json configuration
            //  ------------------------------
            psdrTask1JsonConfig["timeTriggerId"] = "TimeTrigger1";
            // TimeTrigger1 first fires at the next-day time from GetTaskStartBoundry and repeats
            // every 24 hours (PT24H). Each start may slip by up to 10 more minutes (PT10M), and
            // each run is limited to one hour. The repetition duration is sent as an empty string.
            psdrTask1JsonConfig["timeTriggerEnabled"] = Constants.VARIANTTRUE;
            psdrTask1JsonConfig["timeTriggerStartBoundary"] = GetTaskStartBoundry();
            psdrTask1JsonConfig["timeTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask1JsonConfig["timeTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask1JsonConfig["timeTriggerRepetitionInterval"] = "PT24H";
            psdrTask1JsonConfig["timeTriggerRepetitionDuration"] = "";
            psdrTask1JsonConfig["timeTriggerRandomDelay"] = "PT10M";

            //  --------------------------------------------------
            //  Trigger json for AppUninstallTrigger
            //  --------------------------------------------------
            string psdrPackageFullName = String.Empty;
            // One timestamp is taken once and reused as the start boundary of all three event
            // triggers, so they are active from the moment the request is built.
            string taskStartTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            psdrTask1JsonConfig["appUninstallTriggerId"] = "AppUninstall";
            psdrTask1JsonConfig["appUninstallTriggerEnabled"] = Constants.VARIANTTRUE;
            psdrTask1JsonConfig["appUninstallTriggerStartBoundary"] = taskStartTime;
            psdrTask1JsonConfig["appUninstallTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask1JsonConfig["appUninstallTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask1JsonConfig["appUninstallTriggerRepetitionInterval"] = "";
            psdrTask1JsonConfig["appUninstallTriggerRepetitionDuration"] = "";
            // The task starts one second (PT1S) after the matching event is logged. The event
            // triggers have no repetition interval.
            psdrTask1JsonConfig["appUninstallTriggerDelay"] = "PT1S";

            // Event subscription in the Windows event-log query XML format. It selects event 400
            // at level 4 or 0 from the AppX deployment server operational channel, with
            // DeploymentOperation 2 and a PackageFullName equal to psdrPackageFullName, which is
            // spliced straight into the quoted XPath literal.
            String appUninstallXPathQueryText =
                "<QueryList><Query Id='0' Path='Microsoft-Windows-AppXDeploymentServer/Operational'>" +
                "<Select Path='Microsoft-Windows-AppXDeploymentServer/Operational'>*[System[Provider[@Name='Microsoft-Windows-AppXDeployment-Server'] " +
                "and (Level = 4 or Level = 0) and Task = 3 and (band(Keywords, 1)) and (EventID = 400)]] " +
                "and *[EventData[Data[@Name='PackageFullName'] = '" + psdrPackageFullName +
                "' and Data[@Name='DeploymentOperation'] = '2']]" +
                "</Select></Query></QueryList>";

            psdrTask1JsonConfig["appUninstallTriggerSubscription"] = appUninstallXPathQueryText;

            //  ----------------------------
            //  Trigger for NetworkConnect
            //  ----------------------------
            psdrTask1JsonConfig["networkConnectTriggerId"] = "NetworkConnect";
            // Fires on NetworkProfile event 10000 whose State data is 1. It uses the same start
            // time, end boundary and one-hour run limit as the other event triggers.
            psdrTask1JsonConfig["networkConnectTriggerEnabled"] = Constants.VARIANTTRUE;
            psdrTask1JsonConfig["networkConnectTriggerStartBoundary"] = taskStartTime;


            psdrTask1JsonConfig["networkConnectTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask1JsonConfig["networkConnectTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask1JsonConfig["networkConnectTriggerRepetitionInterval"] = "";
            psdrTask1JsonConfig["networkConnectTriggerRepetitionDuration"] = "";

            psdrTask1JsonConfig["networkConnectTriggerSubscription"] =
                "<QueryList><Query Id='0' Path='Microsoft-Windows-NetworkProfile/Operational'>" +
                "<Select Path='Microsoft-Windows-NetworkProfile/Operational'>*[System[Provider[@Name='Microsoft-Windows-NetworkProfile'] " +
                "and EventID = 10000]] and *[EventData[Data[@Name='State'] = '1']]" +
                "</Select></Query></QueryList>";

            //  ---------------------------------
            //  Trigger for Port Monitor Port change
            //  ---------------------------------
            psdrTask1JsonConfig["portChangeTriggerId"] = "PortChange";
            // Fires on Kernel-PnP configuration event 400 whose MatchingDeviceId is the local
            // print queue device id. The C# "\\" becomes a single backslash inside the query text.
            psdrTask1JsonConfig["portChangeTriggerEnabled"] = Constants.VARIANTTRUE;
            psdrTask1JsonConfig["portChangeTriggerStartBoundary"] = taskStartTime;

            psdrTask1JsonConfig["portChangeTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask1JsonConfig["portChangeTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask1JsonConfig["portChangeTriggerRepetitionInterval"] = "";
            psdrTask1JsonConfig["portChangeTriggerRepetitionDuration"] = "";

            psdrTask1JsonConfig["portChangeTriggerSubscription"] =
            "<QueryList><Query Id='0' Path='Microsoft-Windows-Kernel-PnP/Configuration'>" +
            "<Select Path='Microsoft-Windows-Kernel-PnP/Configuration'>*[System[Provider[@Name = 'Microsoft-Windows-Kernel-PnP'] and(EventID = 400)]]  " +
            "and *[EventData[Data[@Name='MatchingDeviceId'] = 'PRINTENUM\\LocalPrintQueue']]" +
            "</Select></Query></QueryList>";

            //  ------------------------
            //  Idle Settings json config
            //  ------------------------
            psdrTask1JsonConfig["runOnlyIfIdle"] = Constants.VARIANTFALSE;
            // With runOnlyIfIdle off, Task1 does not wait for an idle computer. The wait timeout
            // and idle duration are sent empty, and both restart and stop on idle are off.
            psdrTask1JsonConfig["idleSettingsWaitTimeout"] = "";
            psdrTask1JsonConfig["idleSettingsIdleDuration"] = "";
            psdrTask1JsonConfig["idleSettingRestartOnIdle"] = Constants.VARIANTFALSE;
            psdrTask1JsonConfig["idleSettingsStopOnIdleEnd"] = Constants.VARIANTFALSE;

            //  ------------------------
            //  Log and return JSON string
            //  ------------------------
            LoggerUtil.LogInfo("Generated JSON configuration for creating taskId = Task1");
            return psdrTask1JsonConfig.ToString();
        }

        /// <summary>
        /// Task2 request: a single logon trigger on the common executable, with no time or event
        /// triggers, and a requirement to wait for an idle computer.
        /// </summary>
        private static string CreateTask2JsonConfig()
        {
            // Create Json object for task2
            JObject psdrTask2JsonConfig = new JObject();

            // Set registration details
            psdrTask2JsonConfig.Merge(GetTaskRegInfoJson("Task2"));

            // Set common task settings for task2
            psdrTask2JsonConfig.Merge(GetTaskCommonSettingsJson());

            psdrTask2JsonConfig["registrationInfoDescription"] = "HP Printer Health Monitor Logon Task.";

            //  ------------------------------
            //  Logon trigger
            //  ------------------------------
            psdrTask2JsonConfig["logonTriggerId"] = "Logon";
            psdrTask2JsonConfig["logonTriggerEnabled"] = Constants.VARIANTTRUE;
            // The start boundary is the build time, so the trigger applies to logons from
            // registration onward.
            psdrTask2JsonConfig["logonTriggerStartBoundary"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            psdrTask2JsonConfig["logonTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask2JsonConfig["logonTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask2JsonConfig["logonTriggerRepetitionInterval"] = "";
            psdrTask2JsonConfig["logonTriggerRepetitionDuration"] = "";

            psdrTask2JsonConfig["logonTriggerUserId"] = "";

            //  ---------------------------
            //  Idle Settings for run on logon (required by scheduler)
            //  ---------------------------
            psdrTask2JsonConfig["runOnlyIfIdle"] = Constants.VARIANTTRUE;
            // With runOnlyIfIdle on, a run triggered at logon waits until the computer has been
            // idle for 15 minutes (PT15M). It gives up waiting after 24 hours (PT24H). Once
            // started, the run is neither restarted nor stopped as the idle state changes.
            psdrTask2JsonConfig["idleSettingsWaitTimeout"] = "PT24H";
            psdrTask2JsonConfig["idleSettingsIdleDuration"] = "PT15M";
            psdrTask2JsonConfig["idleSettingRestartOnIdle"] = Constants.VARIANTFALSE;
            psdrTask2JsonConfig["idleSettingsStopOnIdleEnd"] = Constants.VARIANTFALSE;

            //  ------------------------
            //  Log and return JSON string
            //  ------------------------
            LoggerUtil.LogInfo("Generated JSON configuration for creating taskId = Task2");
            return psdrTask2JsonConfig.ToString();
        }

        /// <summary>
        /// Task3 request for the second mode: a time trigger and the package-uninstall event
        /// trigger, run at the highest privilege level, with no network, port-change, logon or idle
        /// keys. principalRunLevel is set after the merge. The common settings do not contain that
        /// key, so nothing merged is replaced.
        /// </summary>
        private static string CreateTask3JsonConfig()
        {
            // Create Json object for task3
            JObject psdrTask3JsonConfig = new JObject();

            // Set registration details
            psdrTask3JsonConfig.Merge(GetTaskRegInfoJson("Task3"));

            // Set common task settings for task3
            psdrTask3JsonConfig.Merge(GetTaskCommonSettingsJson());
            psdrTask3JsonConfig["principalRunLevel"] = Constants.TASK_RUNLEVEL_HIGHEST;
            psdrTask3JsonConfig["registrationInfoDescription"] = "HP PSDr Printer Health Monitor.";

            //  ------------------------------
            //  Time Trigger json configuration
            //  ------------------------------
            psdrTask3JsonConfig["timeTriggerId"] = "TimeTrigger2";
            // TimeTrigger2 starts 8 hours to 10 hours 59 minutes after build time, with up to 10
            // more minutes of random delay, and then repeats every 8 hours (PT8H). Each run is
            // limited to one hour.
            psdrTask3JsonConfig["timeTriggerEnabled"] = Constants.VARIANTTRUE;
            psdrTask3JsonConfig["timeTriggerStartBoundary"] = GetHPSATaskStartBoundry();
            psdrTask3JsonConfig["timeTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask3JsonConfig["timeTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask3JsonConfig["timeTriggerRepetitionInterval"] = "PT8H";
            psdrTask3JsonConfig["timeTriggerRepetitionDuration"] = "";
            psdrTask3JsonConfig["timeTriggerRandomDelay"] = "PT10M";

            //  --------------------------------------------------
            //  Trigger json for AppUninstallTrigger
            //  --------------------------------------------------
            string psdrPackageFullName = String.Empty;
            // This start time is used only by the uninstall trigger, since Task3 has no other
            // event triggers.
            string taskStartTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            psdrTask3JsonConfig["appUninstallTriggerId"] = "AppUninstall";
            psdrTask3JsonConfig["appUninstallTriggerEnabled"] = Constants.VARIANTTRUE;
            psdrTask3JsonConfig["appUninstallTriggerStartBoundary"] = taskStartTime;
            psdrTask3JsonConfig["appUninstallTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask3JsonConfig["appUninstallTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask3JsonConfig["appUninstallTriggerRepetitionInterval"] = "";
            psdrTask3JsonConfig["appUninstallTriggerRepetitionDuration"] = "";
            psdrTask3JsonConfig["appUninstallTriggerDelay"] = "PT1S";

            // The same subscription as Task1's uninstall trigger, spliced from psdrPackageFullName
            // in the same way.
            String appUninstallXPathQueryText =
                "<QueryList><Query Id='0' Path='Microsoft-Windows-AppXDeploymentServer/Operational'>" +
                "<Select Path='Microsoft-Windows-AppXDeploymentServer/Operational'>*[System[Provider[@Name='Microsoft-Windows-AppXDeployment-Server'] " +
                "and (Level = 4 or Level = 0) and Task = 3 and (band(Keywords, 1)) and (EventID = 400)]] " +
                "and *[EventData[Data[@Name='PackageFullName'] = '" + psdrPackageFullName +
                "' and Data[@Name='DeploymentOperation'] = '2']]" +
                "</Select></Query></QueryList>";

            psdrTask3JsonConfig["appUninstallTriggerSubscription"] = appUninstallXPathQueryText;

            //  ------------------------
            //  Log and return JSON string
            //  ------------------------
            LoggerUtil.LogInfo("Generated JSON configuration for creating taskId = Task3");
            return psdrTask3JsonConfig.ToString();
        }
        /// <summary>
        /// Task4 request: a logon task in the second folder at the highest run level. Its logon
        /// trigger is written disabled (VARIANTFALSE), and runOnlyIfIdle is off while the 15-minute
        /// idle duration and 24-hour wait timeout are still filled in.
        /// </summary>
        private static string CreateTask4JsonConfig()
        {
            // Create Json object for task4
            JObject psdrTask4JsonConfig = new JObject();

            // Set registration details
            psdrTask4JsonConfig.Merge(GetTaskRegInfoJson("Task4"));

            // Set common task settings for task4
            psdrTask4JsonConfig.Merge(GetTaskCommonSettingsJson());

            psdrTask4JsonConfig["registrationInfoDescription"] = "HP PSDr Printer Health Monitor Logon Task.";
            psdrTask4JsonConfig["principalRunLevel"] = Constants.TASK_RUNLEVEL_HIGHEST;

            //  ------------------------------
            //  Logon trigger
            //  ------------------------------
            psdrTask4JsonConfig["logonTriggerId"] = "Logon";
            psdrTask4JsonConfig["logonTriggerEnabled"] = Constants.VARIANTFALSE;
            psdrTask4JsonConfig["logonTriggerStartBoundary"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            psdrTask4JsonConfig["logonTriggerEndBoundary"] = "2040-01-01T12:00:00";
            psdrTask4JsonConfig["logonTriggerExecutionTimeLimit"] = "PT1H";
            psdrTask4JsonConfig["logonTriggerRepetitionInterval"] = "";
            psdrTask4JsonConfig["logonTriggerRepetitionDuration"] = "";

            psdrTask4JsonConfig["logonTriggerUserId"] = "";

            //  ---------------------------
            //  Idle Settings for run on logon (required by scheduler)
            //  ---------------------------
            psdrTask4JsonConfig["runOnlyIfIdle"] = Constants.VARIANTFALSE;
            psdrTask4JsonConfig["idleSettingsWaitTimeout"] = "PT24H";
            psdrTask4JsonConfig["idleSettingsIdleDuration"] = "PT15M";
            psdrTask4JsonConfig["idleSettingRestartOnIdle"] = Constants.VARIANTFALSE;
            psdrTask4JsonConfig["idleSettingsStopOnIdleEnd"] = Constants.VARIANTFALSE;

            //  ------------------------
            //  Log and return JSON string
            //  ------------------------
            LoggerUtil.LogInfo("Generated JSON configuration for creating taskId = Task4");
            return psdrTask4JsonConfig.ToString();
        }
        private static JObject GetEnableTaskCommonSettingsJson(bool enableTask)
        {
            JObject taskCommonSettingsJson = new JObject();
            // Always targets the PSDr folder, whatever the value of HPSARegisterMonitorService,
            // because only Task3 is enabled or disabled.
            taskCommonSettingsJson["taskFolderHierarchy"] = "HP\\HP PSDr";
            // Only the folder and the operation are set here. The caller merges in the name and
            // URI from GetTaskRegInfoJson("Task3").
            taskCommonSettingsJson["operationOnTask"] = (int)(enableTask ? Constants.TaskOperation.TaskEnable : Constants.TaskOperation.TaskDisable);

            return taskCommonSettingsJson;
        }
        /// <summary>
        /// Unregister settings merged into each task's registration info. stopTask carries the
        /// caller's choice as a variant bool. The folder follows the mode flag and must match the
        /// folder the tasks were created in.
        /// </summary>
        private static JObject GetUnregisterTaskCommonSettingsJson(bool stopTheTask)
        {
            JObject taskCommonSettingsJson = new JObject();

            // Step 1. Configure task settings
            taskCommonSettingsJson["stopTask"] = stopTheTask ? Constants.VARIANTTRUE : Constants.VARIANTFALSE;
            taskCommonSettingsJson["taskFolderHierarchy"] = HPSARegisterMonitorService ? "HP\\HP PSDr" : "HP\\HP Print Scan Doctor";
            taskCommonSettingsJson["operationOnTask"] = (int)Constants.TaskOperation.TaskUnregister;

            return taskCommonSettingsJson;
        }
        private static List<string> GetUnregisterTaskJsonString(bool stopTheTask)
        {
            // Builds one request per task of the current mode, in creation order: Task1 then
            // Task2, or Task3 alone. Each request is a fresh registration object merged with a
            // fresh settings object, so no two entries share JSON tokens.
            List<string> unRegInfoJsonList = new List<string>();
            if (!HPSARegisterMonitorService)
            {
                JObject taskRegInfoJson = GetTaskRegInfoJson("Task1");

                //Set common task settings.
                taskRegInfoJson.Merge(GetUnregisterTaskCommonSettingsJson(stopTheTask));

                unRegInfoJsonList.Add(taskRegInfoJson.ToString());
                taskRegInfoJson = null;
                taskRegInfoJson = GetTaskRegInfoJson("Task2");

                //Set common task settings.
                taskRegInfoJson.Merge(GetUnregisterTaskCommonSettingsJson(stopTheTask));

                unRegInfoJsonList.Add(taskRegInfoJson.ToString());
            }
            else
            {
                JObject taskRegInfoJson = null;
                taskRegInfoJson = GetTaskRegInfoJson("Task3");
                taskRegInfoJson.Merge(GetUnregisterTaskCommonSettingsJson(stopTheTask));
                unRegInfoJsonList.Add(taskRegInfoJson.ToString());
            }

            LoggerUtil.LogInfo("Generated JSON query for unregistering scheduled tasks.");
            return unRegInfoJsonList;
        }
        /// <summary>
        /// Builds the request for Task3, the only task GetCreateTaskJsonList creates in this mode.
        /// </summary>
        private static List<string> GetEnableOrDisableTaskJsonString(bool enableTask)
        {
            List<string> taskInfoJsonList = new List<string>();
            JObject taskRegInfoJson = null;
            taskRegInfoJson = GetTaskRegInfoJson("Task3");
            // This request skips GetCreateOrUpdateTaskJsonString, so no defaults or validation
            // apply and it carries no principal or action keys. It always names Task3 in the
            // second folder, whatever HPSARegisterMonitorService holds.
            taskRegInfoJson.Merge(GetEnableTaskCommonSettingsJson(enableTask));
            taskInfoJsonList.Add(taskRegInfoJson.ToString());

            LoggerUtil.LogInfo("Generated JSON query for EnableOrDisable scheduled tasks.");
            return taskInfoJsonList;
        }
        /// <summary>
        /// Updates HPSA Monitor Service Task State
        /// </summary>
        public static void EnableorDisableHPSATask(bool enableTask)
        {
            LoggerUtil.LogEntry();

            // The enable or disable request is sent through CreateOrUpdateTaskAsync. The SDK is
            // told what to do only by operationOnTask, set to TaskEnable or TaskDisable.
            List<string> taskInfoJsonList = GetEnableOrDisableTaskJsonString(enableTask);
            if (null != taskInfoJsonList)
            {
                foreach (string taskInfoJson in taskInfoJsonList)
                {
                    try
                    {
                        // Task.Run moves the await off the caller's synchronization context, so
                        // the blocking Wait does not deadlock on a UI or single-threaded context.
                        // Failures arrive wrapped in an AggregateException. The first failure
                        // stops the loop.
                        Task.Run(async () =>
                        {
                            await PsdrHelper.CreateOrUpdateTaskAsync(taskInfoJson);
                        }).Wait();
                    }
                    catch (Exception ex)
                    {
                        LoggerUtil.LogException(ex, "");
                        // The exception is logged and rethrown. The exit log line below is reached
                        // only when every request in the list succeeded.
                        throw ex;
                    }
                }
            }

            LoggerUtil.LogExit("Task EnableorDisableHPSATask successful.");
        }

        #region RegisterScheduledTask
        /// <summary>
        /// Registers one or more scheduled tasks as per JSON configuration provided
        /// </summary>
        public static void RegisterScheduledTask()
        {
            LoggerUtil.LogEntry();

            // Requests are sent one at a time in list order, each blocking until its SDK call
            // finishes. In the two-task mode, a Task1 failure is rethrown before Task2 is
            // attempted.
            List<string> taskInfoJsonList = GetCreateTaskJsonList();
            if (null != taskInfoJsonList)
            {
                foreach (string taskInfoJson in taskInfoJsonList)
                {
                    try
                    {
                        Task.Run(async () =>
                        {
                            await PsdrHelper.CreateOrUpdateTaskAsync(taskInfoJson);
                        }).Wait();
                    }
                    catch (Exception ex)
                    {
                        LoggerUtil.LogException(ex, "");
                        throw ex;
                    }
                }
            }

            LoggerUtil.LogExit("Task Registration successful.");
        }

        /// <summary>
        /// Copy monitor service binaries under specific folder and rename
        /// </summary>
        public static void DeployMonitorBinaries()
        {
            LoggerUtil.LogEntry();
            // A single JSON object naming the target folder is sent. The copy and rename are done
            // by PsdrHelper.DeployMonitorBinaries.
            JObject deployInfo = new JObject();

            // Merge arch version
            GetOSArchitecture(out string osArchitecture);

            if (!string.IsNullOrEmpty(osArchitecture))
            {
                // On 64-bit Windows the folder under Program Files (x86) is chosen, otherwise the
                // one under Program Files. Contains("x64") matches the exact literal that
                // GetOSArchitecture writes.
                deployInfo["HPPSDrFolderHierarchy"] = osArchitecture.Contains("x64") ?
                    "C:\\Program Files (x86)\\HP\\HP Support Framework\\Modules\\PSDR" :
                    "C:\\Program Files\\HP\\HP Support Framework\\Modules\\PSDR";
            }

            String deployInfoJson = deployInfo.ToString();
            try
            {
                Task.Run(async () =>
                {
                    await PsdrHelper.DeployMonitorBinaries(deployInfoJson);
                }).Wait();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                throw ex;
            }
            LoggerUtil.LogExit("Successfully Copied Binaries");
        }
        #endregion RegisterScheduledTask

        #region UnRegisterScheduledTask
        /// <summary>
        /// Unregisters one or more scheduled tasks as per JSON configuration provided
        /// </summary>
        /// <param name="response"></param>
        /// <param name="stopTheTask"></param>
        public static void UnRegisterScheduledTask(PsdrUnregisterMonitorResponse response, bool stopTheTask)
        {
            LoggerUtil.LogEntry();

            // Every unregister request is sent before the folder is deleted. A failure is
            // rethrown, so the folder deletion is not attempted after a failed unregister.
            List<string> taskUnRegisterInfoMessageList = GetUnregisterTaskJsonString(stopTheTask);
            if (null != taskUnRegisterInfoMessageList)
            {
                foreach (string taskUnRegisterInfoMessage in taskUnRegisterInfoMessageList)
                {
                    try
                    {
                        Task.Run(async () => {
                            await PsdrHelper.UnRegisterScheduledTaskAsync(taskUnRegisterInfoMessage);
                        }).Wait();
                    }
                    catch (Exception ex)
                    {
                        LoggerUtil.LogException(ex, "");
                        throw ex;
                    }
                }
            }

            // Deletes the same folder the unregister requests named, chosen again from the mode
            // flag. This call sits outside the logging catch, so a failure here surfaces straight
            // from DeleteTaskFolder's Wait.
            DeleteTaskFolder(HPSARegisterMonitorService ? "HP\\HP PSDr" : "HP\\HP Print Scan Doctor");

            LoggerUtil.LogExit("Task Unregistration successful.");
        }
        #endregion UnRegisterScheduledTask

        #region GetHPSATaskStatus

        /// <summary>
        /// Gets task run status for HPSAMonitor Service task.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool GetHPSATaskStatus(out TaskState state)
        {
            LoggerUtil.LogEntry();
            bool isTaskExist = false;
            // state stays UnKnown unless a query completes and supplies a value.
            state = TaskState.UnKnown;

            List<string> isTaskExistInfoJsonList = new List<string>();
            JObject taskRegInfoJson = null;
            // Queries Task3 by name and URI only, with no operation or folder keys, whatever the
            // mode flag holds.
            taskRegInfoJson = GetTaskRegInfoJson("Task3");
            isTaskExistInfoJsonList.Add(taskRegInfoJson.ToString());

            if (null != isTaskExistInfoJsonList)
            {
                foreach (string isTaskExistInfoMessage in isTaskExistInfoJsonList)
                {
                    try
                    {
                        var statusTask = Task.Run(async () => {
                            return await PsdrHelper.GetHPSATaskStatus(isTaskExistInfoMessage);
                        });
                        statusTask.Wait();
                        // The SDK's result is cast directly to TaskState, so the numeric values on
                        // both sides must line up.
                        state = (TaskState)statusTask.Result;
                        // The query fails for a task that does not exist, so an answer means it does.
                        isTaskExist = true;
                    }
                    catch (Exception ex)
                    {
                        LoggerUtil.LogException(ex, "");
                        // A failed query is rethrown, not turned into a false return, so callers
                        // see an exception when the task cannot be queried.
                        throw ex;
                    }
                }
            }

            return isTaskExist;
        }

        #endregion GetHPSATaskStatus

        #region IsMonitorServiceRunning

        /// <summary>
        /// Checks if the monitor service is running.
        /// </summary>
        /// <returns></returns>
        public static bool IsMonitorServiceRunning()
        {
            LoggerUtil.LogEntry();
            bool isMonitorServiceRunning = false;

            List<string> isTaskExistInfoJsonList = new List<string>();
            JObject taskRegInfoJson = null;
            // Queries Task1 and then Task2 with their registration info only. Each iteration
            // assigns isMonitorServiceRunning, so the returned value comes from the last query,
            // Task2's. An exception from either query is rethrown.
            taskRegInfoJson = GetTaskRegInfoJson("Task1");
            isTaskExistInfoJsonList.Add(taskRegInfoJson.ToString());
            taskRegInfoJson = GetTaskRegInfoJson("Task2");
            isTaskExistInfoJsonList.Add(taskRegInfoJson.ToString());

            if (null != isTaskExistInfoJsonList)
            {
                foreach (string isTaskExistInfoMessage in isTaskExistInfoJsonList)
                {
                    try
                    {
                        var isTaskRunningTask = Task.Run(async () => {
                            return await PsdrHelper.IsMonitorServiceRunning(isTaskExistInfoMessage);
                        });
                        isTaskRunningTask.Wait();
                        isMonitorServiceRunning = isTaskRunningTask.Result;
                    }
                    catch (Exception ex)
                    {
                        LoggerUtil.LogException(ex, "");
                        throw ex;
                    }
                }
            }

            return isMonitorServiceRunning;
        }
        #endregion IsMonitorServiceRunning


        #region GetTaskProperties

        /// <summary>
        /// Builds the JSON query for getting the properties of the task name supplied
        /// </summary>
        /// <param name="taskName"></param>
        /// <returns></returns>
        private static string GetTaskPropertiesJsonString(string taskName)
        {
            JObject jObject = new JObject();
            jObject["taskName"] = taskName;
            // Property query for a task by name in the mode's folder. The URI is the folder plus a
            // backslash plus the name: name X in folder A\B gives A\B\X. The principal keys are
            // included as they are in create requests.
            jObject["taskFolderHierarchy"] = HPSARegisterMonitorService ? "HP\\HP PSDr" : "HP\\HP Print Scan Doctor";
            jObject["operationOnTask"] = (int)Constants.TaskOperation.GetProperties;
            jObject["principalLogonType"] = (int)Constants.TaskLogonType.TASK_LOGON_GROUP;

            // Construct task URI
            jObject["taskUri"] = jObject["taskFolderHierarchy"] + "\\" + jObject["taskName"];

            // Constructing the principal groupId here based on : 
            // https://docs.microsoft.com/en-us/windows/win32/taskschd/principal-groupid
            jObject["groupId"] = "BUILTIN\\Users";

            // Log and return
            LoggerUtil.LogInfo("Generated JSON query for GetTaskPropertiesJsonString.");
            return jObject.ToString();
        }

        /// <summary>
        /// Gets data val for isSameDay()
        /// </summary>
        /// <returns>
        /// True : If last run and current run are in same day, driver error code check is skipped
        /// False : Driver error code check is performed
        /// </returns>
        public static bool IsSameDay(string lastSavedDay)
        {
            LoggerUtil.LogEntry("LastSavedDay : " + lastSavedDay);

            bool isSameDay = false;

            // Null, empty or whitespace input returns false. Otherwise the stored string must
            // exactly equal today's date formatted as dd/MM/yyyy with zero padding. Any other
            // order, padding or separator counts as a different day.
            if (!string.IsNullOrWhiteSpace(lastSavedDay))
            {
                // In a .NET custom format, "/" is the current culture's date separator. The stored
                // string must therefore have been written under a culture with the same separator
                // to ever match.
                string todayDate = DateTime.Now.ToString("dd/MM/yyyy");
                LoggerUtil.LogEntry("todayDate : " + todayDate);

                if (lastSavedDay == todayDate)
                {
                    isSameDay = true;
                }
            }
            LoggerUtil.LogExit(string.Format("isSameDay : {0}", isSameDay));

            return isSameDay;
        }

        /// <summary>
        /// Gets the number of days elapsed since the task was registered
        /// </summary>
        /// <returns>
        /// Number of days elapsed as integer value
        /// </returns>
        public static int GetNumberOfDaysElapsed()
        {
            LoggerUtil.LogEntry();
            int taskRegisteredDaysElapsed = 0;
            try
            {
                PsdrGetTaskPropertiesResponse psdrGetTaskPropertiesResponse = new PsdrGetTaskPropertiesResponse();
                // Reads the registration time of the task named like Task1, in the folder the mode
                // flag selects. The outer catch also absorbs failures that GetTaskProperties
                // rethrows, so any error yields 0.
                GetTaskProperties(psdrGetTaskPropertiesResponse, "Printer Health Monitor");

                DateTime todayDate = DateTime.Now;
                LoggerUtil.LogInfo("Today's Date = " + todayDate.ToString("dd/MM/yy"));

                // The registered time must be exactly dd/MM/yyyy in the current culture. If
                // parsing fails, no days are counted and the result stays at 0.
                if (!DateTime.TryParseExact(psdrGetTaskPropertiesResponse.TaskProperties.RegisteredDateTime, "dd/MM/yyyy",
                CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out DateTime taskRegisteredDate))
                {
                    LoggerUtil.LogInfo("The Registered Date and time is not in the input format");
                }
                else
                {
                    LoggerUtil.LogInfo("Registered Date = " + taskRegisteredDate.ToString("dd/MM/yy"));
                    // .Days truncates. The parsed date is at midnight while now carries the time
                    // of day, so a registration three calendar days ago read at 15:00 gives 3 days
                    // 15 hours, reported as 3. A registration date later than today gives a
                    // negative count.
                    taskRegisteredDaysElapsed = (todayDate - taskRegisteredDate).Days;
                }

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }
            LoggerUtil.LogExit(string.Format("NumberofDaysElapsed : {0}", taskRegisteredDaysElapsed));

            return taskRegisteredDaysElapsed;
        }

        /// <summary>
        /// Gets properties for the supplied task
        /// </summary>
        /// <param name="response"></param>
        /// <param name="taskName"></param>
        public static void GetTaskProperties(PsdrGetTaskPropertiesResponse response,string taskName)
        {
            LoggerUtil.LogEntry();

            // The request is built with the mode's folder before the blocking SDK call.
            string taskPropertiesJson = GetTaskPropertiesJsonString(taskName);

            // Call SDK API
            try
            {
                var getTaskPropTask = Task.Run(async () => {
                    return await PsdrHelper.GetTaskProperties(taskPropertiesJson);
                });
                getTaskPropTask.Wait();

                // The returned JObject is read by key. A missing LastRunTime or TaskRegisteredTime
                // stores null, since Value<string> returns the default for an absent property.
                JObject jObject = getTaskPropTask.Result;

                // response.TaskProperties must already be non-null. The method fills the object
                // passed in rather than returning a new one.
                response.TaskProperties.LastRunTime = jObject.Value<string>("LastRunTime");
                response.TaskProperties.RegisteredDateTime = jObject.Value<string>("TaskRegisteredTime");


            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
                throw ex;
            }

            LoggerUtil.LogExit("GetTaskProperties successful. LastRunTime = " + response.TaskProperties.LastRunTime
                + ", RegisteredDateAndTime = " + response.TaskProperties.RegisteredDateTime + " ");
        }
        #endregion GetTaskProperties

        #region CreateOrUpdateTask

        /// <summary>
        /// CreateOrUpdates supplied task as per provided JSON configuration
        /// </summary>
        public static void CreateOrUpdateTask(String taskInfo = null)
        {
            LoggerUtil.LogEntry("taskInfo = " + taskInfo);

            // Defaults, URI and validation are applied before the SDK call, so a rejected request
            // throws before anything is sent. Unlike the loop-based methods, a failure from Wait
            // is neither caught nor logged here.
            taskInfo = GetCreateOrUpdateTaskJsonString(taskInfo);

            Task.Run(async () =>
            {
                await PsdrHelper.CreateOrUpdateTaskAsync(taskInfo);
            }).Wait();

            LoggerUtil.LogExit("Successfully updated the task.");
        }

        #endregion CreateOrUpdateTask

        #region DeleteTaskFolder

        /// <summary>
        /// Deletes the supplied task scheduler folder
        /// </summary>
        private static void DeleteTaskFolder(string taskFolderHierarchy)
        {
            LoggerUtil.LogEntry();

            // Blocks until the folder deletion completes. UnRegisterScheduledTask calls it last,
            // after the tasks inside the folder have been unregistered.
            Task.Run(async () =>
            {
                await PsdrHelper.DeleteTaskFolderAsync(taskFolderHierarchy);
            }).Wait();

            LoggerUtil.LogExit("Successfully deleted task folder : " + taskFolderHierarchy);
        }
        #endregion DeleteTaskFolder

        #region IsAppInstalled
        private static string GetIsAppInstalledJsonString(string appName)
        {
            // Wraps the family name under the appFamilyName key. IsAppInstalled sends the name
            // both as a plain argument and inside this JSON.
            JObject isAppInstalledJsonObject = new JObject();
            isAppInstalledJsonObject["appFamilyName"] = appName;
            return isAppInstalledJsonObject.ToString();
        }

        /// <summary>
        /// Checks if the required app is installed
        /// </summary>
        /// <param name="appFamilyName"></param>
        /// <returns></returns>
        public static PsdrBoolResult IsAppInstalled(string appFamilyName)
        {
            PsdrBoolResult psdrBoolResult = PsdrBoolResult.False;

            string isAppInstalledJson = GetIsAppInstalledJsonString(appFamilyName);

            var appInstalled =  Task.Run(async () => {
                return await PsdrHelper.IsAppInstalled(appFamilyName, isAppInstalledJson);
            });
            appInstalled.Wait();

            // Maps the SDK's bool onto PsdrBoolResult, so only True or False is returned. An
            // exception from the query propagates from Wait uncaught.
            if (appInstalled.Result)
            {
                psdrBoolResult = PsdrBoolResult.True;
            }
           
            return psdrBoolResult;
        }
        #endregion IsAppInstalled
        public static void UnInstallNTServiceAndMonitor()
        {
            // Blocks until the SDK uninstall finishes. The lambda returns the awaited result, but
            // it is discarded, and failures propagate to the caller uncaught.
            Task.Run(async () => {
                return await PsdrHelper.UnInstallNTServiceAndMonitor();
            }).Wait();
        }
    }
}
