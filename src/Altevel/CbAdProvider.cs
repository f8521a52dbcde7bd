#if USE_CHARTBOOST
using UnityEngine;

namespace Altevel
{
    public class CbAdProvider : AdProviderBase, IAdProvider
    {
        [TextArea(1, 1)]
        public string AppKeyAndroid = string.Empty;

        [TextArea(1, 2)]
        public string AppSignAndroid = string.Empty;

        [TextArea(1, 1)]
        public string AppKeyIOS = string.Empty;

        [TextArea(1, 2)]
        public string AppSignIOS = string.Empty;

        public override TypeOfAdNetwork AdNetwork { get { return TypeOfAdNetwork.Chartboost; } }

        public override bool ShowAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("CB");
            return false;
        }

        public override bool HasAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("CB");
            return false;
        }

        public override void CacheAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("CB");
        }
    }
}
#endif
