/*
 * Provides blocking helpers for reaching a device by ICMP ping and by HTTP GET. Reads go through
 * ReadDataAsync, which first calls TryHttps to send a plain probe GET. If that probe fails, the
 * real request is sent with a handler whose callback accepts any server certificate, so each read
 * costs two requests. The two Is…Supported methods fetch a discovery document over https and
 * report whether its text contains a given string. The synchronous methods run the async work on
 * the thread pool and block on Wait, holding the calling thread until the request ends.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;
using Windows.Web.Http.Filters;
using Ixvevo.DataCollection.Enums;

namespace Ixvevo.DataCollection.Utils
{
    class HttpUtil
    {
        public static bool Ping(string ipOrHostName, int maxRetries)
        {
            LoggerUtil.LogEntry($" ipOrHostName={ipOrHostName}, maxRetries={maxRetries}");

            bool isPinging = false;
            // Each attempt calls Ping(string), which itself sends up to three echoes. So
            // maxRetries 2 against a silent host means six echoes and two 500 ms pauses. A zero or
            // negative maxRetries returns false without sending anything.
            for(int i = 0; i < maxRetries; i++)
            {
                isPinging = Ping(ipOrHostName);
                if(isPinging == true)
                {
                    break;
                }
                // The pause follows every failed attempt, including the last, so a total failure
                // adds maxRetries × 500 ms.
                Task.Run(async () => { await Task.Delay(500); }).Wait();                
            }
            LoggerUtil.LogExit($"isPinging={isPinging}");
            return isPinging;
        }
        public static bool Ping(string ipOrHostName)
        {
            LoggerUtil.LogEntry("ipOrHostName=" + ipOrHostName);
            bool isPinging = false;
            if (string.IsNullOrEmpty(ipOrHostName))
            {
                return isPinging;
            }
            try
            {
                int retryCount = 3;
                // The post-decrement runs the body for retryCount 3, 2 and 1, so at most three
                // sends. An exception from Send, such as for an unresolved host name, leaves the
                // loop at once and the method returns false.
                while(retryCount-- > 0)
                {
                    Ping myPing = new Ping();                    
                    PingReply pingReply = myPing.Send(ipOrHostName);                    
                    if (pingReply.Status == IPStatus.Success)
                    {
                        isPinging = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"===========================> isPinging={isPinging}");
            return isPinging;
        }
        internal static bool IsCDMuriSupported(string ipOrHostName, string resource)
        {
            LoggerUtil.LogEntry($"ipOrHostName={ipOrHostName}, resourceXml=" + resource);
            bool isUriSupported = false;
            if (string.IsNullOrEmpty(ipOrHostName))
            {
                return isUriSupported;
            }
            string xmlData = "";
            // The discovery document is requested over https only. The match below is a plain
            // substring test, so the resource string must appear verbatim somewhere in the
            // returned text.
            string uri = "https://" + ipOrHostName + Constants.CDMServiceDiscovery;//Added for CDM discrovery
            Task<string> task = Task.Run(async () => { return await ReadDataAsync(uri); });
            task.Wait();
            xmlData = task.Result;
            if (!string.IsNullOrEmpty(xmlData) && xmlData.Contains(resource))
            {
                isUriSupported = true;
            }
            LoggerUtil.LogExit($"isUriSupported={isUriSupported}");
            return isUriSupported;
        }
        internal static bool IsLedmUriSupported(string ipOrHostName, string resourceXml)
        {
            LoggerUtil.LogEntry($"ipOrHostName={ipOrHostName}, resourceXml=" + resourceXml);
            bool isUriSupported = false;
            if (string.IsNullOrEmpty(ipOrHostName))
            {
                return isUriSupported;
            }
            try
            {
                // Unlike the CDM check, failures here, including an invalid URI, are caught and
                // logged, and the method returns false.
                string uri = "https://" + ipOrHostName + "/DevMgmt/DiscoveryTree.xml";
                Task<string> task = Task.Run(async () => { return await ReadDataAsync(uri); });
                task.Wait();
                string xmlData = task.Result;
                if (!string.IsNullOrEmpty(xmlData) && xmlData.Contains(resourceXml))
                {
                    isUriSupported = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"isUriSupported={isUriSupported}");
            return isUriSupported;
        }
        public static string ReadData(string uri)
        {
            LoggerUtil.LogEntry("uri="+uri);
            string result = "";
            if (string.IsNullOrEmpty(uri))
            {
                return result;
            }            
            try
            {
                Task<string> task = Task.Run(async () => { return await ReadDataAsync(uri); });
                task.Wait();
                // This is either the body text or an "ERROR:" string from ReadDataAsync. Only an
                // empty uri, or an exception thrown outside ReadDataAsync's own catch (for example
                // from new Uri), yields an empty string.
                result = task.Result;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }
            LoggerUtil.LogExit($"result={result?.Length}");
            return result;
        }
        public static bool TryHttps(Uri requestUri)
        {
            LoggerUtil.LogEntry($"uri={requestUri}");
            
            bool result = false;
            Task<bool> task = Task.Run(async () => { return await TryHttpsAsync(requestUri); });
            task.Wait();
            result = task.Result;            
            LoggerUtil.LogExit($"result={result}");
            return result;
        }
        /// <summary>
        /// Returns true when a GET with a default HttpClient throws and false when it succeeds. A
        /// throw includes a non-success status raised by EnsureSuccessStatusCode and a rejected
        /// certificate. ReadDataAsync takes true as the signal to relax certificate checks.
        /// </summary>
        public static async Task<bool> TryHttpsAsync(Uri requestUri)
        {
            bool useSSL = false;
            HttpClient client = new HttpClient();
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                (await client.GetAsync(requestUri)).EnsureSuccessStatusCode();
                useSSL = false;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                useSSL = true;
            }
            return useSSL;
        }

        public static async Task<string> ReadDataAsync(string uri)
        {
            LoggerUtil.LogEntry("uri="+uri);
            string xmlData = null;
            if (string.IsNullOrEmpty(uri))
            {
                return "ERROR: Null Uri";                
            }
            Uri requestUri = new Uri(uri);
            HttpBaseProtocolFilter protocolFilter = new HttpBaseProtocolFilter();
            HttpClientHandler handler = new HttpClientHandler();
            // TryHttps blocks inside this async method while the probe request runs.
            if (TryHttps(requestUri))
            {
                // The callback returns true for every certificate, so certificate errors no longer
                // fail the request.
                handler.ServerCertificateCustomValidationCallback = (request, cert, chain, sslPolicyErrors) => true;
            }

            HttpClient client = new HttpClient(handler);
            var headers = client.DefaultRequestHeaders;

            HttpResponseMessage response = new HttpResponseMessage();

            try
            {                
                HttpResponseMessage httpResponse= await client.GetAsync(requestUri);
                httpResponse.EnsureSuccessStatusCode();
                xmlData = await httpResponse.Content.ReadAsStringAsync();
            }
            catch(Exception ex)
            {
                // Failures are returned as text instead of being thrown, in the form
                // "ERROR:[<hex>][<message>]". The HResult is formatted as upper-case hex without a
                // 0x prefix.
                xmlData = "ERROR:[" + ex.HResult.ToString("X") + "][" + ex.Message + "]";
                LoggerUtil.LogException(ex);
            }
            
            LoggerUtil.LogExit("xmlData=" + xmlData);
            return xmlData;
        }
    }
}
