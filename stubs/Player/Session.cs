// Stand-in for the Unity player: one run of a scene, driven by typed commands in place of the headset and
// the phone (head pose and shake, keys, touch, network, launch intent, GUI buttons, waits, screen). Tests use it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class Session
    {
        public const string Help = "commands: look <object> | look <yaw> <pitch> | shake | back | drag <dx> <dy> | "
            + "roll <x> | net none|wifi|carrier | intent <data> | press <button text> | wait <seconds> | show | pause | resume | quit";

        private const string SingleEye = "single-eye mode: the head does not follow the pose; drag turns the view";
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

        // One frame (60 fps in real time); prints the GUI labels when they changed.
        public void Frame()
        {
            Simulation.Run(FrameTime, realTime, FrameTime);
            string labels = string.Concat(Simulation.Labels.Select(l => "GUI " + l.Text + " " + Hex(l.Color) + "\n"));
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

        // Runs one typed command; returns false once the session is to end.
        public bool Execute(string line)
        {
            line = line.Trim();
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || line.StartsWith("#"))
            {
                return !Quit;
            }
            string rest = line.Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "look":
                        Look(words, rest);
                        break;
                    case "shake":
                        Shake();
                        break;
                    case "back":
                        Simulation.KeyUp(KeyCode.Escape);
                        break;
                    case "drag":
                        Simulation.TouchMove(new Vector2(Number(words[1]), Number(words[2])));
                        break;
                    case "roll":
                        Simulation.SetKey(KeyCode.LeftControl, true);
                        Simulation.SetAxis("Mouse X", Number(words[1]));
                        Frame();
                        Simulation.SetKey(KeyCode.LeftControl, false);
                        return !Quit;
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
                        break;
                    case "wait":
                        Frames(Number(words[1]));
                        break;
                    case "show":
                        Show();
                        break;
                    case "pause":
                    case "resume":
                        Simulation.Pause(words[0] == "pause");
                        Frame();
                        break;
                    case "quit":
                        quit = true;
                        break;
                    default:
                        throw new FormatException();
                }
                // These hand their input to the next frame.
                if (words[0] == "back" || words[0] == "drag" || words[0] == "press")
                {
                    Frame();
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Help);
            }
            return !Quit;
        }

        private void Look(string[] words, string rest)
        {
            float yaw, pitch;
            if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out yaw)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out pitch))
            {
                SingleEyeNote();
                // Roll is always zero here, where a real headset reports whatever roll the head
                // has.
                Cardboard.SDK.HeadPose.Set(Vector3.zero, Quaternion.Euler(pitch, yaw, 0));
                Frame();
                return;
            }
            Cardboard sdk = Cardboard.SDK;
            GameObject target = Simulation.AllObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == rest);
            if (!sdk.VRModeEnabled || target == null)
            {
                Console.WriteLine(!sdk.VRModeEnabled ? SingleEye : rest.Length == 0 ? Help : "no active object named " + rest);
                return;
            }
            // The head's local rotation is offset * raw pose, offset a yaw-only re-centre rotation.
            Transform head = UnityEngine.Object.FindObjectOfType<CardboardHead>().transform;
            Quaternion desired = Quaternion.LookRotation(target.transform.position - head.position);
            Quaternion local = Quaternion.Inverse(head.parent != null ? head.parent.rotation : Quaternion.identity) * desired;
            Quaternion offset = head.localRotation * Quaternion.Inverse(sdk.HeadPose.Orientation);
            sdk.HeadPose.Set(Vector3.zero, Quaternion.Inverse(offset) * local);
            Frame();
        }

        // Swings the head 40 degrees sideways and back twice, each pose held 0.15 s, which PoseRecognizer counts
        // (a rise over 30 degrees, then a fall over 30, twice); downwards when localEulerAngles.y would wrap
        // past 360. Like a person, it swings up to twice more if the app did not notice (its 2 s counter may
        // clear mid-shake), then holds still 0.3 s.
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
                // Each pose is set in one jump and then held, where a real head passes through
                // every angle in between.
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
            foreach (GameObject o in Simulation.AllObjects.Where(g => g.activeInHierarchy))
            {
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
                Console.WriteLine(SingleEye);
            }
        }

        private static float Number(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string Hex(Color c)
        {
            Func<float, string> hex = v => Mathf.RoundToInt(Mathf.Clamp01(v) * 255).ToString("X2");
            return "#" + hex(c.r) + hex(c.g) + hex(c.b) + (c.a < 1 ? hex(c.a) : "");
        }
    }
}
