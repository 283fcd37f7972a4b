// Stand-in for the app's servers (version check, hall list, image hosts): command line that runs StubServer
// until Ctrl+C. Usage: Server --data DIR [--port N] [--update-type V] [--no-update-key]
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null;
            int port = 18080;
            string updateType = "0";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--update-type": updateType = args[++i]; break;
                    case "--no-update-key": updateType = null; break;
                    default: data = null; i = args.Length; break;
                }
            }
            if (data == null)
            {
                Console.Error.WriteLine("usage: Server --data DIR [--port N] [--update-type V] [--no-update-key]");
                return 2;
            }
            StubServer server = new StubServer(data, updateType, port);
            server.Start();
            Console.WriteLine("stub server on http://127.0.0.1:" + server.Port + " serving " + data);
            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
            done.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
