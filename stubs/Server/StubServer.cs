// Stand-in for the app's servers (version check, hall list, image hosts): a small HTTP server that the engine
// stand-in uses as its proxy; it answers the version check itself and serves every other URL from <data>/<host>/<path>.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Server
{
    public class StubServer
    {
        private readonly string dataDir;
        private readonly string updateType;
        private readonly TcpListener listener;

        public StubServer(string dataDir, string updateType, int port = 0)
        {
            this.dataDir = Path.GetFullPath(dataDir);
            this.updateType = updateType;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get; private set; }

        public void Start()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(client));
            }
        }

        private void Handle(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                if (string.IsNullOrEmpty(requestLine))
                {
                    return;
                }
                string host = "";
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                    {
                        host = line.Substring(5).Trim();
                    }
                }
                // The request line's method is only logged, so every method is answered alike and
                // any request body is left unread.
                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                string url = target.StartsWith("/") ? "http://" + host + target : target;
                int status = Answer(stream, url);
                Console.WriteLine(parts[0] + " " + url + " -> " + status);
            }
        }

        private int Answer(Stream stream, string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return Send(stream, 400, "text/plain", Encoding.ASCII.GetBytes("bad request\n"));
            }
            if (uri.Host == "upmobile.example")
            {
                string body = "{}";
                if (updateType != null)
                {
                    int number;
                    string value = int.TryParse(updateType, out number) ? number.ToString() : JsonSerializer.Serialize(updateType);
                    body = "{\"update_type\": " + value + "}";
                }
                return Send(stream, 200, "application/json", Encoding.UTF8.GetBytes(body));
            }
            string path = Uri.UnescapeDataString(uri.AbsolutePath);
            string file = Path.Combine(dataDir, uri.Host, path.TrimStart('/'));
            if (Array.IndexOf(path.Split('/', '\\'), "..") >= 0 || !File.Exists(file))
            {
                return Send(stream, 404, "text/plain", Encoding.ASCII.GetBytes("not found\n"));
            }
            return Send(stream, 200, ContentType(file), File.ReadAllBytes(file));
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json": return "application/json";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".txt": return "text/plain";
                default: return "application/octet-stream";
            }
        }

        private static int Send(Stream stream, int status, string contentType, byte[] body)
        {
            string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request";
            // Every response closes the connection, so each request needs a new one, unlike a
            // server that keeps HTTP/1.1 connections open.
            string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + contentType
                + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
            return status;
        }
    }
}
