/*
 * The kinds of ad: interstitial or rewarded, where rewarded ads skip the ad-free flag.
 */
namespace Altevel
{
    public enum TypeOfAd { Interstitial, Rewarded }
}
