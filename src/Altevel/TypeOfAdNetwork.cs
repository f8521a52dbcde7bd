/*
 * Ad networks, where Any matches every provider in AdManager's search.
 */
namespace Altevel
{
    public enum TypeOfAdNetwork { Any, UnityAds, Appodeal, Chartboost }
}
