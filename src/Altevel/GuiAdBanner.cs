/*
 * Shows a banner at the chosen position when enabled and hides it when disabled. With automatic
 * behaviour off, Show and Hide must be called by hand.
 */
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    public class GuiAdBanner : MonoBehaviour
    {
        public bool IsAutomaticBehaviour = true;
        public TypeOfBannerPosition Position;

        #region MonoBehaviour

        private void OnEnable()
        {
            if (IsAutomaticBehaviour)
            {
                Show();
            }
        }

        private void OnDisable()
        {
            if (IsAutomaticBehaviour)
            {
                Hide();
            }
        }

        #endregion

        public void Show()
        {
            AdManager.Instance.ShowBanner(Position);
        }

        public void Hide()
        {
            // Checked first because OnDisable can run during teardown, after the AdManager has
            // already been destroyed.
            if (SingletonUtils.IsExist<AdManager>())
            {
                AdManager.Instance.HideBanner();
            }
        }
    }
}
