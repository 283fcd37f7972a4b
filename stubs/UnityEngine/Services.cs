// Stand-in for the Unity engine: time, input, application, device, logging, prefs and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// Advanced by the simulated step in Advance here, unlike Unity, where it follows the real
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            deltaTime = smoothDeltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            smoothDeltaTime = frameCount == 0 ? dt : smoothDeltaTime + (dt - smoothDeltaTime) * 0.2f;
            time += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        RightControl = 305,
        LeftControl = 306,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return Simulation.keysUp.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return Simulation.keysHeld.Contains(key);
        }

        public static int touchCount
        {
            get { return Simulation.touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return Simulation.touches[index];
        }

        /// <summary>
        /// An axis name that is not set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis it does not know.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            Simulation.axes.TryGetValue(axisName, out float value);
            return value;
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, where Unity reports the platform the player is running on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Simulation.Reachability; }
        }

        public static void Quit()
        {
            Simulation.QuitRequested = true;
        }
    }

    /// <summary>
    /// A fixed 1920 by 1080 in this stub, where Unity reports the current screen resolution.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop,
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName.GetHashCode().ToString("x8"); }
        }

        /// <summary>
        /// Always Desktop in this stub, where Unity reports the kind of device it runs on.
        /// </summary>
        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }

        public static string processorType
        {
            get { return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; }
        }

        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress;
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get
            {
                IPAddress address = Dns.GetHostAddresses(Dns.GetHostName())
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                return new NetworkPlayer { ipAddress = address == null ? "127.0.0.1" : address.ToString() };
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("Unity: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Unity error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Unity exception: " + exception);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;

        internal static void Reset()
        {
            values = null;
        }

        private static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(Simulation.PlayerPrefsPath))
                {
                    foreach (string line in File.ReadAllLines(Simulation.PlayerPrefsPath))
                    {
                        int eq = line.LastIndexOf('=');
                        values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(Simulation.PlayerPrefsPath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string dir = Path.Combine(Simulation.ResourcesPath, Path.GetDirectoryName(path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file == null)
                {
                    return null;
                }
                if (file.EndsWith(".prefab"))
                {
                    asset = Prefab.Load(file, false)[0];
                }
                else
                {
                    asset = new TextAsset { text = File.ReadAllText(file), name = Path.GetFileNameWithoutExtension(file) };
                }
                loaded[path] = asset;
            }
            return asset;
        }
    }
}
