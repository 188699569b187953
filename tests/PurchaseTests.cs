/*
 * Opens the purchase window with a message, a number and a close callback, then taps two pack
 * buttons. The first is tapped without a paid billing result: it alerts that the purchase was not
 * completed and leaves the coins and showAd as they were. The second is tapped after
 * XBilling.PayNextForTest, which adds 30,000 coins and turns showAd off. Closing the window must
 * run the callback that was passed to ShowDir.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PurchaseTests
    {
        [Fact]
        public void ACoinPackAddsCoinsOnlyWhenBillingPaysAndClosingCallsTheCaller()
        {
            Run.Start();
            Run.Do("wait 1");
            int coins = XMain.instance.commonData.coin;
            bool closed = false;
            XMain.instance.m_purchaseWindow.ShowDir("Get more COINS", 24, () => closed = true);
            Assert.Contains("PurchaseWindow/Panel/Message: Get more COINS", Run.Do("look"));

            Assert.Contains("[alert] Purchase: The purchase was not completed.", Run.Do("tap Buy01But") + Run.Do("wait 0.1"));
            Assert.Equal(coins, XMain.instance.commonData.coin);
            Assert.True(XMain.instance.globalSetting.showAd);

            // Paid (only a test can make billing pay): the pack's coins, and the ads go.
            XBilling.PayNextForTest();
            Assert.Contains("[alert] Thank You!: You got 30,000 Coins.", Run.Do("tap Buy02But") + Run.Do("wait 0.1"));
            Assert.Equal(coins + 30000, XMain.instance.commonData.coin);
            Assert.False(XMain.instance.globalSetting.showAd);

            Run.Do("tap CloseBut");
            Assert.True(closed);
        }
    }
}
