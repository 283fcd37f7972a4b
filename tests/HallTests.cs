/*
 * Drives the hall end to end through App: tiles filled from the fetched list, the no-network and
 * carrier-data tips, gaze dwell on play icons, launch intents, the eye-mode switch and hover
 * feedback. Tests type commands such as look, wait, net, intent and drag, then check live objects,
 * the current module and the MTA lines in the output. The waits follow the gaze dwell, which the
 * last test places between 2.8 and 3.2 seconds.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class HallTests
    {
        private static bool AtHall()
        {
            return ModuleMgr.Instance.IsCurModule<HallModule>();
        }

        /// <summary>
        /// The scene parameters the theater UI holds for the video it opened, used to check how an
        /// intent's values were read.
        /// </summary>
        private static SceneParameter Playing()
        {
            return ((UITheater)UIMgr.Instance.GetUI<UITheater>()).MVideoData;
        }

        [Fact]
        public void HallFillsTilesFromTheList()
        {
            using (App app = App.AtHall())
            {
                Assert.True(AtHall());
                Assert.Equal("Ocean", app.Get<Text>("Tile0Title").text);
                Assert.Equal("Sphere", app.Get<Text>("Tile1Title").text);
                Assert.Equal("Live", app.Get<Text>("Tile3Title").text);
                Assert.True(string.IsNullOrEmpty(app.Get<Text>("Tile2Title").text));
                Assert.Equal(4, app.Get<RawImage>("Tile3Poster").texture.width);
                Assert.Equal("v3", app.Get<HallItem>("Tile3").mItemData.m_VID);
            }
        }

        [Fact]
        public void HallWaitsForTheNetworkThenRetriesAFailedFetchEverySecond()
        {
            using (App app = new App(hall: null))
            {
                // Without network the hall shows NoNetText and sends no list request. Once on
                // wifi, the missing list fails about once a second, 3 or 4 times in 3 seconds
                // depending on where the first retry falls, and the next retry after the file
                // appears fills the tiles.
                app.Do("net none\nwait 6.5");
                Assert.True(AtHall());
                Assert.True(app.Shown("NoNetText"));
                Assert.DoesNotContain("dout_iphone", app.Output);
                app.Do("net wifi\nwait 3");
                Assert.InRange(Regex.Matches(app.Output, "www.error").Count, 3, 4);
                Assert.True(string.IsNullOrEmpty(app.Get<Text>("Tile0Title").text));
                app.Write("vrhall.example/fcgi-bin/dout_iphone", App.Hall);
                app.Do("wait 1.1");
                Assert.Equal("Ocean", app.Get<Text>("Tile0Title").text);
            }
        }

        [Fact]
        public void GazingAPlayIconOpensTheTheaterWithThatTile()
        {
            using (App app = App.AtHall())
            {
                app.Do("look Tile1\nlook Tile1Play\nwait 4.2");
                Assert.True(ModuleMgr.Instance.IsCurModule<TheaterModule>());
                // The trailing space keeps v2 from matching a longer id such as v20.
                Assert.Contains("MTA EnterTheater video_id=v2 ", app.Output);
            }
        }

        [Fact]
        public void CarrierDataAsksFirstCancelStaysOkGoes()
        {
            using (App app = App.AtHall())
            {
                // On carrier data the play icon asks first: Cancel closes the tip and stays in the
                // hall, while OK goes on into the theater with that tile's video.
                app.Do("net carrier\nlook Tile0\nlook Tile0Play\nwait 3.2");
                Assert.True(app.Shown("WifiTipsText"));
                app.Do("look WifiCancelBtn\nwait 4.5");
                Assert.False(app.Shown("WifiTips"));
                Assert.True(AtHall());
                app.Do("look Tile0\nlook Tile0Play\nwait 3.2\nlook WifiOkBtn\nwait 4.2");
                Assert.Contains("MTA EnterTheater video_id=v1 ", app.Output);
            }
        }

        [Fact]
        public void NoNetworkShowsTheTipAndStaysInTheHall()
        {
            using (App app = App.AtHall())
            {
                app.Do("net none\nlook Tile0\nlook Tile0Play\nwait 3.2");
                Assert.True(app.Shown("NoNetText"));
                app.Do("wait 1.5");
                Assert.True(AtHall());
            }
        }

        [Fact]
        public void LaunchIntentOpensTheTheaterFromTheHallAndFromTheTheater()
        {
            using (App app = App.AtHall())
            {
                // Looking down at 0 -60 keeps the gaze off every tile. Then action=1 opens the
                // theater, action=2 opens nothing, and an intent received inside the theater opens
                // its new video with that scene type.
                app.Do("look 0 -60\nintent video_id=v9&action=1&play_type=0&scene_type=0\nwait 3.2");
                Assert.Contains("MTA EnterTheater video_id=v9 ", app.Output);
                app.Do("intent video_id=v8&action=2&play_type=0&scene_type=0\nwait 3.2");
                Assert.DoesNotContain("video_id=v8 ", app.Output);
                app.Do("intent video_id=v7&action=1&play_type=0&scene_type=5\nwait 3.2");
                Assert.Contains("MTA EnterTheater video_id=v7 ", app.Output);
                Assert.Equal(5, Playing().m_SceneType);
            }
        }

        [Fact]
        public void IntentKeepsDefaultsForMissingOrBadValues()
        {
            using (App app = App.AtHall())
            {
                // An action with no value does not open the theater. A video_id with no value
                // stays null, an unparsable play_type stays 0 and an empty scene_type gives 0,
                // whatever the order of the fields.
                app.Do("look 0 -60\nintent video_id=v8&action&play_type=1\nwait 3.2");
                Assert.True(AtHall());
                app.Do("intent video_id&action=1&play_type=x&scene_type=6\nwait 3.2");
                Assert.Null(Playing().m_VID);
                Assert.Equal(0, Playing().m_PlayType);
                Assert.Equal(6, Playing().m_SceneType);
                app.Do("intent scene_type=&action=1&video_id=v5&play_type=1\nwait 3.2");
                Assert.Equal("v5", Playing().m_VID);
                Assert.Equal(1, Playing().m_PlayType);
                Assert.Equal(0, Playing().m_SceneType);
            }
        }

        [Fact]
        public void EyeButtonsSwitchSingleAndDoubleView()
        {
            using (App app = App.AtHall())
            {
                // Single-eye view turns VR mode off, sets CT_Single and logs EnableSingeMode;
                // gazing at EyesBtn brings VR back with exactly one more EnableVRMode line.
                app.Do("look SingleEyeBtn\nwait 5.5");
                Assert.False(Cardboard.SDK.VRModeEnabled);
                Assert.Equal(CameraType.CT_Single, AppMain.Instance.mCameraType);
                Assert.Contains("MTA EnableSingeMode", app.Output);
                int vrEvents = Regex.Matches(app.Output, "MTA EnableVRMode").Count;
                // Single-eye view turns by touch: EyesBtn is 18 degrees left and 28 up.
                app.Do("drag -18.4 28.3\nwait 3.2");
                Assert.True(Cardboard.SDK.VRModeEnabled);
                Assert.Equal(vrEvents + 1, Regex.Matches(app.Output, "MTA EnableVRMode").Count);
                app.Do("look SingleEyeBtn\nwait 5.5\nintent video_id=v9&action=1&play_type=0&scene_type=1\nwait 4");
                Assert.True(app.Shown("Screen3DLeft"));
                Assert.False(app.Shown("Screen3DRight"));
            }
        }

        [Fact]
        public void GazeShowsHoverRingFrameZoomAndMovesTheTiles()
        {
            using (App app = App.AtHall())
            {
                Material dot = app.Get<Renderer>("GazeDot").material;
                Transform group = app.Object("HallItemGroup").transform;
                // No view sets zoomWhenSelect; turned on here as the Inspector would.
                app.Get<SelectableBase>("Tile0Play").zoomWhenSelect = true;
                // The title lies on the tile, clear of its play icon.
                app.Do("look Tile0Title\nwait 0.3");
                // The dot turns red over a tile and yellow off it, and the select frame sits under
                // the hovered tile.
                Assert.Equal(Color.red, dot.GetColor("_Color"));
                Assert.Equal("Tile0", app.Object("SelectFrame(Clone)").transform.parent.name);
                float z = group.position.z;
                app.Do("look 0 -60\nwait 0.3");
                Assert.Equal(Color.yellow, dot.GetColor("_Color"));
                // Leaving the tile moves the whole group one unit further along z.
                Assert.Equal(z + 1, group.position.z, 3);
                Assert.False(app.Shown("SelectFrame(Clone)"));
                app.Do("look Tile0\nlook Tile0Play\nwait 1.5");
                // Halfway through the dwell the timer's _Cutoff is near 0.5, and zoomWhenSelect
                // keeps the icon at 1.3 until the gaze leaves.
                Assert.InRange(app.Get<Renderer>("SelectorTimer").material.GetFloat("_Cutoff"), 0.45f, 0.55f);
                Assert.Equal(1.3f, app.Object("Tile0Play").transform.localScale.x, 3);
                app.Do("look 0 -60\nwait 0.1");
                Assert.False(app.Shown("SelectorTimer"));
                Assert.Equal(1f, app.Object("Tile0Play").transform.localScale.x, 3);
            }
        }

        [Fact]
        public void GazeActivatesOnlyAfterAFullDwell()
        {
            using (App app = App.AtHall())
            {
                // Looking away for 0.2 seconds restarts the dwell: 2.5 and then 2.8 seconds leave
                // the tile in place, and only 0.4 more, 3.2 since the gaze came back, opens it.
                app.Do("look Tile0\nlook Tile0Play\nwait 2.5\nlook 0 -60\nwait 0.2\nlook Tile0Play\nwait 2.8");
                Assert.True(app.Shown("Tile0"));
                app.Do("wait 0.4");
                Assert.False(app.Shown("Tile0"));
            }
        }
    }
}
