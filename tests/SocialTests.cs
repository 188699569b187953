using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Facebook: log in, post an objective or a score, share for coins (J22); the rate
    /// prompt across returns to the lobby and the gift window's rewards (J23).</summary>
    public class SocialTests
    {
        /// <summary>Starts the game on saved data of these "key=value" lines, on a phone not
        /// logged in to Facebook (the stand-in's session outlives a start of the host), and waits
        /// for the lobby.</summary>
        static void StartOnSavedData(params string[] lines)
        {
            FacebookAndroid.logout();
            Run.StartOnSavedData(lines);
        }

        /// <summary>From the lobby into a run and back: the pause window's Menu and a yes. Returns
        /// the lobby's screen once its loading panel has closed.</summary>
        static string PlayAndReturnToLobby()
        {
            Run.Do("tap MenuBut");
            Run.IntoRun();
            Assert.True(XGameRuleManager.instance.isPlaying);
            Run.Do("key escape");
            Run.Do("tap MenuBut");
            Run.Do("tap YesBut");
            Run.Do("wait 8");
            Assert.Equal("S100", Application.loadedLevelName);
            return Run.Do("look");
        }

        /// <summary>Waits until the screen shows this text (up to the seconds given) and returns
        /// the screen.</summary>
        static string WaitFor(string text, int seconds)
        {
            string screen = Run.Do("look");
            for (int i = 0; i < seconds && !screen.Contains(text); i++)
            {
                Run.Do("wait 1");
                screen = Run.Do("look");
            }
            Assert.Contains(text, screen);
            return screen;
        }

        [Fact]
        public void PostsPayTheirCoinsAndScoreSharesStopPayingWhenTheDailyAllowanceRunsOut()
        {
            // The objective (ZombieBoy) is full but for the check that a shot letter makes.
            StartOnSavedData("PuzzleAchieveId=0", "PuzzleAchieveAtoD=100", "PuzzleAchieveEtoH=100", "PuzzleAchieveItoL=100",
                "PuzzleAchieveMtoP=100", "PuzzleAchieveQtoT=100", "PuzzleAchieveUtoZ=100");
            Run.IntoRun();
            Match word = Regex.Match(WaitFor("Question/text: ", 20), @"Question/text: (\w+)");
            Run.Do("type " + word.Groups[1].Value.ToLower());
            for (int i = 0; i < 120 && XGameRuleManager.instance.player.hp > 0; i++) Run.Do("wait 1");
            Run.Do("wait 4");
            Run.Do("tap GiveUpBut");

            // The objective card's share: the first post logs in first, then +500, beside the
            // achievements of the login (300) and of the first share (300), paid once.
            WaitFor("Share this [#FFFF00]ACHIEVEMENT", 10);
            int coins = XMain.instance.commonData.coin;
            string posted = Run.Do("tap YesBut") + Run.Do("wait 1");
            string objective = XMain.instance.globalSetting.m_puzzleAchieveImgURL[0].m_name;
            Assert.Contains("[facebook] Yes, I made it!! I reached \"" + objective + " Achievements\" at Wagon Shootout.", posted);
            Assert.Contains("[alert] Announcement: Archieve was posted!", posted);
            Assert.True(FacebookAndroid.isSessionValid());
            Assert.Equal(coins + 500 + 300 + 300, XMain.instance.commonData.coin);

            // The best score's share: its text and a flat +500.
            Run.Do("wait 3");
            Run.Do("tap NextBut");
            WaitFor("Share your [#FFFF00]BEST SCORE", 10);
            coins = XMain.instance.commonData.coin;
            string mile = XGameRuleManager.instance.result.score.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
            posted = Run.Do("tap YesBut") + Run.Do("wait 1");
            Assert.Contains("[facebook] I got SCORE: " + mile + "Mile at Wagon Shootout. Who can BEAT me?", posted);
            Assert.Contains("[alert] Announcement: Score was posted!", posted);
            Assert.Equal(coins + 500, XMain.instance.commonData.coin);

            WaitFor("Main/RateWindow", 5);
            Run.Do("tap LaterBut");
            Run.Do("tap BackBut");

            // Share: +300 a post while the day's 900 lasts, then posts without coins.
            coins = XMain.instance.commonData.coin;
            for (int i = 1; i <= 3; i++)
            {
                Run.Do("tap ShareBut");
                Assert.Contains("Main/PopUpWindow/Panel/Message: Share this [#FFFF00]SCORE[#FFFFFF] to your Facebook Wall and Get [#FFFF00]300[#FFFFFF] COINS.", Run.Do("look"));
                Assert.Contains("[facebook] I got SCORE: " + mile + "Mile", Run.Do("tap YesBut") + Run.Do("wait 1"));
                Assert.Equal(coins + 300 * i, XMain.instance.commonData.coin);
            }
            Assert.Equal(0, XMain.instance.commonData.giftCointForSharing);
            Run.Do("tap ShareBut");
            Assert.Contains("Main/PopUpWindow/Panel/Message: Share this [#FFFF00]SCORE[#FFFFFF] to your Facebook Wall?", Run.Do("look"));
            Assert.Contains("[alert] Announcement: Score was posted!", Run.Do("tap YesBut") + Run.Do("wait 1"));
            Assert.Equal(coins + 900, XMain.instance.commonData.coin);
            Assert.Contains("GameGUI/ResultWindow/Panel/Coins: " + (coins + 900).ToString("0,0", System.Globalization.CultureInfo.InvariantCulture), Run.Do("look"));

            // The menu page's Facebook button, already logged in.
            Run.Do("tap MenuBut");
            Run.Do("wait 8");
            Run.Do("tap MenuBut");
            Assert.Contains("[alert] Facebook: Login Successfuly!", Run.Do("tap FBBut"));
            Assert.Equal(coins + 900, XMain.instance.commonData.coin);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>A score posted again while its first login is still open (as after a login
        /// given up) goes out once, and only the last caller is told.</summary>
        [Fact]
        public void AScorePostedAgainBeforeItsLoginEndsGoesOutOnce()
        {
            StartOnSavedData();
            int first = 0, second = 0;
            int posts = Facebook.instance.posts.Count;
            XMain.instance.PostScoreToFacebook(1.5f, () => first++);
            XMain.instance.PostScoreToFacebook(2.5f, () => second++);
            string said = Run.Do("wait 1");
            Assert.Equal(posts + 1, Facebook.instance.posts.Count);
            Assert.Contains("I got SCORE: 2.50Mile", Facebook.instance.posts.Last());
            Assert.Single(Regex.Matches(said, "Score was posted!"));
            Assert.Equal(0, first);
            Assert.Equal(1, second);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RatePromptAsksAgainAfterThreeReturnsWhenPutOffAndNeverAfterAnAnswer()
        {
            // Five runs' energy.
            StartOnSavedData("totalEnergy=5", "curMaxEnergy=5");
            string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
            Assert.DoesNotContain("RateWindow", Run.Do("look"));
            Assert.Contains("Main/RateWindow/Panel/Message: If you like Wagon Shootout, please RATE it.", PlayAndReturnToLobby());
            Run.Do("tap LaterBut");
            Assert.DoesNotContain("RateWindow", Run.Do("look"));
            for (int i = 0; i < 3; i++) Assert.DoesNotContain("RateWindow", PlayAndReturnToLobby());
            Assert.Contains("Main/RateWindow/Panel/NoThanksBut", PlayAndReturnToLobby());
            Run.Do("tap NoThanksBut");
            Assert.Equal(2500, XMain.instance.commonData.coin);
            Assert.Empty(Engine.Errors);

            // The answer is kept: a restart with energy again, and no prompt.
            Run.End();
            File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l.StartsWith("totalEnergy=") ? "totalEnergy=5" : l));
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Assert.DoesNotContain("RateWindow", PlayAndReturnToLobby());
            Assert.Empty(Engine.Errors);

            // Rate now: the bonus once.
            StartOnSavedData();
            PlayAndReturnToLobby();
            Assert.Contains("[alert] Thank You!: You got 5,000 Coins.", Run.Do("tap RateNowBut"));
            Assert.Equal(7500, XMain.instance.commonData.coin);
            Assert.DoesNotContain("RateWindow", PlayAndReturnToLobby());
            Assert.Equal(7500, XMain.instance.commonData.coin);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GiftWindowPaysEachRewardOnceWhenThePlayerComesBack()
        {
            StartOnSavedData();
            Run.Do("tap BuyCoinsBut");
            Run.Do("tap FreeCoinsBut");
            Run.Do("wait 1");
            Assert.Contains("Main/GiftWindow/Panel/Gift02: Rate the game", Run.Do("look"));

            // Rating: the store opens, and the coins come when the player is back, once.
            string rating = Run.Do("tap RateBut");
            Assert.Contains("[open] market://details?id=com.talrolor.wagonshootout", rating);
            Assert.Contains("[alert] Announcement: Thank You!", rating);
            Assert.Equal(3500, XMain.instance.commonData.coin);
            Assert.Contains("(no shown control named RateBut)", Run.Do("tap RateBut"));
            Engine.LeaveAndComeBack();
            Assert.Equal(3500, XMain.instance.commonData.coin);

            // The Facebook login (and its achievement, 300), then the fan page.
            Assert.Contains("[alert] Facebook: Login Successfuly!", Run.Do("tap FacebookBut") + Run.Do("wait 1"));
            Assert.Equal(4800, XMain.instance.commonData.coin);
            string opened = Run.Do("tap FanPageBut");
            Assert.Equal(5800, XMain.instance.commonData.coin);
            // The Facebook app took the player there: no web page besides.
            opened += Run.Do("wait 1.5");
            Assert.Contains("[open] fb://profile/", opened);
            Assert.DoesNotContain("[open] https://", opened);
            Run.Do("tap CloseBut");
            Run.Do("wait 1");
            Assert.Empty(Engine.Errors);

            // With every reward taken, the coin shop's Free Coins no longer opens the window.
            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Run.Do("tap BuyCoinsBut");
            Run.Do("tap FreeCoinsBut");
            Run.Do("wait 1");
            Assert.DoesNotContain("GiftWindow", Run.Do("look"));
            Assert.Equal(5800, XMain.instance.commonData.coin);
            Assert.Empty(Engine.Errors);
        }
    }
}
