// Stand-in for the Google Analytics plugin for Unity (GoogleAnalyticsV3): a plain component that logs each hit, and
// GoogleAnalyticsHost, a host-only record of the hits (not plugin API). Not Google's code.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public string bundleIdentifier;
    public string bundleVersion;
    public string productName;

    public void StartSession() { Hit("session start: " + productName + " " + bundleVersion + " (" + bundleIdentifier + ")"); }
    public void LogScreen(string title) { Hit("screen: " + title); }
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) { Hit("event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value); }

    void Hit(string hit)
    {
        Debug.Log("GA hit " + hit);
        GoogleAnalyticsHost.Hits.Add(hit);
    }
}

public static class GoogleAnalyticsHost
{
    public static readonly List<string> Hits = new List<string>();
    public static void Reset() { Hits.Clear(); }
}
