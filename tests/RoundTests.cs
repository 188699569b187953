using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The round flow of a run (J10): miles, check points, the next round, bonus rounds
    /// and treasures; and the tutorial of a first run (J11).</summary>
    public class RoundTests
    {
        static XUnit[] Alive()
        {
            return GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<XUnit>())
                .Where(u => u.deathType == XUnit.DeathType.Alife).ToArray();
        }

        /// <summary>Plays as a player until done(screen) holds: types the word of the nearest enemy
        /// the gun can reach (or the rest of the one it is locked on), swipes when the gun needs a
        /// reload. The screen when done.</summary>
        static string PlayUntil(Func<string, bool> done, float seconds)
        {
            XGameRuleManager rule = XGameRuleManager.instance;
            bool swiped = false;
            for (float t = 0; t < seconds; t += 0.25f)
            {
                string screen = Run.Do("look");
                if (done(screen)) return screen;
                Assert.True(rule.player.hp > 0, "the wagon fell");
                XGun gun = rule.player.curWeapon;
                if (gun.state == XGun.State.Reload)
                {
                    if (!swiped) Run.Do("swipe");
                    swiped = true;
                }
                else
                {
                    swiped = false;
                    XUnit target = gun.focusEnemy ?? Alive().Where(u => !u.invincible && u.qString.Length > 0 && rule.player.IsInAttackRange(u))
                        .OrderBy(u => rule.player.GetDistanceWithPlayer(u)).FirstOrDefault();
                    if (target != null)
                    {
                        string typed = target.GetComponentInChildren<XQuestion>().ansString;
                        Run.Do("type " + target.qString.Substring(Math.Min(typed.Length, target.qString.Length)));
                    }
                }
                Run.Do("wait 0.25");
            }
            Assert.Fail("not reached in " + seconds + " s");
            return null;
        }

        /// <summary>Waits (without shooting) until done holds.</summary>
        static string WaitUntil(Func<string, bool> done, float seconds)
        {
            for (float t = 0; t < seconds; t += 0.25f)
            {
                string screen = Run.Do("look");
                if (done(screen)) return screen;
                Run.Do("wait 0.25");
            }
            Assert.Fail("not reached in " + seconds + " s");
            return null;
        }

        /// <summary>J10: the miles count up to the round's mile; there the enemies are cleared, the
        /// check point stands by the track with its word and the CHECK POINT banner, and the next
        /// round of the first level comes with its ReadyGo and counts its own miles.</summary>
        [Fact]
        public void AtTheRoundsMileTheEnemiesAreClearedTheCheckPointShowsAndTheNextRoundComes()
        {
            Run.StartOnSavedData();
            Run.IntoRun();
            XGameRuleManager rule = XGameRuleManager.instance;
            XGameRound first = rule.curRound;
            Assert.Equal("Intro1(Clone)", first.name);
            string screen = Run.Do("look");
            Assert.Contains("HUD/RoundProgress/Mile: 2.00 M", screen);
            float mile = first.mile;
            Assert.True(mile > 0f);

            screen = PlayUntil(s => s.Contains("HUD/Aside/CheckPoint/Text: CHECK POINT"), 120);
            Assert.Equal(first.m_mile, first.mile);
            Assert.True(Run.Value(screen, "HUD/Score") > first.m_mile);
            XUnit[] alive = Alive();
            Assert.Single(alive);
            Assert.Equal("CheckPoint(Clone)", alive[0].name);
            Assert.Matches(@"Terrain/CheckPoint\(Clone\)/Ref/Question/text: \w+", Run.Do("look"));

            // No one shoots now: the next round still comes.
            screen = WaitUntil(s => s.Contains("HUD/Aside/ReadyGo/Text: Ready... GO!"), 10);
            Assert.Equal("Intro2(Clone)", rule.curRound.name);
            Assert.Equal(2, rule.difficulyIndex);
            Assert.Contains("HUD/RoundProgress/Mile: 2.00 M", screen);
            Run.Do("wait 4");
            Assert.InRange(rule.curRound.mile, 0.01f, 0.5f);
            Assert.Matches(@"(Bandit|Outlaw)\(Clone\)/Ref/Question/text: \w+", Run.Do("look"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>A step of m_switchTerrainFactor rounds ends in a bonus round on another
        /// terrain: gold chickens whose word is the one letter the bonus keyboard lights, G, each
        /// a coin; then the keyboard is normal again and the next round comes.</summary>
        [Fact]
        public void ASwitchStepEndsInABonusRoundOfGoldChickensShotWithG()
        {
            Run.StartOnSavedData();
            Run.IntoRun();
            XGameRuleManager rule = XGameRuleManager.instance;
            // The scene's value is 4 (a bonus round after every fourth round); 1 makes it the first.
            rule.m_switchTerrainFactor = 1;
            XGameRound round = rule.curRound;
            Transform terrain = rule.terrainGenerate.transform;

            PlayUntil(s => s.Contains("HUD/Aside/BonusReadyGo/Text: BONUS ROUND! Ready... GO!"), 120);
            Assert.Equal(XGameRound.Mode.Bonus, round.mode);
            Assert.Equal(XKeyboard.Mode.Bonus, rule.gui.keyboard.mode);
            WaitUntil(s => s.Contains("GoldChicken(Clone)/Ref/Question/text: G"), 5);
            Run.Do("wait 1");
            string screen = Run.Do("look");
            string[] lit = screen.Split('\n').Where(l => l.Contains("/Keyboard/") && !l.Contains("GunGroup"))
                .Select(l => l.Substring(l.LastIndexOf(": ") + 2)).Where(k => k.Length == 1).ToArray();
            Assert.Equal(new[] { "G" }, lit);

            int coins = rule.result.earnCoin;
            Run.Do("type ggg");
            Assert.Equal(coins + 3, rule.result.earnCoin);
            Assert.Equal(coins + 3, (int)Run.Value(Run.Do("look"), "HUD/CoinBoard/Coins"));

            // The next round (here the boss round of the second level) opens with its banner.
            WaitUntil(s => rule.curRound != round && s.Contains("HUD/Aside/Warning/Text: WARNING! The boss is coming"), 15);
            Assert.Equal("TownBoss(Clone)", rule.curRound.name);
            Assert.Equal(XKeyboard.Mode.Normal, rule.gui.keyboard.mode);
            Assert.Contains("Keyboard/A/Label: A", Run.Do("look"));
            // The wheel now lays pieces of the new terrain.
            Run.Do("wait 10");
            Assert.Contains(Enumerable.Range(0, terrain.childCount).Select(i => terrain.GetChild(i).name), n => n.EndsWith("(Clone)") && !n.StartsWith("Desert"));
            // The fixed draw's new terrain is the forest, whose first visit is an achievement.
            Assert.Contains(XMain.instance.commonData.achievementSystem.GetAchievementList(), a => a.ID == XAchievementSystem.Achievement.GamePlayEvent_First_Forest && a.IsFinished);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Again in the pause window just after a switch of terrain, before the wheel has
        /// laid the old terrain's exit piece, starts the new run on the desert without it.</summary>
        [Fact]
        public void AgainRightAfterATerrainSwitchLeavesTheOldExitPieceBehind()
        {
            Run.StartRun();
            XGameRuleManager rule = XGameRuleManager.instance;
            int factor = rule.m_switchTerrainFactor;
            rule.m_switchTerrainFactor = 1;
            Transform terrain = rule.terrainGenerate.transform;
            PlayUntil(s => s.Contains("HUD/Aside/BonusReadyGo/Text: BONUS ROUND! Ready... GO!"), 120);
            Assert.DoesNotContain(Enumerable.Range(0, terrain.childCount), i => terrain.GetChild(i).name == "DesertOut(Clone)");

            rule.m_switchTerrainFactor = factor;
            Run.RestartWith(rule.m_roundLevel[0].m_roundData[0].m_round);
            Run.Do("wait 10");
            Assert.DoesNotContain(Enumerable.Range(0, terrain.childCount), i => terrain.GetChild(i).name == "DesertOut(Clone)");
            Assert.All(Enumerable.Range(0, terrain.childCount), i => Assert.StartsWith("Desert", terrain.GetChild(i).name));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>A foggy round waits 3 seconds for its fog before its first enemy, and then
        /// sends them at its own pace.</summary>
        [Fact]
        public void AFoggyRoundWaitsForItsFogOnlyBeforeItsFirstEnemy()
        {
            Run.StartRun();
            XGameRuleManager rule = XGameRuleManager.instance;
            Run.RestartWith(rule.m_roundLevel[2].m_roundData[1].m_round);
            Assert.Equal("CanyonFog(Clone)", rule.curRound.name);
            WaitUntil(s => s.Contains("HUD/Aside/ReadyGo/Text: Ready... GO!"), 10);
            WaitUntil(s => !s.Contains("HUD/Aside/ReadyGo/Text"), 5);
            Run.Do("wait 2.5");
            Assert.Empty(Alive());
            Run.Do("wait 3");
            Assert.True(Alive().Length >= 5, Alive().Length + " enemies");
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Puts a treasure on the track as the round does (at entry B, or the oil barrel as
        /// a puzzle unit) and waits for it to come within the gun's reach.</summary>
        static XUnit Treasure(XTreasureUnit.TreasureType type)
        {
            XGameRuleManager rule = XGameRuleManager.instance;
            object[] args = type == XTreasureUnit.TreasureType.Bomb
                ? new object[] { rule.GetPuzzleUnit(XPuzzleAchievement.PuzzleType.OilPuzzle), null, rule.m_entryPointB.position }
                : new object[] { rule.m_entryPointB.position, type };
            string method = type == XTreasureUnit.TreasureType.Bomb ? "InstantiateEnemy" : "InstantiateTreasure";
            XUnit unit = (XUnit)typeof(XGameRound).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rule.curRound, args);
            Run.Do("wait 0.2");
            Assert.False(unit.invincible);
            return unit;
        }

        /// <summary>Shooting a treasure pays by its kind: money a coin, health 20 HP, ammo a gun's
        /// clips from the gift reel, the oil barrel's bomb kills the enemies near it and no others.</summary>
        [Fact]
        public void EachKindOfTreasurePaysItsOwnReward()
        {
            Run.StartOnSavedData();
            Run.ToLoadingPanel();
            Run.Do("tap PlayBut");
            // The first round's ReadyGo is over; its bandits are still far behind.
            Run.Do("wait 7");
            XGameRuleManager rule = XGameRuleManager.instance;

            XUnit chicken = Treasure(XTreasureUnit.TreasureType.Money);
            Assert.Matches(new Regex(@"GoldChicken\(Clone\)/Ref/Question/text: G$", RegexOptions.Multiline), Run.Do("look"));
            int coins = rule.result.earnCoin;
            Run.Do("type g");
            Assert.Equal(coins + 1, rule.result.earnCoin);

            XUnit cure = Treasure(XTreasureUnit.TreasureType.Health);
            rule.player.hp = 50;
            Run.Do("type " + cure.qString);
            Assert.Equal(70, rule.player.hp);
            Assert.Equal(70f, Run.Value(Run.Do("look"), "HUD/HPBoard/HP"));

            int clips = rule.player.GetTotalClip();
            XUnit ammo = Treasure(XTreasureUnit.TreasureType.Ammon);
            Run.Do("type " + ammo.qString);
            Run.Do("wait 1.5");
            string screen = Run.Do("look");
            Match gift = Regex.Match(screen, @"HUD/GunSlotBar/(\w+)Bonus: \+(\d)");
            Assert.True(gift.Success, "no gun on the gift reel");
            int n = int.Parse(gift.Groups[2].Value);
            Assert.InRange(n, 1, 2);
            Assert.Equal(clips + n, rule.player.GetTotalClip());
            Assert.Contains("GunGroup/" + gift.Groups[1].Value + "/Label: " + n + "/5", screen);

            // Three shots: the revolver wants a reload. Then the barrel blows up the bandits that
            // have come up from behind, not the one that has just come in the place of one shot.
            Assert.Equal(XGun.State.Reload, rule.player.curWeapon.state);
            Run.Do("swipe");
            Run.Do("wait 3.5");
            float range = ((XTreasureUnit)rule.GetPuzzleUnit(XPuzzleAchievement.PuzzleType.OilPuzzle)).m_rangeForBomb;
            WaitUntil(s => Alive().Any(u => Vector3.Distance(u.refPos.position, rule.m_entryPointB.position) < range - 5f), 20);
            Run.Do("type " + Alive().OrderBy(u => rule.player.GetDistanceWithPlayer(u)).First().qString);
            Run.Do("wait 1");
            XUnit barrel = Treasure(XTreasureUnit.TreasureType.Bomb);
            XUnit[] near = Alive().Where(u => u != barrel && Vector3.Distance(u.refPos.position, barrel.refPos.position) < range).ToArray();
            XUnit[] far = Alive().Where(u => u != barrel && !near.Contains(u)).ToArray();
            Assert.NotEmpty(near);
            Assert.NotEmpty(far);
            Run.Do("type " + barrel.qString);
            Assert.All(near, u => Assert.Equal(XUnit.DeathType.BombDeath, u.deathType));
            Assert.All(far, u => Assert.Equal(XUnit.DeathType.Alife, u.deathType));
            Assert.Empty(Engine.Errors);
        }

        static string Hint(string screen)
        {
            Match m = Regex.Match(screen, @"ToturialWindow/Panel/Hint: (.*)");
            return m.Success ? m.Groups[1].Value : "";
        }

        /// <summary>Waits for a tutorial bandit within reach and types its word until it dies.</summary>
        static void KillABandit()
        {
            XGameRuleManager rule = XGameRuleManager.instance;
            for (int i = 0; i < 80; i++)
            {
                XUnit bandit = Alive().FirstOrDefault(u => !u.invincible && rule.player.IsInAttackRange(u));
                if (bandit != null)
                {
                    Assert.Equal("abc", bandit.qString);
                    Run.Do("type abc");
                    Run.Do("wait 0.25");
                    if (bandit.deathType != XUnit.DeathType.Alife) return;
                }
                else Run.Do("wait 0.25");
            }
            Assert.Fail("no bandit killed");
        }

        /// <summary>J11: a first run is the tutorial: its hints walk the player through typing,
        /// reloading, the shotgun, the dash and Eagle Eye, with the other guns and keys locked until
        /// their step; at its end "tutorial" is saved, an ordinary round follows, and the next run
        /// starts with an ordinary round.</summary>
        [Fact]
        public void AFirstRunIsTheTutorialAndTheNextRunSkipsIt()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.IntoRun();
            XGameRuleManager rule = XGameRuleManager.instance;
            Assert.Equal(XGameRound.Type.Toturial, rule.curRound.type);
            Assert.Equal("Type its letters on the keyboard to shoot it.", Hint(Run.Do("look")));
            // Only the revolver is free.
            Assert.Contains("(no shown control named Shotgun)", Run.Do("tap Shotgun"));
            Run.Do("tap SPACE");
            Assert.Equal(XGun.Type.Revolver, rule.player.curWeapon.type);

            // Step 0: three shots empty the revolver, a swipe reloads it, a held finger reloads
            // any time.
            KillABandit();
            KillABandit();
            KillABandit();
            Assert.Equal("Out of bullets! Swipe across the screen to reload.", Hint(Run.Do("look")));
            Run.Do("swipe");
            Run.Do("wait 3.5");
            Assert.Equal("Reloaded. Type the next word!", Hint(Run.Do("look")));
            KillABandit();
            Assert.Equal("Hold a finger still to reload any time, then swipe.", Hint(Run.Do("look")));
            Run.Do("hold 1");
            Run.Do("swipe");
            Run.Do("wait 3.5");

            // Step 1: the shotgun is given and may be taken up now.
            Assert.Equal("You got a shotgun! Tap it to switch guns.", Hint(Run.Do("look")));
            Run.Do("tap Shotgun");
            Assert.Equal(XGun.Type.Shotgun, rule.player.curWeapon.type);
            Assert.Equal("The shotgun also hits the enemies next to your target.", Hint(Run.Do("look")));
            KillABandit();
            KillABandit();

            // Step 2: the keys are locked until the dash.
            Assert.Equal("More bandits are coming...", Hint(Run.Do("look")));
            WaitUntil(s => Hint(s) == "Too many! Tap Dash to make the horses run.", 10);
            Assert.True(rule.player.isLockKeyBoard);
            Run.Do("tap CONT");

            // Step 3: Eagle Eye, once the bandits the dash left behind are back within reach.
            WaitUntil(s => Hint(s) == "Tap Eagle Eye, then type the first letter of each enemy.", 5);
            WaitUntil(s => Alive().Length == 3 && Alive().All(u => !u.invincible), 15);
            Run.Do("tap SPACE");
            WaitUntil(s => Regex.Matches(s, @"TutorialBandit\(Clone\)/Ref/Question/text: A$", RegexOptions.Multiline).Count == 3, 3);
            Run.Do("type aaa");

            // Step 4: the end; the check point and an ordinary round.
            WaitUntil(s => Hint(s) == "Well done, partner!", 10);
            WaitUntil(s => Hint(s) == "Now the real ride begins. Good luck!", 5);
            WaitUntil(s => s.Contains("HUD/Aside/CheckPoint/Text: CHECK POINT"), 5);
            WaitUntil(s => s.Contains("HUD/Aside/ReadyGo/Text: Ready... GO!"), 5);
            Assert.Equal("Intro1(Clone)", rule.curRound.name);
            Assert.Equal("", Hint(Run.Do("look")));
            Assert.False(rule.player.isLockEagleEye || rule.player.isLockKeyBoard || rule.player.isLockSprint || rule.player.isLockGrenade);
            Assert.True(XMain.instance.commonData.isTutorial);
            Assert.Contains(XMain.instance.commonData.achievementSystem.GetAchievementList(), a => a.ID == XAchievementSystem.Achievement.TutorialFinished && a.IsFinished);
            Assert.Empty(Engine.Errors);

            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Run.IntoRun();
            Assert.Equal("Intro1(Clone)", XGameRuleManager.instance.curRound.name);
            string screen = Run.Do("look");
            Assert.DoesNotContain("ToturialWindow/Panel/Hint", screen);
            Assert.Matches(@"Bandit\(Clone\)/Ref/Question/text: \w+", screen);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Again in the pause window at the tutorial's dash lesson ends the tutorial
        /// round wholly: the dash of the new run reaches nothing of it.</summary>
        [Fact]
        public void AgainAtTheTutorialsDashLessonLeavesTheNewRunsDashToItself()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.IntoRun();
            KillABandit();
            KillABandit();
            KillABandit();
            Run.Do("swipe");
            Run.Do("wait 3.5");
            KillABandit();
            Run.Do("hold 1");
            Run.Do("swipe");
            Run.Do("wait 3.5");
            Run.Do("tap Shotgun");
            KillABandit();
            KillABandit();
            WaitUntil(s => Hint(s) == "Too many! Tap Dash to make the horses run.", 15);

            XGameRuleManager rule = XGameRuleManager.instance;
            Run.RestartWith(rule.m_roundLevel[0].m_roundData[0].m_round);
            Run.Do("wait 10");
            Assert.Equal("Intro1(Clone)", rule.curRound.name);
            TextWriter stderr = Engine.Log;
            StringWriter log = new StringWriter();
            Engine.Log = log;
            try
            {
                Run.Do("tap CONT");
                Run.Do("wait 3");
            }
            finally
            {
                Engine.Log = stderr;
            }
            Assert.DoesNotContain("Coroutine couldn't be started", log.ToString());
            Assert.Equal("", Hint(Run.Do("look")));
            Assert.Empty(Engine.Errors);
        }
    }
}
