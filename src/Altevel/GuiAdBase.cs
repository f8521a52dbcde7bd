/*
 * Base ad trigger that passes its inspector-set ad type, preferred network, tag and preferred-only
 * flag to AdManager.ShowAd. Subclasses decide when Show runs.
 */
using UnityEngine;

// #TAG: [CHECK AD SHOW TIMINGS]

namespace Altevel
{
    public class GuiAdBase : MonoBehaviour
    {
        public TypeOfAd AdType = TypeOfAd.Interstitial;
        public TypeOfAdNetwork PrefferedNetwork = TypeOfAdNetwork.Any;
        public bool ShowOnlyPreffered;

        [Tooltip ("This tag is used for checking AD Show Timings by AdManager when IsAvailible(), IsRelaxed and ShowAd called.")]
        public string AdTag = string.Empty;
        #region Public

        public virtual void Show()
        {
            AdManager.Instance.ShowAd(AdType, PrefferedNetwork, AdTag, ShowOnlyPreffered);
        }
        #endregion
    }
}
