using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game scene "S101": a run started from the lobby (J3), shooting by typing
    /// (J4), and the enemies wearing the wagon down to the result window (J5).</summary>
    public class GameTests
    {
        static XUnit EnemyWithWord(string word)
        {
            return GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<XUnit>())
                .FirstOrDefault(u => u.qString == word && u.deathType == XUnit.DeathType.Alife);
        }

        /// <summary>J3: the start button leads through the capsule machine and the loading panel
        /// into "S101"; touching the panel plays the cut scene, then the round's ReadyGo brings
        /// enemies with words.</summary>
        [Fact]
        public void StartARunFromTheLobby()
        {
            Run.StartOnSavedData();
            Run.ToLoadingPanel();
            Assert.Equal("S101", Application.loadedLevelName);
            Assert.Contains("LoadingPanel/Message: Touch to Play", Run.Do("look"));
            XGameRuleManager rule = XGameRuleManager.instance;
            Assert.False(rule.isPlaying);

            Run.Do("tap PlayBut");
            Run.Do("wait 1");
            // The cut scene shows through its own camera.
            Assert.False(rule.gameCamera.enabled);
            Assert.False(rule.isPlaying);

            Run.Do("wait 3");
            Assert.True(rule.gameCamera.enabled);
            Assert.True(rule.isPlaying);
            Assert.Empty(Run.Words(Run.Do("look")));

            Run.Do("wait 10");
            Assert.NotEmpty(Run.Words(Run.Do("look")));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>J4: typing the word shown over an enemy kills it and raises score and coins; a
        /// wrong letter misses and leaves the word where it was; kills in a row count a combo.</summary>
        [Fact]
        public void TypingAWordKillsItsEnemy()
        {
            Run.StartOnSavedData();
            Run.IntoRun();
            string screen = Run.Do("look");
            string word = Run.Words(screen).First();
            float score = Run.Value(screen, "HUD/Score");
            float coins = Run.Value(screen, "HUD/CoinBoard/Coins");
            XUnit enemy = EnemyWithWord(word);
            char wrong = "zq".First(c => c != word[1]);

            Run.Do("type " + word[0]);
            Run.Do("type " + wrong);
            Assert.Equal(word.Substring(0, 1), enemy.GetComponentInChildren<XQuestion>().ansString);
            Assert.Equal(XUnit.DeathType.Alife, enemy.deathType);

            Run.Do("type " + word.Substring(1));
            Run.Do("wait 0.5");
            screen = Run.Do("look");
            Assert.Equal(XUnit.DeathType.Death, enemy.deathType);
            Assert.DoesNotContain(word, Run.Words(screen));
            Assert.True(Run.Value(screen, "HUD/Score") >= score + enemy.score);
            Assert.True(Run.Value(screen, "HUD/CoinBoard/Coins") > coins);

            // Six more kills in a row reach the top of the rising notes, where combos count; the
            // revolver is reloaded by a swipe every three shots.
            for (int kills = 1; kills < 7; kills++)
            {
                if (XGameRuleManager.instance.player.curWeapon.state == XGun.State.Reload)
                {
                    Run.Do("swipe");
                    Run.Do("wait 3.5");
                }
                Run.Do("type " + Run.Words(Run.Do("look")).First());
            }
            Assert.Equal(1f, Run.Value(Run.Do("look"), "HUD/Combo/Count"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>J5: left alone, the enemies reach the wagon and attack it; the HP falls, and at
        /// 0 the run stops and the result window shows the score.</summary>
        [Fact]
        public void EnemiesReachingTheWagonEndTheRun()
        {
            Run.StartOnSavedData();
            Run.IntoRun();
            XGameRuleManager rule = XGameRuleManager.instance;
            Assert.Equal(100f, Run.Value(Run.Do("look"), "HUD/HPBoard/HP"));

            float hp = 100f;
            for (int i = 0; i < 60 && hp == 100f; i++)
            {
                Run.Do("wait 1");
                hp = Run.Value(Run.Do("look"), "HUD/HPBoard/HP");
            }
            Assert.InRange(hp, 1f, 99f);
            Assert.True(rule.isPlaying);

            for (int i = 0; i < 120 && rule.player.hp > 0; i++) Run.Do("wait 1");
            Run.Do("wait 1");
            Assert.Equal(0f, Run.Value(Run.Do("look"), "HUD/HPBoard/HP"));
            Assert.False(rule.isPlaying);
            // The result window opens with its revive offer first; unanswered, the offer runs out
            // and the window's pages show.
            XResultWindow result = rule.gui.resultWindow;
            for (int i = 0; i < 20 && !result.m_panel.gameObject.activeInHierarchy; i++) Run.Do("wait 1");
            Assert.True(result.m_panel.gameObject.activeInHierarchy);
            Assert.Contains("GameGUI/ResultWindow/Panel/", Run.Do("look"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>A gun's word mode hides the words while it is held and gives them back whole
        /// when it is put down, so they can still be typed (the machine gun shows every letter as
        /// the first).</summary>
        [Fact]
        public void GunModeHidesWordsAndGivesThemBack()
        {
            Run.StartOnSavedData("MachineGun=3", "MachineGunLevel=1");
            Run.IntoRun();
            string[] words = Run.Words(Run.Do("look"));
            Assert.NotEmpty(words);

            Run.Do("tap MachineGun");
            string[] hidden = Run.Words(Run.Do("look"));
            Assert.NotEmpty(hidden);
            Assert.All(hidden, w => Assert.Equal(new string(w[0], w.Length), w));
            foreach (string w in words) Assert.Contains(new string(w[0], w.Length), hidden);

            Run.Do("tap Revolver");
            string[] back = Run.Words(Run.Do("look"));
            foreach (string w in words) Assert.Contains(w, back);

            XUnit enemy = EnemyWithWord(words[0]);
            Run.Do("type " + words[0]);
            Assert.Equal(XUnit.DeathType.Death, enemy.deathType);
            Assert.Empty(Engine.Errors);
        }
    }
}
