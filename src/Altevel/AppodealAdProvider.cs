#if USE_APPODEAL
using System.Collections.Generic;
using UnityEngine;

namespace Altevel
{
    public class AppodealAdProvider : AdProviderBase, IBannerProvider
    {
        #region Fields

        [TextArea(1, 2)]
        public string AppKeyAndroid = string.Empty;

        [TextArea(1, 2)]
        public string AppKeyIOS = string.Empty;

        [Tooltip("Available parameters: " +
            "\r\namazon_ads, " +
            "\r\napplovin, " +
            "\r\nchartboost, " +
            "\r\nmopub, " +
            "\r\nunity_ads, " +
            "\r\nmailru, " +
            "\r\nfacebook, " +
            "\r\nadcolony, " +
            "\r\nvungle, " +
            "\r\nliverail, " +
            "\r\nyandex, " +
            "\r\nstartapp, " +
            "\r\ninmobi, " +
            "\r\navocarrot, " +
            "\r\nflurry, " +
            "\r\npubnative.")]
        public List<string> DiasbledNetworks = new List<string>();

        #endregion Editor

        #region Properties

        public override TypeOfAdNetwork AdNetwork { get { return TypeOfAdNetwork.Appodeal; } }

        #endregion Properties

        #region Public

        public override bool HasAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("APPODEAL");
            return false;
        }

        public override void CacheAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("APPODEAL");
        }

        public override bool ShowAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("APPODEAL");
            return false;
        }

        #region DELEGATES

        #region Banner callback methods

        public void onBannerLoaded()
        {
        }

        public void onBannerFailedToLoad()
        {
        }

        public void onBannerShown()
        {
        }

        public void onBannerClicked()
        {
        }

        #endregion

        #region Interstitial callback methods

        public void onInterstitialLoaded()
        {
        }

        public void onInterstitialFailedToLoad()
        {
        }

        public void onInterstitialShown()
        {
        }

        public void onInterstitialClosed()
        {
            OnAdEnded(this, TypeOfAd.Interstitial);
        }

        public void onInterstitialClicked()
        {
        }
        #endregion

        #region Video callback methods

        public void onVideoLoaded()
        {
        }

        public void onVideoFailedToLoad()
        {
        }

        public void onVideoShown()
        {
        }

        public void onVideoClosed()
        {
            OnAdEnded(this, TypeOfAd.Interstitial);
        }

        public void onVideoFinished()
        {
        }

        #endregion

        #region Rewarded callback methods

        public void onRewardedVideoLoaded()
        {
        }

        public void onRewardedVideoFailedToLoad()
        {
        }

        public void onRewardedVideoShown()
        {
            OnAdBegan(this, TypeOfAd.Rewarded);
        }

        public void onRewardedVideoClosed()
        {
            OnAdEnded(this, TypeOfAd.Rewarded);
        }

        public void onRewardedVideoFinished(int amount, string rewardInfo)
        {
            OnRewardedCompleted(this, amount, rewardInfo);
        }
        #endregion

        #endregion
        #endregion
        #region BANNER

        public void ShowBanner(TypeOfBannerPosition position)
        {
            HandleNetworkNotDefined("APPODEAL");
        }

        public void HideBanner()
        {
            HandleNetworkNotDefined("APPODEAL");
        }
        #endregion
    }
}
#endif
