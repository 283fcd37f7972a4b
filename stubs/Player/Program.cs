// Stand-in for the Unity player: the console program. It loads a scene, runs frames in real time and
// takes one typed command from standard input whenever it is not busy with one.
using System;
using System.Collections.Concurrent;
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
            // PlayerPrefs are kept in PlayerPrefs.txt in the current folder unless --prefs names a file.
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (value == null ? "" : args[i])
                {
                    case "--scene":
                        scene = value;
                        break;
                    case "--proxy":
                        Simulation.WwwProxy = value;
                        break;
                    case "--prefs":
                        Simulation.PlayerPrefsPath = value;
                        break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
            }

            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;

            Session session = new Session(true);
            session.Start(scene);
            reader.Start();
            // Ends on quit, or once standard input has ended and every line has run.
            while (!session.Quit && !lines.IsCompleted)
            {
                string command;
                if (lines.TryTake(out command))
                {
                    session.Execute(command);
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
