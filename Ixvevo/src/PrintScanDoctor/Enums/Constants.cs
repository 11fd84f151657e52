namespace Ixvevo.PrintScanDoctor.Enums
{
    using System;
    using System.IO;

    /// <summary>
    /// Class which contains all the constant values required by PrintScanDoctor.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Name of the task about which the security, action and trigger settings details have to be provided.
        /// </summary>
        internal const string TaskIdJsonName = "taskId";

        /// <summary>
        /// Name of the task about which the security, action and trigger settings details have to be provided.
        /// </summary>
        internal const string TaskJsonName = "taskName";

        /// <summary>
        /// Json name for Task Operation, like create, enable, update, disable.
        /// </summary>
        internal const string operationOnTaskJsonName = "operationOnTask";

        /// <summary>
        /// Json name for
        /// location of where the registered task has to be exported to.
        /// </summary>
        internal const string taskFolderHierarchyJsonName = "taskFolderHierarchy";

        /// <summary>
        /// Json name for uri of the task, this includes task name and task folder name.
        /// </summary>
        internal const string taskUriJsonName = "taskUri";

        /// <summary>
        /// Json name for task registration information author name
        /// </summary>
        internal const string registrationInfoAuthorJsonName = "registrationInfoAuthorName";

        /// <summary>
        /// Json name for task registration info description.
        /// </summary>
        internal const string registrationInfoDescriptionJsonName = "registrationInfoDescription";

        /// <summary>
        /// Json name for path of the process to be executed.
        /// </summary>
        internal const string execActionPathJsonName = "execActionPath";

        /// <summary>
        /// Json name that states whether the task has to stop if it keeps running past the setting defined by the taskExecutionTimeLimit setting.
        /// </summary>
        internal const string stopTaskJsonName = "stopTask";

        /// <summary>
        /// Json name for the amount of time the task will be allowed to run.
        /// </summary>
        internal const string taskExecutionTimeLimitJsonName = "taskExecutionTimeLimit";

        /// <summary>
        /// Json name for WaitTimeout. This is the amount of time that Task Scheduler will wait for an idle condition before an action fo idle.
        /// </summary>
        internal const string idleSettingsWaitTimeoutJsonName = "idleSettingsWaitTimeout";

        /// <summary>
        /// Json name for IdleDuration. This is the amount of time that the computer has to be idle before Task Scheduler runs a task.
        /// </summary>
        internal const string idleSettingsIdleDurationJsonName = "idleSettingsIdleDuration";

        /// <summary>
        /// Json name for RestartOnIdle. Restarts the task when the computer cycles into an idle condition more than once.
        /// </summary>
        internal const string idleSettingRestartOnIdleJsonName = "idleSettingRestartOnIdle";

        /// <summary>
        /// Json name for StopOnIdleEnd. Stop the task if the computer time leaves the idle state.
        /// </summary>
        internal const string idleSettingsStopOnIdleEndJsonName = "idleSettingsStopOnIdleEnd";

        /// <summary>
        /// Json name for Logon Type.
        /// </summary>
        internal const string principalLogonTypeJsonName = "principalLogonType";

        /// <summary>
        /// Json name for groupId, this is the Id of the user group that will run the task.
        /// </summary>
        internal const string groupIdJsonName = "groupId";

        /// <summary>
        /// Json name for disallow start if on batteries setting. In a desktop computer, this setting (to true) has no effect.
        /// </summary>
        internal const string disallowStartIfOnBatteriesJsonName = "disallowStartIfOnBatteries";

        /// <summary>
        /// Json name for start when available setting. This will allow the start of the task when the task start time is missed.
        /// </summary>
        internal const string startWhenAvailableJsonName = "startWhenAvailable";

        /// <summary>
        /// Json name for wake to run setting. Used if the computer has to wake to run the task.
        /// </summary>
        internal const string wakeToRunJsonName = "wakeToRun";

        /// <summary>
        /// Json name for allow demandStart setting.
        /// </summary>
        internal const string allowDemandStartJsonName = "allowDemandStart";

        /// <summary>
        /// Json name for allow HardTerminate setting.
        /// </summary>
        internal const string allowHardTerminateJsonName = "allowHardTerminate";

        /// <summary>
        /// Json name for Stop on batteries setting.
        /// </summary>
        internal const string stopIfGoingOnBatteriesJsonName = "stopIfGoingOnBatteries";

        /// <summary>
        /// Json name for run only if network available setting. Used if the computer needs to configure a network profile name.
        /// </summary>
        internal const string runOnlyIfNetworkAvailableJsonName = "runOnlyIfNetworkAvailable";

        /// <summary>
        /// Json name for runOnlyIfIdle setting. Used if the computer needs to configure a network profile name.
        /// </summary>
        internal const string runOnlyIfIdleJsonName = "runOnlyIfIdle";

        /// <summary>
        /// Json name for time toggle id
        /// </summary>
        internal const string timeTriggerIdJsonName = "timeTriggerId";

        /// <summary>
        /// Json name for time trigger enabled flag
        /// </summary>
        internal const string timeTriggerEnabledJsonName = "timeTriggerEnabled";

        /// <summary>
        /// Json name for time trigger start boundary.
        /// </summary>
        internal const string timeTriggerStartBoundaryJsonName = "timeTriggerStartBoundary";

        /// <summary>
        /// Json name for time trigger end boundary.
        /// </summary>
        internal const string timeTriggerEndBoundaryJsonName = "timeTriggerEndBoundary";

        /// <summary>
        /// Json name for time trigger execution time limit
        /// </summary>
        internal const string timeTriggerExecutionTimeLimitJsonName = "timeTriggerExecutionTimeLimit";

        /// <summary>
        /// Json name for time trigger repetition interaml
        /// </summary>
        internal const string timeTriggerRepetitionIntervalJsonName = "timeTriggerRepetitionInterval";

        /// <summary>
        /// Json name for time trigger repetition duration
        /// </summary>
        internal const string timeTriggerRepetitionDurationJsonName = "timeTriggerRepetitionDuration";

        /// <summary>
        /// Json name for time trigger random delay.
        /// </summary>
        internal const string timeTriggerRandomDelayJsonName = "timeTriggerRandomDelay";

        /// <summary>
        /// Json name for AppUninstall trigger id 
        /// </summary>
        internal const string appUninstallTriggerIdJsonName = "appUninstallTriggerId";

        ///Json name for appuninstall trigger enabled flag
        internal const string appUninstallTriggerEnabledJsonName = "appUninstallTriggerEnabled";

        ///Json name for appuninstall trigger start boundary
        internal const string appUninstallTriggerStartBoundaryJsonName = "appUninstallTriggerStartBoundary";

        ///Json name for appuninstall trigger end boundary
        internal const string appUninstallTriggerEndBoundaryJsonName = "appUninstallTriggerEndBoundary";

        ///Json name for appuninstall trigger execution time limit
        internal const string appUninstallTriggerExecutionTimeLimitJsonName = "appUninstallTriggerExecutionTimeLimit";

        ///Json name for appuninstall trigger repetition interval
        internal const string appUninstallTriggerRepetitionIntervalJsonName = "appUninstallTriggerRepetitionInterval";

        ///Json name for appuninstall trigger repetition duration
        internal const string appUninstallTriggerRepetitionDurationJsonName = "appUninstallTriggerRepetitionDuration";

        ///Json name for appuninstall trigger delay
        internal const string appUninstallTriggerDelayJsonName = "appUninstallTriggerDelay";

        ///Json name for appuninstall trigger subscription
        internal const string appUninstallTriggerSubscriptionJsonName = "appUninstallTriggerSubscription";

        /// <summary>
        /// Field names for the network connect trigger, used with NetworkConnectTriggerSubscription
        /// and the related values below.
        /// </summary>
        internal const string networkConnectTriggerIdJsonName = "networkConnectTriggerId";

        ///Json name for network alert trigger enabled flag
        internal const string networkConnectTriggerEnabledJsonName = "networkConnectTriggerEnabled";

        ///Json name for network alert trigger start boundary
        internal const string networkConnectTriggerStartBoundaryJsonName = "networkConnectTriggerStartBoundary";

        ///Json name for network alert trigger end boundary
        internal const string networkConnectTriggerEndBoundaryJsonName = "networkConnectTriggerEndBoundary";

        ///Json name for network alert trigger execution time limit
        internal const string networkConnectTriggerExecutionTimeLimitJsonName = "networkConnectTriggerExecutionTimeLimit";

        ///Json name for network alert trigger repetition interval
        internal const string networkConnectTriggerRepetitionIntervalJsonName = "networkConnectTriggerRepetitionInterval";

        ///Json name for network alert trigger repetition duration
        internal const string networkConnectTriggerRepetitionDurationJsonName = "networkConnectTriggerRepetitionDuration";

        ///Json name for network alert trigger delay
        internal const string networkConnectTriggerDelayJsonName = "networkConnectTriggerDelay";

        ///Json name for network alert trigger subscription
        internal const string networkConnectTriggerSubscriptionJsonName = "networkConnectTriggerSubscription";



        ///Json name for Port change alert trigger id
        internal const string portChangeTriggerIdJsonName = "portChangeTriggerId";

        ///Json name for port change alert trigger enabled flag
        internal const string portChangeTriggerEnabledJsonName = "portChangeTriggerEnabled";

        ///Json name for port change alert trigger start boundary
        internal const string portChangeTriggerStartBoundaryJsonName = "portChangeTriggerStartBoundary";

        ///Json name for port change alert trigger end boundary
        internal const string portChangeTriggerEndBoundaryJsonName = "portChangeTriggerEndBoundary";

        ///Json name for port change alert trigger execution time limit
        internal const string portChangeTriggerExecutionTimeLimitJsonName = "portChangeTriggerExecutionTimeLimit";

        ///Json name for port change alert trigger repetition interval
        internal const string portChangeTriggerRepetitionIntervalJsonName = "portChangeTriggerRepetitionInterval";

        ///Json name for port change alert trigger repetition duration
        internal const string portChangeTriggerRepetitionDurationJsonName = "portChangeTriggerRepetitionDuration";

        ///Json name for port change alert trigger delay
        internal const string portChangeTriggerDelayJsonName = "portChangeTriggerDelay";

        ///Json name for port change alert trigger subscription
        internal const string portChangeTriggerSubscriptionJsonName = "portChangeTriggerSubscription";

        /// <summary>
        /// Json name for logon trigger id
        /// </summary>
        internal const string logonTriggerIdJsonName = "logonTriggerId";
        /// <summary>
        /// Json name for logon trigger id
        /// </summary>
        internal const string logonTriggerEnabledJsonName = "logonTriggerEnabled";
        /// <summary>
        /// Json name for logon trigger id
        /// </summary>
        internal const string logonTriggerStartBoundaryJsonName = "logonTriggerStartBoundary";
        /// <summary>
        /// Json name for logon trigger id
        /// </summary>
        internal const string logonTriggerEndBoundaryJsonName = "logonTriggerEndBoundary";
        /// <summary>
        /// Json name for logon trigger id
        /// </summary>
        internal const string logonTriggerExecutionTimeLimitJsonName = "logonTriggerExecutionTimeLimit";
        /// <summary>
        /// Json name for logon trigger id
        /// </summary>
        internal const string logonTriggerRepetitionIntervalJsonName = "logonTriggerRepetitionInterval";
        /// <summary>
        /// Repetition, delay and user id fields for the logon trigger; the values sent,
        /// LogonTriggerRepetitionDuration, LogonTriggerDelay and LogonTriggerUserId, are empty.
        /// </summary>
        internal const string logonTriggerRepetitionDurationJsonName = "logonTriggerRepetitionDuration";
        /// <summary>
        /// Paired with LogonTriggerDelay, whose empty value means no delay after logon.
        /// </summary>
        internal const string logonTriggerDelayJsonName = "logonTriggerDelay";
        /// <summary>
        /// Paired with LogonTriggerUserId, whose empty value leaves the trigger set for any user.
        /// </summary>
        internal const string logonTriggerUserIdJsonName = "logonTriggerUserId";

        /// <summary>
        /// Id for PSDr Task 
        /// </summary>
        internal const string TaskId1 = "Task1";

        /// <summary>
        /// PSDr Task1 Name.
        /// </summary>
        internal const string TaskName1 = "Printer Health Monitor";

        /// <summary>
        /// PSDr Task1 Uri
        /// </summary>
        internal const string Task1Uri = @"HP\HP Print Scan Doctor\Printer Health Monitor";

        /// <summary>
        /// PSDr Task1 Registration info description.
        /// </summary>
        internal const string Task1RegInfoDescription = @"HP Printer Health Monitor.";

        /// <summary>
        /// Id for PSDr logon Task 
        /// </summary>
        internal const string TaskId2 = "Task2";

        /// <summary>
        /// PSDr logon Task2 Name.
        /// </summary>
        internal const string TaskName2 = "Printer Health Monitor Logon";

        /// <summary>
        /// PSDr logon Task2 Uri
        /// </summary>
        internal const string Task2Uri = @"HP\HP Print Scan Doctor\Printer Health Monitor Logon";

        /// <summary>
        /// PSDr logon Task2 Registration info description.
        /// </summary>
        internal const string Task2RegInfoDescription = @"HP Printer Health Monitor Logon Task.";


        /// <summary>
        /// Id for HPSA Task 
        /// </summary>
        internal const string TaskId3 = "Task3";

        /// <summary>
        /// HPSA Task3 Name.
        /// </summary>
        internal const string TaskName3 = "HP PSDr Printer Health Monitor";

        /// <summary>
        /// HPSA Task3 Uri
        /// </summary>
        internal const string Task3Uri = @"HP\HP PSDr\HP PSDr Printer Health Monitor";

        /// <summary>
        /// HPSA Task3 Registration info description.
        /// </summary>
        internal const string Task3RegInfoDescription = @"HP PSDr Printer Health Monitor.";

        /// <summary>
        /// Id for HPSA Task 
        /// </summary>
        internal const string TaskId4 = "Task4";

        /// <summary>
        /// HPSA logon Task4 Name.
        /// </summary>
        internal const string TaskName4 = "HP PSDr Printer Health Monitor Logon";

        /// <summary>
        /// HPSA logon Task4 Uri
        /// </summary>
        internal const string Task4Uri = @"HP\HP PSDr\HP PSDr Printer Health Monitor Logon";

        /// <summary>
        /// HPSA logon Task4 Registration info description.
        /// </summary>
        internal const string Task4RegInfoDescription = @"HP PSDr Printer Health Monitor Logon Task.";

        /// <summary>
        /// Task run level highest.
        /// </summary>
        internal const int TASK_RUNLEVEL_HIGHEST = 1;

        /// <summary>
        /// Registered task user group.
        /// </summary>
        internal const string BUILT_IN_USER_GROUP = "BUILTIN\\Users";


        /// <summary>
        /// RegistrationInfo author name.
        /// </summary>
        internal const string RegistrationInfoAuthorName = "HP Inc.";

        /// <summary>
        /// Folder hierarchy name for Creating Task in task scheduler.
        /// </summary>
        internal const string TaskFolderHierarchy = "HP\\HP Print Scan Doctor";

        /// <summary>
        /// Path of the exe to be executed for this task.
        /// </summary>
        internal const string ExecActionPath = @"C:\Program Files\HPPrintScanDoctor\HPPrinterHealthMonitor.exe";

        /// <summary>
        /// Name for Health monitor task details Json file
        /// </summary>
        internal const string PrinterHealthMonitor = "PrinterHealthMonitor";

        /// <summary>
        /// Folder hierarchy name for Creating Task in task scheduler.
        /// </summary>
        internal const string TaskFolderHierarchy1 = "HP\\HP PSDr";

        /// <summary>
        /// Name of the .exe to be run (health monitor) from the install folder
        /// </summary>
        internal const string Exe_Name = "HPPSDrPrinterHealthMonitor.exe";

        /// <summary>
        /// Name of Folder hierarchy name for Creating Health monitor Task in task scheduler.
        /// </summary>
        internal const string HPPSDr_FOLDER_HIERARCHY_JSON_NAME = "HPPSDrFolderHierarchy";

        /// <summary>
        /// Path of the base folder into which the installer will place the PSDr HM
        /// </summary>
        internal const string HPPSDr_PAYLOAD_TARGET_PATH_X64 = @"C:\Program Files (x86)\HP\HP Support Framework\Modules\PSDR";

        /// <summary>
        /// Path of the base folder into which the installer will place the PSDr HM
        /// </summary>
        internal const string HPPSDr_PAYLOAD_TARGET_PATH_X86 = @"C:\Program Files\HP\HP Support Framework\Modules\PSDR";

        /// <summary>
        /// File name of the PSDr App Config Json
        /// </summary>
        internal const string PSDrAppConfig = "HpPsdrAppConfig.json";

        /// <summary>
        /// Json name for DXP fix.
        /// </summary>
        internal const string DiscreteDriverPackageInfo = "discreteDriverPackageInfo";

        /// <summary>
        /// Health monitor task details.
        /// This is the amount of time that Task Scheduler will wait for an idle condition before an action fo idle.
        /// Default is PT1H (one hour). This is not applicable for healcheck - hence setting this to null value.
        /// </summary>
        internal const string IdleSettingsWaitTimeout = "";

        /// <summary>
        /// Health monitor task details.
        /// This is the amount of time that the computer has to be idle before Task Scheduler runs a task.
        /// Default is PT10M (ten minues). This is not applicable for healcheck - hence setting this to null value.
        /// </summary>
        internal const string IdleSettingsIdleDuration = "";

        /// <summary>
        /// Registered task groupId.
        /// </summary>
        internal const string GroupId = "BUILTIN\\Users";

        /// <summary>
        /// VARIANT_TRUE value.
        /// https://devblogs.microsoft.com/oldnewthing/20050603-00/?p=35553
        /// </summary>
        internal const int VARIANTTRUE = -1;

        /// <summary>
        /// Pairs with VARIANTTRUE: COM booleans use -1 for true and 0 for false, so sending 1 for
        /// true may not be read as true.
        /// </summary>
        internal const int VARIANTFALSE = 0;

        /// <summary>
        /// Trigger end boundary time.
        /// </summary>
        internal const string TriggerEndBoundary = "2040-01-01T12:00:00";

        /// <summary>
        /// Trigger time limit - 1 hour
        /// </summary>
        internal const string TriggerExecutionTimeLimit = "PT1H";

        /// <summary>
        /// Task time limit - 72 hours (three days)
        /// </summary>
        internal const string TaskExecutionTimeLimit = "PT72H";

        /// <summary>
        /// Time trigger id.
        /// </summary>
        internal const string TimeTriggerId = "TimeTrigger1";

        /// <summary>
        /// HPSA Time trigger id.
        /// </summary>
        internal const string HPSATimeTriggerId = "TimeTrigger2";

        /// <summary>
        /// Time trigger repetition interval.
        /// </summary>
        internal const string TimeTriggerRepetitionInterval = "PT24H";

        /// <summary>
        /// HPSA Time trigger repetition interval.
        /// </summary>
        internal const string HPSATimeTriggerRepetitionInterval = "PT8H";

        /// <summary>
        /// Time trigger repetition Duration.
        /// </summary>
        internal const string TimeTriggerRepetitionDuration = "";

        /// <summary>
        /// Time trigger random delay.
        /// </summary>
        internal const string TimeTriggerRandomDelay = "PT10M";

        /// <summary>
        /// AppUninstall trigger id.
        /// </summary>
        internal const string AppUninstallTriggerId = "AppUninstall";

        /// <summary>
        /// AppUninstall trigger repetition interval.
        /// </summary>
        internal const string AppUninstallTriggerRepetitionInterval = "";

        /// <summary>
        /// AppUninstall trigger repetition Duration.
        /// </summary>
        internal const string AppUninstallTriggerRepetitionDuration = "";

        /// <summary>
        /// AppUninstall subscription delay.
        /// </summary>
        internal const string AppUninstallTriggerDelay = "PT1S";

        /// <summary>
        /// PSDr HM : Network change trigger id.
        /// </summary>
        internal const string NetworkConnectTriggerId = "NetworkConnect";

        /// <summary>
        /// PSDr HM : Network change subscription repetition interval.
        /// </summary>
        internal const string NetworkConnectTriggerRepetitionInterval = "";

        /// <summary>
        /// PSDr HM : Network change subscription repetition duration.
        /// </summary>
        internal const string NetworkConnectTriggerRepetitionDuration = "";

        /// <summary>
        /// PSDr HM : Network change subscription delay.
        /// </summary>
        internal const string NetworkConnectTriggerDelay = "PT20S"; // set for 20 s based on offline fix validation PR CR24562192

        /// <summary>
        /// PSDr HM : Network change subscription xml query.
        /// </summary>
        internal const string NetworkConnectTriggerSubscription = "<QueryList><Query Id='0' Path='Microsoft-Windows-NetworkProfile/Operational'><Select Path='Microsoft-Windows-NetworkProfile/Operational'>*[System[Provider[@Name='Microsoft-Windows-NetworkProfile'] and EventID = 10000]] and *[EventData[Data[@Name='State'] = '1']]</Select></Query></QueryList>";

        /// <summary>
        /// PSDr HMPortChange trigger id.
        /// </summary>
        internal const string PortChangeTriggerId = "PortChange";

        /// <summary>
        /// PSDr HM : PortChange change subscription repetition interval.
        /// </summary>
        internal const string PortChangeTriggerRepetitionInterval = "";

        /// <summary>
        /// PSDr HM : PortChange- subscription repetition duration.
        /// </summary>
        internal const string PortChangeTriggerRepetitionDuration = "";

        /// <summary>
        /// PSDr HM : PortChange subscription delay.
        /// </summary>
        internal const string PortChangeTriggerDelay = "PT1M";

        /// <summary>
        /// PSDr HM : PortChange related subscription xml query.
        /// </summary>
        internal const string PortChangeTriggerSubscription = "<QueryList><Query Id='0' Path='Microsoft-Windows-Kernel-PnP/Configuration'><Select Path='Microsoft-Windows-Kernel-PnP/Configuration'>*[System[Provider[@Name = 'Microsoft-Windows-Kernel-PnP'] and(EventID = 400)]]  and *[EventData[Data[@Name='MatchingDeviceId'] = 'PRINTENUM\\LocalPrintQueue']]</Select></Query></QueryList>";

        /// <summary>
        /// PSDr HM : Logon trigger id.
        /// </summary>
        internal const string LogonTriggerId = "Logon";

        /// <summary>
        /// PSDr HM: Logon trigger idle wait timeout.
        /// </summary>
        internal const string LogonTriggerIdleWaitTimeout = "PT24H";

        /// <summary>
        /// PSDr HM: Logon trigger idle wait timeout.
        /// </summary>
        internal const string LogonTriggerIdleDuration = "PT15M";

        /// <summary>
        /// PSDr HM : Logon subscription repetition interval.
        /// </summary>
        internal const string LogonTriggerRepetitionInterval = "";

        /// <summary>
        /// PSDr HM : Logon subscription repetition duration.
        /// </summary>
        internal const string LogonTriggerRepetitionDuration = "";

        /// <summary>
        /// PSDr HM : Logon subscription delay.
        /// </summary>
        internal const string LogonTriggerDelay = "";

        /// <summary>
        /// PSDr HM: logon trigger user id.
        /// </summary>
        internal const string LogonTriggerUserId = "";

        /// <summary>
        /// Json name for Result.
        /// </summary>
        public const string ResultJsonName = "result";

        /// <summary>
        /// Json name for Printer Name.
        /// </summary>
        public const string PrinterNameJsonName = "printerName";

        /// <summary>
        /// Print Query Result JsonName of PrintQuery enum type, which value will be returned by the PSDr HM.
        /// </summary>
        public const string PrintQueryResultJsonName = "printQueryResult";

        /// <summary>
        /// Print Query Value JsonName of PrintQuery enum type, which value can be used in PSDr.
        /// </summary>
        public const string PrintQueryValueJsonName = "printQueryValue";

        /// <summary>
        /// JsonName for printer attribute.
        /// </summary>
        public const string StatusJsonName = "status";

        /// <summary>
        /// JsonName for printer attribute.
        /// </summary>
        public const string AttributesJsonName = "attributes";

        /// <summary>
        /// JsonName for printer jobs.
        /// </summary>
        public const string JobCountJsonName = "jobs";

        /// <summary>
        /// JsonName for pirnter driver name.
        /// </summary>
        public const string DriverNameJsonName = "driverName";

        /// <summary>
        /// JsonName for printer port name.
        /// </summary>
        public const string PortNameJsonName = "portName";

        /// <summary>
        /// JsonName for printer network category.
        /// </summary>
        public const string WifiNetworkCategoryJsonName = "wifiNetworkCategory";

        /// <summary>
        /// Get/Set Network NetworkCategory API ResultStatus JsonName. 
        /// </summary>
        public const string ResultStatusName = "resultStatus";

        /// <summary>
        /// Json name of List<string> type, for GetSetWiFiNetworkCagtegory API. 
        /// </summary>
        public const string ResultStringsName = "resultStrings";

        /// <summary>
        /// JsonName for printer driver version.
        /// </summary>
        public const string DriverVersionJsonName = "driverVersion";

        /// <summary>
        /// JsonName for printer driver inf path.
        /// </summary>
        public const string DriverInfPathJsonName = "driverInfPath";

        /// <summary>
        /// JsonName for printer isRoamQueue.
        /// </summary>
        public const string IsRoamQueueJsonName = "isRoamQueue";

        /// <summary>
        /// JsonName for roamQueuePortName.
        /// </summary>
        public const string RoamQueuePortNameJsonName = "roamQueuePortName";

        /// <summary>
        /// JsonName for printerOfflineFixPortName.
        /// </summary>
        public const string PrinterOfflineFixPortNameJsonName = "printerOfflineFixPortName";

        /// <summary>
        /// JsonName for appFamilyName.
        /// </summary>
        public const string AppFamilyName = "appFamilyName";

        /// <summary>
        /// Printer enums values.
        /// </summary>
        internal const string TaskLastRunTime = "LastRunTime";

        /// <summary>
        /// Printer enums values.
        /// </summary>
        internal const string TaskRegisteredTime = "TaskRegisteredTime";

        /// <summary>
        /// Printer enums values.
        /// </summary>
        internal const string ddMMyyDateFormat = "dd/MM/yy";

        /// <summary>
        /// Printer enums values. C# uses dd/MM/yyyy and python dd/MM/yy.
        /// </summary>
        internal const string ddMMyyyyDateFormat = "dd/MM/yyyy";

        /// <summary>
        /// JsonName for success diagnose information.
        /// </summary>
        internal const string DiagonoseAndFixSuccessInfoJsonName = "diagonoseAndFixSuccessInfo";

        /// <summary>
        /// JsonName for serial number.
        /// </summary>
        internal const string SerialNumberJsonName = "SerialNumber";

        /// <summary>
        /// JsonName for productnumber.
        /// </summary>
        internal const string ProductNumberJsonName = "ProductNumber";

        /// <summary>
        /// Spooler (Print Spooler) Service Name.
        /// </summary>
        public const string SpoolerServiceName = "Spooler";

        /// <summary>
        /// Endpoint name for the PSDr service endpoint.
        /// </summary>
        public const string PSDrServiceEndpointName = "HPPrintScanDoctorSvcRpcEndpoint";

        /// <summary>
        /// Error code: content from HPPrintScanDoctorSvc is corroboarting error code 5
        /// Required for HP Booster applications such as HPSA and HPIA.
        /// </summary>
        public const int AccessDenied = 5;

        /// <summary>
        /// Error code: content from HPPrintScanDoctor is corroboarting error code 6
        /// Required for HP Booster applications such as HPSA and HPIA
        /// </summary>
        public const int ClientConnectionError = 6;

        /// <summary>
        /// Error code: if the Endpoint associated with the service is
        /// unavailable, i.e if service is not running or the service is
        /// stopped.
        /// </summary>
        public const int RpcServerUnavailable = 0x000006BA; //1722

        /// <summary>
        /// Error code: the service host is unable to load the HPPSDr service.
        /// </summary>
        public const int HP_SERVICE_HOST_UNABLE_TO_LOAD_SERVICE = 0x60000006;

        /// <summary>
        /// There is no official document that states that ALLOW_ELEVATION is only supported aftere
        /// build 17763 (major version 10, minor version 0, build number 17763), but after some research
        /// it appears that it is the earliest build that gas supported for for AppContainer [1]. If we try
        /// to use a capability that is not supported by the OS, the Spooler service will fail to start.
        /// </summary>
        /// <remarks>
        /// [1] https://en.wikipedia.org/wiki/Windows_Server_2019
        /// </remarks>
        public const int MinimumOSBuildWithAllowElevationCapabilitySupport = 17763;

        /// <summary>
        /// Printer status paused flag.
        /// </summary>
        public const int PrinterStatusPausedFlag = 0x00000001;

        /// <summary>
        /// Printer status error flag.
        /// </summary>
        public const int PrinterStatusErrorFlag = 0x00000002;

        /// <summary>
        /// Printer status pending deletion flag.
        /// </summary>
        public const int PrinterStatusPendingDeletionFlag = 0x00000004;

        /// <summary>
        /// Printer status paper jam flag.
        /// </summary>
        public const int PrinterStatusPaperJamFlag = 0x00000008;

        /// <summary>
        /// Printer status paper out flag.
        /// </summary>
        public const int PrinterStatusPaperOutFlag = 0x00000010;

        /// <summary>
        /// Printer status paper feed flag.
        /// </summary>
        public const int PrinterStatusPaperFeedFlag = 0x00000020;

        /// <summary>
        /// Printer status paper problem flag.
        /// </summary>
        public const int PrinterStatusPaperProblemFlag = 0x00000040;

        /// <summary>
        /// Printer status offline flag.
        /// </summary>
        public const int PrinterStatusOfflineFlag = 0x00000080;

        /// <summary>
        /// Printer status IOActive flag.
        /// </summary>
        public const int PrinterStatusIOActiveFlag = 0x00000100;

        /// <summary>
        /// Printer status busy flag.
        /// </summary>
        public const int PrinterStatusBusyFlag = 0x00000200;

        /// <summary>
        /// Printer status printing flag.
        /// </summary>
        public const int PrinterStatusPrintingFlag = 0x00000400;

        /// <summary>
        /// Printer status output bin full flag.
        /// </summary>
        public const int PrinterStatusOutputBinFullFlag = 0x00000800;

        /// <summary>
        /// Printer status not available flag.
        /// </summary>
        public const int PrinterStatusNotAvailableFlag = 0x00001000;

        /// <summary>
        /// Printer status waiting flag.
        /// </summary>
        public const int PrinterStatusWaitingFlag = 0x00002000;

        /// <summary>
        /// Printer status processing flag.
        /// </summary>
        public const int PrinterStatusProcessingFlag = 0x00004000;

        /// <summary>
        /// Printer status initializing flag.
        /// </summary>
        public const int PrinterStatusInitializingFlag = 0x00008000;

        /// <summary>
        /// Printer status warming up flag.
        /// </summary>
        public const int PrinterStatusWarmingUp = 0x00010000;

        /// <summary>
        /// Printer status toner low flag.
        /// </summary>
        public const int PrinterStatusTonerLowFlag = 0x00020000;

        /// <summary>
        /// Printer status no toner flag.
        /// </summary>
        public const int PrinterStatusNoTonerFlag = 0x00040000;

        /// <summary>
        /// Page punt flag.
        /// </summary>
        public const int PrinterStatusPagePuntFlag = 0x00080000;

        /// <summary>
        /// User intervention flag.
        /// </summary>
        public const int PrinterStatusUsrInterventionFlag = 0x00100000;

        /// <summary>
        /// Out of memory flag.
        /// </summary>
        public const int PrinterStatusOutOfMemoryFlag = 0x00200000;

        /// <summary>
        /// Door open flag.
        /// </summary>
        public const int PrinterStatusDoorOpenFlag = 0x00400000;

        /// <summary>
        /// Server unknown flag.
        /// </summary>
        public const int PrinterStatusServerUnknownFlag = 0x00800000;

        /// <summary>
        /// Power save flag.
        /// </summary>
        public const int PrinterStatusPowerSaveFlag = 0x01000000;

        /// <summary>
        /// Server offline flag.
        /// </summary>
        public const int PrinterStatusServerOfflineFlag = 0x02000000;

        /// <summary>
        /// Need driver update.
        /// </summary>
        public const int PrinterStatusNeedDrvUpdateFlag = 0x04000000;

        /// <summary>
        /// Error mask.
        /// </summary>
        public const int PrinterStatusErrorMask = 0x6FC187E;

        /// <summary>
        /// Printer attribute offline flag.
        /// </summary>
        public const int PrinterAttributeOfflineFlag = 0x00000400;

        /// <summary>
        /// Return value from EnumPrinterDrivers indicating the information has been found.
        /// </summary>
        public const int MatchingDevicesFound = 0;

        /// <summary>
        /// Return value from UpdateDriverForPlugAndPlayDevices indicating a
        /// reboot is required.
        /// </summary>
        public const int RebootRequired = 1;

        /// <summary>
        /// Return value from EnumPrinterDrivers indicating the information
        /// has not been found.
        /// </summary>
        public const int NoMatchingDevicesFound = 2;

        /// <summary>
        /// Constant for Roam queue type.
        /// This will be still used by service for Install HP printer API,
        /// so keeping this in Codec repo instead of accessing it from Core via nuget pack. 
        /// </summary>
        public const string RoamQueue = "Roam Queue";

        /// <summary>
        /// Constant for MS queue type.
        /// </summary>
        public const string MSQueue = "MS Queue";

        /// <summary>
        /// Data element value for "Not applicable."
        /// </summary>
        public const string NA = "NotApplicable";

        /// <summary>
        /// ClassGuid for a Printer.
        /// </summary>
        public const string PrinterClassName = "printer";

        /// <summary>
        /// ClassGuid for a USB.
        /// </summary>
        public const string UsbClassName = "usb";

        /// <summary>
        /// c cExecuteResult Success.
        /// </summary>
        public const string Fail = "fail";

        /// <summary>
        /// "Enabled" key in a device.
        /// </summary>
        public const string Enabled = "Enabled";

        /// <summary>
        /// "Status" key in a device key.
        /// </summary>
        public const string DeviceStatus = "Status";

        /// <summary>
        /// Hardware Flags.
        /// </summary>
        public const string DevicePhantom = "Phantom";

        /// <summary>
        /// Constant for PortName prefix.
        /// </summary>
        public const string Ipv6PortNamePrefix = "IP6_";

        /// <summary>
        /// Constatnt for PortName prefix.
        /// </summary>
        public const string Ipv4PortNamePrefix = "IP4_";

        /// <summary>
        /// COnstant for PortName prefix.
        /// </summary>
        public const string HostNamePortNamePrefix = "IPH_";

        /// <summary>
        /// Node has private problem.
        /// </summary>
        public const int DnPrivateProblem = 0x00008000;

        /// <summary>
        /// Node has problem.
        /// </summary>
        public const int DnHasProblem = 0x00000400;

        /// <summary>
        /// fdPHost Service Name.
        /// </summary>
        public const string FDproviderHostServiceName = "fdPHost";

        /// <summary>
        /// Resource Publication Service Name.
        /// </summary>
        public const string FDResourcePublicationServiceName = "FDResPub";

        /// <summary>
        /// WindOws Update Service Name.
        /// </summary>
        public const string WindowsUpdateServiceName = "wuauserv";

        /// <summary>
        /// Wireless LAN Sevice Name.
        /// </summary>
        public const string WlanAutoConfigServiceName = "WlanSvc";

        /// <summary>
        /// Class.
        /// </summary>
        public const string Class = "Class";

        /// <summary>
        /// Defines the URL for SOAR PackageInformationFile in FTP.
        /// </summary>
        public const string SmartDriverPackageInfoURL_SOAR = "https://downloads.vendor.example/pub/softlib/software13/printers/SUPD/SmartDriverPackageInfo.xml";

        /// <summary>
        /// Constant for DXP package type.
        /// </summary>
        public const string DxpPackageType = "DXP";

        /// <summary>
        /// Constant of driver packge type.
        /// </summary>
        public const string DriverPackageType = "driver_rqueue";

        /// <summary>
        /// Constant for number of milliseconds in 1 Minute.
        /// </summary>
        public const int Minute = 60 * 1000;

        /// <summary>
        /// Constant for number of milliseconds in 1 second.
        /// </summary>
        public const int Second = 1000;

        /// <summary>
        /// Timeout for FAST installer process.
        /// </summary>
        public const int FdInstallTimeout = 2 * Minute + 30 * Second;

        /// <summary>
        /// Get Wifi Passphrase: Timeout for holding the API
        /// 60 sec.
        /// </summary>
        public const int GetWiFiPassphraseTimeout = 60 * Second;

        /// <summary>
        /// Get Wifi Passphrase: Timeout for holding the API
        /// 60 sec.
        /// </summary>
        public const int GetSetWifiNetworkCatTimeout = 60 * Second;

        /// <summary>
        /// Constant for install printer device timeout value.
        /// </summary>
        public const int InstallPrinterDeviceTimeout = 6 * Minute;

        /// <summary>
        /// Constant for update printer driver timeout value.
        /// </summary>
        public const int UpdatePrinterDriverTimeout = 6 * Minute;

        /// <summary>
        /// Constant for DriverIssue timeout value.
        /// </summary>
        public const int DriverIssueTimeout = 12 * Minute;

        /// <summary>
        /// Constant for RunSingleTest default timeout value.
        /// </summary>
        public const int RunSingleTestDefaultTimeout = 1 * Minute;

        /// <summary>
        /// Printer Offline Test. 
        /// Timeout value to hold Diagnose() API. 
        /// The desired response time for the test is 60 sec. Including APi overhead time (transmision + processing), we will keep latency.
        /// </summary>
        public const int PrinterOfflineTestTimeout = 2 * Minute + 30 * Second;

        /// <summary>
        /// Port mismatch Test. 
        /// Timeout value to hold Diagnose() API. This test does internet offline scenario check.
        /// The desired response time for the test is 60 sec. Including APi overhead time (transmision + processing), we will keep latency.
        /// </summary>
        public const int PortMismatchTestTimeout = 2 * Minute + 30 * Second;

        /// <summary>
        /// DeviceManager Test. 
        /// Timeout value to hold Diagnose() API.
        /// The desired response time for the test is 60 sec. Including APi overhead time (transmision + processing), we will keep latency.
        /// </summary>
        public const int DeviceManagerTestTimeout = 2 * Minute;

        /// <summary>
        /// GetDevNodeStatus waiting time before retrying.
        /// </summary>
        public const int GetDevNodeStatusInterval = 5 * Second;

        /// <summary>
        /// To wait getting dev node status within 45s.
        /// </summary>
        public const int GetDevNodeStatusTimeout = 9 * GetDevNodeStatusInterval;

        // Defines constants which are used by HP utility.
        public const string AuthScheme = "Basic";
        // Check whether the printer implements EWS.
        public const string HttpPrefix = "http://";

        /// <summary>
        /// Used with HttpPrefix to build the base address of the printer's web service before one
        /// of the paths below is added.
        /// </summary>
        public const string HttpsPrefix = "https://";

        /// <summary>
        /// Paths begin with a slash so they can go directly after a host name with no separator.
        /// </summary>
        public const string DiscoveryTreeXmlPath = "/DevMgmt/DiscoveryTree.xml";

        /// <summary>
        /// Product configuration document on the printer, read with the prdcfgdyn namespace.
        /// </summary>
        public const string ProductConfigDynXmlPath = "/DevMgmt/ProductConfigDyn.xml";

        /// <summary>
        /// Network adapter list on the printer, read from the same base address as the other
        /// DevMgmt and IoMgmt paths.
        /// </summary>
        public const string IoMgmtAdaptersPath = "/IoMgmt/Adapters";

        /// <summary>
        /// Appended to an adapter resource to list its protocols.
        /// </summary>
        public const string ProtocolsPath = "/Protocols";

        /// <summary>
        /// Appended to an adapter resource to read its active profile.
        /// </summary>
        public const string ProfilesActivePath = "/Profiles/Active";

        /// <summary>
        /// HP device "restore factory default" operation parameters.
        /// </summary>
        public const string FactoryDefaults = "/ProductActions/FactoryDefaults";

        /// <summary>
        /// Target for PayloadSemiReset, whose root element has the same ResetOnNextBoot name.
        /// </summary>
        public const string ResetOnNextBoot = "/ProductActions/ResetOnNextBoot";

        /// <summary>
        /// Product action path, used with the same base address and request pieces as
        /// FactoryDefaults.
        /// </summary>
        public const string PowerCycle = "/ProductActions/PowerCycle";

        /// <summary>
        /// Product action path for a dirty power cycle, handled like PowerCycle.
        /// </summary>
        public const string DirtyPower = "/ProductActions/DirtyPowerCycle";

        /// <summary>
        /// Media type alone, without header name or line ending, for APIs that take the content
        /// type as a separate value.
        /// </summary>
        public const string MediaTypeText = "text/xml";

        /// <summary>
        /// Carries its own CRLF so it can be placed between the request line and LOCALHOST without
        /// extra separators.
        /// </summary>
        public const string ContentTypeText = "Content-Type: text/xml\r\n";

        /// <summary>
        /// Manifest read with the man namespace to find which product actions the printer offers.
        /// </summary>
        public const string ProductActionsManifestXmlPath = "/ProductActions/ProductActionsManifest.xml";

        /// <summary>
        /// Element names in the resource map, read with the map namespace.
        /// </summary>
        public const string ResourceNode = "ResourceNode";

        /// <summary>
        /// Element inside a ResourceNode that holds a ResourceURI.
        /// </summary>
        public const string ResourceLink = "ResourceLink";

        /// <summary>
        /// Element whose text is the path of a resource on the printer.
        /// </summary>
        public const string ResourceURI = "ResourceURI";

        /// <summary>
        /// Element name used when reading printer product details.
        /// </summary>
        public const string ProductInformation = "ProductInformation";

        /// <summary>
        /// Element name used when reading the printer's password state.
        /// </summary>
        public const string PasswordStatus = "PasswordStatus";

        /// <summary>
        /// Resource that FirmwareUpdateXml is written to; its Config element holds the
        /// AutomaticCheck and AutomaticUpdate flags.
        /// </summary>
        public const string FirmwareUpdateConfigUri = "/FirmwareUpdate/WebFWUpdate/Config";
        /// <summary>
        /// Dynamic firmware update document; its root, FirmwareUpdateDyn, is the same one
        /// FirmwareUpdateXml builds.
        /// </summary>
        public const string FirmwareUpdateDynXmlPath = "/FirmwareUpdate/FirmwareUpdateDyn.xml";

        /// <summary>
        /// Element names in the firmware update document, read with the fwudyn namespace.
        /// </summary>
        public const string FirmwareUpdate = "FirmwareUpdate";

        /// <summary>
        /// Lowercase form of the web firmware update resource name.
        /// </summary>
        public const string WebFwUpdate = "webfwupdate";

        /// <summary>
        /// Element name read from the firmware update document.
        /// </summary>
        public const string UpdateLockState = "UpdateLockState";

        /// <summary>
        /// Config element under FirmwareUpdate, as in FirmwareUpdateXml.
        /// </summary>
        public const string Config = "Config";

        /// <summary>
        /// Flag under Config; FirmwareUpdateXml sets it to "enabled".
        /// </summary>
        public const string AutomaticUpdate = "AutomaticUpdate";

        /// <summary>
        /// Flag under Config; FirmwareUpdateXml sets it to "enabled".
        /// </summary>
        public const string AutomaticCheck = "AutomaticCheck";

        /// <summary>
        /// Lowercase value, compared in the same form as ENABLED and DISABLED.
        /// </summary>
        public const string Off = "off";

        /// <summary>
        /// IO configuration document on the printer.
        /// </summary>
        public const string IoMgmtConfigXmlPath = "/IoMgmt/IoConfig.xml";

        /// <summary>
        /// Factory defaults options.
        /// There are 2 factory reset options in CSI: 
        /// use this constant for the option "Network Settings"
        /// </summary>
        public const string PayloadFactoryDefault = "<prdact:FactoryDefaultToReset " +
            "xmlns:prdact=\"http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30\" " +
            "xmlns:copy=\"http://www.hp.com/schemas/imaging/con/copy/2008/07/07\" " +
            "xmlns:dd=\"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/\" " +
            "xmlns:dd3=\"http://www.hp.com/schemas/imaging/con/dictionaries/2009/04/06\" " +
            "xmlns:fw=\"http://www.hp.com/schemas/imaging/con/firewall/2011/01/05\">all</prdact:FactoryDefaultToReset>";

        /// <summary>
        /// Same element and namespaces as PayloadFactoryDefault; only the body "network" differs
        /// from "all".
        /// </summary>
        public const string PayloadNetworkDefault = "<prdact:FactoryDefaultToReset " +
            "xmlns:prdact=\"http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30\" " +
            "xmlns:copy=\"http://www.hp.com/schemas/imaging/con/copy/2008/07/07\" " +
            "xmlns:dd=\"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/\" " +
            "xmlns:dd3=\"http://www.hp.com/schemas/imaging/con/dictionaries/2009/04/06\" " +
            "xmlns:fw=\"http://www.hp.com/schemas/imaging/con/firewall/2011/01/05\">network</prdact:FactoryDefaultToReset>";

        /// <summary>
        /// Semi Reset HP printer options.
        /// There are 2 Semi HP options, and we are using the following: 
        /// the Hard Factory Default option.
        /// </summary>
        public const string PayloadSemiReset = "<prdact:ResetOnNextBoot xsi:schemaLocation =\"http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30 ProductActions.xsd\" " +
            "xmlns:prdact=\"http://www.hp.com/schemas/imaging/con/ledm/prdact/2011/03/30\" xmlns:xsi=\"http:/www.w3.org/2001/XMLSchema-instance\">semi</prdact:ResetOnNextBoot>";

        /// <summary>
        /// FirmwareUpdateConfig contains whether to enable firmware auto update or not.
        /// </summary>
        public const string FirmwareUpdateXml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
                                                <!--  THIS DATA SUBJECT TO DISCLAIMER(S)INCLUDED WITH THE PRODUCT OF ORIGIN. -->
                                                <fwudyn:FirmwareUpdateDyn xsi:schemaLocation=""http://www.hp.com/schemas/imaging/con/ledm/firmwareupdatedyn/2010/12/12 ../../schemas/FirmwareUpdateDyn.xsd"" 
                                                    xmlns:dd=""http://www.hp.com/schemas/imaging/con/dictionaries/1.0/"" xmlns:fwudyn=""http://www.hp.com/schemas/imaging/con/ledm/firmwareupdatedyn/2010/12/12"" 
                                                    xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
	                                                <fwudyn:FirmwareUpdate>
		                                                <fwudyn:Config>
			                                                <fwudyn:AutomaticCheck>enabled</fwudyn:AutomaticCheck>
			                                                <fwudyn:AutomaticUpdate>enabled</fwudyn:AutomaticUpdate>
		                                                </fwudyn:Config>
	                                                </fwudyn:FirmwareUpdate>
                                                </fwudyn:FirmwareUpdateDyn>";
        /// <summary>
        /// Each namespace is wrapped in braces, the form an expanded XML name takes, so prefixing
        /// an element name gives a lookup key such as "{...dictionaries/1.0/}Version".
        /// </summary>
        public const string dd = @"{http://www.hp.com/schemas/imaging/con/dictionaries/1.0/}";

        /// <summary>
        /// Manifest namespace in the same brace form, prefixed to element names when reading the
        /// product actions manifest.
        /// </summary>
        public const string man = @"{http://www.hp.com/schemas/imaging/con/ledm/manifest/2009/03/24}";

        /// <summary>
        /// Resource map namespace in brace form, used with ResourceNode, ResourceLink and
        /// ResourceURI to read the discovery tree.
        /// </summary>
        public const string map = @"{http://www.hp.com/schemas/imaging/con/ledm/resourcemap/2009/01/27}";

        /// <summary>
        /// Product configuration namespace in brace form, prefixed to names read from
        /// ProductConfigDyn.xml.
        /// </summary>
        public const string prdcfgdyn = @"{http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05}";

        /// <summary>
        /// Firmware update namespace in brace form; it must match the fwudyn namespace declared in
        /// FirmwareUpdateXml.
        /// </summary>
        public const string fwudyn = @"{http://www.hp.com/schemas/imaging/con/ledm/firmwareupdatedyn/2010/12/12}";

        //
        // by leledm's convention, query url must be ended with "\r\n\r\n".
        // Otherwise, it will not be compliant with LEDM.
        //
        public const string HTTP_GET = "GET ";

        /// <summary>
        /// The trailing space separates the verb from the path, so a request line is HTTP_PUT +
        /// path + HTTP_VERSION, for example "PUT /FirmwareUpdate/WebFWUpdate/Config HTTP/1.1\r\n".
        /// </summary>
        public const string HTTP_PUT = "PUT ";

        /// <summary>
        /// The leading space ends the path and the trailing CRLF ends the request line; removing
        /// either breaks the request format.
        /// </summary>
        public const string HTTP_VERSION = " HTTP/1.1\r\n";

        /// <summary>
        /// Ends with two CRLFs, the blank line that closes the headers, so it must be the last
        /// piece appended before any body.
        /// </summary>
        public const string LOCALHOST = "HOST: localhost\r\n\r\n";

        /// <summary>
        /// Based on HpAdapter setting. This value may be overwriten by user setting in HP dialog.
        /// </summary>
        public const string NotSet = "notset";

        /// <summary>
        /// Pairs with NotSet as the two values for whether an adapter setting is present.
        /// </summary>
        public const string Set = "set";

        // !< HP printer Status.
        public const string UUID = "UUID";

        /// <summary>
        /// Property names read from the WMI query results.
        /// </summary>
        public const string Caption = "Caption";

        /// <summary>
        /// The UUID property comes from this class of computer product details.
        /// </summary>
        public const string WMIquery_ComputerSystem = "SELECT * FROM Win32_ComputerSystemProduct";

        /// <summary>
        /// Caption, the operating system name, comes from this class.
        /// </summary>
        public const string WMIquery_OperatingSystem = "SELECT * FROM Win32_OperatingSystem";

        /// <summary>
        /// Install Json driver Api result code.
        /// </summary>
        public const string InstallDriverAPIResultCode = "InstallDriverAPIResultCode";

        /// <summary>
        /// Json name for Update Driver result code.
        /// </summary>
        public const string UpdateDriverAPIResultCode = "UpdateDriverAPIResultCode";

        /// <summary>
        /// Json name for InstallDriverAPITimeElapsed.
        /// </summary>
        public const string InstallDriverAPITimeElapsed = "InstallDriverAPITimeElapsed";

        /// <summary>
        /// Json name for UpdateDriverAPITimeElapsed.
        /// </summary>
        public const string UpdateDriverAPITimeElapsed = "UpdateDriverAPITimeElapsed";

        /// <summary>
        /// Json name of the property printerFriendlyName in object PrintQueue.   
        /// </summary>
        public const string PrinterFriendlyName = "printerFriendlyName";

        /// <summary>
        /// Json name of the property isDefaultQueue in object PrintQueue.   
        /// </summary>
        public const string IsDefaultQueue = "isDefaultQueue";

        /// <summary>
        /// Json name of the property isSharedQueue in object PrintQueue.   
        /// </summary>
        public const string IsSharedQueue = "isSharedQueue";

        /// <summary>
        /// Json name of the property dxpModelName in object HpPrintReadiness.   
        /// </summary>
        public const string DxpModelName = "dxpModelName";

        /// <summary>
        /// Json name of the property hardwareId in object HpPrintReadiness.   
        /// </summary>
        public const string HardwareId = "hardwareId";

        /// <summary>
        /// Json name of the property driverName in object PrintQueue.
        /// </summary>
        public const string DriverName = "driverName";

        /// <summary>
        /// Json name of the property portName in object PrintQueue.
        /// </summary>
        public const string PortName = "portName";

        /// <summary>
        /// Json name of the property ipAddress in object PrintQueue.
        /// </summary>
        public const string IpAddress = "ipAddress";

        /// <summary>
        /// Json name of the property networkCategory in object PrintQueue.
        /// </summary>
        public const string NetworkCategory = "networkCategory";

        /// <summary>
        /// Json name of the property apiFailureErrorContext in ApiFailedException.
        /// </summary>
        public const string ApiFailureErrorContext = "ApiFailureErrorContext";

        /// <summary>
        /// Json name of the property uuidJsonName
        /// </summary>
        public const string Uuid = "uuid";

        /// <summary>
        /// Json name of the property issueId.
        /// </summary>
        public const string IssueId = "issueId";

        /// <summary>
        /// Json name of the property issueName.
        /// </summary>
        public const string IssueName = "issueName";

        /// <summary>
        /// Json name of the property ProblemFound.
        /// </summary>
        public const string ProblemFound = "ProblemFound";

        /// <summary>
        /// Json name of the property issueFound.
        /// </summary>
        public const string IssueFound = "issueFound";

        /// <summary>
        /// Json name of the property PrintQueueType.
        /// e.g. Roam, Microsoft.
        /// </summary>
        public const string PrintQueueType = "printQueueType";

        /// <summary>
        /// Json name of the property detectedProblems.
        /// </summary>
        public const string DetectedProblems = "detectedProblems";

        /// <summary>
        /// Json name for the Diagnose result.
        /// </summary>
        public const string DiagnoseResult = "diagnoseResult";

        /// <summary>
        /// Json name of the property fixSequence.
        /// </summary>
        public const string FixSequence = "fixSequence";

        /// <summary>
        /// Json name of the property fixResult.
        /// </summary>
        public const string FixResult = "fixResult";

        /// <summary>
        /// Json name of the property of resolution details.
        /// </summary>
        public const string ResolutionDetails = "resolutionDetails";

        /// <summary>
        /// Json name of the property DiagnosticsAPITimeElapsed.
        /// </summary>
        public const string DiagnosticsAPITimeElapsed = "diagnosticsAPITimeElapsed";

        /// <summary>
        /// Json name of the property DiagnoseApiFailureErrorContext.
        /// </summary>
        public const string DiagnoseApiFailureErrorContext = "diagnoseApiFailureErrorContext";

        /// <summary>
        /// Json name of the property FixApiFailureErrorContext.
        /// </summary>
        public const string FixApiFailureErrorContext = "fixApiFailureErrorContext";

        /// <summary>
        /// Json name of the property printQueueState.
        /// </summary>
        public const string PrintQueueState = "printQueueState";

        /// <summary>
        /// Json name of the property friendlyName in object PrintQueueState.
        /// </summary>
        public const string FriendlyName = "friendlyName";

        /// <summary>
        /// Json name of the property type in object PrintQueueState.
        /// </summary>
        public const string Type = "type";

        /// <summary>
        /// Json name of the property isDefault in object PrintQueueState.
        /// </summary>
        public const string IsDefault = "isDefault";

        /// <summary>
        /// Json name of the property isShared in object PrintQueueState.
        /// </summary>
        public const string IsShared = "isShared";

        /// <summary>
        /// Json name of the property containerId in object PrintQueueState.
        /// </summary>
        public const string ContainerId = "containerId";

        /// <summary>
        /// Json name of the property instanceId in object PrintQueueState.
        /// </summary>
        public const string InstanceId = "instanceId";

        /// <summary>
        /// Json name of the property creationTimePortaName in object PrintQueueState.
        /// </summary>
        public const string CreationTimePortaName = "creationTimePortName";

        /// <summary>
        /// Json name of the property pingStatus in object PrintQueueState.
        /// </summary>
        public const string PingStatus = "pingStatus";

        /// <summary>
        /// Json name of the property isPrinterPaused in object PrintQueueState.
        /// </summary>
        public const string IsPrinterPaused = "isPrinterPaused";

        /// <summary>
        /// Json name of the property printQueueStatus in object PrintQueueState.
        /// </summary>
        public const string PrintQueueStatus = "printQueueStatus";

        /// <summary>
        /// Json name of the property portIpAddress in object PrintQueueState.
        /// </summary>
        public const string PortIpAddress = "portIpAddress";

        /// <summary>
        /// Json name of the property numOfJobStuckInQueue in object PrintQueueState.
        /// </summary>
        public const string NumOfJobStuckInQueue = "numOfJobStuckInQueue";

        /// <summary>
        /// Json name of the property printerOfflineFixPortName in object PrintQueueState
        /// </summary>
        public const string PrinterOfflineFixPortName = "printerOfflineFixPortName";

        /// <summary>
        /// Json name of the property printerOfflineFixPortName in object PrintQueueState
        /// </summary>
        public const string DiagnoseSuccessCounterVal = "diagnoseSuccessCounterVal";

        /// <summary>
        /// Json name of the property telemetrySendingThresholdReached in object telemetrySendingThresholdReached
        /// </summary>
        public const string IsTelemetrySendingThresholdReached = "telemetrySendingThresholdReached";

        /// <summary>
        /// Json name of the property printSubSystemState in object PrintQueueState.
        /// </summary>
        public const string PrintSubSystemState = "printSubSystemState";

        /// <summary>
        /// Json name of the property spoolerState in object PrintQueueState.
        /// </summary>
        public const string SpoolerState = "spoolerState";

        /// <summary>
        /// Json name of the property spoolerServiceStartUpType in object PrintQueueState.
        /// </summary>
        public const string SpoolerServiceStartUpType = "spoolerServiceStartUpType";

        /// <summary>
        /// Json name of the property DevMgrPrintQueueNodeStatus in object PrintQueueState.
        /// </summary>
        public const string DevMgrPrintQueueNodeStatus = "devMgrPrintQueueNodeStatus";

        /// <summary>
        /// Json name of the property DevMgrPrinterNodeStatus in object PrintQueueState.
        /// </summary>
        public const string DevMgrPrinterNodeStatus = "devMgrPrinterNodeStatus";

        /// <summary>
        /// Json name of the property printerState in object PrintQueueState.
        /// </summary>
        public const string PrinterState = "printerState";

        /// <summary>
        /// Json name of the property foundPortMismatch in object PrintQueueState.
        /// </summary>
        public const string FoundPortMismatch = "foundPortMismatch";

        /// <summary>
        /// Json name of the property foundPortMismatch in object PrintQueueState.
        /// </summary>
        public const string IsPrinterStatusOffline = "isPrinterStatusOffline";

        /// <summary>
        /// Json name of the property foundPortMismatch in object PrintQueueState.
        /// </summary>
        public const string IsPrinterAttributeOffline = "isPrinterAttributeOffline";

        /// <summary>
        /// Json name for the state.
        /// </summary>
        public const string State = "state";

        /// <summary>
        /// Json name of the property PHMTaskState
        /// </summary>
        public const string PHMTaskState = "phmTaskState";

        /// <summary>
        /// Json name of the property Time_Trigger_State.
        /// </summary>
        public const string MonitorTimeTriggerState = "monitorTimeTriggerState";

        /// <summary>
        /// Json name of the property Time_Trigger_Interval.
        /// </summary>
        public const string MonitorTimeTriggerInterval = "monitorTimeTriggerInterval";

        /// <summary>
        /// Json name of the property PSDrNetworkConnectTrigger_State.
        /// </summary>
        public const string MonitorNetworkConnectTriggerState = "monitorNetworkConnectTriggerState";

        /// <summary>
        /// Json name of the property PSDrPortChangeTrigger_State.
        /// </summary>
        public const string MonitorPortChangeTriggerState = "monitorPortChangeTriggerState";

        /// <summary>
        /// Json name of the property PHMLogonTaskState
        /// </summary>
        public const string PHMLogonTaskState = "phmLogonTaskState";

        /// <summary>
        /// Json name of the property Time_Trigger_State.
        /// </summary>
        public const string MonitorLogonIdleTriggerState = "monitorLogonIdleTriggerState";


        /// <summary>
        /// Json name of the property ConnectionJsonName
        /// </summary>
        public const string ConnectionState = "connectionState";

        /// <summary>
        /// Json Name for printerModelName.
        /// </summary>
        public const string PrinterModelName = "printerModelName";

        /// <summary>
        /// Json Name for printerSKUNumber.
        /// </summary>
        public const string PrinterSKUNumber = "printerSKUNumber";

        /// <summary>
        /// Json name for printerUuid.
        /// </summary>
        public const string PrinterUuid = "printerUuid";

        /// <summary>
        /// Json name for printerSerialNumber.
        /// </summary>
        public const string PrinterSerialNumber = "printerSerialNumber";

        /// <summary>
        /// Json name for printerProductNumber
        /// </summary>
        public const string PrinterProductNumber = "printerProductNumber";

        /// <summary>
        /// Json name for connection type eg USB.IP
        /// </summary>
        public const string PrinterConnectionType = "printerConnectionType";

        /// <summary>
        /// Json name for network interface name eg: Ethernet, WiFi.
        /// </summary>
        public const string NetworkInterfaceName = "networkInterfaceName";

        /// <summary>
        /// Json name of the property networkInterfaceType.
        /// </summary>
        public const string NetworkInterfaceType = "networkInterfaceType";

        /// <summary>
        /// Json name of the property wifiGuestQueue.
        /// </summary>
        public const string PrinterInGuestNetwork = "printerInGuestNetwork";

        /// <summary>
        /// Json name for printer hostname
        /// </summary>
        public const string PrinterHostname = "printerHostname";

        /// <summary>
        /// Json name for printer fwVersion
        /// </summary>
        public const string FwVersion = "fwVersion";

        /// <summary>
        /// Json name for fwDate
        /// </summary>
        public const string OnDate = "onDate";

        /// <summary>
        /// Json name for isLatest
        /// </summary>
        public const string IsLatest = "isLatest";

        /// <summary>
        /// Json name for isAutoFWUpdateEnabled
        /// </summary>
        public const string IsAutoFWUpdateEnabled = "isAutoFWUpdateEnabled";

        /// <summary>
        /// Generic Status depending on HP Printer's advertised services.
        /// Json name for mdns
        /// </summary>
        public const string Mdns = "mdns";

        /// <summary>
        /// Json name for wsd
        /// </summary>
        public const string Wsd = "wsd";

        /// <summary>
        /// Json name for ipp
        /// </summary>
        public const string Ipp = "ipp";

        /// <summary>
        /// Json name for ipps
        /// </summary>
        public const string Ipps = "ipps";

        /// <summary>
        /// Generic Status depending on network configuration
        /// Json name for ipv4Enabled
        /// </summary>
        public const string Ipv4Enabled = "ipv4Enabled";

        /// <summary>
        /// Json name for ipv4ConfigMethod
        /// </summary>
        public const string Ipv4ConfigMethod = "ipv4ConfigMethod";

        /// <summary>
        /// Json name for ipv4Address
        /// </summary>
        public const string Ipv4Address = "ipv4Address";

        /// <summary>
        /// Json name for ipv6Enabled
        /// </summary>
        public const string Ipv6Enabled = "ipv6Enabled";

        /// <summary>
        /// Json name for ipv6ConfigMethod
        /// </summary>
        public const string Ipv6ConfigMethod = "ipv6ConfigMethod";

        /// <summary>
        /// Json name for ipv6Address
        /// </summary>
        public const string Ipv6Address = "ipv6Address";

        /// <summary>
        /// Json name for ssid
        /// </summary>
        public const string Ssid = "ssid";

        /// <summary>
        /// Json name for associatedBssid
        /// </summary>
        public const string AssociatedBssid = "associatedBssid";

        /// <summary>
        /// Json name for channel
        /// </summary>
        public const string Channel = "channel";

        /// <summary>
        /// Json name for band
        /// </summary>
        public const string Band = "band";

        /// <summary>
        /// Json name for signalQualityStrength
        /// </summary>
        public const string SignalQualityStrength = "signalQualityStrength";

        /// <summary>
        /// true/false as string.
        /// </summary>
        public const string True = "true";

        public const string False = "false";

        /// <summary>
        /// Initial value.
        /// </summary>
        public const string Initial = "initial";

        /// <summary>
        /// Final value.
        /// </summary>
        public const string Final = "final";

        /// <summary>
        /// Unknown state value.
        /// </summary>
        public const string Unknown = "unknown";

        /// <summary>
        /// Enabled string.
        /// </summary>
        public const string ENABLED = "enabled";

        // NOTE: the caps is adjusted in c++ wrapper

        /// <summary>
        /// Disabled string
        /// </summary>
        public const string DISABLED = "disabled";

        /// <summary>
        /// Constant for HP VID.
        /// </summary>
        public const uint HPVID = 1008; // 0x3F0

        /// <summary>
        /// Constant for header value of software language selection.
        /// </summary>
        public const string OS_VALUE_BASE = "Windows NT ";

        /// <summary>
        /// Constant for default value for language code.
        /// </summary>
        public const string DEFAULT_LC_VALUE = "en";

        /// <summary>
        /// Constant for default value for language code.
        /// </summary>
        public const string DEFAULT_CC_VALUE = "US";

        /// <summary>
        /// Constant for homepage language fallback base URL.
        /// </summary>
        public const string SWLSV3_BASE_URL = @"https://support.vendor.example/ediags/solutions/software/v3?";

        /// <summary>
        /// Constant for client parameter string.
        /// </summary>
        public const string CLIENT_PARAM_STRING = @"client=";

        /// <summary>
        /// Constant for modelName parameter string.
        /// </summary>
        public const string MODEL_NAME_PARAM_STRING = @"&modelName=";

        /// <summary>
        /// Constant for productNumber parameter string.
        /// </summary>
        public const string PRODUCT_NUMBER_PARAM_STRING = @"&productNumber=";

        /// <summary>
        /// Constant for pid parameter string.
        /// </summary>
        public const string PID_PARAM_STRING = @"&pid=";

        /// <summary>
        /// Constant for os parameter string.
        /// </summary>
        public const string OS_PARAM_STRING = @"&os=";

        /// <summary>
        /// Constant for lc parameter string.
        /// </summary>
        public const string LC_PARAM_STRING = @"&lc=";

        /// <summary>
        /// Constant for lang parameter string.
        /// </summary>
        public const string LANG_PARAM_STRING = @"&lang=";

        /// <summary>
        /// Constant for cc parameter string.
        /// </summary>
        public const string CC_PARAM_STRING = @"&cc=";

        /// <summary>
        /// Constant for h_lang parameter string.
        /// </summary>
        public const string HUB_LC_PARAM_STRING = @"&h_lang=";

        /// <summary>
        /// Constant for h_cc parameter string.
        /// </summary>
        public const string HUB_CC_PARAM_STRING = @"&h_cc=";

        /// <summary>
        /// Constant for Client parameter value.
        /// </summary>
        public const string CLIENT_PARAM_VALUE = @"PSDR";

        /// <summary>
        /// Constant for PackageType FULLCSI
        /// </summary>
        public const string PACKAGE_TYPE_FULLCSI = @"FULLCSI";

        /// <summary>
        /// Constant for PackageType FULLKARNAK
        /// </summary>
        public const string PACKAGE_TYPE_FULLKARNAK = @"FULLKARNAK";

        /// <summary>
        /// Constant for PackageType BASICCSI
        /// </summary>
        public const string PACKAGE_TYPE_BASICCSI = @"BASICCSI";

        /// <summary>
        /// Constant for PackageType BASICX86
        /// </summary>
        public const string PACKAGE_TYPE_BASICX86 = @"BASICX86";

        /// <summary>
        /// Constant for PackageType BASICX64
        /// </summary>
        public const string PACKAGE_TYPE_BASICX64 = @"BASICX64";

        /// <summary>
        /// Constant for PackageType MODERNCSI
        /// </summary>
        public const string PACKAGE_TYPE_MODERNCSI = @"MODERNCSI";

        /// <summary>
        /// Constant for PackageType V4DRIVERONLY
        /// </summary>
        public const string PACKAGE_TYPE_V4DRIVER_ONLY = @"V4DRIVERONLY";

        /// <summary>
        /// Constant for PackageType V4DRIVERONLYLOCALPACKAGE
        /// </summary>
        public const string PACKAGE_TYPE_V4DRIVERONLY_LOCALPACKAGE = @"V4DRIVERONLYLOCALPACKAGE";

        // Constants for server retry count
        public const int SERVER_RETRY_COUNT = 3;
        /// <summary>
        /// Wait between each of the SERVER_RETRY_COUNT tries; 3 tries with 500 ms between them wait
        /// at most 1 s in total.
        /// </summary>
        public const int SERVER_RETRY_DELAY = 500; // in ms

        /// <summary>
        /// Unsigned to match status codes held as uint; compared against the HTTP response code.
        /// </summary>
        internal const uint HTTP_SUCCESS_OK = 200;

        /// <summary>
        /// Numbers follow the Task Scheduler logon type values and are passed as integers, so they
        /// must not be renumbered.
        /// </summary>
        public enum TaskLogonType
        {
            /// <summary>
            /// Group logon; the task runs for members of GroupId, the built-in Users group.
            /// </summary>
            TASK_LOGON_GROUP = 4,
            /// <summary>
            /// Runs the task under a service account.
            /// </summary>
            TASK_LOGON_SERVICE_ACCOUNT = 5,
        }

        /// <summary>
        /// Numbers are the operation codes received from callers, so order and values must stay
        /// fixed; 0 to 5 are the only valid codes.
        /// </summary>
        public enum TaskOperation
        {
            /// <summary>
            /// Create is 0, so an unset or default value means create.
            /// </summary>
            TaskCreate = 0, // case from executor is in caps.
            /// <summary>
            /// Update changes a registered task; Enable and Disable switch it on and off.
            /// </summary>
            TaskUpdate = 1,
            TaskEnable = 2,
            TaskDisable = 3,
            /// <summary>
            /// Unregister removes the task; GetProperties reads it without changing it.
            /// </summary>
            TaskUnregister = 4,
            GetProperties = 5,
        }

        /// <summary>
        /// Built once when the type is first used, from the machine-wide program data folder, so
        /// every user and the service resolve the same monitor directory.
        /// </summary>
        private static string MonitorDirectoryPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"HP\HP Support Framework\Resources\PSDr");
        /// <summary>
        /// Depends on MonitorDirectoryPath being set first; static fields start in textual order,
        /// so moving this line above it would make it read null and yield a path starting with a
        /// backslash.
        /// </summary>
        internal static string MonitorResultFilePath = MonitorDirectoryPath + "\\" + "PSDrMonitorResults.xml";
    }
}
