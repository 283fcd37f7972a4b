/*
 * Builds each test's app: a new temporary folder of canned files, a StubServer serving it, and a
 * Session started on a scene, joined through static settings on Simulation. The files are written,
 * and the proxy, the prefs path and the console redirect are set, before Session.Start, so
 * whatever the session fetches, reads or prints from its first step goes through them. Parallel
 * tests are turned off because Simulation, the console and the stub classes are shared static
 * state.
 */
using System;
using System.IO;
using System.Linq;
using Player;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The app from its start, as the README starts it: the stand-in server on this machine with a data
    /// folder the test writes, and the player's session running frames without sleeping. What the app
    /// says (log lines, MTA events, GUI labels) is captured.
    /// </summary>
    public sealed class App : IDisposable
    {
        /// <summary>
        /// Entries at c_index 2, 3 and 5; HallTests expects them in Tile0, Tile1 and Tile3, with
        /// Tile2 left blank.
        /// </summary>
        public const string Hall = "{\"home_conf\": ["
            + "{\"c_index\": 2, \"c_title\": \"Ocean\", \"c_pic_adr\": \"http://img1.example/p1.png\", \"c_play_type\": 0, \"c_video_type\": 0, \"c_video_id\": \"v1\"},"
            + "{\"c_index\": 3, \"c_title\": \"Sphere\", \"c_pic_adr\": \"http://img1.example/p2.png\", \"c_play_type\": 0, \"c_video_type\": 5, \"c_video_id\": \"v2\"},"
            + "{\"c_index\": 5, \"c_title\": \"Live\", \"c_pic_adr\": \"http://img1.example/p3.png\", \"c_play_type\": 1, \"c_video_type\": 1, \"c_video_id\": \"v3\"}]}";

        public static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAADklEQVR4nGNoQAIMODkAXzYSAY5zHKsAAAAASUVORK5CYII=");

        /// <summary>
        /// A new folder for each App, so one test's files never reach another; Dispose deletes it
        /// with everything in it.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "vrcinema-test-" + Guid.NewGuid().ToString("N"));
        public readonly Session Session = new Session(false);
        private readonly StubServer server;
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter console = Console.Out;

        public App(string scene = "Main", string updateType = "0", bool guideDone = true, string hall = Hall)
        {
            Directory.CreateDirectory(Data);
            // With hall null the list file is left out, so its fetch fails until a test writes the
            // file, as HallTests does.
            if (hall != null)
            {
                Write("vrhall.example/fcgi-bin/dout_iphone", hall);
            }
            for (int i = 1; i <= 3; i++)
            {
                Write("img1.example/p" + i + ".png", Png);
            }
            server = new StubServer(Data, updateType);
            server.Start();
            Simulation.WwwProxy = "http://127.0.0.1:" + server.Port;
            Simulation.PlayerPrefsPath = Path.Combine(Data, "PlayerPrefs.txt");
            if (guideDone)
            {
                // Written before Session.Start because PlayerPrefs reads this file only once, on
                // first use, and keeps the values.
                File.WriteAllText(Simulation.PlayerPrefsPath, "key_guidestate=6\n");
            }
            // currentActivity is static, so this clears intent data another test may have left.
            com.unity3d.player.UnityPlayer.currentActivity.intentData = null;
            Console.SetOut(TextWriter.Synchronized(output));
            Session.Start(scene);
        }

        public void Write(string path, object content)
        {
            string file = Path.Combine(Data, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Content must be a byte array or a string; anything else throws InvalidCastException
            // on the cast.
            if (content is byte[] bytes)
            {
                File.WriteAllBytes(file, bytes);
            }
            else
            {
                File.WriteAllText(file, (string)content);
            }
        }

        public string Output
        {
            get { return output.ToString(); }
        }

        /// <summary>
        /// Typed commands, one per line, as the player takes them.
        /// </summary>
        public void Do(string commands)
        {
            foreach (string line in commands.Split('\n'))
            {
                Session.Execute(line);
            }
        }

        public GameObject Object(string name)
        {
            // Inactive objects are skipped, so Shown is false both for a hidden object and for one
            // that does not exist.
            return Simulation.AllObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public bool Shown(string name)
        {
            return Object(name) != null;
        }

        /// <summary>
        /// Unlike Object, this finds hidden objects too, and it throws InvalidOperationException
        /// when no object has the name.
        /// </summary>
        public T Get<T>(string name)
        {
            return Simulation.AllObjects.First(o => o.name == name).GetComponent<T>();
        }

        /// <summary>
        /// Starts at the hall (guide done) and waits until its tiles are filled.
        /// </summary>
        public static App AtHall(string hall = Hall)
        {
            App app = new App(hall: hall);
            app.Do("wait 7");
            return app;
        }

        public void Dispose()
        {
            Session.Frame();
            Simulation.Reset();
            Console.SetOut(console);
            server.Stop();
            Directory.Delete(Data, true);
        }
    }
}
