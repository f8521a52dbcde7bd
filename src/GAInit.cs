/*
 * Starts a Google Analytics session once, when the component starts.
 */
using UnityEngine;
using TALVANIX;

public class GAInit : MonoBehaviour {
    public GoogleAnalyticsV3 googleAnalytics;
    
    void Start() {
        googleAnalytics.StartSession();
    }

    void Update() {
    }
}
