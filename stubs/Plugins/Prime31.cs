// Stand-ins for the Prime31 Android plugins (Facebook, Flurry, AdMob): these are sign-in,
// analytics and ad services of the phone, which can't be had here. A Facebook login succeeds
// on the next frame and a post is printed on the screen output; Flurry events and AdMob
// banners are printed on standard error through Debug.Log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace P31
{
    /// <summary>Called when a Graph request ends: an error text, or null, and the result.</summary>
    public delegate void FacebookCompletionHandler(string error, object result);
}

public static class FacebookAndroid
{
    private static bool s_session;

    public static void init() { }

    public static bool isSessionValid() { return s_session; }

    /// <summary>The login leaves the game for Facebook's own page; on the next frame the player
    /// is back, the session is open and sessionOpenedEvent is raised.</summary>
    public static void login()
    {
        Engine.NextFrame(() =>
        {
            Engine.LeaveAndComeBack();
            s_session = true;
            FacebookManager.RaiseSessionOpened();
        });
    }

    public static void logout() { s_session = false; }
}

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;

    internal static void RaiseSessionOpened()
    {
        if (sessionOpenedEvent != null) sessionOpenedEvent();
    }
}

public class Facebook
{
    private static readonly Facebook s_instance = new Facebook();

    public static Facebook instance { get { return s_instance; } }

    /// <summary>Every post made, in order.</summary>
    public readonly List<string> posts = new List<string>();

    public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, P31.FacebookCompletionHandler completionHandler)
    {
        posts.Add(message);
        Engine.Output.WriteLine("[facebook] " + message.Replace("\n", " ") + " <" + link + "> " + caption);
        if (completionHandler != null) Engine.NextFrame(() => completionHandler(null, message));
    }
}

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool enableLogging, bool testMode) { Debug.Log("[flurry] session started"); }

    public static void onEndSession() { Debug.Log("[flurry] session ended"); }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> kv in parameters) pairs.Add(kv.Key + "=" + kv.Value);
        Debug.Log("[flurry] " + eventName + " " + string.Join(" ", pairs.ToArray()));
    }
}

public enum AdMobAndroidAd { smartBanner, MMA }

public enum AdMobAdPlacement { TopCenter, BottomCenter, ResultWindow }

public static class AdMobAndroid
{
    /// <summary>Whether a banner is up.</summary>
    public static bool bannerShown { get; private set; }

    public static void init(string publisherId) { }

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        bannerShown = true;
        Debug.Log("[admob] banner " + type + " at " + placement);
    }

    public static void hideBanner(bool shouldHide)
    {
        bannerShown = !shouldHide;
        Debug.Log("[admob] banner " + (shouldHide ? "hidden" : "shown"));
    }
}
