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
                Assert.Contains("app_version_code=10008&", app.Output);
                Assert.True(ModuleMgr.Instance.IsCurModule<InitModule>());
                Assert.True(app.Shown("SplashImage"));
            }
        }

        [Fact]
        public void FirstRunGoesThroughTheGuide()
        {
            using (App app = new App(guideDone: false))
            {
                app.Do("wait 8\nlook Step1Button\nwait 5\nshake\nwait 1\nlook PlayBtn\nwait 7.5\nshake\nwait 1\nlook AdjustCameraBtn\nwait 4\nlook ReturnBtn\nwait 6");
                Assert.True(ModuleMgr.Instance.IsCurModule<HallModule>());
                Assert.Equal(6, PlayerPrefs.GetInt(GuideModule.KeyGuideState));
            }
        }
    }
}
