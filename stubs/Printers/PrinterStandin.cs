// Stand-in for the printers: each printer of the machine file's "printers" section answers on its
// own loopback address, HTTPS on 443 and HTTP on 80, with documents built from its entry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using Standin.Http;
using Standin.Machine;
using Standin.Printers.Ledm;

namespace Standin.Printers
{
    /// <summary>
    /// Hosts the printers of the machine file; a test can host it in-process.
    /// </summary>
    public sealed class PrinterStandin : IDisposable
    {
        private readonly X509Certificate2 certificate;
        private readonly int httpsPort;
        private readonly int httpPort;
        private readonly List<StandinHttpServer> servers = new List<StandinHttpServer>();

        public PrinterStandin(string certificatePath, int httpsPort = 443, int httpPort = 80)
        {
            certificate = new X509Certificate2(certificatePath, "", X509KeyStorageFlags.Exportable);
            this.httpsPort = httpsPort;
            this.httpPort = httpPort;
        }

        /// <summary>
        /// The addresses listened on.
        /// </summary>
        public List<string> Addresses { get; } = new List<string>();

        /// <summary>
        /// Listens on the address of every printer in the machine file.
        /// </summary>
        public PrinterStandin Start()
        {
            foreach (JToken printer in MachineFile.Section(MachineFile.Load(), "printers"))
            {
                IPAddress address = IPAddress.Parse((string)printer["ipAddress"]);
                servers.Add(new StandinHttpServer(address, httpsPort, certificate, Answer).Start());
                servers.Add(new StandinHttpServer(address, httpPort, null, Answer).Start());
                Addresses.Add(address.ToString());
            }
            return this;
        }

        /// <summary>
        /// Answers a request from the current entry of the printer whose address it came to.
        /// </summary>
        private static StandinResponse Answer(StandinRequest request)
        {
            StandinResponse response = Route(request);
            // The code makes a new client per request and never closes it: closing after each
            // answer keeps idle connections from holding the server's threads.
            response.Headers["Connection"] = "close";
            return response;
        }

        private static StandinResponse Route(StandinRequest request)
        {
            string address = request.LocalEndPoint.Address.ToString();
            JToken printer = MachineFile.Section(MachineFile.Load(), "printers").FirstOrDefault(p => (string)p["ipAddress"] == address);
            if (printer == null)
            {
                return StandinResponse.Text(404, "no printer at " + address);
            }
            string path = request.Path.Split('?')[0];
            if (request.Method == "GET")
            {
                string document = PrinterRoutes.Get(printer, path);
                if (document != null)
                {
                    return StandinResponse.Text(200, document, path.StartsWith("/cdm/") ? "application/json" : "text/xml");
                }
            }
            if (request.Method == "PUT" && (bool?)printer["ledm"] != false)
            {
                return Put(address, path, request);
            }
            return StandinResponse.Text(404, "not found: " + path);
        }

        /// <summary>
        /// A product action or firmware update config, run on the printer's entry in the machine
        /// file when the request carries its credentials.
        /// </summary>
        private static StandinResponse Put(string address, string path, StandinRequest request)
        {
            return MachineFile.Update(machine =>
            {
                JToken printer = MachineFile.Section(machine, "printers").First(p => (string)p["ipAddress"] == address);
                if (!path.StartsWith("/ProductActions/") && path != FirmwareUpdateConfig.Path)
                {
                    return StandinResponse.Text(404, "not found: " + path);
                }
                if (!ProductActions.Authorized(printer, request))
                {
                    StandinResponse unauthorized = StandinResponse.Text(401, "credentials required");
                    unauthorized.Headers["WWW-Authenticate"] = "Basic realm=\"printer\"";
                    return unauthorized;
                }
                return path == FirmwareUpdateConfig.Path
                    ? FirmwareUpdateConfig.Put(printer, request.BodyText)
                    : ProductActions.Put(printer, path, request.BodyText) ?? StandinResponse.Text(404, "not found: " + path);
            });
        }

        public void Dispose()
        {
            foreach (StandinHttpServer server in servers)
            {
                server.Dispose();
            }
        }
    }
}
