/*
 * Checks what the theater scenes draw and time: the barrage of flying comments, the sphere
 * screen's texture coordinates, the Demo scene's texture requests, the gaze trigger and the
 * frame-rate overlay. Theater reaches a playing video from the hall by gazing at a tile and then
 * at its play button. Barrage finds items by the name of their parent, so one helper counts both
 * the visible items and the pooled ones. RunAt paces Simulation.Step against a real stopwatch
 * because the overlays measure the rate from the wall clock.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ScreenTests
    {
        private static App Theater(int tile)
        {
            App app = App.AtHall();
            app.Do("look Tile" + tile + "\nlook Tile" + tile + "Play\nwait 6");
            return app;
        }

        private static BarrageItem[] Barrage(string root)
        {
            // Keeps only objects whose direct parent has the given name; an item moved under
            // another root drops out of that root's list.
            return Simulation.AllObjects.Where(o => o.transform.parent != null && o.transform.parent.name == root)
                .Select(o => o.GetComponent<BarrageItem>()).ToArray();
        }

        [Fact]
        public void BarrageCommentsFlyOverTheVideoAndReturnToThePool()
        {
            // Every visible comment must show one of these texts exactly.
            string[] bank = { "不错，我就是叶良辰.", "你若是感觉有实力跟我玩，良辰不介意奉陪到底。", "呵呵，我会让你明白，良辰从不说空话。",
                "我有一百种方法让你们待不下去，可你，却无可奈何。", "呵呵，良辰最喜欢对那些自认为能力出众的人出手，你只需要记住。",
                "当然，若是你就此罢手，那良辰在此多谢了，他日，必有重谢!", "人要明事务!", "所以，良辰望你三思而后行", "良辰不喜欢和人说废话 " };
            using (App app = Theater(0))
            {
                app.Do("wait 4");
                // Four seconds into playback, one to three comments are on screen.
                Assert.InRange(Barrage("BarrageRoot").Length, 1, 3);
                Assert.All(Barrage("BarrageRoot"), b => Assert.Contains(b.TextCtrl.text, bank));
                // Items left of -300 are treated as at or past the edge and are not checked for
                // motion.
                BarrageItem[] flying = Barrage("BarrageRoot").Where(b => b.transform.localPosition.x > -300).ToArray();
                float[] x = flying.Select(b => b.transform.localPosition.x).ToArray();
                app.Do("wait 0.02");
                Assert.NotEmpty(flying);
                // Over a 0.02 s step each moving item shifts left by 8 to 9 units, which is about
                // 400 to 450 units a second.
                Assert.All(flying.Select((b, i) => x[i] - b.transform.localPosition.x), d => Assert.InRange(d, 8, 9));
                app.Do("wait 3");
                // Three seconds on, the visible and pooled items together number two to four, so
                // finished items are counted under PoolRoot.
                Assert.InRange(Barrage("BarrageRoot").Length + Barrage("PoolRoot").Length, 2, 4);
            }
        }

        [Fact]
        public void SphereScreenMirrorsItsU()
        {
            using (App app = Theater(1))
            {
                // The whole uv array must equal these three points: U runs from 1 down to 0 as V
                // goes from 0 to 1, which mirrors the image horizontally.
                Assert.Equal(new[] { new Vector2(1, 0), new Vector2(0.75f, 0.5f), new Vector2(0, 1) },
                    app.Get<MeshFilter>("ScreenSphere").mesh.uv);
            }
        }

        /// <summary>
        /// 84 distinct URLs among the 400 calls. NetworkTextureManager.Instance is static: no other test may load Demo.
        /// </summary>
        [Fact]
        public void DemoQueuesItsRequestsAndTheyComplete()
        {
            using (App app = new App("Demo"))
            {
                // Only these four URLs get stored files, so every other request is expected to
                // fail.
                string[] found = { "t3.avatars.example/head/sample/50", "img1.example/www/mb/img/p2/hot_pic.jpg",
                    "img1.example/www/mb/img/p2/hot_pic1.jpg", "img2.example/www/mb/img/p2/hot_pic.jpg" };
                foreach (string f in found)
                {
                    app.Write(f, App.Png);
                }
                app.Do("wait 3");
                string[] lines = app.Output.Split('\n');
                // 84 GET lines and 84 callback lines means one request and one callback log per
                // distinct URL; 80 of the failures are numbered variants of a single missing
                // image.
                Assert.Equal(84, lines.Count(l => l.StartsWith("GET ")));
                Assert.Equal(84, lines.Count(l => l.StartsWith("I/LogUtil-Unity: DownloadTextureCallback")));
                Assert.Equal(80, lines.Count(l => Regex.IsMatch(l, "^I/LogUtil-Unity: DownloadTextureCallback False http://img2.example/www/mb/img/p2/hot_pic.jpg[0-9]+ ")));
                // Each stored file must get exactly one success line, from either callback
                // variant.
                Assert.All(found, f => Assert.Single(lines, l => Regex.IsMatch(l, "^I/LogUtil-Unity: DownloadTextureCallback2? True http://" + Regex.Escape(f) + " ")));
            }
        }

        [Fact]
        public void AutoTriggerIsGreenWhileGazedAndRecentresAfterTwoSeconds()
        {
            using (App app = new App("AutoTrigger"))
            {
                // Pitched 60 degrees away, the gaze misses the trigger and it stays red; turned 5
                // degrees aside, the gaze hits it and it turns green.
                app.Do("look 0 60\nwait 0.1");
                Assert.Equal(Color.red, app.Get<Renderer>("Trigger").material.color);
                app.Do("look 5 0\nwait 1.9");
                Assert.Equal(Color.green, app.Get<Renderer>("Trigger").material.color);
                // After 1.9 s of gaze the head still faces 5 degrees of yaw, so forward.x is sin
                // 5°, about 0.087.
                Assert.InRange(app.Object("Head").transform.forward.x, 0.08f, 0.09f);
                app.Do("wait 0.2");
                // Past two seconds the view is recentred, so forward.x returns to 0.
                Assert.Equal(0f, app.Object("Head").transform.forward.x, 4);
            }
        }

        /// <summary>
        /// Frames at the given real rate (the overlays time them with DateTime.Now) until the label's text
        /// passes the check, for at most a second.
        /// </summary>
        private static GuiLabel RunAt(int fps, Func<string, bool> until)
        {
            // Frame k is stepped only once k/fps seconds of wall time have passed, so at 60 fps
            // frame 3 waits until 50 ms; Single then also asserts that exactly one label exists.
            Stopwatch clock = Stopwatch.StartNew();
            for (int k = 1; clock.ElapsedMilliseconds < 1000; k++)
            {
                while (clock.Elapsed.TotalMilliseconds < k * 1000.0 / fps)
                {
                    Thread.Sleep(1);
                }
                Simulation.Step(1f / fps);
                if (until(Simulation.Labels[0].Text))
                {
                    break;
                }
            }
            return Simulation.Labels.Single();
        }

        [Theory]
        [InlineData("DebugScreen")]
        [InlineData("FpsScreen")]
        public void FpsOverlayIsColouredByRate(string scene)
        {
            using (App app = new App(scene))
            {
                // The first frame shows 0 in red; waiting for the text to change gives the first
                // measured rate at 60 fps in green, and the next change, at 45 fps, in yellow.
                GuiLabel red = RunAt(60, t => true);
                GuiLabel green = RunAt(60, t => t != red.Text);
                GuiLabel yellow = RunAt(45, t => t != green.Text);
                Assert.Equal("FPS: 0", red.Text);
                Assert.Equal(new Color(1, 0, 0), red.Color);
                // Substring(5) drops the "FPS: " prefix; the ranges allow timing slack around 60
                // and 45.
                Assert.InRange(int.Parse(green.Text.Substring(5)), 51, 65);
                Assert.Equal(new Color(0, 1, 0), green.Color);
                Assert.InRange(int.Parse(yellow.Text.Substring(5)), 41, 50);
                Assert.Equal(new Color(1, 1, 0), yellow.Color);
            }
        }
    }
}
