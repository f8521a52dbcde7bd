/*
 * Carousel that cycles through the child game previews, shows each one's sprite and opens the
 * matching store page when the image is tapped. The current index wraps at both ends.
 * OpenReference finds the preview again by comparing sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Altevel;

namespace Altevel
{
    public class UIOurGamesPopup : MonoBehaviour
    {
        private UIGamePreview[] previews;
        private int current;

        public Image GameImage;
        public Button GameButton;
        public Button NextButton;
        public Button PreviousButton;

        private void Awake()
        {
            // Collected once, in hierarchy order, which sets the carousel order. At least one
            // preview is needed, because SetSprite indexes the array directly.
            previews = GetComponentsInChildren<UIGamePreview>();

            NextButton.onClick.AddListener(NextClick);
            PreviousButton.onClick.AddListener(PreviousClick);
            GameButton.onClick.AddListener(OpenReference);

            SetSprite(current);
        }

        private void NextClick()
        {
            current++;
            // With 3 previews, index 2 advances to 3 and wraps to 0.
            if (current == previews.Length)
                current = 0;

            SetSprite(current);
        }

        private void PreviousClick()
        {
            current--;
            if (current == -1)
                current = previews.Length - 1;

            SetSprite(current);
        }

        private void SetSprite(int index)
        {
            GameImage.sprite = previews[index].GameSprite;
        }

        private void OpenReference()
        {
            // Returns the first preview whose sprite matches, so previews that share a sprite all
            // open the first one's page.
            var preview = previews.Where(uiGamePreview => uiGamePreview.GameSprite == GameImage.sprite).First();
            // A BundleId equal to the company name marks an entry that opens the developer page
            // instead of an app page.
            if (preview.BundleId == Application.companyName)
            {
                AboutUs.OpenCompanyPage(Application.companyName);
            }
            else
            {
                AboutUs.OpenBundlePage(preview.BundleId);
            }
        }
    }
}
