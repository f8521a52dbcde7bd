/*
 * Base component for one ad network's provider, which AdManager queries through HasAd and ShowAd.
 * Subclasses report ad start, ad end and rewards by calling the protected On* helpers, which raise
 * the public events. Log messages appear only when IsLogEnabled is set, while the two warning
 * helpers always log.
 */
using System;
using UnityEngine;

namespace Altevel
{
    public abstract class AdProviderBase : MonoBehaviour
    {
        /// <summary>
        /// This gates only Log and the LogShowAd* helpers; HandleShowAdNotImplemented and
        /// HandleNetworkNotDefined warn regardless.
        /// </summary>
        public bool IsLogEnabled;

        public event Action<AdProviderBase, TypeOfAd> AdBegan;
        public event Action<AdProviderBase, TypeOfAd> AdEnded;
        /// <summary>
        /// The event carries the provider, a reward amount and a reward description string.
        /// </summary>
        public event Action<AdProviderBase, int, string> RewardedCompleted;

        public abstract TypeOfAdNetwork AdNetwork { get; }

        public abstract bool HasAd(TypeOfAd adType);

        public abstract void CacheAd(TypeOfAd adType);

        /// <summary>
        /// Returning true tells AdManager the ad was shown, and AdManager then starts that tag's
        /// interval.
        /// </summary>
        public abstract bool ShowAd(TypeOfAd adType);

        protected void Log(string format, params object[] args)
        {
            if (IsLogEnabled)
            {
                KLogger.Log(format, args);
            }
        }

        protected void LogShowAdBegin(TypeOfAd adType)
        {
            Log("'{0}' ShowAd '{1}' begin.", this, adType);
        }

        protected void LogShowAdAbort(TypeOfAd adType)
        {
            Log("'{0}' ShowAd '{1}' aborted: no ad available.", this, adType);
        }

        protected void LogShowAdEnded(TypeOfAd adType, bool isShown)
        {
            Log("'{0}' ShowAd '{1}' ended, shown: {2}.", this, adType, isShown);
        }

        protected void HandleShowAdNotImplemented(TypeOfAd adType)
        {
            KLogger.LogWarning("'{0}' can't show '{1}' ad: not implemented on this platform.", this, adType);
        }

        protected void HandleNetworkNotDefined(string network)
        {
            KLogger.LogWarning("'{0}' ad network '{1}' is not defined in this build.", this, network);
        }

        /// <summary>
        /// The provider is passed in rather than taken from this, so a subclass decides which
        /// provider the listeners see. The null check lets the event be raised when nothing has
        /// subscribed.
        /// </summary>
        protected void OnAdBegan(AdProviderBase provider, TypeOfAd adType)
        {
            if (AdBegan != null)
            {
                AdBegan(provider, adType);
            }
        }

        protected void OnAdEnded(AdProviderBase provider, TypeOfAd adType)
        {
            if (AdEnded != null)
            {
                AdEnded(provider, adType);
            }
        }

        protected void OnRewardedCompleted(AdProviderBase provider, int amount, string rewardInfo)
        {
            if (RewardedCompleted != null)
            {
                RewardedCompleted(provider, amount, rewardInfo);
            }
        }
    }
}
