using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.Tracing;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.Utils
{
    /// <summary>
    /// Runs service commands through an RpcClient and converts their results.
    /// </summary>
    public static class RpcClientUtil
    {
        /// <summary>
        /// Sends the command and returns its result as T (bool, int, uint, string, JObject, JArray
        /// or JToken). A non-success status throws with that code and the error table's text.
        /// </summary>
        public static async Task<T> RunCustomCapabilityCommandAsync<T>(RpcClient client, UtilHelper utilHelper, DiagnosticsEventSource logger, string serviceName, string jsonParameters, uint commandCode)
        {
            string command = serviceName + "#" + commandCode;
            logger.Info("Running " + command);
            JObject reply = await client.CallAsync(serviceName, commandCode, jsonParameters ?? "");
            int status = reply.Value<int?>("status") ?? PsdrServiceErrors.InternalError;
            if (status != PsdrServiceErrors.HpHsaSuccess)
            {
                throw utilHelper.GenerateException(command, utilHelper.GetErrorMessage(status), null, status, EventLevel.Error);
            }
            JToken result = reply["result"];
            try
            {
                if (typeof(JToken).IsAssignableFrom(typeof(T)))
                {
                    if (result is JValue value && value.Type == JTokenType.String)
                    {
                        result = JToken.Parse((string)value);
                    }
                    if (result == null || result.Type == JTokenType.Null || !(result is T))
                    {
                        throw new FormatException("The result is not a " + typeof(T).Name + ".");
                    }
                    return (T)(object)result;
                }
                return result == null ? default(T) : result.ToObject<T>();
            }
            catch (Exception e)
            {
                throw utilHelper.GenerateException(command, "Unexpected result: " + e.Message, e, status, EventLevel.Error);
            }
        }
    }
}
