// Stand-in for the analytics collector server: listens on 127.0.0.1, accepts the analytics SDK's
// POSTed JSON events (one event a request, HTTPAdapter's format), appends each as one line to a
// file and answers "ok"; a body that is not a JSON object gets 400 and is not kept.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Collector
{
    public class CollectorServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly object fileLock = new object();
        private Task loop;

        public int Port { get; }
        public string FilePath { get; }

        public CollectorServer(int port, string filePath)
        {
            Port = port;
            FilePath = Path.GetFullPath(filePath);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            string folder = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            listener.Start();
            loop = Task.Run(Listen);
        }

        public void Stop()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
            if (loop != null)
            {
                loop.Wait(TimeSpan.FromSeconds(5));
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                if (context.Request.HttpMethod == "GET")
                {
                    Answer(context, 200, "ready");
                    return;
                }
                if (context.Request.HttpMethod != "POST")
                {
                    Answer(context, 405, "POST an event");
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string line;
                try
                {
                    using (JsonDocument document = JsonDocument.Parse(body))
                    {
                        if (document.RootElement.ValueKind != JsonValueKind.Object)
                        {
                            Answer(context, 400, "not a JSON object");
                            return;
                        }
                        line = JsonSerializer.Serialize(document.RootElement);
                    }
                }
                catch (JsonException)
                {
                    Answer(context, 400, "not JSON");
                    return;
                }
                lock (fileLock)
                {
                    File.AppendAllText(FilePath, line + "\n");
                }
                Console.WriteLine("[collector] " + context.Request.Url.AbsolutePath + " " + line);
                Answer(context, 200, "ok");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[collector] " + e.Message);
                try
                {
                    Answer(context, 500, "error");
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Answer(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
