// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad service whose ads finish at once. Not Unity's code.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; internal set; }

        /// <summary>
        /// testMode is ignored here, whereas Unity Ads uses it to show test ads instead of live
        /// ones.
        /// </summary>
        public static void Initialize(string appId, bool testMode)
        {
            Debug.Log("Advertisement: initialized '" + appId + "'");
            isInitialized = true;
        }

        public static bool IsReady(string zoneId) { return isInitialized; }

        public static void Show(string zoneId, ShowOptions options)
        {
            var result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Advertisement: ad in zone '" + zoneId + "' " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }

    /// Host-only reset (not Unity API).
    public static class AdvertisementHost
    {
        public static void Reset() { Advertisement.isInitialized = false; }
    }
}
