/*
 * Drives the video theater: which screen each scene type uses, the player controls, the buffering
 * and end screens, seeking on the progress bar and how the control panel fades. AtTheater starts
 * playback from the hall by a launch intent, optionally setting MOVIE_DURATION_MS first. The
 * static constructor records that variable's starting value, and tests that change it restore it
 * in finally so that later tests keep the default length. LookAtBar turns a point on the progress
 * bar into yaw and pitch look commands.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TheaterTests
    {
        /// <summary>
        /// Value of MOVIE_DURATION_MS when the class was first used; setting it back to null
        /// removes the variable, so an unset start is also restored.
        /// </summary>
        private static readonly string Duration;

        static TheaterTests()
        {
            Duration = Environment.GetEnvironmentVariable("MOVIE_DURATION_MS");
        }

        /// <summary>
        /// From the hall by a launch intent, looking up at nothing; returns in the frame the theater starts.
        /// </summary>
        private static App AtTheater(int sceneType, int playType = 0, string duration = null)
        {
            // A null duration leaves the environment's value as it is.
            if (duration != null)
            {
                Environment.SetEnvironmentVariable("MOVIE_DURATION_MS", duration);
            }
            App app = App.AtHall();
            // The gaze is turned up at nothing first, so no control is triggered while the intent
            // starts playback.
            app.Do("look 0 -60\nintent video_id=v9&action=1&play_type=" + playType + "&scene_type=" + sceneType);
            // Waits up to 40 steps of 0.1 s, four seconds in all, for TheaterModule; if it never
            // starts, the app is returned anyway and the test's asserts fail.
            for (int i = 0; i < 40 && !ModuleMgr.Instance.IsCurModule<TheaterModule>(); i++)
            {
                app.Do("wait 0.1");
            }
            return app;
        }

        private static string Label(App app, string name)
        {
            return app.Get<Text>(name).text;
        }

        /// <summary>
        /// Looks away, then at the point of the progress bar at local x (the bar is 400 wide).
        /// </summary>
        private static string LookAtBar(App app, float x)
        {
            Vector3 d = app.Object("ProgressBar").transform.TransformPoint(new Vector3(x, 0, 0)) - app.Object("Head").transform.position;
            // The direction runs from the head to the bar point in world space; yaw is atan2(x, z)
            // in degrees, and pitch uses -y, so a point below the head gives positive pitch.
            double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
            double pitch = Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
            // Round-trip format with the invariant culture writes each angle in full with a dot
            // decimal, whatever the machine's culture.
            return string.Format(CultureInfo.InvariantCulture, "look 0 -60\nlook {0:R} {1:R}", yaw, pitch);
        }

        /// <summary>
        /// Each row gives the scene type, the only screen expected to be shown, the renderer whose
        /// texture is checked, whether the room and panel show, and the seat z; type 9 behaves like
        /// type 0, and type 2 shows no screen.
        /// </summary>
        [Theory]
        [InlineData(0, "ScreenPlane", "ScreenPlaneLeft", true, -2)]
        [InlineData(9, "ScreenPlane", "ScreenPlaneLeft", true, -2)]
        [InlineData(1, "Screen3D", "Screen3DRight", true, -1)]
        [InlineData(2, null, null, true, 0)]
        [InlineData(3, "ScreenHalf3DLRVR", "ScreenHalf3DLRVRRight", false, 0)]
        [InlineData(5, "ScreenSphere", "ScreenSphere", false, 0)]
        [InlineData(6, "Screen3DLRVR", "Screen3DLRVRRight", false, -1)]
        [InlineData(7, "Screen3DUDVR", "Screen3DUDVRRight", false, 0)]
        public void VideoPlaysOnTheScreenOfItsSceneType(int sceneType, string screen, string eye, bool room, float seatZ)
        {
            using (App app = AtTheater(sceneType))
            {
                app.Do("wait 1.5");
                string[] screens = { "ScreenPlane", "ScreenSphere", "Screen3D", "Screen3DLRVR", "Screen3DUDVR", "ScreenHalf3DLRVR" };
                // Exactly the listed screen, or none, may be shown among the six.
                Assert.Equal(screen == null ? new string[0] : new[] { screen }, screens.Where(app.Shown));
                Assert.Equal(room, app.Shown("Theater"));
                Assert.Equal(room, app.Shown("PanelMain"));
                Assert.Equal(seatZ, app.Object("Cardboard").transform.position.z, 3);
                if (eye != null)
                {
                    // The eye's texture must be the 1280-wide video texture.
                    Assert.Equal(1280, app.Get<Renderer>(eye).material.mainTexture.width);
                }
            }
        }

        [Fact]
        public void PlayerControlsSeekPauseLockVolumeAndBrightness()
        {
            using (App app = AtTheater(0))
            {
                // Gazing at the bar centre previews 00:30 of the default 60-second video; holding
                // the gaze for about 3.2 s seeks there, so the slider sits at 0.5.
                app.Do("wait 1\nlook ProgressBar\nwait 1");
                Assert.Equal("00:30", Label(app, "ProgressPreview"));
                app.Do("wait 2.2");
                Assert.Equal("00:30/01:00", Label(app, "ProgressLabel"));
                Assert.InRange(app.Get<Slider>("ProgressBar").value, 0.5f, 0.51f);
                // Each control needs about three seconds of gaze; pausing swaps PauseBtn for
                // PlayBtn and logs the pause event.
                app.Do("look PauseBtn\nwait 3.2");
                Assert.True(app.Shown("PlayBtn"));
                Assert.False(app.Shown("PauseBtn"));
                Assert.Contains("MTA PauseVideo", app.Output);
                // The gaze now rests on PlayBtn, in the same spot.
                app.Do("wait 3");
                Assert.True(app.Shown("PauseBtn"));
                Assert.Contains("MTA PlayVideo", app.Output);
                app.Do("look LockBtn\nwait 3.2");
                Assert.True(app.Shown("UnLockBtn"));
                Assert.False(app.Shown("LockBtn"));
                app.Do("wait 3");
                Assert.True(app.Shown("LockBtn"));
                // An app pause during playback leaves the player paused after resume.
                app.Do("pause\nresume");
                Assert.True(app.Shown("PlayBtn"));
                Assert.Contains("ApplicationPause : True", app.Output);
                // Volume and brightness move in steps of 0.1 from 0.5.
                app.Do("look PlayBtn\nwait 3.2\nlook VolumeUp\nwait 3.2");
                Assert.Equal(0.6f, app.Get<Slider>("VolumeSlider").value, 4);
                app.Do("look VolumeDown\nwait 3.2");
                Assert.Equal(0.5f, app.Get<Slider>("VolumeSlider").value, 4);
                app.Do("look BrightDown\nwait 3.2");
                Assert.Equal(0.4f, app.Get<Slider>("BrightSlider").value, 4);
                app.Do("look BrightUp\nwait 3.2");
                Assert.Equal(0.5f, app.Get<Slider>("BrightSlider").value, 4);
            }
        }

        [Fact]
        public void PlayerShowsBufferingTheEndScreenAndErrorTips()
        {
            try
            {
                using (App app = AtTheater(0, duration: "3000"))
                {
                    bool buffering = false;
                    // Buffering must show at some point in the first 1.5 s and be gone after it.
                    for (int i = 0; i < 15; i++)
                    {
                        app.Do("wait 0.1");
                        buffering |= app.Shown("Buffering");
                    }
                    Assert.True(buffering);
                    Assert.False(app.Shown("Buffering"));
                    // With a 3 s video, three more seconds reach the end screen, which hides both
                    // play controls.
                    app.Do("wait 3");
                    Assert.True(app.Shown("VideoOverText"));
                    Assert.False(app.Shown("PauseBtn") || app.Shown("PlayBtn"));
                    app.Do("look OverBackBtn\nwait 4.2");
                    Assert.True(ModuleMgr.Instance.IsCurModule<HallModule>());
                    // An intent with an empty video id fails to play, shows the error text and
                    // logs the media error.
                    app.Do("look 0 -60\nintent video_id=&action=1&scene_type=0\nwait 4");
                    Assert.True(app.Shown("PlayErrorText"));
                    Assert.Contains("E/LogUtil-Unity: MEDIA_ERROR_UNKNOWN MEDIA_ERROR_IO", app.Output);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MOVIE_DURATION_MS", Duration);
            }
        }

        [Fact]
        public void SeekTakesTheGazedRateAndTimesUseHoursFromAnHour()
        {
            try
            {
                using (App app = AtTheater(0, duration: "7200000"))
                {
                    app.Do("wait 1");
                    // A two-hour duration is formatted with hours; times under an hour keep the
                    // mm:ss form, as 44:56 shows below.
                    Assert.Equal("00:00/02:00:00", Label(app, "ProgressLabel"));
                    // The bar is 400 wide and centred, so local x 2.2 is (200 + 2.2) / 400 =
                    // 0.5055 of 7200 s, that is 3639.6 s, shown as 01:00:39.
                    app.Do(LookAtBar(app, 2.2f) + "\nwait 1");
                    Assert.Equal("01:00:39", Label(app, "ProgressPreview"));
                    app.Do("wait 2.2");
                    Assert.Equal("01:00:39/02:00:00", Label(app, "ProgressLabel"));
                    // The slider holds the gazed rate 0.5055 rather than a value rounded to the
                    // second.
                    Assert.InRange(app.Get<Slider>("ProgressBar").value, 0.5055f, 0.506f);
                    // Local x -50.2 is 149.8 / 400 = 0.3745 of 7200 s, that is 2696.4 s, shown as
                    // 44:56.
                    app.Do(LookAtBar(app, -50.2f) + "\nwait 1");
                    Assert.Equal("44:56", Label(app, "ProgressPreview"));
                    app.Do("wait 2.2");
                    Assert.Equal("44:56/02:00:00", Label(app, "ProgressLabel"));
                    // Nothing calls the panel's ten-second skips; they are taken as they are.
                    VideoPlayerPanel panel = UnityEngine.Object.FindObjectOfType<VideoPlayerPanel>();
                    // Forward and Back skip ten seconds, here from 44:56 to 45:06 and back again.
                    panel.Forward();
                    app.Do("wait 0.1");
                    Assert.Equal("45:06/02:00:00", Label(app, "ProgressLabel"));
                    panel.Back();
                    app.Do("wait 0.1");
                    Assert.Equal("44:56/02:00:00", Label(app, "ProgressLabel"));
                    Environment.SetEnvironmentVariable("MOVIE_DURATION_MS", "15000");
                    // Six seconds into a second, 15 s video, ten seconds on would pass its end.
                    app.Do("look 180 0\nintent video_id=v8&action=1&play_type=0&scene_type=0\nwait 9");
                    panel.Forward();
                    app.Do("wait 0.1");
                    // The skip is expected to leave the position under ten seconds rather than at
                    // or past the 15 s end.
                    Assert.StartsWith("00:0", Label(app, "ProgressLabel"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MOVIE_DURATION_MS", Duration);
            }
        }

        [Fact]
        public void ControlsFadeWhenIdleAShakeTogglesThemAndReturnFadesToTheHall()
        {
            using (App app = AtTheater(0))
            {
                Renderer dot = app.Get<Renderer>("GazeDot");
                // After 3.2 idle seconds the panel and the gaze dot are hidden, and each shake
                // toggles both.
                app.Do("wait 3.2");
                Assert.False(app.Shown("PanelMain"));
                Assert.False(dot.enabled);
                app.Do("shake");
                Assert.True(app.Shown("PanelMain"));
                Assert.True(dot.enabled);
                app.Do("shake");
                Assert.False(app.Shown("PanelMain"));
                // Gazing at Return starts a fade: partway through, the overlay alpha lies between
                // 0.3 and 1, and it is back to 0 once the hall is reached.
                app.Do("look ReturnBtn\nwait 3.3");
                Assert.InRange(app.Get<CanvasGroup>("FadeOverlay").alpha, 0.3f, 1f);
                app.Do("wait 1.5");
                Assert.True(ModuleMgr.Instance.IsCurModule<HallModule>());
                Assert.Equal(0f, app.Get<CanvasGroup>("FadeOverlay").alpha);
            }
        }

        [Fact]
        public void ControlsFadeOverTheLastOfThreeIdleSecondsAndGazeRestartsThem()
        {
            using (App app = AtTheater(0, playType: 1))
            {
                CanvasGroup main = app.Get<CanvasGroup>("PanelMain");
                // The panel is fully visible at 1.5 s and about half faded at 2.5 s, so the fade
                // runs over the third idle second.
                app.Do("wait 1.5");
                Assert.Equal(1f, main.alpha);
                app.Do("wait 1");
                Assert.InRange(main.alpha, 0.35f, 0.65f);
                // Gazing at a control resets the idle timer and restores full alpha.
                app.Do("look VolumeDown\nwait 2.5");
                Assert.Equal(1f, main.alpha);
                // Idle again from a fresh look, the panel still shows at 2.8 s and is hidden by
                // 3.2 s.
                app.Do("look 0 -60\nwait 2.8");
                Assert.True(app.Shown("PanelMain"));
                app.Do("wait 0.4");
                Assert.False(app.Shown("PanelMain"));
                // Play type 1 (live) takes no shakes.
                app.Do("shake");
                Assert.False(app.Shown("PanelMain"));
            }
        }
    }
}
