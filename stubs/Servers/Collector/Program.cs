// Stand-in for the analytics collector server, its command line: `Collector [--port N] [--file PATH]`;
// without arguments the settings MK_COLLECTOR_PORT (default 5081) and MK_COLLECTOR_FILE
// (default collector-events.jsonl in the current folder) apply. Runs until stopped (Ctrl+C, SIGTERM).
using System;
using System.Threading;

namespace Collector
{
    public static class Program
    {
        public const int DEFAULT_PORT = 5081;
        public const string DEFAULT_FILE = "collector-events.jsonl";

        public static int Main(string[] args)
        {
            string portSetting = Environment.GetEnvironmentVariable("MK_COLLECTOR_PORT");
            string file = Environment.GetEnvironmentVariable("MK_COLLECTOR_FILE");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    portSetting = args[i + 1];
                }
                else if (args[i] == "--file")
                {
                    file = args[i + 1];
                }
                else
                {
                    Console.Error.WriteLine("usage: Collector [--port N] [--file PATH]");
                    return 2;
                }
            }
            int port = DEFAULT_PORT;
            if (!string.IsNullOrEmpty(portSetting) && (!int.TryParse(portSetting, out port) || port <= 0 || port > 65535))
            {
                Console.Error.WriteLine("[collector] bad port: " + portSetting);
                return 2;
            }
            if (string.IsNullOrEmpty(file))
            {
                file = DEFAULT_FILE;
            }

            var stopped = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set();

            using (var server = new CollectorServer(port, file))
            {
                try
                {
                    server.Start();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[collector] cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                    return 1;
                }
                Console.WriteLine("[collector] listening on http://127.0.0.1:" + port + "/, events to " + server.FilePath);
                stopped.Wait();
                Console.WriteLine("[collector] stopped");
            }
            return 0;
        }
    }
}
