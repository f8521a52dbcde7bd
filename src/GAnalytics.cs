/*
 * Singleton, built from a resource prefab, that fills the analytics component's bundle identifier,
 * version and product name from Application before starting a session.
 */
using TALVANIX;
using UnityEngine;

[SingletonPrefab("[Resource]GAnalytics")]
public class GAnalytics : Singleton<GAnalytics>
{
    private GoogleAnalyticsV3 analytics;

    public GoogleAnalyticsV3 Analytics { get { return this.GetComponent(ref analytics); } }

    protected override void Awake()
    {
        base.Awake();

        Analytics.bundleIdentifier = Application.bundleIdentifier;
        Analytics.bundleVersion = Application.version;
        Analytics.productName = Application.productName;
        Analytics.StartSession();        
    }
}
