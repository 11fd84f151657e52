using Ixvevo.Bridge.Client.Error;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.Utils
{
    /// <summary>
    /// Client of the local service's RPC endpoint: each call connects to the named pipe of the
    /// endpoint, sends one JSON line {serviceName, commandCode, parameters} and reads one JSON line
    /// {status, result}.
    /// </summary>
    public sealed class RpcClient
    {
        /// <summary>
        /// HResult when the service does not answer (RPC_S_SERVER_UNAVAILABLE).
        /// </summary>
        public const int RpcServerUnavailable = 1722;

        /// <summary>
        /// HResult when the service refuses the caller.
        /// </summary>
        public const int AccessDenied = 5;

        private const int ConnectTimeoutMilliseconds = 3000;

        /// <summary>
        /// The endpoint (pipe) name this client calls.
        /// </summary>
        public string EndpointName { get; }

        private RpcClient(string endpointName)
        {
            EndpointName = endpointName;
        }

        /// <summary>
        /// The client for the endpoint. Nothing is connected here, so a service that is not running
        /// shows only when a call is made.
        /// </summary>
        public static RpcClient GetClientForEndpoint(string endpointName)
        {
            return new RpcClient(endpointName);
        }

        /// <summary>
        /// Sends one command and returns the service's reply {status, result}.
        /// </summary>
        public async Task<JObject> CallAsync(string serviceName, uint commandCode, string parameters)
        {
            string request = new JObject
            {
                ["serviceName"] = serviceName,
                ["commandCode"] = commandCode,
                ["parameters"] = parameters
            }.ToString(Formatting.None);
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", EndpointName, PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await Task.Run(() => pipe.Connect(ConnectTimeoutMilliseconds));
                    StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false));
                    await writer.WriteLineAsync(request);
                    await writer.FlushAsync();
                    string reply = await new StreamReader(pipe, Encoding.UTF8).ReadLineAsync();
                    if (reply == null)
                    {
                        throw new IOException("The service closed the connection without a reply.");
                    }
                    return JObject.Parse(reply);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                throw new BridgeException("Access to the endpoint " + EndpointName + " was denied.", e, AccessDenied);
            }
            catch (Exception e) when (e is TimeoutException || e is IOException)
            {
                throw new BridgeException("The RPC server " + EndpointName + " is unavailable.", e, RpcServerUnavailable);
            }
        }
    }
}
