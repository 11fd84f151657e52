// Stand-in for the web services the code calls, answered on this machine (HTTPS, routed by Host header):
// the state API of SelvoNia.AWS (stores what is posted under its API name), the telemetry hosts of Ixvevo.CDMDataEventHandler (keeps each
// upload), the software lookup (SoftwareLookup) and the download hosts (static files from a content
// folder; a folder named like a zip file is served zipped). Every request is kept, with its
// headers, as one JSON file in the received folder.
using Newtonsoft.Json;
using Standin.Http;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Standin.WebServices
{
    /// <summary>
    /// The web-services stand-in: one HTTPS server whose answer depends on the Host header.
    /// </summary>
    public sealed class WebServicesServer : IDisposable
    {
        /// <summary>
        /// Host names of the state API; a request's path is its API name.
        /// </summary>
        public static readonly string[] StateApiHosts = { "stateapi.standin.example" };

        /// <summary>
        /// Host names of the telemetry uploads (Ixvevo.CDMDataEventHandler's Constants.TelemetryServiceUrlMap).
        /// </summary>
        public static readonly string[] TelemetryHosts = { "telemetry-service.example", "pie.telemetry-service.example", "stage.telemetry-service.example" };

        /// <summary>
        /// Host names whose files are served from the content folder, under a subfolder named like the host.
        /// </summary>
        public static readonly string[] DownloadHosts = { "downloads.vendor.example", "downloads.example" };

        private readonly ConcurrentDictionary<string, string> states = new ConcurrentDictionary<string, string>();
        private readonly int port;
        private readonly X509Certificate2 certificate;
        private StandinHttpServer server;
        private int requestCount;

        /// <summary>
        /// The handler for each host name (lower case, without port); a later host is one more entry.
        /// </summary>
        public Dictionary<string, Func<StandinRequest, StandinResponse>> Routes { get; } = new Dictionary<string, Func<StandinRequest, StandinResponse>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Where each request is kept as a JSON file.
        /// </summary>
        public string ReceivedFolder { get; }

        /// <summary>
        /// Where the download hosts' files are read from.
        /// </summary>
        public string ContentFolder { get; }

        /// <summary>
        /// The port listened on.
        /// </summary>
        public int Port => server.Port;

        /// <summary>
        /// A server on 127.0.0.1:port with the certificate of the PFX file (empty password); null folders are
        /// taken from env STANDIN_WEB_RECEIVED and STANDIN_CONTENT (defaults stubs/received, stubs/content).
        /// </summary>
        public WebServicesServer(int port = 443, string certificatePath = null, string receivedFolder = null, string contentFolder = null)
        {
            this.port = port;
            certificate = new X509Certificate2(certificatePath ?? Path.Combine("stubs", "certs", "web.pfx"), "");
            ReceivedFolder = receivedFolder ?? FromEnvironment("STANDIN_WEB_RECEIVED", Path.Combine("stubs", "received"));
            ContentFolder = contentFolder ?? FromEnvironment("STANDIN_CONTENT", Path.Combine("stubs", "content"));
            foreach (string host in StateApiHosts)
            {
                Routes[host] = StateApi;
            }
            foreach (string host in TelemetryHosts)
            {
                Routes[host] = Telemetry;
            }
            foreach (string host in DownloadHosts)
            {
                Routes[host] = Download;
            }
            Routes[SoftwareLookup.Host] = SoftwareLookup.Answer;
        }

        /// <summary>
        /// Starts listening.
        /// </summary>
        public WebServicesServer Start()
        {
            Directory.CreateDirectory(ReceivedFolder);
            server = new StandinHttpServer(IPAddress.Loopback, port, certificate, Handle).Start();
            return this;
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Stop()
        {
            server?.Dispose();
            server = null;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Keeps the request, then answers it through the route of its host.
        /// </summary>
        private StandinResponse Handle(StandinRequest request)
        {
            string host = (request.Header("Host") ?? "").Split(':')[0];
            Keep(host, request);
            StandinResponse response = Routes.TryGetValue(host, out Func<StandinRequest, StandinResponse> route)
                ? route(request)
                : StandinResponse.Text(404, "no such host: " + host);
            // One request per connection: a client's kept connection never reaches a server that
            // has since stopped (tests start one after another on the same port).
            response.Headers["Connection"] = "close";
            return response;
        }

        /// <summary>
        /// The state API: POST stores the body under the path and echoes it, GET returns it, DELETE removes it.
        /// A request without an x-api-key is refused.
        /// </summary>
        private StandinResponse StateApi(StandinRequest request)
        {
            if (string.IsNullOrEmpty(request.Header("x-api-key")))
            {
                return StandinResponse.Text(403, "{\"message\":\"Forbidden\"}", "application/json");
            }
            string apiName = request.Path.TrimStart('/');
            string state;
            switch (request.Method)
            {
                case "POST":
                case "PUT":
                    states[apiName] = request.BodyText;
                    return StandinResponse.Text(200, request.BodyText, "application/json");
                case "GET":
                    return states.TryGetValue(apiName, out state)
                        ? StandinResponse.Text(200, state, "application/json")
                        : StandinResponse.Text(404, "{\"message\":\"Not Found\"}", "application/json");
                case "DELETE":
                    return states.TryRemove(apiName, out state)
                        ? StandinResponse.Text(200, state, "application/json")
                        : StandinResponse.Text(404, "{\"message\":\"Not Found\"}", "application/json");
                default:
                    return StandinResponse.Text(405, "method not allowed");
            }
        }

        /// <summary>
        /// The telemetry service: an upload (already kept) is accepted with 202.
        /// </summary>
        private StandinResponse Telemetry(StandinRequest request)
        {
            if (request.Method != "POST")
            {
                return StandinResponse.Text(405, "method not allowed");
            }
            return request.Body.Length == 0
                ? StandinResponse.Text(400, "{\"message\":\"empty payload\"}", "application/json")
                : StandinResponse.Text(202, "{\"message\":\"accepted\"}", "application/json");
        }

        /// <summary>
        /// A download host: the file at content/&lt;host&gt;/&lt;path&gt;, or 404.
        /// </summary>
        private StandinResponse Download(StandinRequest request)
        {
            string host = request.Header("Host").Split(':')[0].ToLowerInvariant();
            string relative = Uri.UnescapeDataString(request.Path.Split('?')[0]).TrimStart('/');
            string root = Path.GetFullPath(Path.Combine(ContentFolder, host));
            string file = Path.GetFullPath(Path.Combine(root, relative));
            if (file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) && Directory.Exists(file) && file.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                return new StandinResponse { Status = 200, ContentType = "application/zip", Body = Zip(file) };
            }
            if (!file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
            {
                return StandinResponse.Text(404, "not found");
            }
            string contentType = file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "application/xml" : "application/octet-stream";
            return new StandinResponse { Status = 200, ContentType = contentType, Body = File.ReadAllBytes(file) };
        }

        /// <summary>
        /// A folder named like a zip file is served as that zip file, made from its contents.
        /// </summary>
        private static byte[] Zip(string folder)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        archive.CreateEntryFromFile(file, file.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/'));
                    }
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes the request (method, host, path, headers, body) as one JSON file in the received folder.
        /// </summary>
        private void Keep(string host, StandinRequest request)
        {
            int number = Interlocked.Increment(ref requestCount);
            string name = string.Format("{0:yyyyMMdd-HHmmss-fff}-{1:D4}-{2}.json", DateTime.UtcNow, number, host);
            var record = new { method = request.Method, host, path = request.Path, headers = request.Headers, body = request.BodyText };
            File.WriteAllText(Path.Combine(ReceivedFolder, name), JsonConvert.SerializeObject(record, Formatting.Indented));
        }

        private static string FromEnvironment(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
