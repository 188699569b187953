using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The capsule machine, its eggs and buffs, and the egg collection (J18).</summary>
    public class EggTests
    {
        /// <summary>Turns the machine's knob and waits for the egg window; returns the drawn egg's
        /// prefab name as the window shows it, checking its text, the saved mark and the buff.</summary>
        static string Spin()
        {
            Run.Do("tap RotateBut");
            Run.Do("wait 2.5");
            string screen = Run.Do("look");
            Match egg = Regex.Match(screen, @"EggWindow/Panel/EggPos/(\w+)\(Clone\)/Picture/Name: ");
            Assert.True(egg.Success, "no egg in the egg window");
            string name = egg.Groups[1].Value;

            XEggItem item = XMain.instance.LoadEggInfoTable().Values.Single(e => e.m_name == name);
            Assert.Contains("EggWindow/Panel/EggMessage: " + item.m_desc, screen);
            Assert.True(XMain.instance.commonData.IsEggGot(item.m_id));

            XBuff buff = XMain.instance.commonData.currentBuff;
            Assert.NotNull(buff);
            Assert.Contains("EggWindow/Panel/BuffMessage: " + buff.m_data.m_desc, screen);
            Assert.Contains("EggWindow/Panel/GoBut/Label: Go!", screen);
            return name;
        }

        static int EnergyIcons(string screen)
        {
            return Regex.Matches(screen, @"EggMachineWindow/Panel/Energy1/EnergyIcon\(Clone\)/Text: Energy").Count;
        }

        [Fact]
        public void EachSpinSavesAnEggAndABuffForTheRunUntilTheEnergyIsGoneAndTheCollectionShowsTheEggs()
        {
            // Energy comes back every whole charging period counted from the saved date; a date
            // of now keeps the next one far past the end of the test.
            DateTime now = DateTime.Now;
            string prefs = Path.GetTempFileName();
            File.WriteAllLines(prefs, new[] { "version=3", "curDate=" + now.Year + "_" + now.Month + "_" + now.Day + "_" + now.Hour + "_" + now.Minute + "_" + now.Second });
            Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Run.Do("tap StartBut");
            Run.Do("wait 1");
            Assert.Equal(2, EnergyIcons(Run.Do("look")));

            string first = Spin();
            Assert.Equal(1, EnergyIcons(Run.Do("look")));
            // The window comes with its sound and the egg with its pop, each once.
            string[] played = XMain.instance.GetComponents<AudioSource>().SelectMany(a => a.played).Select(c => c.name).ToArray();
            Assert.Single(played, "EggWindowShow");
            Assert.Single(played, "EggPop");
            string buff = XMain.instance.commonData.currentBuff.m_data.m_desc;

            // Go starts the run, which opens with the buff.
            Run.Do("tap GoBut");
            Run.Do("wait 9");
            Run.Do("tap PlayBut");
            bool shown = false;
            for (int i = 0; i < 20 && !shown; i++)
            {
                Run.Do("wait 0.5");
                shown = Run.Do("look").Contains("HUD/AdditionalEffect: Additional Effect: / " + buff);
            }
            Assert.True(shown, "the buff did not show at the run's start");
            Run.End();

            // A restart keeps the last energy; the second spin spends it.
            Run.Start(keepPrefs: true, seed: 2);
            Run.Do("wait 8");
            Run.Do("tap StartBut");
            Run.Do("wait 1");
            Assert.Equal(1, EnergyIcons(Run.Do("look")));
            string second = Spin();
            Assert.Equal(0, EnergyIcons(Run.Do("look")));
            Run.Do("tap GoBut");
            Run.Do("wait 1");
            Run.End();

            Run.Start(keepPrefs: true, seed: 3);
            Run.Do("wait 8");
            Run.Do("tap StartBut");
            Run.Do("wait 1");
            string closed = Run.Do("look");
            Assert.Contains("Main/EggMachineWindow/Panel/Closed/Text: We are closed: no energy left", closed);
            Assert.DoesNotContain("RotateBut", closed);
            Assert.Equal(0, XMain.instance.commonData.totalEnergy);

            // The collection marks the eggs got before the restarts, and an owned egg opens its
            // window.
            Run.Do("tap CollectionBut");
            Run.Do("wait 1");
            string collection = Run.Do("look");
            Assert.Contains("ScorePage/EggPanel/Title: CAPSULE COLLECTION", collection);
            HashSet<string> shownEggs = new HashSet<string>(Regex.Matches(collection, @"EggListItem\(Clone\)/Place\d/(\w+)\(Clone\)/Picture/Name: ")
                .Cast<Match>().Select(m => m.Groups[1].Value).Where(n => n != "EmptyEgg"));
            Assert.Equal(new HashSet<string> { first, second }, shownEggs);

            Run.Do("tap " + second + "(Clone)");
            Run.Do("wait 1");
            string desc = XMain.instance.LoadEggInfoTable().Values.Single(e => e.m_name == second).m_desc;
            Assert.Contains("Main/ShowEggWindow/Panel/Message: " + desc, Run.Do("look"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>With every egg but the first owned, the first row of the collection holds the
        /// second and third eggs in their own places, and a draw of an owned egg isn't NEW!.</summary>
        [Fact]
        public void OwnedEggsStandInTheirOwnPlacesAndADrawOfOneIsNotNew()
        {
            Run.StartOnSavedData(Enumerable.Range(1, 29).Select(i => "Egg_" + i + "=1").ToArray());
            Run.Do("tap ScoreBut");
            Run.Do("tap TabEggBut");
            Run.Do("wait 1");
            string row = string.Join("\n", Run.Do("look").Split('\n').Where(l => l.Contains("EggListItem(Clone)/")).Take(3));
            Assert.Contains("EggListItem(Clone)/Place1/EmptyEgg(Clone)", row);
            Assert.Contains("EggListItem(Clone)/Place2/CowboyHat(Clone)", row);
            Assert.Contains("EggListItem(Clone)/Place3/Horseshoe(Clone)", row);

            Run.Do("tap MenuBut");
            Run.Do("tap StartBut");
            Assert.NotEqual("SheriffStar", Spin());
            Assert.DoesNotContain("NEW!", Run.Do("look"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EveryDrawGivesAnEggAndABuffAndOnlyTheLastBuffIsKept()
        {
            Run.Start();
            Run.Do("wait 8");
            for (int i = 0; i < 300; i++)
            {
                XEgg egg = XMain.instance.GenEgg();
                Assert.NotNull(egg);
                Assert.Equal(egg.m_data.m_name + "(Clone)", egg.name);
                UnityEngine.Object.Destroy(egg.gameObject);

                XBuff buff = XMain.instance.GenBuff();
                Assert.NotNull(buff);
                Assert.Same(buff, XMain.instance.commonData.currentBuff);
            }
            Run.Do("wait 0.1");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<XBuff>());
        }
    }
}
