#if USE_UNITY_ADS
using UnityEngine.Advertisements;

namespace Altevel
{
    public class UnityAdProvider : AdProviderBase, IAdProvider
    {
        #region Fields

        public const string INTERSTITIAL_ZONE = "defaultZone";
        public const string REWARDED_ZONE = "rewardedVideoZone";
        public string AppIdAndroid = string.Empty;
        public string AppIdIOS = string.Empty;
        #endregion

        #region Properties

        public override TypeOfAdNetwork AdNetwork { get { return TypeOfAdNetwork.UnityAds; } }

        public string AppId { get { return AppIdAndroid; } }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            if (!Advertisement.isSupported)
            {
                return;
            }

            Advertisement.Initialize(AppId, IsLogEnabled);
        }
        #endregion

        #region Override

        public override void CacheAd(TypeOfAd adType)
        {
            // Guide states that load is happening automatically, so we don't need to call it explicitly.
            // https://unityads.unity3d.com/help/Unity/Integration%20Guide%20-%20Unity#implementing_the_ad_system
        }

        public override bool HasAd(TypeOfAd adType)
        {
            if (Advertisement.isSupported)
            {
                return Advertisement.IsReady(ToUnityZone(adType));
            }
            return false;
        }

        public override bool ShowAd(TypeOfAd adType)
        {
            LogShowAdBegin(adType);

            if (!Advertisement.isSupported)
            {
                HandleShowAdNotImplemented(adType);
                return false;
            }

            var isAvailable = HasAd(adType);
            if (!isAvailable)
            {
                CacheAd(adType);

                LogShowAdAbort(adType);
                return isAvailable;
            }

            var options = new ShowOptions();
            switch (adType)
            {
                case TypeOfAd.Interstitial:
                    options.resultCallback = HandleInterstitialCallback;
                    break;
                case TypeOfAd.Rewarded:
                    options.resultCallback = HandleRewardedCallback;
                    break;
                default:
                    return false;
            }

            var zone = ToUnityZone(adType);
            Advertisement.Show(zone, options);
            OnAdBegan(this, adType);

            LogShowAdEnded(adType, true);
            return true;
        }

        //////////////////////////////
        // HANDLERS
        //////////////////////////////
        private void HandleInterstitialCallback(ShowResult result)
        {
            OnAdEnded(this, TypeOfAd.Interstitial);

            switch (result)
            {
                case ShowResult.Finished:
                    Log("'{0}' Interstitial Video completed.", this);
                    break;
                case ShowResult.Skipped:
                    Log("'{0}' Interstitial Video skipped.", this);
                    break;
                case ShowResult.Failed:
                    Log("'{0}' Interstitial Video failed to show.", this);
                    break;
            }
        }

        private void HandleRewardedCallback(ShowResult result)
        {
            OnAdEnded(this, TypeOfAd.Rewarded);

            switch (result)
            {
                case ShowResult.Finished:
                    OnRewardedCompleted(this, 0, "UnityRewarded");
                    Log("'{0}' Rewarded Video completed.", this);
                    break;
                case ShowResult.Skipped:
                    Log("'{0}' Rewarded Video skipped.", this);
                    break;
                case ShowResult.Failed:
                    Log("'{0}' Rewarded Video failed to show.", this);
                    break;
            }
        }
        #endregion

        #region Help functions

        private static string ToUnityZone(TypeOfAd adType)
        {
            switch (adType)
            {
                case TypeOfAd.Interstitial:
                    return INTERSTITIAL_ZONE;
                case TypeOfAd.Rewarded:
                    return REWARDED_ZONE;
                default:
                    KLogger.LogError("'UnityAdProvider' ToUnityZone can't convert AdType '{0}'", adType);
                    return string.Empty;
            }
        }
        #endregion
    }
}
#endif
