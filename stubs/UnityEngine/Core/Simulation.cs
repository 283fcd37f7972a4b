// Stand-in for the Unity engine: the player loop (what the Unity player does around the scripts),
// driven by the player stand-in and the tests.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public struct GuiLabel
    {
        public string Text;
        public Color Color;
    }

    public static class Simulation
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<WWW> pendingWww = new List<WWW>();
        private static readonly ConcurrentQueue<string[]> messages = new ConcurrentQueue<string[]>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<GuiLabel> labels = new List<GuiLabel>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<Touch> touches = new List<Touch>();
        private static readonly HashSet<KeyCode> nextKeysUp = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> nextAxes = new Dictionary<string, float>();
        private static readonly List<Touch> nextTouches = new List<Touch>();
        internal static string pressedButton;
        private static bool inEndOfFrame;

        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PlayerPrefsPath = "PlayerPrefs.txt";
        public static string WwwProxy = Environment.GetEnvironmentVariable("WWW_PROXY") ?? "http://127.0.0.1:18080";
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool QuitRequested { get; internal set; }

        public static IList<GuiLabel> Labels
        {
            get { return labels; }
        }

        public static IEnumerable<GameObject> AllObjects
        {
            get { return objects.ToArray(); }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent is null)
                {
                    go.DestroyTree();
                }
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            while (messages.TryDequeue(out _))
            {
            }
            labels.Clear();
            keysUp.Clear();
            keysHeld.Clear();
            axes.Clear();
            touches.Clear();
            nextKeysUp.Clear();
            nextAxes.Clear();
            nextTouches.Clear();
            pressedButton = null;
            QuitRequested = false;
            Time.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Random.InitState(Environment.TickCount);
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static GameObject[] LoadScene(string file)
        {
            GameObject[] roots = Prefab.Load(file, true);
            foreach (GameObject root in roots)
            {
                Activate(root);
            }
            return roots;
        }

        public static void PostMessage(string objectName, string method, string arg)
        {
            messages.Enqueue(new[] { objectName, method, arg });
        }

        public static void KeyUp(KeyCode key)
        {
            nextKeysUp.Add(key);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                keysHeld.Add(key);
            }
            else
            {
                keysHeld.Remove(key);
            }
        }

        public static void TouchMove(Vector2 delta)
        {
            // A simulated touch always has the Moved phase and only a delta, so code reading touch
            // positions or the Began and Ended phases never sees them in this stub, unlike Unity.
            nextTouches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = delta });
        }

        public static void SetAxis(string name, float value)
        {
            nextAxes[name] = value;
        }

        public static void PressButton(string text)
        {
            pressedButton = text;
        }

        /// <summary>
        /// The phone sends the app to the background (true) or back (false): OnApplicationPause.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (Runs(mb))
                {
                    Send(mb, "OnApplicationPause", paused);
                }
            }
        }

        public static void Run(float seconds, bool realTime = false, float deltaTime = 1f / 60)
        {
            Stopwatch clock = Stopwatch.StartNew();
            float end = Time.time + seconds - deltaTime * 0.5f;
            while (Time.time < end && !QuitRequested)
            {
                Step(deltaTime, realTime);
                if (realTime)
                {
                    int wait = (int)(deltaTime * 1000 - clock.ElapsedMilliseconds);
                    if (wait > 0)
                    {
                        Thread.Sleep(wait);
                    }
                    clock.Restart();
                }
            }
        }

        public static void Step(float deltaTime)
        {
            Step(deltaTime, false);
        }

        private static void Step(float deltaTime, bool realTime)
        {
            // Outside real time, every pending WWW is waited for before the frame advances, so a
            // download always finishes within one step here. In Unity a WWW completes in the
            // background over any number of frames.
            if (!realTime)
            {
                WWW[] pending;
                lock (pendingWww)
                {
                    pending = pendingWww.ToArray();
                }
                foreach (WWW www in pending)
                {
                    www.Wait();
                }
            }
            Time.Advance(deltaTime);
            Swap(nextKeysUp, keysUp);
            Swap(nextTouches, touches);
            // An axis value lasts one frame and then reads 0 unless it is set again. In Unity an
            // axis follows its input device and is smoothed by its sensitivity and gravity
            // settings.
            axes.Clear();
            foreach (KeyValuePair<string, float> pair in nextAxes)
            {
                axes[pair.Key] = pair.Value;
            }
            nextAxes.Clear();

            while (messages.TryDequeue(out string[] message))
            {
                GameObject target = GameObject.Find(message[0]);
                if (target == null)
                {
                    Debug.LogError("UnitySendMessage: no object named " + message[0]);
                }
                else
                {
                    target.SendMessage(message[1], message[2]);
                }
            }

            RunStarts();
            // FixedUpdate is never sent in this loop, unlike Unity, which calls it on its own
            // fixed timestep.
            ForEachBehaviour("Update", true);
            RunCoroutines(false);
            ForEachBehaviour("LateUpdate", true);
            labels.Clear();
            // OnGUI is sent once per frame here. Unity calls it several times per frame, once for
            // each GUI event such as layout and repaint.
            ForEachBehaviour("OnGUI", true);
            pressedButton = null;
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            // Destroyed objects are removed only after the end-of-frame coroutines have run, so
            // those coroutines still see them. In Unity the destruction happens after the Update
            // loop and before rendering.
            foreach (Object obj in destroyQueue.ToArray())
            {
                Object.DestroyImmediate(obj);
            }
            destroyQueue.Clear();
        }

        private static void Swap<T>(ICollection<T> next, ICollection<T> current)
        {
            current.Clear();
            foreach (T item in next)
            {
                current.Add(item);
            }
            next.Clear();
        }

        internal static void AddLabel(string text, Color color)
        {
            labels.Add(new GuiLabel { Text = text, Color = color });
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        yield return mb;
                    }
                }
            }
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (!mb.started && Runs(mb))
                    {
                        mb.started = true;
                        any = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        private static void ForEachBehaviour(string message, bool startedOnly)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (Runs(mb) && (mb.started || !startedOnly))
                {
                    Send(mb, message);
                }
            }
        }

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            if (!messageCache.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                }
                messageCache[key] = found;
            }
            return found;
        }

        internal static bool Send(Behaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message, args.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void Wake(Component c)
        {
            if (c is Behaviour b && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.enabledCalled = true;
                    Send(b, "OnEnable");
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                }
                if (c is Behaviour b && b.enabledCalled)
                {
                    b.enabledCalled = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was && !now)
            {
                Deactivate(go);
            }
            else if (!was && now)
            {
                Activate(go);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (methodName == null || co.methodName == methodName))
                {
                    co.finished = true;
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.finished)
            {
                co.finished = true;
                coroutines.Remove(co);
                return;
            }
            object current = co.routine.Current;
            co.waitingFor = null;
            co.endOfFrame = false;
            co.resumeFrame = Time.frameCount + 1;
            if (current is WaitForSeconds wait)
            {
                co.resumeTime = Time.time + wait.seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                co.endOfFrame = true;
                co.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                co.resumeTime = 0;
            }
            else if (current is IEnumerator nested)
            {
                co.waitingFor = StartCoroutine(co.owner, nested, null);
                co.resumeTime = 0;
            }
            else
            {
                // Any other yielded value, including WaitForFixedUpdate, resumes on the next frame
                // after Update. Unity resumes WaitForFixedUpdate after FixedUpdate.
                co.waitingFor = current is Coroutine || current is WWW ? current : null;
                co.resumeTime = 0;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.waitingFor is Coroutine other)
            {
                return other.finished;
            }
            if (co.waitingFor is WWW www)
            {
                return www.isDone;
            }
            return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished)
                {
                    coroutines.Remove(co);
                }
                else if (co.endOfFrame == endOfFrame && Ready(co))
                {
                    Advance(co);
                }
            }
        }
    }
}
