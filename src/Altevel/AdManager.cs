/*
 * Applies ad rules in front of whichever ad providers are attached as components to the same
 * object. ShowAd and HasAd skip non-rewarded ads when the encrypted "IsAdDisabled" flag is set.
 * ShowAd also spaces out each tag's shows by its configured interval. The per-tag time of the last
 * show lives in lastShowTimes, and is set only when a provider reports that it showed the ad.
 * Banners go through an IBannerProvider component on the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    public class AdManager : Singleton<AdManager>
    {
        /// <summary>
        /// Tags that have no entry here are never throttled; if a tag appears twice, only its first
        /// entry counts.
        /// </summary>
        public List<AdTagTiming> ShowTimings = new List<AdTagTiming>();

        private readonly Dictionary<string, float> lastShowTimes = new Dictionary<string, float>();

        private static bool IsAdFree
        {
            get { return EncryptedPrefs.GetBool("IsAdDisabled"); }
        }

        public void ShowAd(TypeOfAd adType, TypeOfAdNetwork network, string tag = "", bool onlyPreferred = false)
        {
            // Rewarded ads bypass the ad-free flag, but every ad type is still throttled by its
            // tag.
            if ((adType != TypeOfAd.Rewarded && IsAdFree) || !IsRelaxed(tag))
            {
                return;
            }

            var provider = FindProvider(adType, network, onlyPreferred);
            // A provider returning false leaves the tag's last show time unchanged, so a failed
            // show does not start the interval.
            if (provider != null && provider.ShowAd(adType))
            {
                lastShowTimes[tag] = Time.unscaledTime;
            }
        }

        public bool HasAd(TypeOfAd adType, TypeOfAdNetwork network)
        {
            // This passes onlyPreferred as true, so with a specific network it reports only that
            // network's ads and never the fallback that ShowAd may use.
            return (adType == TypeOfAd.Rewarded || !IsAdFree) && FindProvider(adType, network, true) != null;
        }

        public bool IsRelaxed(string tag)
        {
            var timing = ShowTimings.Find(t => t.Tag == tag);
            float lastShowTime;
            // The interval is measured in unscaled seconds, so pausing time does not stall it. For
            // example, with Interval 60 and a show at 100 s, the tag is refused at 130 s and
            // allowed again at 160 s.
            return timing == null || !lastShowTimes.TryGetValue(tag, out lastShowTime) || Time.unscaledTime - lastShowTime >= timing.Interval;
        }

        public void ShowBanner(TypeOfBannerPosition position)
        {
            var banner = GetComponent<IBannerProvider>();
            // Unlike ShowBanner, HideBanner ignores the ad-free flag, so a banner can still be
            // hidden after ads are disabled.
            if (banner != null && !IsAdFree)
            {
                banner.ShowBanner(position);
            }
        }

        public void HideBanner()
        {
            var banner = GetComponent<IBannerProvider>();
            if (banner != null)
            {
                banner.HideBanner();
            }
        }

        private AdProviderBase FindProvider(TypeOfAd adType, TypeOfAdNetwork network, bool onlyPreferred)
        {
            var providers = GetComponents<AdProviderBase>();
            // Providers are tried in component order. TypeOfAdNetwork.Any matches every provider.
            var provider = providers.FirstOrDefault(p => (network == TypeOfAdNetwork.Any || p.AdNetwork == network) && p.HasAd(adType));
            // With no match on the requested network and onlyPreferred false, this falls back to
            // the first provider of any network that has the ad.
            return provider != null || onlyPreferred ? provider : providers.FirstOrDefault(p => p.HasAd(adType));
        }

        [Serializable]
        public class AdTagTiming
        {
            public string Tag;
            public float Interval;
        }
    }
}
