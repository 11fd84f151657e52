/*
 * Wraps asynchronous registry helper calls in blocking methods for reading values, listing
 * subkeys, checking that a key path exists and deleting a value. Each method logs entry with its
 * arguments, runs the helper on a thread-pool thread, waits for it, and logs exit before returning
 * the result. A failing helper call surfaces from Wait as an AggregateException, and no method
 * catches it.
 */
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums;
using Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.JsonObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    public class RegistryUtil
    {        

        public static string GetRegistryValue(string keyPath, string Key)
        {
            LoggerUtil.LogEntry($"keyPath={keyPath}, Key={Key}");

            string resultStr = "";

            // Task.Run puts the async read on a thread-pool thread, so the continuations inside
            // the helper never need the calling thread while Wait blocks it. The same run-and-wait
            // pattern is used by every method below.
            var regGetTask = Task.Run(async () => await WindowsRegistryHelper.ReadRegistryValueAsync(keyPath, Key));
            regGetTask.Wait();

            // Convert.ChangeType turns the raw data into text, so a numeric value such as 5
            // becomes "5". A null value comes back as null, and data that does not implement
            // IConvertible throws InvalidCastException.
            resultStr = (string)Convert.ChangeType(regGetTask.Result.DataValue, typeof(string));

            LoggerUtil.LogExit($"ResultStr={resultStr}");

            return resultStr;
        }

        public static List<string> GetRegistrySubKeys(string keyPath)
        {
            LoggerUtil.LogEntry($"keyPath={keyPath}");

            var regGetTask = Task.Run(async () => await WindowsRegistryHelper.ReadRegistrySubKeysAsync(keyPath));
            regGetTask.Wait();

            // Copies the helper's key collection into a new list that the caller owns.
            var subKeys = new List<string>(regGetTask.Result.Keys);

            LoggerUtil.LogExit(' ');

            return subKeys;
        }

        public static List<string> GetRegistryValueMultiString(string keyPath, string Key)
        {
            LoggerUtil.LogEntry($"keyPath={keyPath}, Key={Key}");

            List<string> multiString = null;

            var regGetTask = Task.Run(async () => await WindowsRegistryHelper.ReadRegistryValueAsync(keyPath, Key));
            regGetTask.Wait();

            var registryValue = regGetTask.Result;
            // Any data type other than REG_MULTI_SZ leaves the result null, so callers must tell
            // "not a multi-string" apart from an empty list.
            if (RegistryValueDataTypes.REG_MULTI_SZ == registryValue.DataType)
            {
                // For multi-string values the data arrives as a JSON array and is converted
                // element by element into strings.
                multiString = (registryValue.DataValue as JArray).ToObject<List<string>>();
            }

            LoggerUtil.LogExit($"multiString = {multiString}");
            return multiString;
        }

        public static bool CheckRegistryKeyPathExists(string keyPath)
        {
            LoggerUtil.LogEntry($"keyPath={keyPath}");

            bool keyPathExists = false;

            var regGetTask = Task.Run(async () => await WindowsRegistryHelper.CheckKeyPathExistsAsync(keyPath));
            regGetTask.Wait();

            keyPathExists = regGetTask.Result;

            LoggerUtil.LogExit($"keyPathExists={keyPathExists}");

            return keyPathExists;

        }

        public static bool DeleteRegistryValueAsync(string keyPath, string valueName)
        {
            LoggerUtil.LogEntry($"keyPath={keyPath}");

            bool isDeleted = false;

            var regGetTask = Task.Run(async () => await WindowsRegistryHelper.DeleteRegistryValueAsync(keyPath, valueName));
            regGetTask.Wait();

            isDeleted = regGetTask.Result;

            LoggerUtil.LogExit($"isDeleted={isDeleted}");

            return isDeleted;
        }
    }
}
