// Stand-in for the Unity engine: WWW, a real HTTP GET sent through the proxy setting
// (Simulation.WwwProxy), which points at the stand-in server on this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static HttpClient client;
        private static string clientProxy;
        private Task task;
        private byte[] mBytes;
        private string mError;
        private Dictionary<string, string> mHeaders;

        public string url { get; private set; }

        public WWW(string url)
        {
            InitWWW(url, null, null);
        }

        /// <summary>
        /// postData and iHeaders are ignored, so every request is a GET, while Unity's WWW sends a
        /// POST with the given body and headers.
        /// </summary>
        public void InitWWW(string url, byte[] postData, string[] iHeaders)
        {
            this.url = url;
            mBytes = null;
            mError = null;
            mHeaders = null;
            lock (Simulation.pendingWww)
            {
                Simulation.pendingWww.Add(this);
            }
            task = Fetch(url);
        }

        private static HttpClient Client()
        {
            if (client == null || clientProxy != Simulation.WwwProxy)
            {
                clientProxy = Simulation.WwwProxy;
                HttpClientHandler handler = new HttpClientHandler();
                if (!string.IsNullOrEmpty(clientProxy))
                {
                    handler.Proxy = new WebProxy(clientProxy);
                    handler.UseProxy = true;
                }
                client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
            }
            return client;
        }

        private async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await Client().GetAsync(address).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                    {
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    mHeaders = headers;
                    mBytes = body;
                    if (!response.IsSuccessStatusCode)
                    {
                        mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                mError = e.GetBaseException().Message;
            }
            finally
            {
                lock (Simulation.pendingWww)
                {
                    Simulation.pendingWww.Remove(this);
                }
            }
        }

        internal void Wait()
        {
            task.Wait(TimeSpan.FromSeconds(30));
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public string error
        {
            get { return isDone ? mError : null; }
        }

        public byte[] bytes
        {
            get { return isDone && mBytes != null ? mBytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return isDone && mHeaders != null ? mHeaders : new Dictionary<string, string>(); }
        }

        /// <summary>
        /// The texture keeps the raw bytes and reads only a PNG's width and height from its header,
        /// else 8 by 8; Unity decodes the image into pixels.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (!isDone || mError != null || mBytes == null)
                {
                    return null;
                }
                int width = 8;
                int height = 8;
                // A PNG names its size in the IHDR chunk; other data keeps the placeholder size.
                if (mBytes.Length >= 24 && mBytes[1] == 'P' && mBytes[2] == 'N' && mBytes[3] == 'G')
                {
                    width = mBytes[16] << 24 | mBytes[17] << 16 | mBytes[18] << 8 | mBytes[19];
                    height = mBytes[20] << 24 | mBytes[21] << 16 | mBytes[22] << 8 | mBytes[23];
                }
                return new Texture2D(width, height) { data = mBytes, name = url };
            }
        }
    }
}
