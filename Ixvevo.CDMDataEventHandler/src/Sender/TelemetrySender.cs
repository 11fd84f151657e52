/*
 * Uploads a serialized telemetry payload over HTTP. UploadData checks the payload and resolves the
 * endpoint through GetTelemetryServiceUrl. It then calls HttpUtil.UploadData up to
 * Constants.MaximumRetries times, stopping at the first OK or Accepted status. The environment
 * name can be overridden by a JSON file in the temp directory, and
 * Constants.TelemetryServiceUrlMap maps it to a base URL. Failures are logged, not thrown; the
 * caller sees only the boolean.
 */
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace Ixvevo.CDMDataEventHandler.Sender
{
    public static class TelemetrySender
    {
        /// <summary>
        /// Method to upload data to server
        /// </summary>
        /// <param name="payload"></param>
        /// <returns></returns>
        public static bool UploadData(string payload, string clientCredential = "")
        {
            LoggerUtil.LogEntry();
            bool result = false;
            // Validate payload, endpoint url and client credential
            if (string.IsNullOrEmpty(payload))
            {
                LoggerUtil.LogError("Provided payload is empty.");

                return result;
            }
            try
            {
                string endpointUrl = GetTelemetryServiceUrl();

                if (!string.IsNullOrEmpty(endpointUrl))
                {
                    // An empty credential is replaced by a fixed default, so callers may pass
                    // nothing.
                    if (string.IsNullOrEmpty(clientCredential))
                    {
                        clientCredential = "YOUR_TELEMETRY_CLIENT_CREDENTIAL";
                    }

                    // If the first attempt returns an error status and the second returns
                    // Accepted, the loop stops after two attempts. Non-success statuses are not
                    // logged, and an exception from HttpUtil leaves the loop at once through the
                    // catch below.
                    for (int retryCount = 1; retryCount <= Constants.MaximumRetries; retryCount++)
                    {
                        UploadDataResponse response = HttpUtil.UploadData(payload, clientCredential, endpointUrl);
                        if (Constants.Http_Status_OK == response.StatusCode || Constants.Http_Status_Accepted == response.StatusCode)
                        {
                            result = true;
                            LoggerUtil.LogInfo(string.Format("Upload data response. StatusCode={0}, Message={1}", response.StatusCode, response.Message));
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();

            return result;
        }

        private static string GetTelemetryServiceUrl()
        {
            string endpointUrl = string.Empty;
            try
            {
                //default value as stage, in case we are unable to read configuration file
                string environmentType = "stage".ToLower();
                string telemetryConfigFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath() + "HpCdmTelemetryServiceConfig.json");
                if (System.IO.File.Exists(telemetryConfigFilePath) == true)
                {
                    string jsonContent = System.IO.File.ReadAllText(telemetryConfigFilePath);
                    // Parse the JSON data
                    JObject jsonObject = JObject.Parse(jsonContent);
                    // Lowercased so that a file value such as "Stage" finds the same map key as
                    // "stage". A missing telemetryService entry or malformed JSON throws, and the
                    // catch below turns that into an empty URL, which makes UploadData skip the
                    // upload.
                    environmentType = jsonObject["telemetryService"].Value<string>().ToLower();
                    LoggerUtil.LogInfo("Reading Telemetry Service Name from file, filePath = " + telemetryConfigFilePath);
                }
                string serviceBaseUrl;
                // For an unmapped environment serviceBaseUrl is null, so the URL becomes just the
                // relative path "/v1/telemetry/client".
                Constants.TelemetryServiceUrlMap.TryGetValue(environmentType, out serviceBaseUrl);
                endpointUrl = serviceBaseUrl + "/v1/telemetry/client";
            }
            catch (Exception ex)
            {
                endpointUrl = string.Empty;
                LoggerUtil.LogException(ex);
            }
            return endpointUrl;
        }
    }
}
