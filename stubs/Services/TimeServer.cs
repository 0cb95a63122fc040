// Stand-in for the online time service the daily quests ask (TimeService.TimeServer): a small HTTP
// server on 127.0.0.1 answering every request with {"status":1,"current_time":<Unix seconds now>}.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TimeService
{
    public static class TimeServer
    {
        private static readonly object gate = new object();
        private static string url;

        /// <summary>Starts the server once (later calls return the same address); returns its base URL.</summary>
        public static string Start()
        {
            lock (gate)
            {
                if (url == null)
                {
                    var listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
                    new Thread(() => Serve(listener)) { IsBackground = true, Name = "TimeServer" }.Start();
                }
                return url;
            }
        }

        private static void Serve(TcpListener listener)
        {
            while (true)
            {
                try
                {
                    var client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Answer(client));
                }
                catch (SocketException)
                {
                }
            }
        }

        private static void Answer(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    stream.ReadTimeout = 5000;
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    string body = "{\"status\":1,\"current_time\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}";
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\n" +
                        "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(reply, 0, reply.Length);
                }
                catch (Exception e) when (e is IOException || e is SocketException)
                {
                }
            }
        }
    }
}
