using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The store page's help demo of the guns (J25), and the analytics and ads services
    /// (J26).</summary>
    public class HelpTests
    {
        const string Question = "MenuManager/Pages/StorePage/Help/Stage/Dummy/Question: ";
        const string Question2 = "MenuManager/Pages/StorePage/Help/Stage/Dummy2/Question: ";

        static GameObject Find(string path) { return GameObject.Find(path); }

        [Fact]
        public void AGunsButtonPlaysItsDemoWithTheWordShotAndHitsAndStopEndsIt()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.Do("tap StoreBut");
            Assert.Contains("MenuManager/Pages/StorePage/Help/Guns/HelpRevolverBut/Label: Revolver", Run.Do("look"));

            // The revolver's clip: the word, then a letter a hit, each hit flashing the outlaw
            // red, then its death, the reload and the word back.
            Run.Do("tap HelpRevolverBut");
            Run.Do("wait 0.5");
            Assert.Contains(Question + "[#ffffff]Hello\n", Run.Do("look"));
            Run.Do("wait 0.9");
            Assert.Contains(Question + "[#ff0000]He[#ffffff]llo\n", Run.Do("look"));
            PackedSprite body = Find("Help/Stage/Dummy/Body").GetComponent<PackedSprite>();
            Assert.Equal(new Color(1, 0, 0), body.Color);
            Run.Do("wait 1.1");
            Assert.Contains(Question + "[#ff0000]Hello[#ffffff]\n", Run.Do("look"));
            Assert.Equal((int)XAnimController.Anim.Death, body.CurAnimIndex);
            Assert.Equal(Color.white, body.Color);
            Run.Do("wait 1.4");
            Assert.Contains(Question + "Hello\n", Run.Do("look"));

            // The guns lent to the demo don't play: no rule manager comes up in the lobby.
            Assert.Null(UnityEngine.Object.FindObjectOfType<XGameRuleManager>());

            // Eagle Eye: one letter, the red flash over the stage; Stop ends the demo and gives
            // the light back.
            Color light = RenderSettings.ambientLight;
            Run.Do("tap HelpEagleEyeBut");
            Run.Do("wait 0.6");
            Assert.Contains(Question + "[#ffffff]H\n", Run.Do("look"));
            Assert.NotNull(Find("Help/Stage/EagleEye"));
            Assert.Equal(new Color(0.7f, 0f, 0f), RenderSettings.ambientLight);
            Run.Do("tap HelpStopBut");
            Assert.Equal(light, RenderSettings.ambientLight);
            Run.Do("wait 2");
            Assert.Contains(Question + "[#ffffff]H\n", Run.Do("look"));
            Assert.False(Find("Help/Stage/Dummy").GetComponent<Animation>().isPlaying);
            Assert.Null(Find("Help/Stage/EagleEye"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheShotgunsDemoHitsTwoOutlawsAndTheSecondGoesWithAnotherGun()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.Do("tap StoreBut");
            Assert.DoesNotContain(Question2, Run.Do("look"));

            Run.Do("tap HelpShotgunBut");
            Run.Do("wait 1.5");
            string both = Run.Do("look");
            Assert.Contains(Question + "[#ff0000]He[#ffffff]llo\n", both);
            Assert.Contains(Question2 + "[#ff0000]He[#ffffff]llo\n", both);
            // The lent gun is the whole gun: its hit effect stays on the dummy, its shot is heard.
            Assert.NotNull(Find("Help/Stage/Dummy/ShotgunHit(Clone)"));
            Assert.Contains(UnityEngine.Object.FindObjectOfType<XShotgun>().GetComponent<AudioSource>().played, c => c.name == "ShotgunFire1");

            // The machine gun's word is its first letter over and over.
            Run.Do("tap HelpMachineGunBut");
            Run.Do("wait 0.5");
            string one = Run.Do("look");
            Assert.Contains(Question + "[#ffffff]HHHHH\n", one);
            Assert.DoesNotContain(Question2, one);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EventsReachFlurryAndTheBannerFollowsShowAd()
        {
            TextWriter stderr = Engine.Log;
            StringWriter log = new StringWriter();
            Engine.Log = log;
            // What the services printed, without the sounds that the audio stand-in prints.
            Func<string> said = () => Regex.Replace(log.ToString(), @"^\[audio\] .*\n", "", RegexOptions.Multiline);
            try
            {
                // Ads on: the banner in the lobby, away while playing, up in the pause.
                Run.StartOnSavedData();
                Assert.Contains("[flurry] session started\n[admob] banner smartBanner at TopCenter\n", said());
                Assert.True(AdMobAndroid.bannerShown);
                Run.Do("tap TapjoyBut");
                Run.Do("tap StoreBut");
                Assert.EndsWith("[tapjoy] offer wall\n[flurry] EntryStore From=Lobby\n", said());

                Run.Do("tap MenuBut");
                Run.Do("tap StartBut");
                Run.Do("tap RotateBut");
                Run.Do("wait 5");
                Run.Do("tap GoBut");
                Assert.Contains("[flurry] Gacha StoreAndCollection=EntryGachaStore\n", said());
                Assert.Contains("[flurry] Gacha GachaItem=", said());
                Run.Do("wait 9");
                Run.Do("tap PlayBut");
                Assert.False(AdMobAndroid.bannerShown);
                Run.Do("wait 10");
                Run.Do("key escape");
                Assert.EndsWith("[admob] banner hidden\n[admob] banner smartBanner at BottomCenter\n", said());
                Assert.True(AdMobAndroid.bannerShown);
                Run.Do("tap ResumeBut");
                Assert.False(AdMobAndroid.bannerShown);

                // Back to the lobby: the loading panel's full-screen ad, and the banner again.
                Run.Do("key escape");
                Run.Do("tap MenuBut");
                Run.Do("tap YesBut");
                Run.Do("wait 1");
                Assert.Contains("[tapjoy] full-screen ad\n[admob] banner smartBanner at TopCenter\n", said());
                Assert.True(AdMobAndroid.bannerShown);
                Assert.Empty(Engine.Errors);
                Run.End();

                // Ad-free: no banner in the lobby nor in the pause.
                log.GetStringBuilder().Clear();
                Run.StartOnSavedData("adFree=1");
                Run.ToLoadingPanel();
                Run.Do("tap PlayBut");
                Run.Do("wait 10");
                Run.Do("key escape");
                Assert.Contains("GameGUI/PauseWindow/Title: PAUSED", Run.Do("look"));
                Assert.Contains("[flurry] Gacha GachaItem=", said());
                Assert.DoesNotContain("[admob]", said());
                Assert.Empty(Engine.Errors);
            }
            finally
            {
                Engine.Log = stderr;
            }
        }
    }
}
