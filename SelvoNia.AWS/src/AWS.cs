/*
 * Sends HTTPS POST, GET and DELETE requests to a state API and returns each response body as a
 * string, or an empty string on any failure. The static constructor runs once, before first use.
 * It forces TLS 1.2 and turns off HTTP caching, then reads optional test host and key overrides
 * from the registry. It then gets the web host and API key from the service manager, falling back
 * to a signature-checked Common assembly loaded from disk. WebPost hashes the body and builds a
 * Signature Version 4 style Authorization header through Sign, and must set the shared
 * ContentLength field before calling it. Each request sends the test key when one is set, and
 * otherwise the decoded APIKey.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;
using System.Security;
using System.Diagnostics;
using System.Reflection;

using HP.SupportFramework.Common;
using HP.SupportFramework.Common.Security;
using HP.SupportFramework.Common.Utilities;
using HP.SupportFramework.ServiceManager.Utilities;

using SelvoNia.Utils;

using Microsoft.Win32;

namespace SelvoNia.AWS
{
    /// <summary>
    /// Static holder for connection settings plus the request and signing helpers; every member is
    /// static, so its state is shared across all callers.
    /// </summary>
    public static class AWS
    {
        /// <summary>
        /// Region and service enter both the credential scope and the HMAC chain in
        /// GetSignatureKey, so changing either changes every signature.
        /// </summary>
        private const string RegionName = "us-west-2";
        private const string ServiceName = "apigateway";
        private const string ContentType = "application/json; charset=utf-8";
        private const string Algorithm = "AWS4-HMAC-SHA256";
        /// <summary>
        /// Must name exactly the keys of the canonical header dictionary in Sign, lowercase, sorted
        /// and joined by semicolons, or the signed header list no longer matches the hashed
        /// headers.
        /// </summary>
        private const string SignedHeaders = "content-length;content-type;host;x-amz-date;x-api-key";
        /// <summary>
        /// Written by WebPost just before it calls Sign, which reads it as the content-length
        /// canonical header value.
        /// </summary>
        private static string ContentLength;

        /// <summary>
        /// Cached Common assembly; it stays null until LoadCommonAssembly loads a file that passes
        /// the signature check, and SecureStringToString picks its reflection path by whether it is
        /// set.
        /// </summary>
        private static Assembly commonLoaded = null;

        public static string WebHost;
        /// <summary>
        /// Held as a SecureString and decoded to plain text through SecureStringToString each time
        /// a header or the signature needs it.
        /// </summary>
        internal static SecureString APIKey = null;
        /// <summary>
        /// Default state host; the text after its slash ends up in the request path, not the Host
        /// header. A registry value can replace it.
        /// </summary>
        internal static string StateAPIHost = "state-api.example/svl";
        /// <summary>
        /// When non-empty, this registry test key replaces APIKey both in the x-api-key header and
        /// in the signed canonical headers.
        /// </summary>
        internal static string testStateAPIKey;

        /// <summary>
        /// The outer try keeps any failure from escaping the static constructor, which would
        /// otherwise raise TypeInitializationException and make the class unusable; on failure the
        /// fields just stay unset.
        /// </summary>
        static AWS()
        {
            try
            {
                // Set https TLS version
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // NoCacheNoStore makes each state API call reach the server instead of being
                // answered from a local cache.
                HttpWebRequest.DefaultCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

                // Only StateAPIHost and testStateAPIKey can be overridden here; WebHost and APIKey
                // are resolved separately below.
                GetStateAPITestHostAndApiKey(ref StateAPIHost, ref testStateAPIKey);

                try
                {
                    // First source: the service manager singleton, then its GetSpecificHostAndKey
                    // called with an empty string.
                    object serviceManagerInstance = DynamicInvoke.Invoke(CommonUtils.ServiceManagerDll, CommonUtils.ServiceInterfaceClass, "Instance", null);
                    object hostKeyObj = DynamicInvoke.Invoke(CommonUtils.ServiceManagerDll, CommonUtils.ServiceInterfaceClass, "GetSpecificHostAndKey", new object[]{ string.Empty }, serviceManagerInstance, true, false);
                    if(hostKeyObj != null)
                    {
                        // Unboxing to KeyValuePair throws InvalidCastException if another type
                        // comes back; the catch below logs it and moves on to the fallback.
                        KeyValuePair<string, System.Security.SecureString> hostKey = (KeyValuePair<string, System.Security.SecureString>)hostKeyObj;
                        WebHost = hostKey.Key;
                        APIKey = hostKey.Value;
                    }
                }
                catch(Exception exInvoke)
                {
                    if(DebugLog.IsDebug)
                        DebugLog.LogDebugMessage("AWS - AWS() - Exception when DynamicInvoke GetSpecificHostAndKey(): " + exInvoke.Message, DebugLog.IndentType.None);
                }    

                // The fallback runs when either value is missing and overwrites both.
                if(string.IsNullOrEmpty(WebHost) || APIKey == null)
                {
                    try
                    {
                        // The return value is ignored and commonLoaded is read instead. If loading
                        // failed, commonLoaded is null and the next line throws, which the catch
                        // below absorbs.
                        LoadCommonAssembly();
                        // throwOnError true turns a missing type into an exception rather than a
                        // null.
                        MethodInfo methodInfo = commonLoaded.GetType("HP.SupportFramework.Common.Security.DataProvider", true).GetMethod("GetSpecificHostAndKey");
                        object[] args = new object[] { "" };
                        KeyValuePair<string, System.Security.SecureString> hostKey = (KeyValuePair<string, System.Security.SecureString>)methodInfo.Invoke(null, args);
                        WebHost = hostKey.Key;
                        APIKey = hostKey.Value;
                    }
                    catch(Exception exInvoke)
                    {
                        if(DebugLog.IsDebug)
                            DebugLog.LogDebugMessage("AWS - AWS() - Exception when Invoke GetSpecificHostAndKey() from local Common: " + exInvoke.Message, DebugLog.IndentType.None);
                    }   
                }     

                // Removes the scheme so WebHost keeps only the host and any path after it.
                if(!string.IsNullOrEmpty(WebHost) && WebHost.Contains("https://"))
                    WebHost = WebHost.Replace("https://", "");
            }
            catch(Exception ex)
            {
                if(DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("AWS - AWS() - Exception: " + ex.Message, DebugLog.IndentType.None);
            }
        }

        /// <summary>
        /// Loads the Common assembly from the 32-bit Program Files folder and caches it in
        /// commonLoaded, but only when the WinTrust check passes. Callers read commonLoaded rather
        /// than the return value.
        /// </summary>
        private static Assembly LoadCommonAssembly()
        {
            if(commonLoaded != null)
                return commonLoaded;
            
            string programFilesDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);    //In 32bit OS, or VS map to C:\Program Files (x86) or C:\Program Files ; In 64bit OS: VS mapped to Program files (x86) only

            // On 64-bit Windows the path is rebuilt from the system drive root. For example, a
            // system directory of C:\Windows\System32 gives the root C:\, which becomes C:\Program
            // Files (x86).
            if(CommonUtils.Is64BitSystem())    //If 64bit OS, C:\Program Files = Program Files (x86), C:\Program Files (x86) = Program Files, we have to get the 32bit install path above for VS is mapped
            {
                string osRoot = Path.GetPathRoot(Environment.SystemDirectory);
                programFilesDir = osRoot + "Program Files (x86)";
            }

            string dllPath = programFilesDir + @"\HP\HP Support Framework\Resources\HP.SupportFramework.Common.dll";
                    
            try
            {
                // A file that fails the check is never loaded, and commonLoaded stays null.
                if(WinTrust.VerifyHPSignature(dllPath))
                {
                    commonLoaded = Assembly.LoadFile(dllPath);
                }
            }
            catch(Exception ex)
            {
                if(DebugLog.IsDebug) 
                    DebugLog.LogDebugMessage("LoadCommonAssembly: " + ex.Message, DebugLog.IndentType.None);
            }

            return null;
        }

        /// <summary>
        /// Reads test overrides from HKLM, under a path that includes CommonUtils.Get64BitPath().
        /// Only non-empty values replace the ref arguments, so a missing key or value keeps the
        /// caller's defaults.
        /// </summary>
        private static void GetStateAPITestHostAndApiKey(ref string testStateApiHost, ref string testStateApiKey)
        {
            RegistryKey rk = null;
            string regkeyName = @"Software\" + CommonUtils.Get64BitPath() + @"MellaDor\HPSATest";

            try
            {
                // OpenSubKey opens the key read-only and returns null when it is absent, which
                // skips the reads.
                rk = Registry.LocalMachine.OpenSubKey(regkeyName);
                if(rk != null)
                {
                    string stateApiHost = rk.GetValue("StateApiHost", string.Empty).ToString();
                    string stateApiKey = rk.GetValue("StateApiKey", string.Empty).ToString();
                    if(!string.IsNullOrEmpty(stateApiHost))
                        testStateApiHost = stateApiHost;
                    if(!string.IsNullOrEmpty(stateApiKey))
                        testStateApiKey = stateApiKey;
                }
            }
            catch(Exception ex)
            {
                if(DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception when get Registry value: " + ex.Message , DebugLog.IndentType.None);
            }
            finally
            {
                // The handle is closed in finally, even when GetValue throws.
                if (rk != null)
                    rk.Close();
            }
        }

        /// <summary>
        /// Posts requestData to host/apiName and returns the response body. An invalid URL, a
        /// non-success status or any other exception yields an empty string and never throws. The
        /// optional host replaces StateAPIHost for this call only.
        /// </summary>
        public static string WebPost(string requestData, string apiName, bool isNewStateAPI, string host = "")
        {
            HttpWebResponse webResponse = null;
            Stream stream = null;
            
            try
            {
                string stateAPIHost = StateAPIHost;
                if(!string.IsNullOrEmpty(host))
                {
                    stateAPIHost = host;
                }               
                
                // Lowercase hex SHA-256 of the UTF-8 body; the same value is hashed into the
                // canonical request and sent as x-amz-content-sha256.
                string payload = CreateRequestPayload(requestData);
                // UTF-8 byte count, as sent. It enters the canonical headers through Sign.
                ContentLength = Encoding.UTF8.GetByteCount(requestData).ToString();

                // One timestamp feeds both the X-Amz-date header and Sign, so the two dates agree.
                DateTime requestTime = System.DateTime.UtcNow;
                // Basic ISO 8601 form in UTC: eight date digits, T, six time digits, then Z.
                string amzDate = requestTime.ToString("yyyyMMddTHHmmss") + "Z";
                
                string url = @"https://" + stateAPIHost + "/" + apiName;
                // URLs with or without a query string are accepted here.
                if(!(FieldValidator.IsValidURL(url) || FieldValidator.IsValidURLWithQuery(url)))
                {
                    return string.Empty;
                }
                
                // The path and the Host header as sent: the state host's path segment belongs to
                // the path, not to the host.
                Uri uri = new Uri(url);
                // Signs with method POST, an empty canonical query string, the URL's path, and its
                // Authority (host plus any non-default port).
                string authorization = Sign(payload, "POST", uri.AbsolutePath, "", uri.Authority, requestTime);
                                
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);                
                // A fresh ServerCertificateValidationScope decides each server certificate for
                // this request.
                request.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => { return new ServerCertificateValidationScope().ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors); };

                // KeepAlive false closes the connection after every request.
                request.KeepAlive = false;
                request.Proxy = WebRequest.DefaultWebProxy;
                request.Method = "POST";
                // 60000 ms is 60 seconds; WebGet and WebDelete keep the HttpWebRequest default.
                request.Timeout = 60000;
                request.ContentType = ContentType;
                request.Headers.Add("X-Amz-date", amzDate);

                // Makes the same key choice as Sign, so the sent x-api-key equals the signed one.
                if(string.IsNullOrEmpty(AWS.testStateAPIKey))
                {
                    request.Headers.Add("x-api-key", SecureStringToString(APIKey));
                }
                else
                {
                    request.Headers.Add("x-api-key", AWS.testStateAPIKey);
                }
                
                request.Headers.Add("Authorization", authorization);
                request.Headers.Add("x-amz-content-sha256", payload);

                // A new GUID per request, sent as x-api-cacheId.
                string cacheId = Guid.NewGuid().ToString();
                request.Headers.Add("x-api-cacheId", cacheId);

                // SessionId is sent only for the new state API here, while WebGet and WebDelete
                // always send it.
                if(isNewStateAPI)
                {
                    request.Headers.Add("SessionId", CommandLineParser.SessionId);
                }

                request.ContentLength = requestData.Length;
                byte[] bytes = Encoding.UTF8.GetBytes(requestData);
                // The final ContentLength is the UTF-8 byte count, the same figure signed through
                // the ContentLength field. For non-ASCII text it exceeds requestData.Length; for
                // example, "é" is 1 char but 2 bytes.
                request.ContentLength = bytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();

                // GetResponse throws WebException for error status codes; the catch below then
                // makes the method return an empty string.
                webResponse = (HttpWebResponse)request.GetResponse();
                if(DebugLog.IsDebug && webResponse == null)
                    DebugLog.LogDebugMessage("In AWSUtil.cs WebPost, the response of webrequest is null", DebugLog.IndentType.None);

                stream = webResponse.GetResponseStream();
                if(DebugLog.IsDebug && stream == null)
                    DebugLog.LogDebugMessage("In AWSUtil.cs WebPost, the response's stream is null", DebugLog.IndentType.None);

                StreamReader streamReader = new StreamReader(stream);
                if(DebugLog.IsDebug && streamReader == null)
                    DebugLog.LogDebugMessage("In AWSUtil.cs WebPost, the streamreader is null", DebugLog.IndentType.None);

                // The body is returned before finally closes the stream and the response.
                return streamReader.ReadToEnd();
            }
            catch(Exception ex)
            {
                if(DebugLog.IsDebug)
                {
                    DebugLog.LogDebugMessage("In AWSUtil.cs, Exception in WebPost: " + ex.Message, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("In AWSUtil.cs, Exception in WebPost: " + ex.StackTrace, DebugLog.IndentType.None);
                }
            }
            finally
            {
                if(stream != null)
                    stream.Close();
                
                if(webResponse != null) 
                    webResponse.Close();

                if(DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("====================In AWSUtil.cs, The request end time:" + System.DateTime.Now.ToString(), DebugLog.IndentType.None);
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Sends a GET to StateAPIHost/apiName without calling Sign. The caller supplies any
        /// authorization value, and when one is given its SHA-256 hex goes into
        /// x-amz-content-sha256. Returns the body, or an empty string on failure.
        /// </summary>
        public static string WebGet(string authorization, string apiName)
        {
            try
            {
                string url = @"https://" + StateAPIHost + "/" + apiName;
                DateTime requestTime = System.DateTime.UtcNow;
                string amzDate = requestTime.ToString("yyyyMMddTHHmmss") + "Z";

                // Only IsValidURL is consulted here, unlike WebPost, which also accepts
                // IsValidURLWithQuery.
                if(!(FieldValidator.IsValidURL(url)))
                {
                    return string.Empty;
                }
                                
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => { return new ServerCertificateValidationScope().ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors); };

                request.KeepAlive = false;
                request.Proxy = WebRequest.DefaultWebProxy;
                request.Method = "GET";                
                request.Headers.Add("X-Amz-date", amzDate);
                if(string.IsNullOrEmpty(AWS.testStateAPIKey))
                {
                    request.Headers.Add("x-api-key", SecureStringToString(APIKey));
                }
                else
                {
                    request.Headers.Add("x-api-key", AWS.testStateAPIKey);
                }

                if(!string.IsNullOrEmpty(authorization))
                {
                    request.Headers.Add("Authorization", authorization);
                    request.Headers.Add("x-amz-content-sha256", CreateRequestPayload(authorization));
                }

                string cacheId = Guid.NewGuid().ToString();
                request.Headers.Add("x-api-cacheId", cacheId);
                request.Headers.Add("SessionId", CommandLineParser.SessionId);
                string resData = string.Empty;
                // The nested using blocks dispose the response, stream and reader even when
                // reading throws.
                using (var webResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = webResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(stream))
                        {
                            resData = streamReader.ReadToEnd();
                        }
                    }
                }   
                
                return resData;
            }
            catch(Exception ex)
            {
                if(DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("AWS - WebGet() - Exception:" + ex.Message, DebugLog.IndentType.None);
            }

            return string.Empty;
        }

        /// <summary>
        /// Sends a DELETE to StateAPIHost/apiName with the same headers as WebGet minus
        /// Authorization, and returns the body or an empty string on failure.
        /// </summary>
        public static string WebDelete(string apiName)
        {
            try
            {
                string url = @"https://" + StateAPIHost + "/" + apiName;
                DateTime requestTime = System.DateTime.UtcNow;
                string amzDate = requestTime.ToString("yyyyMMddTHHmmss") + "Z";

                if(!(FieldValidator.IsValidURL(url)))
                {
                    return string.Empty;
                }
                                
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => { return new ServerCertificateValidationScope().ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors); };

                request.KeepAlive = false;
                request.Proxy = WebRequest.DefaultWebProxy;
                request.Method = "DELETE";                
                request.Headers.Add("X-Amz-date", amzDate);
                if(string.IsNullOrEmpty(AWS.testStateAPIKey))
                {
                    request.Headers.Add("x-api-key", SecureStringToString(APIKey));
                }
                else
                {
                    request.Headers.Add("x-api-key", AWS.testStateAPIKey);
                }

                string cacheId = Guid.NewGuid().ToString();
                request.Headers.Add("x-api-cacheId", cacheId);
                request.Headers.Add("SessionId", CommandLineParser.SessionId);
                string resData = string.Empty;
                using (var webResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = webResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(stream))
                        {
                            resData = streamReader.ReadToEnd();
                        }
                    }
                }   
                
                return resData;
            }
            catch(Exception ex)
            {
                if(DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("AWS - WebGet() - Exception:" + ex.Message, DebugLog.IndentType.None);
            }

            return string.Empty;
        }

        /// <summary>
        /// Decodes the API key through SharedCommon.SecureStringToString. It uses DynamicInvoke by
        /// assembly name when commonLoaded is null, and reflection on the loaded assembly
        /// otherwise. It always passes the APIKey field, and returns an empty string on failure,
        /// which then becomes the x-api-key value.
        /// </summary>
        private static string SecureStringToString(SecureString secureStringVal)
        {
            try
            {
                if(commonLoaded == null)
                    return DynamicInvoke.Invoke("HP.SupportFramework.Common", "HP.SupportFramework.Common.AppProperties.SharedCommon", "SecureStringToString", new object[]{ APIKey }, null, true, true).ToString();
                else
                {
                    MethodInfo methodInfo = commonLoaded.GetType("HP.SupportFramework.Common.AppProperties.SharedCommon", true).GetMethod("SecureStringToString");
                    object[] args = new object[] { APIKey };
                    return (string)methodInfo.Invoke(null, args);
                }
            }
            catch(Exception ex)
            {
                if(DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("AWS - SecureStringToString() - Exception: " + ex.Message, DebugLog.IndentType.None);
            }
            return string.Empty;
        }

        /// <summary>
        /// Lowercase hex SHA-256 of the UTF-8 text, always 64 characters.
        /// </summary>
        private static string CreateRequestPayload(string jsonString)
        {
            return HexEncode(Hash(ToBytes(jsonString)));
        }

        /// <summary>
        /// Builds the canonical request and the string to sign, derives the signing key and returns
        /// the Authorization header value. Any exception makes it return null.
        /// </summary>
        private static string Sign(string hashedRequestPayload,
                                  string requestMethod, 
                                  string canonicalUri,
                                  string canonicalQueryString,
                                  string host,
                                  DateTime requestTime)
        {
            //https://docs.aws.amazon.com/zh_cn/general/latest/gr/sigv4-create-canonical-request.html
            //https://docs.aws.amazon.com/zh_cn/general/latest/gr/sigv4-create-string-to-sign.html
            //https://docs.aws.amazon.com/zh_cn/general/latest/gr/sigv4_signing.html

            try
            {
                //Step1: Task1 Create a canonical request for Signature Version 4
                // The time is the caller's, so the signed date matches its X-Amz-date.
                string datestamp = requestTime.ToString("yyyyMMdd");
                string amzDate = requestTime.ToString("yyyyMMddTHHmmss") + "Z";
                string credentialScope = string.Format("{0}/{1}/{2}/aws4_request", datestamp, RegionName, ServiceName);

                string secretKey = "";
                
                // The default string comparer orders these lowercase names as content-length,
                // content-type, host, x-amz-date, x-api-key, which matches SignedHeaders.
                SortedDictionary<string, string> dictCanonicalHeaders = new SortedDictionary<string, string>
                {
                  {"content-length", ContentLength},
                  { "content-type", ContentType },
                  { "host", host },
                  { "x-amz-date", amzDate },
                  { "x-api-key", AWS.testStateAPIKey }
                };

                // With no test key, the dictionary is rebuilt with the decoded stored key, so the
                // signed x-api-key matches the header WebPost sends.
                if(string.IsNullOrEmpty(AWS.testStateAPIKey))
                {
                    dictCanonicalHeaders = new SortedDictionary<string, string>
                    {
                        {"content-length", ContentLength},
                        { "content-type", ContentType },
                        { "host", host },
                        { "x-amz-date", amzDate },
                        { "x-api-key", SecureStringToString(APIKey) }
                    }; 
                }      
                
                // Each header becomes "name:trimmed value", joined by newlines with a trailing
                // newline. A null value, such as an unset ContentLength, throws and makes Sign
                // return null.
                string canonicalHeaders = string.Join("\n", dictCanonicalHeaders.Select(x => x.Key.ToLowerInvariant() + ":" + x.Value.Trim())) + "\n";

                // The extra newline after canonicalHeaders leaves the blank line the canonical
                // request format requires before the signed header list.
                string canonicalRequest = HexEncode(Hash(ToBytes((requestMethod + "\n" +
                                                                  canonicalUri + "\n" +
                                                                  canonicalQueryString + "\n" +
                                                                  canonicalHeaders + "\n" +
                                                                  SignedHeaders + "\n" +
                                                                  hashedRequestPayload))));

                //Step2: Task2 Create a string to sign for Signature Version 4               
                string stringToSign = Algorithm + "\n" +
                                        amzDate + "\n" +
                                        credentialScope + "\n" +
                                        canonicalRequest;

                //Step3: Task3  Calculate the signature for AWS Signature Version 4                
                byte[] signingKey = GetSignatureKey(secretKey, datestamp, RegionName, ServiceName);
                // The signature is the lowercase hex HMAC-SHA256 of stringToSign under the derived
                // key.
                string signature = HexEncode(HmacSha256(stringToSign, signingKey));

                //Step4: Task4 Add the signing information to the request
                return string.Format("{0} Credential=/{1}/{2}/{3}/aws4_request, SignedHeaders={4}, Signature={5}", Algorithm, datestamp, RegionName, ServiceName, SignedHeaders, signature);
            }
            catch(Exception exp)
            {
                if(DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in Sign method of WebPost in AWSUtil.cs: " + exp.Message, DebugLog.IndentType.None);

                return null;
            }
        }
        
        /// <summary>
        /// HMAC chain: date keyed by "AWS4" plus key, then region, service and "aws4_request", each
        /// step keyed by the previous result.
        /// </summary>
        private static byte[] GetSignatureKey(string key, string dateStamp, string regionName, string serviceName)
        {
            byte[] kDate = HmacSha256(dateStamp, ToBytes("AWS4" + key));
            byte[] kRegion = HmacSha256(regionName, kDate);
            byte[] kService = HmacSha256(serviceName, kRegion);
            return HmacSha256("aws4_request", kService);
        }        

        private static byte[] ToBytes(string str)
        {
            return Encoding.UTF8.GetBytes(str.ToCharArray());
        }

        /// <summary>
        /// BitConverter yields uppercase pairs with dashes; for example, bytes 0x0A and 0xFF give
        /// "0A-FF", which becomes "0aff".
        /// </summary>
        private static string HexEncode(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }

        private static byte[] Hash(byte[] bytes)
        {
            // Creates a new SHA256 instance per call.
            return SHA256.Create().ComputeHash(bytes);
        }

        private static byte[] HmacSha256(string data, byte[] key)
        {
            // The key goes to the HMACSHA256 constructor and the data is UTF-8 encoded first.
            return new HMACSHA256(key).ComputeHash(ToBytes(data));
        }
    }
}
