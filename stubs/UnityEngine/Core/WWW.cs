// Stand-in for the Unity engine (UnityEngine.WWW): an HTTP GET performed at once (blocking) in the
// constructor; done when constructed.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public string url { get; private set; }

        public byte[] bytes { get; private set; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public string error { get; private set; }

        public bool isDone { get { return true; } }

        public void Dispose() { }
    }
}
