// Stand-ins for the phone's own services: the native alert and vibrate bridge, the Tapjoy
// points and ads service, and the app-store billing. None of them can be had here. An alert is
// printed on the screen output; a Tapjoy spend is confirmed on the next frame unless a test
// makes it refuse; billing always answers unpaid, unless a test's own call makes it pay.
using System;
using UnityEngine;

public static class XCocosPlayPlugin
{
    public static void ShowAlertBox(string title, string message) { Engine.Output.WriteLine("[alert] " + title + ": " + message); }

    public static void Shake(int milliseconds) { Debug.Log("[vibrate] " + milliseconds + " ms"); }
}

public static class TapjoyPlugin
{
    public delegate void PointsDelegate(int total);

    private static int s_total;

    /// <summary>Set by a test: the service refuses every spend from then on.</summary>
    public static bool refuseSpends;

    public static int total { get { return s_total; } }

    public static void AwardTapPoints(int amount, PointsDelegate ok, Action<string> fail)
    {
        Engine.NextFrame(() =>
        {
            s_total += amount;
            if (ok != null) ok(s_total);
        });
    }

    public static void SpendTapPoints(int amount, PointsDelegate ok, Action<string> fail)
    {
        Engine.NextFrame(() =>
        {
            if (refuseSpends)
            {
                if (fail != null) fail("refused");
                return;
            }
            s_total -= amount;
            if (ok != null) ok(s_total);
        });
    }

    public static void ShowOffers() { Debug.Log("[tapjoy] offer wall"); }

    public static void GetFullScreenAd(Action<bool> done)
    {
        Debug.Log("[tapjoy] full-screen ad");
        if (done != null) Engine.NextFrame(() => done(true));
    }
}

public static class XBilling
{
    public delegate void PurchaseDelegate(string productId, bool paid);

    private static bool s_payNext;

    /// <summary>Only a test calls this: the next purchase is paid.</summary>
    public static void PayNextForTest() { s_payNext = true; }

    /// <summary>Asks the store for a product; the answer comes on the next frame.</summary>
    public static void Purchase(string productId, PurchaseDelegate done)
    {
        bool paid = s_payNext;
        s_payNext = false;
        Debug.Log("[billing] " + productId + (paid ? " paid" : " not paid"));
        Engine.NextFrame(() => done(productId, paid));
    }
}
