// Stand-in for the Unity player: the console program. It loads a scene, runs frames in real time and
// takes one typed command from standard input whenever it is not busy with one.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private const string Usage = "usage: Player [--scene Main|Demo|DebugScreen|FpsScreen|AutoTrigger] [--proxy URL] [--prefs FILE]";

        public static int Main(string[] args)
        {
            string scene = "Main";
            Simulation.PlayerPrefsPath = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (value == null || (args[i] != "--scene" && args[i] != "--proxy" && args[i] != "--prefs"))
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                if (args[i] == "--scene")
                {
                    scene = value;
                }
                else if (args[i] == "--proxy")
                {
                    Simulation.WwwProxy = value;
                }
                else
                {
                    Simulation.PlayerPrefsPath = Path.GetFullPath(value);
                }
            }
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Scenes", scene + ".scene")))
            {
                Console.Error.WriteLine("no scene " + scene + "; " + Usage);
                return 2;
            }

            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            bool ended = false;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
                Volatile.Write(ref ended, true);
            });
            reader.IsBackground = true;

            Session session = new Session(true);
            session.Start(scene);
            reader.Start();
            while (!session.Quit)
            {
                // Read before looking at the queue: once the reader has ended, an empty queue stays empty.
                bool done = Volatile.Read(ref ended);
                string command;
                if (lines.TryDequeue(out command))
                {
                    session.Execute(command);
                }
                else if (done)
                {
                    break;
                }
                else
                {
                    session.Frame();
                }
            }
            // Like the player closing: every object gets OnDisable and OnDestroy.
            Simulation.Reset();
            return 0;
        }
    }
}
