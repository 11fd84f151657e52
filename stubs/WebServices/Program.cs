// Stand-in for the web services (see WebServicesServer): runs until interrupted (Ctrl+C) or killed.
using System;
using System.Threading;

namespace Standin.WebServices
{
    /// <summary>
    /// Starts the web-services stand-in on 127.0.0.1:443 (or the port given as the first argument).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 443;
            using (WebServicesServer server = new WebServicesServer(port).Start())
            {
                Console.WriteLine("web services stand-in on 127.0.0.1:{0}; received -> {1}; content <- {2}", server.Port, server.ReceivedFolder, server.ContentFolder);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
