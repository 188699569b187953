using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The player's guns and skills in runs started from the lobby: switching guns, clips,
    /// reloads and each gun's way (J6), Eagle Eye (J7), the grenade (J8) and the dash (J9).</summary>
    public class GunTests
    {
        static XGameRuleManager Rule { get { return XGameRuleManager.instance; } }
        static XPlayer Player { get { return XGameRuleManager.instance.player; } }

        static string Text(string screen, string path)
        {
            Match m = Regex.Match(screen, "^" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline);
            Assert.True(m.Success, path + " not on screen");
            return m.Groups[1].Value;
        }

        static float Miles(string screen)
        {
            return float.Parse(Text(screen, "XGameRuleManager/GameGUI/HUD/Score").Replace(" Mile", "").Replace(",", ""), System.Globalization.CultureInfo.InvariantCulture);
        }

        static string Clip(string gun)
        {
            return Text(Run.Do("look"), "XGameRuleManager/GameGUI/Keyboard/GunGroup/" + gun + "/Label");
        }

        /// <summary>The letter keys show while the gun can shoot and hide while it reloads.</summary>
        static bool KeysShown()
        {
            return Run.Do("look").Contains("XGameRuleManager/GameGUI/Keyboard/A/Label: A");
        }

        static XUnit[] Enemies()
        {
            return GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<XUnit>())
                .Where(u => u.deathType == XUnit.DeathType.Alife && u.GetComponent<XRunerAI>() == null).ToArray();
        }

        /// <summary>The enemy a player aims at: the locked one, else the nearest one that the held
        /// gun can hit (waiting for one to come in range).</summary>
        static XUnit Target(Func<XUnit, bool> which = null)
        {
            for (int i = 0; i < 40; i++)
            {
                XUnit u = Player.curWeapon.focusEnemy ?? Enemies()
                    .Where(x => !x.invincible && Player.IsInAttackRange(x) && (which == null || which(x)))
                    .OrderBy(x => Player.GetDistanceWithPlayer(x)).FirstOrDefault();
                if (u != null) return u;
                Run.Do("wait 0.5");
            }
            throw new Xunit.Sdk.XunitException("no enemy in range");
        }

        /// <summary>Types the letters of the enemy's word that are still to type.</summary>
        static void Shoot(XUnit u)
        {
            Run.Do("type " + u.qString.Substring(u.GetComponentInChildren<XQuestion>().ansString.Length).ToLowerInvariant());
        }

        /// <summary>Shoots the target's word, reloading by a swipe first when the gun is out of
        /// ammo.</summary>
        static void ShootOne(Func<XUnit, bool> which = null)
        {
            if (Player.curWeapon.state == XGun.State.Reload)
            {
                Run.Do("swipe");
                Run.Do("wait 3.5");
            }
            Shoot(Target(which));
            Run.Do("wait 0.5");
        }

        /// <summary>Shoots the other enemies until one of the kind comes in the held gun's range,
        /// and gives it.</summary>
        static XUnit PlayUntil(Func<XUnit, bool> kind)
        {
            for (int i = 0; i < 120; i++)
            {
                XUnit u = Enemies().FirstOrDefault(x => kind(x) && !x.invincible && Player.IsInAttackRange(x));
                if (u != null) return u;
                ShootOne(x => !kind(x));
            }
            throw new Xunit.Sdk.XunitException("none came");
        }

        /// <summary>J6: the gun buttons switch guns; a kill takes a clip off the gun's "clip/max";
        /// three shots empty it into the reload state, which a swipe ends, and a finger held still
        /// starts by hand; the sniper rifle shows words by distance and gives them back when it is
        /// put down; the rifle knocks its enemy back; the shotgun takes the last letter off
        /// two other enemies. (The machine gun's mode: GameTests.GunModeHidesWordsAndGivesThemBack.)</summary>
        [Fact]
        public void GunsSwitchSpendClipsReloadAndEachShootsItsWay()
        {
            Run.StartRun("Rifle=5", "RifleLevel=1", "Shotgun=5", "ShotgunLevel=1", "SniperRifle=5", "SniperRifleLevel=1");
            Assert.Equal(XGun.Type.Revolver, Player.curWeapon.type);
            Assert.Equal("5/5", Clip("Rifle"));

            // The sniper rifle shows a far enemy's word by its first letters only; putting it down
            // gives every word back whole.
            string[] words = Run.Words(Run.Do("look"));
            Run.Do("tap SniperRifle");
            string[] shown = Run.Words(Run.Do("look"));
            Assert.Equal(words.Length, shown.Length);
            for (int i = 0; i < words.Length; i++) Assert.StartsWith(shown[i], words[i]);
            Assert.Contains(shown, w => !words.Contains(w));
            Run.Do("tap Revolver");
            Assert.Equal(XGun.Type.Revolver, Player.curWeapon.type);
            Assert.Equal(words, Run.Words(Run.Do("look")));

            Run.Do("tap Rifle");
            XGun rifle = Player.curWeapon;
            Assert.Equal(XGun.Type.Rifle, rifle.type);

            // A hit stuns the enemy and the rifle pushes it back along the track.
            XUnit enemy = Target();
            float before = Player.GetDistanceWithPlayer(enemy);
            Run.Do("type " + enemy.qString.Substring(0, 1).ToLowerInvariant());
            Run.Do("wait 0.3");
            Assert.True(Player.GetDistanceWithPlayer(enemy) > before + 0.1f, "the rifle's enemy is not knocked back");
            Shoot(enemy);
            Assert.Equal(XUnit.DeathType.Death, enemy.deathType);
            Assert.Equal("4/5", Clip("Rifle"));

            // The third shot empties the gun: the reload message, letters hidden, typing misses.
            ShootOne();
            Assert.True(KeysShown());
            ShootOne();
            Assert.Equal("2/5", Clip("Rifle"));
            Assert.Equal(XGun.State.Reload, rifle.state);
            Assert.False(KeysShown());
            Animation reloadMsg = Rule.gui.m_reloadMsg.GetComponent<Animation>();
            Assert.True(reloadMsg.isPlaying);
            XUnit next = Target();
            Shoot(next);
            Assert.Equal(XUnit.DeathType.Alife, next.deathType);
            Assert.Equal("", next.GetComponentInChildren<XQuestion>().ansString);

            // A swipe across the screen reloads; the gun shoots again after the reload time.
            Run.Do("swipe");
            Assert.False(reloadMsg.isPlaying);
            Run.Do("wait 3.5");
            Assert.Equal(XGun.State.Normal, rifle.state);
            Assert.True(KeysShown());

            // A finger held still reloads by hand.
            Run.Do("hold 1");
            Assert.Equal(XGun.State.Reload, rifle.state);
            Assert.False(KeysShown());
            Run.Do("swipe");
            Run.Do("wait 3.5");
            Assert.True(KeysShown());

            // The shotgun: the first letter locks an enemy and two others lose their last letter.
            Run.Do("tap Shotgun");
            Assert.Equal(XGun.Type.Shotgun, Player.curWeapon.type);
            XUnit locked = Target();
            var others = Enemies().Where(u => u != locked && !u.invincible).ToDictionary(u => u, u => u.qString);
            Run.Do("type " + locked.qString.Substring(0, 1).ToLowerInvariant());
            Assert.Same(locked, Player.curWeapon.focusEnemy);
            var cut = others.Where(o => o.Key.qString != o.Value).ToArray();
            Assert.Equal(2, cut.Length);
            Assert.All(cut, o => Assert.Equal(o.Value.Substring(0, o.Value.Length - 1), o.Key.qString));
            Shoot(locked);
            Assert.Equal("4/5", Clip("Shotgun"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>J7: every kill charges Eagle Eye's energy, and a full bar is a charge; the
        /// space key uses it: after the brothers' cut time slows and only first letters show;
        /// typing one marks its enemy, and when the time is up the marked enemies die and the gun
        /// held before comes back.</summary>
        [Fact]
        public void KillsChargeEagleEyeAndSpaceMarksEnemiesThatDieWhenItEnds()
        {
            Run.StartRun("Rifle=5", "RifleLevel=1", "carriageLV=5");
            XEagleEyeUI ui = Rule.gui.eagleEyeUI;
            Assert.Equal(0f, ui.m_energyBar.Value);
            Assert.DoesNotContain("EagleEyeClips", Run.Do("look"));

            ShootOne();
            Assert.Equal(0.025f, ui.m_energyBar.Value, 3);
            for (int kills = 1; kills < 60 && !Run.Do("look").Contains("EagleEyeClips"); kills++) ShootOne();
            Assert.Equal("1", Text(Run.Do("look"), "XGameRuleManager/GameGUI/HUD/EagleEyeUI/EagleEyeClips"));

            Run.Do("tap Rifle");
            Run.Do("tap SPACE");
            Assert.Equal(XGun.Type.EagleEye, Player.curWeapon.type);
            Assert.Equal((int)XBrosHead.AnimCut.EagleEye, Rule.gui.brosHead.GetComponentInChildren<PackedSprite>().CurAnimIndex);
            Run.Do("wait 1.2");
            Assert.Equal(0.25f, Time.timeScale);
            string[] initials = Run.Words(Run.Do("look"));
            Assert.True(initials.Length >= 2);
            Assert.All(initials, w => Assert.Equal(1, w.Length));

            XUnit[] marked = initials.Take(2).Select(w => Enemies().Single(u => u.qString.ToLowerInvariant() == w)).ToArray();
            Run.Do("type " + initials[0] + initials[1]);
            Assert.All(marked, u => Assert.Equal(XUnit.DeathType.Alife, u.deathType));

            Run.Do("wait 4");
            Assert.All(marked, u => Assert.True(u == null || u.deathType == XUnit.DeathType.Death));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(XGun.Type.Rifle, Player.curWeapon.type);
            Assert.DoesNotContain("EagleEyeClips", Run.Do("look"));
            Assert.All(Run.Words(Run.Do("look")), w => Assert.True(w.Length > 1));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>J8: shift throws a grenade: the count falls on the board, the enemies die when
        /// the throw ends, and the count left is saved.</summary>
        [Fact]
        public void ShiftThrowsAGrenadeThatKillsTheEnemiesAndTheCountIsSaved()
        {
            Run.StartRun();
            Assert.Equal("2", Text(Run.Do("look"), "XGameRuleManager/GameGUI/HUD/GrenadeBoard/Grenades"));
            XUnit[] enemies = Enemies();
            Assert.NotEmpty(enemies);

            Run.Do("tap SHIFT");
            Assert.Equal("1", Text(Run.Do("look"), "XGameRuleManager/GameGUI/HUD/GrenadeBoard/Grenades"));
            Run.Do("wait 1.5");
            Assert.All(enemies, u => Assert.Equal(XUnit.DeathType.BombDeath, u.deathType));
            Run.Do("wait 3");
            Assert.All(enemies, u => Assert.True(u == null));
            Assert.Empty(Engine.Errors);

            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Assert.Equal(1, XMain.instance.commonData.grenade);
        }

        /// <summary>J9: the dash key spends the carriage's horse power: the speed sign shows, the
        /// miles rise faster, and after the boost the horse power charges again to full.</summary>
        [Fact]
        public void DashSpendsHorsePowerForFasterMilesAndTheCarriageChargesAgain()
        {
            Run.StartRun();
            UIProgressBar bar = Rule.gui.m_horsePowerBar;
            XSpeed sign = Rule.gui.speed;
            Assert.Equal(1f, bar.Value);
            Assert.True(sign.m_top.IsHidden());

            float m0 = Miles(Run.Do("look"));
            Run.Do("wait 1.5");
            float normal = Miles(Run.Do("look")) - m0;

            Run.Do("tap CONT");
            Assert.False(sign.m_top.IsHidden());
            Run.Do("wait 0.5");
            float m1 = Miles(Run.Do("look"));
            Run.Do("wait 1.5");
            float dash = Miles(Run.Do("look")) - m1;
            Assert.True(dash > normal * 1.3f, "dash " + dash + " normal " + normal);
            Assert.True(sign.m_top.IsHidden());

            Run.Do("wait 2");
            Assert.InRange(bar.Value, 0.05f, 0.95f);
            Run.Do("wait 3");
            Assert.Equal(1f, bar.Value);
            float m2 = Miles(Run.Do("look"));
            Run.Do("wait 1.5");
            Assert.InRange(Miles(Run.Do("look")) - m2, normal * 0.8f, normal * 1.2f);

            // A restart while a round's speed-up ramps the speed (as a round with a speed-up
            // starts it) leaves the dash working in the new run.
            Rule.SpeedUp(1.25f, false);
            Run.RestartWith(Rule.m_roundLevel[0].m_roundData[0].m_round);
            Run.Do("wait 10");
            Assert.Equal(1f, bar.Value);
            Run.Do("tap CONT");
            Assert.True(bar.Value < 0.1f, "the horse power was not spent");
            Assert.False(sign.m_top.IsHidden());
            Assert.Empty(Engine.Errors);
        }

        /// <summary>A madman whose first word is shot goes back, then comes on with its second;
        /// a letter of that one stops it for the held gun's whole hit time.</summary>
        [Fact]
        public void AMadmanHitOnItsSecondWordIsStoppedForTheWholeHitTime()
        {
            Run.StartRun();
            // Town1 has madmen.
            Run.RestartWith(Rule.m_roundLevel[1].m_roundData[0].m_round);
            XUnit madman = PlayUntil(u => u.GetComponent<XPsyAI>() != null);
            XBaseAI ai = madman.GetComponent<XBaseAI>();
            ShootOne(u => u == madman);
            Assert.Equal(1, madman.m_numOfWorld);

            for (int i = 0; i < 100 && (madman.invincible || ai.curState.state != XAIState.State.Run); i++) Run.Do("wait 0.1");
            if (Player.curWeapon.state == XGun.State.Reload)
            {
                Run.Do("swipe");
                Run.Do("wait 3.5");
            }
            Run.Do("type " + madman.qString.Substring(0, 1).ToLowerInvariant());
            int frames = 0;
            while (ai.curState.state == XAIState.State.Hit)
            {
                Run.Do("wait " + (1 / 60f).ToString(System.Globalization.CultureInfo.InvariantCulture));
                frames++;
            }
            Assert.InRange(frames / 60f, Player.curWeapon.onHitEffectTime - 0.05f, Player.curWeapon.onHitEffectTime + 0.05f);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>An enemy of two words hit under a gun's mode gets a new second word: the
        /// machine gun shows it by its first letter, and putting the gun down shows it whole (it
        /// was the first word again, which had gone back to the word list).</summary>
        [Fact]
        public void AnEnemysNextWordUnderAGunsModeIsANewWord()
        {
            Run.StartRun("MachineGun=5", "MachineGunLevel=1", "carriageLV=5");
            XUnit gunman = PlayUntil(u => u.GetComponent<XLoopShotAI>() != null && u.m_numOfWorld == 2);
            string first = gunman.qString;

            Run.Do("tap MachineGun");
            Assert.Equal(new string(first[0], first.Length), gunman.qString);
            Shoot(gunman);
            Assert.Equal(1, gunman.m_numOfWorld);
            Run.Do("tap Revolver");
            Run.Do("wait 0.2");
            string second = gunman.qString;
            Assert.NotEqual(first, second);
            Assert.Contains(second.ToLowerInvariant(), Run.Words(Run.Do("look")));

            Shoot(gunman);
            Assert.Equal(XUnit.DeathType.Death, gunman.deathType);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Putting a gun down takes its mode off every enemy, even off one that has put
        /// its own mode over it since: an outlaw down to its last word sprints showing only its
        /// first letter, and keeps that after the machine gun is put down.</summary>
        [Fact]
        public void PuttingAGunDownLeavesASprintingOutlawItsOwnMode()
        {
            Run.StartRun("MachineGun=5", "MachineGunLevel=1", "carriageLV=5");
            XUnit outlaw = PlayUntil(u => u.GetComponent<XSprintAI>() != null && u.m_numOfWorld == 2);

            Run.Do("tap MachineGun");
            Shoot(outlaw);
            Assert.Equal(1, outlaw.m_numOfWorld);
            Assert.Equal(1, outlaw.qString.Length);

            Run.Do("tap Revolver");
            Run.Do("wait 0.2");
            Assert.Equal(1, outlaw.qString.Length);
            Assert.Contains(outlaw.qString.ToLowerInvariant(), Run.Words(Run.Do("look")));
            Shoot(outlaw);
            Assert.Equal(XUnit.DeathType.Death, outlaw.deathType);
            Assert.Empty(Engine.Errors);
        }
    }
}
