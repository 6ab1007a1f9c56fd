// Stand-in for the game's A/B test REST server: command line entry.
//   dotnet ABTestServer.dll [--port N] [--tests FILE] [--state FILE]
// Settings (an argument wins over the environment): port MK_ABTEST_PORT (default 5082),
// test list MK_ABTEST_TESTS (default abtests.sample.json beside the program),
// state file MK_ABTEST_STATE (default abtest_state.json in the current folder).
// Runs until Ctrl+C or SIGTERM.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace ABTestServer
{
    internal static class Program
    {
        public static int Main(string[] i_args)
        {
            string port = Setting(i_args, "--port", "MK_ABTEST_PORT", "5082");
            string tests = Setting(i_args, "--tests", "MK_ABTEST_TESTS", Path.Combine(AppContext.BaseDirectory, "abtests.sample.json"));
            string state = Setting(i_args, "--state", "MK_ABTEST_STATE", Path.Combine(Directory.GetCurrentDirectory(), "abtest_state.json"));

            int portNumber;
            if (!int.TryParse(port, out portNumber) || portNumber <= 0 || portNumber > 65535)
            {
                Console.Error.WriteLine("[abtest] bad port: " + port);
                return 2;
            }

            var server = new Server(portNumber, tests, state);
            server.Start();
            Console.WriteLine("[abtest] listening on http://127.0.0.1:" + portNumber + "/ tests=" + tests + " state=" + state);

            var stop = new ManualResetEventSlim(false);
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; stop.Set(); }))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stop.Set(); }))
            {
                stop.Wait();
            }

            server.Stop();
            Console.WriteLine("[abtest] stopped");
            return 0;
        }

        private static string Setting(string[] i_args, string i_flag, string i_env, string i_default)
        {
            for (int i = 0; i + 1 < i_args.Length; i++)
            {
                if (i_args[i] == i_flag)
                {
                    return i_args[i + 1];
                }
            }
            string value = Environment.GetEnvironmentVariable(i_env);
            return string.IsNullOrEmpty(value) ? i_default : value;
        }
    }
}
