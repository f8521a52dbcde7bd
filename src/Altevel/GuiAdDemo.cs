/*
 * Draws two immediate-mode buttons every frame that request a rewarded or an interstitial ad from
 * any network.
 */
using UnityEngine;

namespace Altevel
{
    public class GuiAdDemo : MonoBehaviour
    {
        #region MonoBehaviour

        private void OnGUI()
        {
            GUI.skin.button.fontSize = (int)(0.05f * Screen.height);

            var rect = new Rect(
                0.1f * Screen.width,
                0.9f * Screen.height,
                0.4f * Screen.width,
                0.1f * Screen.height);

            // The negative offset moves the second button up. At a height of 1000 px the first
            // button sits at y 900 and the second at 750.
            var offset = -rect.height * 1.5f;

            if (GUI.Button(rect, "Show Rewarded"))
            {
                AdManager.Instance.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.Any);
            }
            rect.y += offset;

            if (GUI.Button(rect, "Show Interstitial"))
            {
                AdManager.Instance.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any);
            }
        }
        #endregion
    }
}
