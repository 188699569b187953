using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Achievements (J19), the puzzle objective (J20) and the saved data (J21), across
    /// restarts of the game on the same saved data.</summary>
    public class SaveTests
    {
        static XAchievementSystem Achievements { get { return XMain.instance.commonData.achievementSystem; } }

        static bool Finished(XAchievementSystem.Achievement a)
        {
            return Achievements.GetAchievementList().Single(i => i.ID == a).IsFinished;
        }

        /// <summary>Reads a word shown over a living enemy (not a treasure) whose first letter is
        /// one of letters (any, when null), waiting for one, and types it; the revolver is
        /// reloaded by a swipe first when it is empty. Returns the killed enemy.</summary>
        static XUnit Shoot(string letters = null)
        {
            for (int i = 0; i < 40; i++)
            {
                if (XGameRuleManager.instance.player.curWeapon.state == XGun.State.Reload)
                {
                    Run.Do("swipe");
                    Run.Do("wait 3.5");
                }
                foreach (Match m in Regex.Matches(Run.Do("look"), @"^XGameRuleManager/[^/\n]+/Ref/Question/text: ([A-Za-z]+)$", RegexOptions.Multiline))
                {
                    string word = m.Groups[1].Value.ToLowerInvariant();
                    if (letters != null && letters.IndexOf(char.ToUpperInvariant(word[0])) < 0) continue;
                    XUnit enemy = GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<XUnit>())
                        .FirstOrDefault(u => u.qString == word && u.deathType == XUnit.DeathType.Alife && u.GetComponent<XTreasureUnit>() == null);
                    if (enemy == null) continue;
                    Run.Do("type " + word);
                    Run.Do("wait 0.5");
                    Assert.Equal(XUnit.DeathType.Death, enemy.deathType);
                    return enemy;
                }
                Run.Do("wait 1");
            }
            throw new Xunit.Sdk.XunitException("no word of " + (letters ?? "any letter") + " on screen");
        }

        /// <summary>The objective experience of a kill's rank (XGameRuleManager.SetExpToPuzzleAchievement).</summary>
        static float RankExp(XUnit killed)
        {
            switch (killed.GetComponentInChildren<XQuestion>().rank)
            {
                case XQuestion.Rank.RankX: return 15;
                case XQuestion.Rank.RankS: return 10;
                case XQuestion.Rank.RankA: return 5;
                case XQuestion.Rank.RankB: return 1;
                default: return 0;
            }
        }

        /// <summary>Lets the enemies wear the wagon down, gives up the revive offer and waits
        /// until the result window's objective card has filled its bars.</summary>
        static string DieAndSeeTheCard()
        {
            for (int i = 0; i < 150 && XGameRuleManager.instance.player.hp > 0; i++) Run.Do("wait 1");
            Assert.Equal(0, XGameRuleManager.instance.player.hp);
            Run.Do("wait 4");
            Run.Do("tap GiveUpBut");
            Run.Do("wait 0.5");
            return Run.Do("look");
        }

        /// <summary>From the result's score page (a new best score) to the lobby: no to the
        /// share, back from the store, Menu, and later to the rate prompt.</summary>
        static void LeaveTheResultForTheLobby()
        {
            Run.Do("wait 7");
            Assert.Contains("Main/PopUpWindow/Panel/Message: Share your [#FFFF00]BEST SCORE", Run.Do("look"));
            Run.Do("tap NoBut");
            Run.Do("wait 2");
            Run.Do("tap BackBut");
            Run.Do("tap MenuBut");
            Run.Do("wait 8");
            Assert.Contains("Main/RateWindow/Panel/Message:", Run.Do("look"));
            Run.Do("tap LaterBut");
        }

        static string Bar(string screen, string where, string group)
        {
            Match m = Regex.Match(screen, Regex.Escape(where + "/PuzzleCard(Clone)/Back/" + group + "/Exp: ") + @"([\d.]+%)");
            Assert.True(m.Success, group + " bar not on screen");
            return m.Groups[1].Value;
        }

        const string ResultCard = "GameGUI/ResultWindow/Panel/ObjectivePanel";
        const string LobbyCard = "MenuManager/Pages/ScorePage/ObjectivePanel";

        static string LobbyObjectiveTab()
        {
            Run.Do("tap ScoreBut");
            Run.Do("tap TabObjectiveBut");
            Run.Do("wait 2");
            return Run.Do("look");
        }

        /// <summary>J19: the first kill completes "First Blood", which pays its reward and which
        /// the result window lists; the saved state keeps it completed after a restart, so the
        /// next run's first kill neither lists nor pays it again.</summary>
        [Fact]
        public void AFirstKillCompletesFirstBloodWhichStaysCompletedAfterARestart()
        {
            const string Row = "GameGUI/ResultWindow/Panel/ObjectivePanel/ObjectiveList/AchievementListItem(Clone)/";
            Run.StartOnSavedData();
            Run.IntoRun();
            Shoot();
            Assert.Equal(2500 + 100, XMain.instance.commonData.coin);
            string result = DieAndSeeTheCard();
            Assert.Contains(Row + "Name: First Blood", result);
            Assert.Contains(Row + "Desc: Kill your first enemy.", result);
            Assert.Contains(Row + "Coin: +100", result);

            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Run.IntoRun();
            int coins = XMain.instance.commonData.coin;
            Shoot();
            Assert.Equal(coins, XMain.instance.commonData.coin);
            Assert.DoesNotContain("Name: First Blood", DieAndSeeTheCard());
            Assert.True(Finished(XAchievementSystem.Achievement.GamePlayEvent_FirstKill));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>J20: kills fill the objective's letter group; the result window's card and the
        /// lobby's score page show the rise, which a restart keeps. The kill that fills the last
        /// group completes the objective: the card marks it, offers the share (500 coins), Next
        /// moves to the next objective, and the completed objective's units come in the rounds.</summary>
        [Fact]
        public void KillsFillTheObjectiveWhoseCompletionPaysTheShareMovesOnAndBringsItsUnits()
        {
            // The first objective (Zombie Boy, 100 a group) with one group open, that of a day
            // that is not today, so no weekday bonus: a word typed at once is rank S, 10.
            bool monday = DateTime.Now.DayOfWeek == DayOfWeek.Monday;
            string open = monday ? "EtoH" : "AtoD", letters = monday ? "EFGH" : "ABCD", group = monday ? "E-H" : "A-D";
            string[] full = { "AtoD", "EtoH", "ItoL", "MtoP", "QtoT", "UtoZ" };
            FacebookAndroid.logout();
            // Three runs' energy.
            Run.StartOnSavedData(new[] { "totalEnergy=3", "curMaxEnergy=3", "PuzzleAchieveId=0" }.Concat(full.Select(g => "PuzzleAchieve" + g + "=" + (g == open ? "85" : "100"))).ToArray());
            Run.IntoRun();
            XUnit killed = Shoot(letters);
            Assert.Equal(10f, RankExp(killed));

            string card = DieAndSeeTheCard();
            Assert.Equal("85.00%", Bar(card, ResultCard, group));
            Run.Do("wait 3");
            card = Run.Do("look");
            Assert.Equal("95.00%", Bar(card, ResultCard, group));
            Assert.Equal("100.00%", Bar(card, ResultCard, "Q-T"));
            Assert.DoesNotContain("Share this", card);
            Run.Do("tap NextBut");
            Run.Do("wait 1");
            Assert.Contains("ResultWindow/Panel/ScorePanel/Score:", Run.Do("look"));
            LeaveTheResultForTheLobby();
            Assert.Equal("95.00%", Bar(LobbyObjectiveTab(), LobbyCard, group));

            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            string lobby = LobbyObjectiveTab();
            Assert.Equal("95.00%", Bar(lobby, LobbyCard, group));
            Assert.Contains("ObjectivePanel/PuzzleCard(Clone)/Front/Desc: Zombie Boy", lobby);

            // The second kill fills the group: the card marks the objective done and offers the
            // share, which pays.
            Run.Do("tap MenuBut");
            Run.IntoRun();
            Assert.Equal(10f, RankExp(Shoot(letters)));
            Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Enemy"), g => g.name == "ZombieBoy(Clone)");
            DieAndSeeTheCard();
            Run.Do("wait 7");
            card = Run.Do("look");
            Assert.Equal("100.00%", Bar(card, ResultCard, group));
            Assert.Contains("Main/PopUpWindow/Panel/Message: Share this [#FFFF00]ACHIEVEMENT[#FFFFFF] to your Facebook Wall and Get [#FFFF00]500[#FFFFFF] COINS.", card);
            Assert.True(XPuzzleAchievement.XPuzzleAchievementData.m_AchieveCompleted[(int)XPuzzleAchievement.PuzzleType.ZombieBoyPuzzle]);
            int coins = XMain.instance.commonData.coin;
            Run.Do("tap YesBut");
            Run.Do("wait 1");
            // With the achievements of the login and of the first share, 300 each.
            Assert.Equal(coins + 500 + 300 + 300, XMain.instance.commonData.coin);

            // Next: the next objective's card, empty, then the score page.
            Run.Do("tap NextBut");
            Run.Do("wait 1");
            card = Run.Do("look");
            Assert.Contains(ResultCard + "/PuzzleCard(Clone)/Front/Desc: Oil Barrel", card);
            Assert.Equal("0.00%", Bar(card, ResultCard, group));
            Run.Do("wait 4");
            Assert.Contains("ResultWindow/Panel/ScorePanel/Score:", Run.Do("look"));
            Assert.Empty(Engine.Errors);

            // After a restart: the next objective, and the zombie boy comes in the rounds.
            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            lobby = LobbyObjectiveTab();
            Assert.Contains("ObjectivePanel/PuzzleCard(Clone)/Front/Desc: Oil Barrel", lobby);
            Assert.Equal("0.00%", Bar(lobby, LobbyCard, group));
            Run.Do("tap MenuBut");
            Run.IntoRun();
            bool zombie = false;
            for (int i = 0; i < 60 && !zombie; i++)
            {
                Run.Do("wait 1");
                zombie = Regex.IsMatch(Run.Do("look"), @"XGameRuleManager/ZombieBoy\(Clone\)/Ref/Question/text: \w+");
            }
            Assert.True(zombie, "no zombie boy came");
            Assert.Empty(Engine.Errors);
        }

        /// <summary>J21: what a session changes (coins, a gun's clips and level, grenades, the
        /// wagon, energy and its time, the egg, the objective, the achievements, the rate answer,
        /// the local scores, the card's plays) is saved at the end and a second start shows it
        /// and saves it again unchanged.</summary>
        [Fact]
        public void ASecondStartShowsAndKeepsEverythingTheFirstChanged()
        {
            // Energy comes back by whole periods from the saved time; a time of now keeps the next
            // one past the end of the test.
            DateTime now = DateTime.Now;
            string date = now.Year + "_" + now.Month + "_" + now.Day + "_" + now.Hour + "_" + now.Minute + "_" + now.Second;
            Run.StartOnSavedData("coin=50000", "curDate=" + date);
            string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
            Run.Do("tap StoreBut");
            Run.Buy("Shotgun Ammo");
            Run.Buy("Grenade");
            Run.Do("tap TabUpgradeBut");
            Run.Buy("Rifle LV2");
            Run.Buy("Wagon LV2");
            Run.Do("tap MenuBut");
            Run.IntoRun();
            Shoot("ABCD");
            DieAndSeeTheCard();
            Run.Do("wait 3");
            Run.Do("tap NextBut");
            float score = XGameRuleManager.instance.result.score;
            LeaveTheResultForTheLobby();
            int coins = XMain.instance.commonData.coin;
            string card = XMain.instance.selectedLevel.m_type.ToString();
            Assert.Empty(Engine.Errors);
            Run.End();

            Dictionary<string, string> first = Saved(prefs);
            Assert.Equal(coins.ToString(), first["coin"]);
            Assert.Equal("2", first["Shotgun"]);
            Assert.Equal("2", first["RifleLevel"]);
            Assert.Equal("3", first["grenade"]);
            Assert.Equal("2", first["carriageLV"]);
            Assert.Equal("1", first["totalEnergy"]);
            Assert.Equal(date, first["curDate"]);
            Assert.Equal("1", first["tutorial"]);
            int egg = int.Parse(first.Single(kv => kv.Key.StartsWith("Egg_") && kv.Value == "1").Key.Substring(4));
            string eggName = XMain.instance.LoadEggInfoTable()[egg].m_name;
            Assert.Equal("0", first["PuzzleAchieveId"]);
            Assert.NotEqual("0", first["PuzzleAchieveAtoD"]);
            Assert.Equal("1", first["achievement"].Split(';')[16]);
            Assert.Contains(score.ToString("F2", System.Globalization.CultureInfo.InvariantCulture), first["lscore"].Split(','));
            Assert.Equal("1", first[card + "CPlay"]);
            Assert.Equal("1", first["RemindTimeCount"]);
            Assert.Equal("3", first["ReAskTimeCount"]);

            // The second start shows the same.
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            string screen = Run.Do("look");
            Assert.Contains("MenuManager/TopBar/Coins: " + coins, screen);
            Assert.True(Finished(XAchievementSystem.Achievement.GamePlayEvent_FirstKill));
            Run.Do("tap StoreBut");
            screen = Run.Do("look");
            Assert.Contains("StoreListItem(Clone)/Ps: Shotgun[#3799FF] Clips 2/5", screen);
            Assert.Contains("StoreListItem(Clone)/Ps: Grenade[#3799FF] Total 3/3", screen);
            Run.Do("tap TabUpgradeBut");
            screen = Run.Do("look");
            Assert.Contains("StoreListItem(Clone)/Name: Rifle LV3", screen);
            Assert.Contains("StoreListItem(Clone)/Name: Wagon LV3", screen);
            Run.Do("tap ScoreBut");
            Assert.Matches(@"ScoreListItem[^/]*/Score: " + Regex.Escape(score.ToString("F2", System.Globalization.CultureInfo.InvariantCulture)) + " Mile", Run.Do("look"));
            Run.Do("tap TabEggBut");
            Assert.Matches(@"EggListItem\(Clone\)/Place\d/" + eggName + @"\(Clone\)/Picture/Name: ", Run.Do("look"));
            Run.Do("tap TabObjectiveBut");
            Run.Do("wait 2");
            Assert.Equal(XPuzzleElementText(float.Parse(first["PuzzleAchieveAtoD"], System.Globalization.CultureInfo.InvariantCulture) / 100f), Bar(Run.Do("look"), LobbyCard, "A-D"));
            Run.Do("tap MenuBut");
            Run.Do("tap StartBut");
            Assert.Equal(1, Regex.Matches(Run.Do("look"), @"EggMachineWindow/Panel/Energy1/EnergyIcon\(Clone\)/Text: Energy").Count);
            Assert.Empty(Engine.Errors);

            // And saves it again as it was.
            Run.End();
            Assert.Equal(first.OrderBy(kv => kv.Key), Saved(prefs).OrderBy(kv => kv.Key));
        }

        static Dictionary<string, string> Saved(string prefs)
        {
            return File.ReadAllLines(prefs).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }

        /// <summary>A bar's text as the card writes it: the percentage cut (not rounded) to two
        /// decimals.</summary>
        static string XPuzzleElementText(float fraction)
        {
            string s = (fraction * 100f).ToString("F3");
            return s.Substring(0, s.Length - 1) + "%";
        }

        /// <summary>The weekday bonus belongs to the day the objective is played on: the first
        /// kill of a start, in the A-D group (Monday's), gains the bonus only on a Monday (the
        /// objective is made at that kill, in the same frame).</summary>
        [Fact]
        public void TheFirstKillOfAStartGetsTheWeekdayBonusOnlyOnItsDay()
        {
            Run.StartOnSavedData();
            Run.IntoRun();
            XUnit killed = Shoot("ABCD");
            float bonus = DateTime.Now.DayOfWeek == DayOfWeek.Monday ? 2f : 1f;
            Run.End();
            Assert.Equal(RankExp(killed) * bonus, float.Parse(Saved(Environment.GetEnvironmentVariable("GAME_PREFS"))["PuzzleAchieveAtoD"], System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
