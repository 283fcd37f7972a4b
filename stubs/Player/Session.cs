// Stand-in for the Unity player: one run of a scene, driven by typed commands in place of the headset
// and the phone (head pose, head shake, back key, touch drag, ctrl+mouse, network, launch intent, GUI
// buttons, waiting, and a look at what is on screen). Tests drive it too.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class Session
    {
        public const string Help = "commands: look <object> | look <yaw> <pitch> | shake | back | drag <dx> <dy> | "
            + "roll <x> | net none|wifi|carrier | intent <data> | press <button text> | wait <seconds> | show | quit";

        private const float FrameTime = 1f / 60;

        private readonly bool realTime;
        private bool quit;
        private string lastLabels = "";

        public Session(bool realTime)
        {
            this.realTime = realTime;
        }

        public bool Quit
        {
            get { return quit || Simulation.QuitRequested; }
        }

        public void Start(string sceneName)
        {
            Simulation.Reset();
            quit = false;
            lastLabels = "";
            Simulation.LoadScene(Path.Combine(AppContext.BaseDirectory, "Scenes", sceneName + ".scene"));
        }

        /// <summary>
        /// Runs one frame (at 60 fps in real time) and prints the GUI labels when they changed.
        /// </summary>
        public void Frame()
        {
            Simulation.Run(FrameTime, realTime, FrameTime);
            StringBuilder sb = new StringBuilder();
            foreach (GuiLabel label in Simulation.Labels)
            {
                sb.Append("GUI ").Append(label.Text).Append(' ').Append(Hex(label.Color)).Append('\n');
            }
            string labels = sb.ToString();
            if (labels != lastLabels)
            {
                Console.Write(labels.Length > 0 ? labels : "GUI (none)\n");
                lastLabels = labels;
            }
        }

        public void Frames(float seconds)
        {
            int count = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < count && !Quit; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Runs one typed command; returns false once the session is to end.
        /// </summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || line.StartsWith("#"))
            {
                return !Quit;
            }
            string rest = line.Substring(words[0].Length).Trim();
            float yaw, pitch;
            try
            {
                switch (words[0])
                {
                    case "look":
                        if (words.Length == 3 && TryNumber(words[1], out yaw) && TryNumber(words[2], out pitch))
                        {
                            SingleEyeNote();
                            Cardboard.SDK.HeadPose.Set(Vector3.zero, Quaternion.Euler(pitch, yaw, 0));
                            Frame();
                        }
                        else if (rest.Length > 0)
                        {
                            LookAt(rest);
                        }
                        else
                        {
                            Console.WriteLine(Help);
                        }
                        break;
                    case "shake":
                        Shake();
                        break;
                    case "back":
                        Simulation.KeyUp(KeyCode.Escape);
                        Frame();
                        break;
                    case "drag":
                        Simulation.TouchMove(new Vector2(Number(words[1]), Number(words[2])));
                        Frame();
                        break;
                    case "roll":
                        Simulation.SetKey(KeyCode.LeftControl, true);
                        Simulation.SetAxis("Mouse X", Number(words[1]));
                        Frame();
                        Simulation.SetKey(KeyCode.LeftControl, false);
                        break;
                    case "net":
                        Simulation.Reachability = words[1] == "none" ? NetworkReachability.NotReachable
                            : words[1] == "wifi" ? NetworkReachability.ReachableViaLocalAreaNetwork
                            : words[1] == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork
                            : throw new FormatException();
                        break;
                    case "intent":
                        com.unity3d.player.UnityPlayer.currentActivity.intentData = rest;
                        break;
                    case "press":
                        Simulation.PressButton(rest);
                        Frame();
                        break;
                    case "wait":
                        Frames(Number(words[1]));
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        quit = true;
                        break;
                    default:
                        Console.WriteLine(Help);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Help);
            }
            return !Quit;
        }

        /// <summary>
        /// Turns the head to the centre of the named active object through the raw head pose, undoing
        /// the head's parent rotation and the yaw-only re-centre rotation that CardboardHead applies.
        /// </summary>
        private void LookAt(string name)
        {
            Cardboard sdk = Cardboard.SDK;
            if (!sdk.VRModeEnabled)
            {
                SingleEyeNote();
                return;
            }
            GameObject target = null;
            foreach (GameObject o in Simulation.AllObjects)
            {
                if (o.activeInHierarchy && o.name == name)
                {
                    target = o;
                    break;
                }
            }
            if (target == null)
            {
                Console.WriteLine("no active object named " + name);
                return;
            }
            Transform head = UnityEngine.Object.FindObjectOfType<CardboardHead>().transform;
            Quaternion desired = Quaternion.LookRotation(target.transform.position - head.position);
            Quaternion parent = head.parent != null ? head.parent.rotation : Quaternion.identity;
            Quaternion local = Quaternion.Inverse(parent) * desired;
            Quaternion offset = head.localRotation * Quaternion.Inverse(sdk.HeadPose.Orientation);
            sdk.HeadPose.Set(Vector3.zero, Quaternion.Inverse(offset) * local);
            Frame();
        }

        /// <summary>
        /// Swings the head 40 degrees sideways and back, each pose held 0.15 s, as PoseRecognizer counts
        /// it (a rise over 30 degrees, then a fall over 30, twice). Swings downwards when 40 more degrees
        /// would wrap localEulerAngles.y past 360. Like a person, it shakes up to twice more when the app
        /// did not notice (its 2 s counter may clear mid-shake), then holds still 0.3 s.
        /// </summary>
        private void Shake()
        {
            SingleEyeNote();
            Cardboard sdk = Cardboard.SDK;
            PoseRecognizer recognizer = UnityEngine.Object.FindObjectOfType<PoseRecognizer>();
            Transform watched = recognizer != null ? recognizer.transform
                : UnityEngine.Object.FindObjectOfType<CardboardHead>().transform;
            float swing = watched.localEulerAngles.y + 40 >= 360 ? -40 : 40;
            Quaternion start = sdk.HeadPose.Orientation;
            Quaternion turned = Quaternion.Euler(0, swing, 0) * start;
            bool noticed = false;
            Action onShake = () => noticed = true;
            if (recognizer != null)
            {
                recognizer.OnShakeHead += onShake;
            }
            for (int i = 0; i < (recognizer != null ? 4 : 2) && !noticed && !Quit; i++)
            {
                sdk.HeadPose.Set(Vector3.zero, turned);
                Frames(0.15f);
                sdk.HeadPose.Set(Vector3.zero, start);
                Frames(0.15f);
            }
            if (recognizer != null)
            {
                recognizer.OnShakeHead -= onShake;
            }
            Frames(0.3f);
        }

        private void Show()
        {
            foreach (GameObject o in Simulation.AllObjects)
            {
                if (!o.activeInHierarchy)
                {
                    continue;
                }
                Text text = o.GetComponent<Text>();
                if (text != null)
                {
                    Console.WriteLine(o.name + ": \"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
                }
                if (o.GetComponent<SelectableBase>() != null)
                {
                    Console.WriteLine(o.name + " [selectable]");
                }
            }
        }

        private static void SingleEyeNote()
        {
            if (!Cardboard.SDK.VRModeEnabled)
            {
                Console.WriteLine("single-eye mode: the head does not follow the pose; drag turns the view");
            }
        }

        private static bool TryNumber(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static float Number(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string Hex(Color c)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3}", Byte(c.r), Byte(c.g), Byte(c.b),
                c.a < 1 ? Byte(c.a).ToString("X2") : "");
        }

        private static int Byte(float v)
        {
            return Mathf.RoundToInt(Mathf.Clamp01(v) * 255);
        }
    }
}
