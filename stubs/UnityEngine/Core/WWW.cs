// Stand-in for the Unity engine (UnityEngine.WWW): an HTTP GET performed at once (blocking) in the
// constructor.
using System;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>
    /// Any failure leaves bytes empty, with no error property as Unity's WWW has.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                bytes = new byte[0];
            }
        }

        public byte[] bytes { get; private set; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public void Dispose() { }
    }
}
