// Stand-in for the local privileged service: a named-pipe server on the Bridge's RPC endpoint.
// Each connection carries one JSON line {serviceName, commandCode, parameters} and gets one JSON
// line {status, result} back; commands are answered from the machine file.
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Standin.LocalService
{
    /// <summary>
    /// Hosts the service: tests create it in-process with Start() and Dispose() it.
    /// </summary>
    public sealed class ServiceHost : IDisposable
    {
        public const string EndpointName = "HPPrintScanDoctorSvcRpcEndpoint";

        /// <summary>
        /// The commands, by service name and command code.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<uint, Func<JObject, JToken>>> Commands = new Dictionary<string, Dictionary<uint, Func<JObject, JToken>>>();

        private volatile bool running = true;
        private readonly Thread thread;

        static ServiceHost()
        {
            PrintQueueCommands.Register();
            DeviceDetectionCommands.Register();
            WifiCommands.Register();
            SystemCommands.Register();
            TaskCommands.Register();
            PrinterFactCommands.Register();
            DeviceCommands.Register();
            NtServiceCommands.Register();
            RegistryCommands.Register();
        }

        private ServiceHost()
        {
            thread = new Thread(Listen) { IsBackground = true };
        }

        /// <summary>
        /// Adds a command handler; parameters arrive parsed (an empty object when none were sent).
        /// </summary>
        public static void Add(string serviceName, uint commandCode, Func<JObject, JToken> handler)
        {
            if (!Commands.TryGetValue(serviceName, out Dictionary<uint, Func<JObject, JToken>> codes))
            {
                codes = new Dictionary<uint, Func<JObject, JToken>>();
                Commands[serviceName] = codes;
            }
            codes[commandCode] = handler;
        }

        public static ServiceHost Start()
        {
            ServiceHost host = new ServiceHost();
            host.thread.Start();
            return host;
        }

        public void Dispose()
        {
            running = false;
            try
            {
                // Wakes the listener that waits for a connection, so it sees it must stop.
                using (NamedPipeClientStream wake = new NamedPipeClientStream(".", EndpointName))
                {
                    wake.Connect(1000);
                }
            }
            catch (Exception)
            {
            }
            thread.Join(3000);
        }

        private void Listen()
        {
            // Runs until the wake of Dispose arrives: an instance always waits, so the wake lands.
            NamedPipeServerStream pipe = NewPipe();
            while (true)
            {
                pipe.WaitForConnection();
                if (!running)
                {
                    pipe.Dispose();
                    return;
                }
                // The next instance waits before this one is served and closed: under Mono the
                // endpoint closes with its last instance, resetting a client that connects then.
                NamedPipeServerStream accepted = pipe;
                pipe = NewPipe();
                Task.Run(() => Serve(accepted));
            }
        }

        private static NamedPipeServerStream NewPipe()
        {
            return new NamedPipeServerStream(EndpointName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        private static void Serve(NamedPipeServerStream pipe)
        {
            using (pipe)
            {
                try
                {
                    string line = new StreamReader(pipe, Encoding.UTF8).ReadLine();
                    if (line == null)
                    {
                        return;
                    }
                    JObject reply = Answer(JObject.Parse(line));
                    StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false));
                    writer.WriteLine(reply.ToString(Formatting.None));
                    writer.Flush();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("local service stand-in: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Runs one request and builds its reply.
        /// </summary>
        public static JObject Answer(JObject request)
        {
            string serviceName = (string)request["serviceName"];
            uint code = (uint)request["commandCode"];
            string parameters = (string)request["parameters"];
            try
            {
                if (!Commands.TryGetValue(serviceName ?? "", out Dictionary<uint, Func<JObject, JToken>> codes) || !codes.TryGetValue(code, out Func<JObject, JToken> handler))
                {
                    throw new ServiceError(PsdrServiceErrors.FunctionNotFoundError);
                }
                JObject arguments = string.IsNullOrWhiteSpace(parameters) ? new JObject() : JObject.Parse(parameters);
                return new JObject { ["status"] = PsdrServiceErrors.HpHsaSuccess, ["result"] = handler(arguments) };
            }
            catch (ServiceError e)
            {
                return new JObject { ["status"] = e.Code, ["result"] = e.Message };
            }
            catch (Exception e)
            {
                return new JObject { ["status"] = PsdrServiceErrors.InternalError, ["result"] = e.Message };
            }
        }
    }
}
