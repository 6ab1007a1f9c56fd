// Stand-in for the Unity engine's WWW: a real HTTP request through HttpClient, run in the
// background; a coroutine yields on it (or polls isDone) until the answer is in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// The request starts on a thread-pool task when the object is built and sets m_Done at its
    /// end; the fields written there are read on the main thread without locks, with only m_Done
    /// marked volatile.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private volatile bool m_Done;
        private byte[] m_Bytes;
        private string m_Error;
        private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Texture2D m_Texture;

        /// <summary>
        /// A GET request.
        /// </summary>
        public WWW(string url) : this(url, null)
        {
        }

        /// <summary>
        /// A POST request with postData as its body (a GET when it is null).
        /// </summary>
        public WWW(string url, byte[] postData)
        {
            Task.Run(() => Send(url, postData));
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        public override bool keepWaiting
        {
            get { return !m_Done; }
        }

        /// <summary>
        /// Null on success; "404 Not Found"-style for an HTTP error status, else the failure's
        /// message.
        /// </summary>
        public string error
        {
            get { return m_Done ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>
        /// The response's headers, with "STATUS" holding the status line ("HTTP/1.1 200 OK").
        /// </summary>
        public Dictionary<string, string> responseHeaders
        {
            get { return m_Done ? m_ResponseHeaders : new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && m_Done)
                {
                    m_Texture = Texture2D.FromImageBytes(m_Bytes);
                }
                return m_Texture;
            }
        }

        public void Dispose()
        {
            m_Cancel.Cancel();
        }

        private async Task Send(string url, byte[] postData)
        {
            try
            {
                using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
                        var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
                        {
                            received[header.Key] = string.Join(", ", header.Value);
                        }
                        int code = (int)response.StatusCode;
                        received["STATUS"] = "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + code + " " + response.ReasonPhrase;
                        m_ResponseHeaders = received;
                        if (code >= 400)
                        {
                            m_Error = code + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e is OperationCanceledException ? "aborted" : e.Message;
            }
            m_Done = true;
        }
    }
}
