/*
 * Covers start-up: the version request and its reply, the splash and logo, the back-button quit
 * window and the first-run guide. Each test builds an App, optionally with a version reply type or
 * without the guide done. It drives the app with scripted commands, then checks Output, the shown
 * objects, the current module in ModuleMgr.Instance and Simulation.QuitRequested. Only update type
 * 2 blocks start-up, while any other, missing or unreadable reply continues into InitModule.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartUpAsksTheVersionAndStartsTheInitModule()
        {
            using (App app = new App())
            {
                app.Do("wait 1");
                Assert.Contains("MTA LaunchApp", app.Output);
                // The version request must carry exactly this version code parameter.
                Assert.Contains("app_version_code=10008&", app.Output);
                Assert.True(ModuleMgr.Instance.IsCurModule<InitModule>());
                Assert.True(app.Shown("SplashImage"));
            }
        }

        [Fact]
        public void ForcedUpdateShowsTheNoticeAndItsButtonQuits()
        {
            // Reply type 2 stops start-up before any module is entered or any launch event is
            // sent.
            using (App app = new App(updateType: "2"))
            {
                app.Do("wait 1");
                Assert.True(app.Shown("QuitBtn"));
                Assert.DoesNotContain("MTA LaunchApp", app.Output);
                Assert.Null(ModuleMgr.Instance.MCurModule);
                // Two seconds of gaze on the button are not yet enough; the quit comes between 2
                // and 3.5 seconds.
                app.Do("look QuitBtn\nwait 2");
                Assert.False(Simulation.QuitRequested);
                app.Do("wait 1.5");
                Assert.True(Simulation.QuitRequested);
            }
        }

        /// <summary>
        /// A different number, no type at all and a non-numeric value all fall through to a normal
        /// start.
        /// </summary>
        [Theory]
        [InlineData("3")]
        [InlineData(null)]
        [InlineData("x")]
        public void AnyOtherVersionReplyStartsTheApp(string updateType)
        {
            using (App app = new App(updateType: updateType))
            {
                app.Do("wait 1");
                Assert.False(app.Shown("QuitBtn"));
                Assert.Contains("MTA LaunchApp", app.Output);
                Assert.True(ModuleMgr.Instance.IsCurModule<InitModule>());
            }
        }

        [Fact]
        public void AVersionReplyThatIsNotJsonStartsTheApp()
        {
            using (App app = new App())
            {
                // A page in place of the version server, as a portal or a proxy error gives.
                TcpListener page = new TcpListener(IPAddress.Loopback, 0);
                page.Start();
                Simulation.WwwProxy = "http://127.0.0.1:" + ((IPEndPoint)page.LocalEndpoint).Port;
                // Reads the request headers up to the blank line, then answers with a six-byte
                // HTML body and closes the connection.
                Task.Run(() =>
                {
                    using (TcpClient client = page.AcceptTcpClient())
                    {
                        StreamReader reader = new StreamReader(client.GetStream());
                        while (!string.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }
                        client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 6\r\nConnection: close\r\n\r\n<html>"));
                    }
                });
                app.Do("wait 1");
                page.Stop();
                // The body is logged as it was received, and start-up still continues into
                // InitModule.
                Assert.Contains("I/LogUtil-Unity: <html>", app.Output);
                Assert.True(ModuleMgr.Instance.IsCurModule<InitModule>());
            }
        }

        [Fact]
        public void TwoBackPressesWithinTheWindowQuit()
        {
            using (App app = new App())
            {
                // Two back presses one second apart quit the app, while the first press alone does
                // not.
                app.Do("wait 1\nback\nwait 1");
                Assert.False(Simulation.QuitRequested);
                app.Do("back");
                Assert.True(Simulation.QuitRequested);
            }
        }

        [Fact]
        public void BackPressAfterTheWindowOpensANewOne()
        {
            using (App app = new App())
            {
                // Presses two seconds apart fall outside the window, so the second press opens a
                // new one; a third press 1.4 s later, inside that window, quits.
                app.Do("wait 1\nback\nwait 2\nback");
                Assert.False(Simulation.QuitRequested);
                app.Do("wait 1.4\nback");
                Assert.True(Simulation.QuitRequested);
            }
        }

        [Fact]
        public void SplashShowsTheLogoThenGoesToTheHall()
        {
            using (App app = new App())
            {
                app.Do("wait 1");
                Assert.True(app.Shown("SplashImage"));
                Assert.True(app.Shown("Logo(Clone)"));
                // The splash holds until after six seconds: the app is still in InitModule at 6 s,
                // and in HallModule with the splash and logo gone at 7.5 s.
                app.Do("wait 5");
                Assert.True(ModuleMgr.Instance.IsCurModule<InitModule>());
                app.Do("wait 1.5");
                Assert.True(ModuleMgr.Instance.IsCurModule<HallModule>());
                Assert.False(app.Shown("SplashImage"));
                Assert.False(app.Shown("Logo(Clone)"));
            }
        }

        /// <summary>
        /// With no stored prefs the guide runs; guide state 6 or 5 is expected to go straight to
        /// the hall, whatever FirstLaunch holds.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData("key_guidestate=6\nFirstLaunch=0\n", true)]
        [InlineData("key_guidestate=5\nFirstLaunch=1\n", true)]
        public void FirstRunFollowsTheStoredGuideState(string prefs, bool toHall)
        {
            using (App app = new App(guideDone: false))
            {
                if (prefs != null)
                {
                    app.Write("PlayerPrefs.txt", prefs);
                }
                app.Do("wait 7.5");
                Assert.Equal(toHall, ModuleMgr.Instance.IsCurModule<HallModule>());
                Assert.Equal(!toHall, ModuleMgr.Instance.IsCurModule<GuideModule>());
            }
        }

        [Fact]
        public void FirstRunGoesThroughTheGuide()
        {
            using (App app = new App(guideDone: false))
            {
                // After the first step and a shake, the camera-adjust button is still hidden; it
                // appears only after the play step and a second shake.
                app.Do("wait 8\nlook Step1Button\nwait 5\nshake\nwait 1");
                Assert.False(app.Shown("AdjustCameraBtn"));
                app.Do("look PlayBtn\nwait 7.5\nshake\nwait 1");
                Assert.True(app.Shown("AdjustCameraBtn"));
                app.Do("look AdjustCameraBtn\nwait 4\nlook ReturnBtn\nwait 6");
                Assert.True(ModuleMgr.Instance.IsCurModule<HallModule>());
                // Finishing the guide stores guide state 6, the value that makes later starts skip
                // the guide, as tested above.
                Assert.Equal(6, PlayerPrefs.GetInt(GuideModule.KeyGuideState));
                string steps = string.Join(",", Regex.Matches(app.Output, "MTA EnterGuide guide_step=(\\w+)")
                    .Select(m => m.Groups[1].Value));
                // Step3 is expected twice, while Step1 and Step4 log no guide event.
                Assert.Equal("Step2,Step3,Step3,Step5,FinishedStep", steps);
            }
        }
    }
}
