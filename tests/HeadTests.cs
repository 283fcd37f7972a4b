/*
 * Checks head-pose behaviour: a shake that shows a recentre button where the user looks,
 * single-eye mode turning the head by drag and roll, and how the pose recognizer counts shakes.
 * Start hooks OnShakeHead to the shakes field, and Hold repeats one look command a given number of
 * times.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HeadTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every count starts at zero.
        /// </summary>
        private int shakes;

        [Fact]
        public void ShakeShowsTheRecentreButtonWhichRecentres()
        {
            using (App app = new App())
            {
                // A shake one second in shows nothing; after seven seconds, looking at yaw 50, it
                // does.
                app.Do("wait 1\nshake");
                Assert.False(app.Shown("AdjustCameraBtn"));
                app.Do("wait 6\nlook 50 0\nshake");
                Assert.True(ModuleMgr.Instance.IsCurModule<HallModule>());
                Assert.True(app.Shown("AdjustCameraBtn"));
                // The button sits 4.5 units out along the gaze turned to yaw 50 and raised 20
                // degrees.
                Vector3 expected = PrefabMgr.Instance.mCardboard.transform.position
                    + Quaternion.Euler(-20, 50, 0) * (Vector3.forward * 4.5f);
                Assert.True(Vector3.Distance(expected, app.Object("AdjustCameraBtn").transform.position) < 0.01f);
                app.Do("wait 7");
                Assert.False(app.Shown("AdjustCameraBtn"));
                app.Do("shake\nlook AdjustCameraBtn\nwait 3.5");
                Assert.Contains("MTA ResetView", app.Output);
                Assert.True(Mathf.Abs(Mathf.DeltaAngle(0, PrefabMgr.Instance.mCardboardHead.transform.eulerAngles.y)) < 0.5f);
                // After use, the button stays while gazed at and hides between 1 and 6.5 seconds
                // after the gaze leaves.
                app.Do("wait 7\nshake\nlook AdjustCameraBtn\nwait 8");
                Assert.True(app.Shown("AdjustCameraBtn"));
                app.Do("look 0 0\nwait 1");
                Assert.True(app.Shown("AdjustCameraBtn"));
                app.Do("wait 5.5");
                Assert.False(app.Shown("AdjustCameraBtn"));
            }
        }

        [Fact]
        public void SingleEyeModeTurnsTheHeadByDragAndRoll()
        {
            using (App app = App.AtHall())
            {
                // VR mode is still on 3.5 seconds after the look and off by 5.5 seconds.
                app.Do("look SingleEyeBtn\nwait 3.5");
                Assert.True(Cardboard.SDK.VRModeEnabled);
                app.Do("wait 2");
                Assert.False(Cardboard.SDK.VRModeEnabled);
                Assert.Contains("MTA EnableSingeMode", app.Output);
                Transform head = PrefabMgr.Instance.mCardboardHead.transform;
                // A drag of 30 -20 gives yaw 30 and pitch 20. Pitch stops at 85 either way, so 20
                // + 100 gives 85, and 85 - 300 gives -85, read back as 275.
                app.Do("drag 30 -20");
                Assert.Equal(30, head.localEulerAngles.y, 1);
                Assert.Equal(20, head.localEulerAngles.x, 1);
                app.Do("drag 0 -100");
                Assert.Equal(85, head.localEulerAngles.x, 1);
                app.Do("drag 0 300");
                Assert.Equal(275, head.localEulerAngles.x, 1);
                // Roll tilts the head to 20 degrees, which eases back to level within a second.
                app.Do("roll 4");
                Assert.Equal(20, head.localEulerAngles.z, 1);
                app.Do("wait 1");
                Assert.True(Mathf.Abs(Mathf.DeltaAngle(0, head.localEulerAngles.z)) < 0.1f);
            }
        }

        [Fact]
        public void YawSwingCounterNeedsTwoSwingsWithinItsWindow()
        {
            using (App app = Start())
            {
                // Swings of 2 or 25 degrees count nothing, two swings to 40 held nine looks each
                // count one shake, and the same swings held 72 looks each count none.
                for (int i = 0; i < 3; i++)
                {
                    Hold(app, -2, 0, 9);
                    Hold(app, 2, 0, 9);
                }
                Assert.Equal(0, shakes);
                Hold(app, 0, 0, 30);
                Hold(app, 25, 0, 9);
                Hold(app, 0, 0, 9);
                Hold(app, 25, 0, 9);
                Hold(app, 0, 0, 9);
                Assert.Equal(0, shakes);
                Hold(app, 40, 0, 9);
                Hold(app, 0, 0, 9);
                Hold(app, 40, 0, 9);
                Hold(app, 0, 0, 20);
                Assert.Equal(1, shakes);
                for (int i = 0; i < 3; i++)
                {
                    Hold(app, 40, 0, 72);
                    Hold(app, 0, 0, 72);
                }
                Assert.Equal(1, shakes);
            }
        }

        [Fact]
        public void PitchNodMatcherNeedsAStraightNod()
        {
            using (App app = Start())
            {
                // A straight 10-degree nod while yaw holds still is reported through OnShakeHead,
                // but the same nod while yaw turns 1.5 degrees a look is not.
                Hold(app, 0, 0, 30);
                Hold(app, 0, -10, 12);
                Hold(app, 0, 0, 60);
                Assert.Equal(1, shakes);
                for (int i = 0; i < 72; i++)
                {
                    Hold(app, i * 1.5f, i >= 30 && i < 42 ? -10 : 0, 1);
                }
                Assert.Equal(1, shakes);
            }
        }

        private App Start()
        {
            App app = new App();
            app.Do("look 0 0");
            ComponentMgr.Instance.MPoseRecognizer.OnShakeHead += () => shakes++;
            return app;
        }

        private static void Hold(App app, float yaw, float pitch, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                app.Do(string.Format(CultureInfo.InvariantCulture, "look {0} {1}", yaw, pitch));
            }
        }
    }
}
