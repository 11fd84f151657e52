// Stand-in support (not project code): a minimal HTTP/1.1 server over TCP, with TLS when given a
// certificate, for the stand-ins of the printers and the web services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Standin.Http
{
    /// <summary>
    /// One request as the server read it.
    /// </summary>
    public sealed class StandinRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body { get; set; } = new byte[0];
        public IPEndPoint LocalEndPoint { get; set; }

        public string BodyText => Encoding.UTF8.GetString(Body);

        public string Header(string name) => Headers.TryGetValue(name, out string value) ? value : null;
    }

    /// <summary>
    /// The answer a handler gives.
    /// </summary>
    public sealed class StandinResponse
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "text/plain";
        public byte[] Body { get; set; } = new byte[0];
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static StandinResponse Text(int status, string text, string contentType = "text/plain")
        {
            return new StandinResponse { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text ?? "") };
        }
    }

    /// <summary>
    /// Listens on one address and port and answers each request through the handler.
    /// </summary>
    public sealed class StandinHttpServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly X509Certificate2 certificate;
        private readonly Func<StandinRequest, StandinResponse> handler;
        private volatile bool running;

        public StandinHttpServer(IPAddress address, int port, X509Certificate2 certificate, Func<StandinRequest, StandinResponse> handler)
        {
            listener = new TcpListener(address, port);
            this.certificate = certificate;
            this.handler = handler;
        }

        /// <summary>
        /// The port listened on (useful when 0 was asked).
        /// </summary>
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public StandinHttpServer Start()
        {
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            running = true;
            Task.Run(AcceptLoop);
            return this;
        }

        public void Dispose()
        {
            running = false;
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (running)
            {
                TcpClient tcp;
                try
                {
                    tcp = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(tcp));
            }
        }

        private void Serve(TcpClient tcp)
        {
            using (tcp)
            {
                try
                {
                    Stream stream = tcp.GetStream();
                    if (certificate != null)
                    {
                        SslStream ssl = new SslStream(stream, false);
                        ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                        stream = ssl;
                    }
                    StandinRequest request;
                    while ((request = Read(stream)) != null)
                    {
                        request.LocalEndPoint = (IPEndPoint)tcp.Client.LocalEndPoint;
                        StandinResponse response;
                        try
                        {
                            response = handler(request) ?? StandinResponse.Text(404, "not found");
                        }
                        catch (Exception e)
                        {
                            response = StandinResponse.Text(500, e.ToString());
                        }
                        Write(stream, response);
                        if (string.Equals(request.Header("Connection"), "close", StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    // The client went away or the handshake failed: nothing more to answer.
                }
            }
        }

        /// <summary>
        /// Reads one request from the stream, or null at its end.
        /// </summary>
        public static StandinRequest Read(Stream stream)
        {
            string line = ReadLine(stream);
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            string[] parts = line.Split(' ');
            StandinRequest request = new StandinRequest { Method = parts[0], Path = parts.Length > 1 ? parts[1] : "/" };
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            if (int.TryParse(request.Header("Content-Length"), out int length) && length > 0)
            {
                request.Body = ReadExactly(stream, length);
            }
            else if (string.Equals(request.Header("Transfer-Encoding"), "chunked", StringComparison.OrdinalIgnoreCase))
            {
                MemoryStream body = new MemoryStream();
                int size;
                while ((size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16)) > 0)
                {
                    byte[] chunk = ReadExactly(stream, size);
                    body.Write(chunk, 0, chunk.Length);
                    ReadLine(stream);
                }
                ReadLine(stream);
                request.Body = body.ToArray();
            }
            return request;
        }

        /// <summary>
        /// Writes the response with its status line, headers and body.
        /// </summary>
        public static void Write(Stream stream, StandinResponse response)
        {
            StringBuilder head = new StringBuilder();
            // The reason phrase is the HttpStatusCode enum name, so 404 gives "NotFound" and not
            // the spaced "Not Found" of the HTTP standard.
            head.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(((HttpStatusCode)response.Status).ToString()).Append("\r\n");
            head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
            foreach (KeyValuePair<string, string> header in response.Headers)
            {
                head.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
            }
            head.Append("\r\n");
            byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }

        private static byte[] ReadExactly(Stream stream, int length)
        {
            byte[] buffer = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(buffer, read, length - read);
                if (n <= 0)
                {
                    break;
                }
                read += n;
            }
            return buffer;
        }
    }
}
