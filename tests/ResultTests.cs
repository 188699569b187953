/*
 * Plays runs started from the lobby, either by reading the words off the screen dump and typing
 * them or by idling until the player's hp reaches 0. It then drives the pause, result and revive
 * windows through their buttons. Two helpers carry the play: ShootAWord polls the screen for an
 * enemy word and types it in lower case, and WaitForDeath polls the hp and then gives the window
 * after death time to appear. Assertions compare the shown texts with the rule manager's result,
 * with XMain's common data and global settings, and with the saved data after a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The pause window (J12), the result window with the local high scores (J13) and
    /// the revive offer (J14), in runs started from the lobby.</summary>
    public class ResultTests
    {
        /// <summary>Types the first word shown over an enemy (waiting for one), as a player reads it
        /// off the screen.</summary>
        static void ShootAWord()
        {
            // The first word after "Question/text" is the target; up to 20 one-second waits give
            // the enemies time to appear before the test fails with "no word on screen".
            Match m = Regex.Match(Run.Do("look"), @"Question/text: (\w+)");
            for (int i = 0; i < 20 && !m.Success; i++)
            {
                Run.Do("wait 1");
                m = Regex.Match(Run.Do("look"), @"Question/text: (\w+)");
            }
            Assert.True(m.Success, "no word on screen");
            // The word is typed in lower case, whichever case the setting shows it in, and half a
            // second lets the shot land.
            Run.Do("type " + m.Groups[1].Value.ToLower());
            Run.Do("wait 0.5");
        }

        /// <summary>Lets the enemies reach the wagon until the player dies and the revive offer
        /// (or, with none left, the result) comes.</summary>
        static void WaitForDeath()
        {
            // At most 120 one-second waits for the hp to reach 0; the extra 4 seconds let the
            // revive offer or the result come up before the caller looks.
            for (int i = 0; i < 120 && XGameRuleManager.instance.player.hp > 0; i++) Run.Do("wait 1");
            Assert.Equal(0, XGameRuleManager.instance.player.hp);
            Run.Do("wait 4");
        }

        [Fact]
        public void BackKeyPausesWithTheRunsTextsResumeGoesOnAndMenuLeavesForTheLobbyStore()
        {
            Run.StartRun();
            ShootAWord();
            Run.Do("key escape");
            string paused = Run.Do("look");
            Assert.Contains("GameGUI/PauseWindow/Title: PAUSED", paused);
            // Shooting one word first gives the pause window a score and earned coins above zero
            // to show, beside the best score of 1.00 Mile.
            float score = Run.Value(paused, "GameGUI/PauseWindow/Score");
            Assert.True(score > 0);
            Assert.Contains("GameGUI/PauseWindow/BestScore: 1.00 Mile", paused);
            Assert.Equal(XGameRuleManager.instance.result.earnCoin, (int)Run.Value(paused, "GameGUI/PauseWindow/EarnCoins"));
            Assert.True(XGameRuleManager.instance.result.earnCoin > 0);

            // Frozen: the miles stand still.
            float frozen = XGameRuleManager.instance.result.score;
            Run.Do("wait 2");
            Assert.Equal(frozen, XGameRuleManager.instance.result.score);

            // The settings toggles write the settings (state 0 is on).
            Assert.True(XMain.instance.globalSetting.musicSound);
            // Each of these settings starts true, and one tap on its button turns it false.
            Run.Do("tap MusicBut");
            Assert.False(XMain.instance.globalSetting.musicSound);
            Run.Do("tap VibrationBut");
            Assert.False(XMain.instance.globalSetting.vibration);

            Run.Do("tap ResumeBut");
            Assert.DoesNotContain("PauseWindow", Run.Do("look"));
            Run.Do("wait 2");
            // After Resume, two seconds must lift the score above the value it was frozen at,
            // showing that the run moves again.
            Assert.True(XGameRuleManager.instance.result.score > frozen);

            Run.Do("key escape");
            Run.Do("tap MenuBut");
            Assert.Contains("Main/PopUpWindow/Panel/Message: Are you sure you want to quite to main menu?", Run.Do("look"));
            Run.Do("tap YesBut");
            Run.Do("wait 3");
            Assert.Equal("S100", Application.loadedLevelName);
            Assert.Contains("MenuManager/Pages/StorePage/Title: GENERAL STORE", Run.Do("look"));
            // Back in the lobby, timeScale must be 1 again.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UpperCaseToggleOnThePauseWindowRewritesTheWordsOnScreen()
        {
            Run.StartRun();
            ShootAWord();
            Run.Do("key escape");
            Assert.True(XMain.instance.globalSetting.upperCase);
            Run.Do("tap UpperCaseBut");
            Assert.False(XMain.instance.globalSetting.upperCase);
            // With upperCase off, every word on screen must equal its lower-case form, and after
            // the second tap every word must equal its upper-case form, so the words already shown
            // are rewritten as well as new ones.
            MatchCollection lower = Regex.Matches(Run.Do("look"), @"Question/text: (\w+)");
            Assert.NotEmpty(lower);
            Assert.All(lower, m => Assert.Equal(m.Groups[1].Value.ToLower(), m.Groups[1].Value));
            Run.Do("tap UpperCaseBut");
            MatchCollection upper = Regex.Matches(Run.Do("look"), @"Question/text: (\w+)");
            Assert.All(upper, m => Assert.Equal(m.Groups[1].Value.ToUpper(), m.Groups[1].Value));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AgainOnThePauseWindowRestartsTheRunFromNothing()
        {
            Run.StartRun();
            ShootAWord();
            Run.Do("key escape");
            Run.Do("tap AgainBut");
            Assert.Contains("Main/PopUpWindow/Panel/Message: Restart will lose current recode, are you sure?", Run.Do("look"));
            Run.Do("tap YesBut");
            Assert.DoesNotContain("PauseWindow", Run.Do("look"));
            // Yes restarts at once: the earned coins are back to 0 and timeScale is 1; ten seconds
            // later the new run is playing and shows words again.
            Assert.Equal(0, XGameRuleManager.instance.result.earnCoin);
            Assert.Equal(1f, Time.timeScale);
            Run.Do("wait 10");
            Assert.True(XGameRuleManager.instance.isPlaying);
            Assert.Contains("Question/text:", Run.Do("look"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DeathShowsTheScorePageCountsTheCoinsInAndTheScoreStaysInTheHighScores()
        {
            Run.StartRun();
            ShootAWord();
            ShootAWord();
            // Two words shot give earned coins above 0; this value is kept so that the rewards can
            // be added to it later.
            int earned = XGameRuleManager.instance.result.earnCoin;
            Assert.True(earned > 0);
            WaitForDeath();
            // GiveUpBut turns down the revive offer, so the result window comes next.
            Run.Do("tap GiveUpBut");
            Run.Do("wait 3");

            // The objective card comes first; Next shows once its bars are filled.
            string objective = Run.Do("look");
            Assert.Contains("GameGUI/ResultWindow/Panel/ObjectivePanel/PuzzleCard", objective);
            Assert.DoesNotContain("ResultWindow/Panel/ScorePanel", objective);
            Run.Do("wait 3");
            Run.Do("tap NextBut");
            Run.Do("wait 1");
            string page = Run.Do("look");
            float score = Run.Value(page, "GameGUI/ResultWindow/Panel/ScorePanel/Score");
            // Both sides are rounded to two decimals before they are compared with the run's
            // score.
            Assert.Equal(Math.Round(XGameRuleManager.instance.result.score, 2), Math.Round(score, 2));
            Assert.Contains("GameGUI/ResultWindow/Panel/ScorePanel/BestScore: ", page);

            // The coins are counted into the saved ones, beside the rewards of the first kill's
            // First Blood (100) and the new best's High Score (300); a new best score is shown
            // and offered for sharing, then the store opens.
            Run.Do("wait 6");
            string counted = Run.Do("look");
            // Worked example: if the two words earned 20 coins, the saved and shown coins must
            // both be 2500 + 20 + 100 + 300 = 2920, where 2500 is the starting coin count.
            earned += 100 + 300;
            Assert.Equal(2500 + earned, XMain.instance.commonData.coin);
            Assert.Equal(2500 + earned, (int)Run.Value(counted, "GameGUI/ResultWindow/Panel/Coins"));
            Assert.Equal(Math.Round(score, 2), Math.Round(Run.Value(counted, "GameGUI/ResultWindow/Panel/ScorePanel/BestScore"), 2));
            Assert.Contains("Main/PopUpWindow/Panel/Message: Share your [#FFFF00]BEST SCORE", counted);
            Run.Do("tap NoBut");
            Run.Do("wait 2");
            Assert.Matches(@"ResultWindow/Panel/StorePanel/WeaponList/StoreListItem[^/]*/Name: Rifle Ammo", Run.Do("look"));
            Run.Do("tap BackBut");
            Assert.Contains("ResultWindow/Panel/AgainBut/Label: Again", Run.Do("look"));

            // The score is formatted with two decimals in the invariant culture, so 1.234 gives
            // "1.23 Mile"; the score list must show it now, and again after End and a restart with
            // keepPrefs, which proves that the score and the coins were saved.
            string mile = score.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + " Mile";
            Run.Do("tap MenuBut");
            Run.Do("wait 3");
            Run.Do("tap ScoreBut");
            Assert.Matches(@"ScoreListItem[^/]*/Score: " + Regex.Escape(mile), Run.Do("look"));
            Assert.Empty(Engine.Errors);

            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Run.Do("tap ScoreBut");
            Assert.Matches(@"ScoreListItem[^/]*/Score: " + Regex.Escape(mile), Run.Do("look"));
            Assert.Equal(2500 + earned, XMain.instance.commonData.coin);
        }

        [Fact]
        public void ReviveCountsDownAndPayingItsPriceLetsTheRunGoOn()
        {
            Run.StartRun();
            WaitForDeath();
            string offer = Run.Do("look");
            // GetRevevePrice takes the run's score, and the cost on the offer must equal it; the
            // time count must drop by exactly 2 over two seconds.
            int price = XMain.instance.commonData.store.GetRevevePrice(XGameRuleManager.instance.result.score);
            Assert.Equal(price, (int)Run.Value(offer, "GameGUI/ReviveWindow/Panel/RevivePanel/Cost"));
            int left = (int)Run.Value(offer, "GameGUI/ReviveWindow/Panel/RevivePanel/TimeCount");
            Run.Do("wait 2");
            Assert.Equal(left - 2, (int)Run.Value(Run.Do("look"), "GameGUI/ReviveWindow/Panel/RevivePanel/TimeCount"));

            Run.Do("tap ReviveBut");
            Run.Do("wait 1");
            string shop = Run.Do("look");
            // Paying takes the price from the starting 2500, so a price of 300 would leave 2200;
            // after Go On the run plays again with hp 100 and reviveNum 0.
            Assert.Equal(2500 - price, XMain.instance.commonData.coin);
            Assert.Equal(2500 - price, (int)Run.Value(shop, "GameGUI/ReviveWindow/Panel/Coins"));
            Assert.Matches(@"ReviveWindow/Panel/StorePanel/WeaponList/StoreListItem[^/]*/Name: Rifle Ammo", shop);
            Run.Do("tap GoOnBut");
            Run.Do("wait 2");
            Assert.DoesNotContain("ReviveWindow", Run.Do("look"));
            Assert.True(XGameRuleManager.instance.isPlaying);
            Assert.Equal(100, XGameRuleManager.instance.player.hp);
            Assert.Equal(0, XGameRuleManager.instance.reviveNum);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TooFewCoinsForTheReviveOpenTheCoinWindowAndTheCountdownEndsInTheResult()
        {
            // With 10 coins, ReviveBut cannot pay, so the coin purchase window opens instead of
            // the store.
            Run.StartRun("coin=10");
            WaitForDeath();
            Run.Do("tap ReviveBut");
            Run.Do("wait 1");
            string window = Run.Do("look");
            Assert.Contains("Main/PurchaseWindow/Panel/Message: You don't have enough COINS. / Get more COINS?", window);
            // The countdown holds while the purchase window is up; after No it runs again, one
            // step a second, and when it ends the result window comes with the coins still at 10
            // and the run stopped.
            int held = (int)Run.Value(window, "GameGUI/ReviveWindow/Panel/RevivePanel/TimeCount");
            Run.Do("wait 2");
            Assert.Equal(held, (int)Run.Value(Run.Do("look"), "GameGUI/ReviveWindow/Panel/RevivePanel/TimeCount"));

            Run.Do("tap NoBut");
            Run.Do("wait 1");
            Assert.Equal(held - 1, (int)Run.Value(Run.Do("look"), "GameGUI/ReviveWindow/Panel/RevivePanel/TimeCount"));
            Run.Do("wait 12");
            string result = Run.Do("look");
            Assert.DoesNotContain("ReviveWindow", result);
            Assert.Contains("GameGUI/ResultWindow/Panel/ObjectivePanel", result);
            Assert.Equal(10, XMain.instance.commonData.coin);
            Assert.False(XGameRuleManager.instance.isPlaying);
            Assert.Empty(Engine.Errors);
        }
    }
}
