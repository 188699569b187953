/*
 * These tests drive the game through Run.Do text commands ("tap", "wait", "look") and read state
 * from XMain.instance.commonData and its store. Run.End followed by Run.Start(keepPrefs: true)
 * restarts the game on the same saved data, so the values read after it show what was saved, not
 * what was held in memory. TapjoyPlugin.refuseSpends is a static switch that makes the points
 * service refuse spends. It is shared by every test, so each test that sets it clears it again in
 * a finally block. If it were left on, later purchases in other tests would fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The store of the lobby (J15), the coin shop for real money (J16) and energy (J17).</summary>
    public class StoreTests
    {
        [Fact]
        public void TwoItemsBoughtInTheLobbyStoreTakeTheirPricesAndAreKeptAfterARestart()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.Do("tap StoreBut");
            Run.Buy("Shotgun Ammo");
            string ammo = Run.Do("look");
            // 400, and the first shotgun completes Shotgun Owner (500).
            Assert.Contains("MenuManager/Pages/StorePage/Coins: 2600", ammo);
            Assert.Contains("StoreListItem(Clone)/Ps: Shotgun[#3799FF] Clips 2/5", ammo);

            Run.Do("tap TabUpgradeBut");
            Run.Buy("Wagon LV2");
            string upgrades = Run.Do("look");
            // The balance falls from 2600 to 600, so Wagon LV2 cost 2000.
            Assert.Contains("MenuManager/TopBar/Coins: 600", upgrades);
            // Once LV2 is bought, the upgrade row moves on to LV3 and LV2 leaves the list.
            Assert.Contains("StoreListItem(Clone)/Name: Wagon LV3", upgrades);
            Assert.DoesNotContain("Wagon LV2", upgrades);
            // No WaitingAlert left on screen means the purchase has finished, not just started.
            Assert.DoesNotContain("WaitingAlert", upgrades);

            // The restart keeps prefs, so each assertion below checks what was saved.
            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Assert.Equal(600, XMain.instance.commonData.coin);
            // Two clips, as the row showed before the restart ("Clips 2/5").
            Assert.Equal(2, XMain.instance.commonData.GetGunClip(XGun.Type.Shotgun));
            Assert.Equal(2, XMain.instance.commonData.carriageLV);
            Run.Do("tap StoreBut");
            Run.Do("tap TabUpgradeBut");
            Assert.Contains("StoreListItem(Clone)/Name: Wagon LV3", Run.Do("look"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASpendThePointsServiceRefusesRefundsTheCoinsGrantsNothingAndShowsTheAlert()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.Do("tap StoreBut");
            // Set before the tap so that the Grenade spend is refused. The finally block clears it
            // even if finding the row throws.
            TapjoyPlugin.refuseSpends = true;
            string screen;
            try
            {
                // Finds the Grenade row by its name text and taps its buy button directly.
                XStoreListItem row = UnityEngine.Object.FindObjectsOfType<XStoreListItem>().First(r => r.m_name.Text == "Grenade");
                Host.Tap(row.m_buyBut);
                // The short wait lets the service's refusal arrive before the screen is read.
                screen = Run.Do("wait 0.2") + Run.Do("look");
            }
            finally
            {
                TapjoyPlugin.refuseSpends = false;
            }

            Assert.Contains("[alert] Error: Failed to connect server!", Run.Screen.ToString());
            // 2500 is the starting balance, so the refused price was given back in full.
            Assert.Contains("MenuManager/Pages/StorePage/Coins: 2500", screen);
            Assert.Contains("StoreListItem(Clone)/Ps: Grenade[#3799FF] Total 2/3", screen);
            Assert.DoesNotContain("WaitingAlert", screen);
            Assert.Equal(2, XMain.instance.commonData.grenade);
        }

        /// <summary>The points service's answer to a purchase reaches that purchase's handlers
        /// only: a refused one after a paid one, and a paid one after a refused one, tell only
        /// their own caller, for items and revives alike.</summary>
        [Fact]
        public void EachAnswerOfThePointsServiceTellsOnlyItsOwnPurchase()
        {
            Run.StartOnSavedData("coin=50000");
            XStore store = XMain.instance.commonData.store;
            // Slots 0–3 belong to items and 4–7 to revives. In each pair, the even slot counts the
            // paid handler and the odd slot counts the refused one. The first pair in each half is
            // the first purchase, the second pair is the later one.
            int[] told = new int[8];
            try
            {
                store.Buy(XStore.XItemID.Rifle, () => told[0]++, () => told[1]++);
                store.BuyRevive(10f, () => told[4]++, () => told[5]++);
                Run.Do("wait 0.2");
                TapjoyPlugin.refuseSpends = true;
                store.Buy(XStore.XItemID.Rifle, () => told[2]++, () => told[3]++);
                store.BuyRevive(10f, () => told[6]++, () => told[7]++);
                Run.Do("wait 0.2");
            }
            finally
            {
                TapjoyPlugin.refuseSpends = false;
            }
            // Trace: the paid Rifle fills slot 0 and the paid revive slot 4. The refused Rifle
            // fills slot 3 and the refused revive slot 7. No handler of the other purchase runs.
            Assert.Equal(new[] { 1, 0, 0, 1, 1, 0, 0, 1 }, told);

            // The same check in reverse order: refused purchases first, then paid ones.
            told = new int[8];
            TapjoyPlugin.refuseSpends = true;
            try
            {
                store.Buy(XStore.XItemID.Rifle, () => told[0]++, () => told[1]++);
                store.BuyRevive(10f, () => told[4]++, () => told[5]++);
                Run.Do("wait 0.2");
            }
            finally
            {
                TapjoyPlugin.refuseSpends = false;
            }
            store.Buy(XStore.XItemID.Rifle, () => told[2]++, () => told[3]++);
            store.BuyRevive(10f, () => told[6]++, () => told[7]++);
            Run.Do("wait 0.2");
            // Trace: the refused pair fills slots 1 and 5, and the paid pair fills slots 2 and 6.
            Assert.Equal(new[] { 0, 1, 1, 0, 0, 1, 1, 0 }, told);
        }

        [Fact]
        public void TooFewCoinsTakeNothingAndOpenTheCoinShopWithItsMessage()
        {
            // 250 coins is below the Rifle Ammo price, so the buy cannot go through.
            Run.StartOnSavedData("coin=250");
            Run.Do("tap StoreBut");
            Run.Buy("Rifle Ammo");

            string screen = Run.Do("look");
            Assert.Contains("Main/PurchaseWindow/Panel/Message: You don't have enough COINS. / Get more COINS?", screen);
            Assert.Contains("Main/PurchaseWindow/Panel/Coins: 250", screen);
            // The shop part of the window stays hidden until the player says yes.
            Assert.DoesNotContain("PurchaseWindow/Panel/Shop", screen);
            Assert.Equal(250, XMain.instance.commonData.coin);
            Assert.Equal(0, XMain.instance.commonData.GetGunClip(XGun.Type.Rifle));

            Run.Do("tap YesBut");
            // Tapping yes reveals the coin packs in the same window.
            Assert.Contains("Main/PurchaseWindow/Panel/Shop/Coin01: 10,000", Run.Do("look"));
            Run.Do("tap CloseBut");
            Run.Do("wait 0.5");
            Assert.DoesNotContain("PurchaseWindow", Run.Do("look"));
        }

        [Fact]
        public void FreeCoinsWhileGiftsAreLeftOpenTheGiftWindowWhichCallsTheCallerWhenItCloses()
        {
            Run.Start();
            Run.Do("wait 1");
            int closed = 0;
            // Opens the purchase window directly with a close callback. The counter records how
            // many times that callback runs.
            XMain.instance.m_purchaseWindow.ShowDir("Purchase COINS", 32, () => closed++);
            Run.Do("tap FreeCoinsBut");
            Run.Do("wait 0.5");
            string screen = Run.Do("look");
            Assert.DoesNotContain("PurchaseWindow", screen);
            Assert.Contains("Main/GiftWindow/Panel/Message: Free Coins", screen);
            // Moving on to the gift window does not count as closing, so the callback waits until
            // the gift window's own close.
            Assert.Equal(0, closed);

            Run.Do("tap CloseBut");
            Assert.Equal(1, closed);
        }

        [Fact]
        public void EnergyRechargesByWholePeriodsKeepingTheRestAndOneMoreIsBoughtWithCoins()
        {
            // 50 minutes ago: one period of 40 minutes has passed, the next ends in 30.
            DateTime then = DateTime.Now.AddMinutes(-50);
            // curDate is saved as year_month_day_hour_minute_second with unpadded numbers.
            Run.StartOnSavedData("totalEnergy=0", "curDate=" + then.Year + "_" + then.Month + "_" + then.Day + "_" + then.Hour + "_" + then.Minute + "_" + then.Second);
            Run.Do("tap StartBut");

            string machine = Run.Do("look");
            Assert.Single(Regex.Matches(machine, "Energy1/EnergyIcon\\(Clone\\)/Text: Energy"));
            // The timer shows 29 and some seconds because a few seconds pass after the 30 minutes
            // are worked out.
            Assert.Matches("EggMachineWindow/Panel/LeftTime1: Left Time: 29:[0-5][0-9]", machine);

            Run.Do("tap EnergyBut");
            Assert.Contains("PurchaseEnergyWindow/Panel/Coin01: 300", Run.Do("look"));
            Run.Do("tap Buy01But");
            Run.Do("wait 0.2");
            string bought = Run.Do("look");
            // 2500 − 300 = 2200: one energy bought at the Coin01 price.
            Assert.Contains("PurchaseEnergyWindow/Panel/Coins: 2,200", bought);
            // Two icons: the recharged energy plus the bought one.
            Assert.Equal(2, Regex.Matches(bought, "Energy1/EnergyIcon\\(Clone\\)/Text: Energy").Count);
            Assert.DoesNotContain("LeftTime1", bought);
            // Full now: one more and the refill are sold out; a larger maximum is still for sale.
            Assert.Contains("PurchaseEnergyWindow/Panel/SoldOut01/Text: Sold Out", bought);
            Assert.Contains("PurchaseEnergyWindow/Panel/SoldOut03/Text: Sold Out", bought);
            Assert.DoesNotContain("SoldOut02", bought);
            // Once sold out, the buy button is no longer shown, so the tap finds nothing.
            Assert.Contains("(no shown control named Buy01But)", Run.Do("tap Buy01But"));

            Run.End();
            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            // The bought energy and the lower balance both survive the restart.
            Assert.Equal(2, XMain.instance.commonData.totalEnergy);
            Assert.Equal(2200, XMain.instance.commonData.coin);
            Assert.Empty(Engine.Errors);
        }
    }
}
