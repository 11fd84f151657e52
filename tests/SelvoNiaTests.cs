/*
 * Tests the AWS state-API client and the file exchange helpers against a local web-services
 * server. SelvoNiaFixture starts that server with port 0, writes its actual port and an API key
 * into the registry values the client reads, and restores the old values when the collection ends.
 * The server keeps each request as a JSON file with its path, method, headers and body, and
 * Received filters those files by path. Each test builds its paths from a new GUID, so requests
 * from different tests never match one another, and Signature recomputes the AWS4-HMAC-SHA256
 * authorization expected for a received POST.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using SelvoNia.AWS;
using SelvoNia.CCUx;
using Standin.WebServices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Hosts the web-services stand-in on a free port and points the state API's registry override at it
    /// (restored afterwards); AWS reads the override once per process, so every SelvoNia test shares this.
    /// </summary>
    public sealed class SelvoNiaFixture : IDisposable
    {
        internal const string Key = "test-state-key";
        /// <summary>
        /// On 64-bit Windows the path goes under Wow6432Node, which is where a 32-bit process's
        /// view of HKLM\Software is redirected.
        /// </summary>
        private static readonly string RegistryPath = @"Software\" + (Environment.Is64BitOperatingSystem ? @"Wow6432Node\" : "") + @"MellaDor\HPSATest";
        /// <summary>
        /// These are the values found before the fixture changed them. Null means there was no
        /// value, and Dispose then deletes the value instead of writing it back.
        /// </summary>
        private readonly object oldHost, oldKey;

        public WebServicesServer Server { get; }
        public string Host { get; }

        public SelvoNiaFixture()
        {
            string root = StandinWorld.Root;
            string temp = Path.Combine(Path.GetTempPath(), "selvonia-" + Guid.NewGuid().ToString("N"));
            Server = new WebServicesServer(0, Path.Combine(root, "stubs", "certs", "web.pfx"), Path.Combine(temp, "received"), Path.Combine(temp, "content")).Start();
            // The host is given with no scheme. The /svl prefix is why the tests look up received
            // requests as /svl/ followed by their api path.
            Host = "stateapi.standin.example:" + Server.Port + "/svl";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryPath))
            {
                oldHost = key.GetValue("StateApiHost");
                oldKey = key.GetValue("StateApiKey");
                key.SetValue("StateApiHost", Host);
                key.SetValue("StateApiKey", Key);
            }
        }

        /// <summary>
        /// The requests the stand-in received for a path, in order.
        /// </summary>
        public List<JObject> Received(string path)
        {
            // Every received file is parsed, and only requests whose path equals the argument
            // exactly are kept. A query string counts as part of the path being compared.
            return Directory.GetFiles(Server.ReceivedFolder).OrderBy(f => f).Select(f => JObject.Parse(File.ReadAllText(f)))
                .Where(r => (string)r["path"] == path).ToList();
        }

        public void Dispose()
        {
            Server.Stop();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryPath))
            {
                Restore(key, "StateApiHost", oldHost);
                Restore(key, "StateApiKey", oldKey);
            }
        }

        private static void Restore(RegistryKey key, string name, object value)
        {
            if (value == null)
            {
                // Passing false means a value that was never there is not treated as an error.
                key.DeleteValue(name, false);
            }
            else
            {
                key.SetValue(name, value);
            }
        }
    }

    /// <summary>
    /// Ties the fixture to the SelvoNia collection, so xUnit builds it once and shares it with
    /// every test in that collection.
    /// </summary>
    [CollectionDefinition("SelvoNia")]
    public sealed class SelvoNiaCollection : ICollectionFixture<SelvoNiaFixture>
    {
    }

    [Collection("SelvoNia")]
    public class SelvoNiaTests
    {
        private readonly SelvoNiaFixture fixture;

        public SelvoNiaTests(SelvoNiaFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StatePostedIsReadBackAndDeleted()
        {
            string api = "state/" + Guid.NewGuid().ToString("N");
            string state = "{\"step\":\"diagnose\",\"name\":\"Bür\"}";

            // Each call is expected to return the state: POST echoes it, GET reads it back, DELETE
            // returns what it removed, and a later GET returns an empty string.
            Assert.Equal(state, AWS.WebPost(state, api, true));
            Assert.Equal(state, AWS.WebGet("", api));
            Assert.Equal(state, AWS.WebDelete(api));
            Assert.Equal("", AWS.WebGet("", api));
        }

        [Fact]
        public void RequestsCarryTheKeyHashesSignatureAndSessionIdWhereSent()
        {
            string api = "sig/" + Guid.NewGuid().ToString("N");
            string body = "{\"value\":\"é\"}";
            // The false and true flags decide whether a SessionId header is sent, as the asserts
            // on the first two requests show.
            AWS.WebPost(body, api, false);
            AWS.WebPost(body, api, true);
            // A GET sends the string it is given as its Authorization header; the server only
            // records it.
            string authorization = "AWS4-HMAC-SHA256 Credential=x";
            AWS.WebGet(authorization, api);
            AWS.WebDelete(api);
            List<JObject> received = fixture.Received("/svl/" + api);
            Assert.Equal(new[] { "POST", "POST", "GET", "DELETE" }, received.Select(r => (string)r["method"]));

            JObject post = (JObject)received[0]["headers"];
            Assert.Equal(SelvoNiaFixture.Key, (string)post["x-api-key"]);
            // The content hash is the lower-case hex SHA-256 of the UTF-8 body. The é makes this
            // fail if the body were hashed as any other encoding.
            Assert.Equal(Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(body))), (string)post["x-amz-content-sha256"]);
            Assert.True(Guid.TryParse((string)post["x-api-cacheId"], out _));
            // Each POST's signature is the one the state API recomputes from the request as it arrived.
            Assert.Equal(Signature(received[0]), (string)post["Authorization"]);
            Assert.Equal(Signature(received[1]), (string)received[1]["headers"]["Authorization"]);

            Assert.Null(post["SessionId"]);
            Assert.NotNull(received[1]["headers"]["SessionId"]);
            JObject get = (JObject)received[2]["headers"];
            Assert.Equal(authorization, (string)get["Authorization"]);
            // For a GET, the hashed value is the Authorization string that was passed in, not a
            // body.
            Assert.Equal(Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(authorization))), (string)get["x-amz-content-sha256"]);
            Assert.NotNull(get["SessionId"]);
            Assert.NotNull(received[3]["headers"]["SessionId"]);
        }

        [Fact]
        public void InvalidUrlGivesEmptyWithoutARequest()
        {
            // An unparseable host gives an empty result, and nothing reaches the server.
            Assert.Equal("", AWS.WebPost("{}", "bad", false, "no such host"));
            string api = "query/" + Guid.NewGuid().ToString("N");
            // A query string in the api path also gives an empty result, and no request is
            // recorded.
            Assert.Equal("", AWS.WebGet("", api + "?x=1"));
            Assert.Empty(fixture.Received("/bad"));
            Assert.Empty(fixture.Received("/svl/" + api + "?x=1"));
        }

        [Fact]
        public void ExchangeFilesAreReadDeletedAndWrittenAsJson()
        {
            // The exchange folder under CommonApplicationData is created here and removed in the
            // finally block, so the test leaves nothing behind.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"HP\HP Support Framework\Resources\HP Device Check");
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "Request.json"), "{\"action\":\"scan\"}");
                Assert.Equal("{\"action\":\"scan\"}", FileOperationUtil.ReceiveNextAction());
                FileOperationUtil.DeleteAction();
                Assert.False(File.Exists(Path.Combine(folder, "Request.json")));
                // Once the request file has been deleted, reading the next action returns an empty
                // string.
                Assert.Equal("", FileOperationUtil.ReceiveNextAction());

                FileOperationUtil.SendDiagnosticProgress(new DiagnosticProgress());
                Assert.IsType<JObject>(JToken.Parse(File.ReadAllText(Path.Combine(folder, "Progress.json"))));
                string results = Path.Combine(folder, "Results.json");
                foreach (Func<bool> send in new Func<bool>[] { () => FileOperationUtil.SendResultsData(new PSDrDiagnosticResults()), () => FileOperationUtil.SendResultsData(new WindowsUpdateDiagnosticResults()), () => FileOperationUtil.SendResultsData(new DeviceDiscoveryResults()) })
                {
                    // All the result types are written to the same Results.json, so the file is
                    // deleted first to prove that this send wrote it.
                    File.Delete(results);
                    Assert.True(send());
                    Assert.IsType<JObject>(JToken.Parse(File.ReadAllText(results)));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
            // With the folder gone, writing results is expected to return false rather than throw.
            Assert.False(FileOperationUtil.SendResultsData(new DeviceDiscoveryResults()));
        }

        /// <summary>
        /// The Authorization the state API expects for a POST as the stand-in received it: the path, the
        /// headers its SignedHeaders names with the values sent, its X-Amz-date and the hash of its body.
        /// </summary>
        private static string Signature(JObject request)
        {
            JObject sent = (JObject)request["headers"];
            string amzDate = (string)sent["X-Amz-date"];
            // X-Amz-date has the form yyyyMMddTHHmmssZ; its first eight digits become the date in
            // the credential scope.
            string date = DateTime.ParseExact(amzDate, "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture).ToString("yyyyMMdd");
            string scope = date + "/us-west-2/apigateway/aws4_request";
            // Takes the semicolon-separated header list between SignedHeaders= and the next comma
            // in the Authorization header the client sent.
            string signed = ((string)sent["Authorization"]).Split(new[] { "SignedHeaders=" }, StringSplitOptions.None)[1].Split(',')[0];
            // Each signed header becomes its name, a colon, its trimmed value and a newline.
            // Values are looked up case-insensitively because the recorded header names may differ
            // in case.
            string headers = string.Concat(signed.Split(';').Select(name => name + ":" + ((string)sent.GetValue(name, StringComparison.OrdinalIgnoreCase)).Trim() + "\n"));
            // The canonical request is the method, the path, an empty query line, the headers, a
            // blank line, the signed-header list, and the body hash.
            string canonical = "POST\n" + (string)request["path"] + "\n\n" + headers + "\n" + signed + "\n" + Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes((string)request["body"])));
            string toSign = "AWS4-HMAC-SHA256\n" + amzDate + "\n" + scope + "\n" + Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(canonical)));
            byte[] key = Encoding.UTF8.GetBytes("AWS4");
            // Chains HMAC-SHA256 starting from the bytes of AWS4, with each round keyed by the
            // previous result. The rounds run over the date, region, service, terminator and
            // finally the string to sign, leaving the signature in key.
            foreach (string part in new[] { date, "us-west-2", "apigateway", "aws4_request", toSign })
            {
                key = new HMACSHA256(key).ComputeHash(Encoding.UTF8.GetBytes(part));
            }
            // Uses the same comma-and-space layout as the client's header, so the two can be
            // compared as whole strings.
            return "AWS4-HMAC-SHA256 Credential=/" + scope + ", SignedHeaders=" + signed + ", Signature=" + Hex(key);
        }

        private static string Hex(byte[] bytes)
        {
            // BitConverter gives AB-CD; removing the dashes and lower-casing turns it into abcd,
            // the form in which the hashes are compared.
            return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
        }
    }
}
