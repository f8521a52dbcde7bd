// Stand-in for the Google Analytics plugin for Unity (GoogleAnalyticsV3): a plain component that logs each hit, and
// GoogleAnalyticsHost, a host-only record of each call with what the game handed it (not plugin API). Not Google's code.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public string bundleIdentifier;
    public string bundleVersion;
    public string productName;

    public void StartSession() { Hit("StartSession", productName, bundleVersion, bundleIdentifier); }
    public void LogScreen(string title) { Hit("LogScreen", title); }
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) { Hit("LogEvent", eventCategory, eventAction, eventLabel, value); }

    void Hit(params object[] hit)
    {
        Debug.Log("GA hit " + string.Join(" / ", hit));
        GoogleAnalyticsHost.Hits.Add(hit);
    }
}

public static class GoogleAnalyticsHost
{
    public static readonly List<object[]> Hits = new List<object[]>();
    public static void Reset() { Hits.Clear(); }
}
