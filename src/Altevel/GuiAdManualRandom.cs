/*
 * On each button click, shows the configured ad only with the configured probability.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    [RequireComponent(typeof(Button))]
    public class GuiAdManualRandom : GuiAdBase
    {
        #region Fields

        private Button button;
        #endregion

        #region Editor

        [Range(0f, 1f)]
        public float Probability = 0.5f;
        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            float val = Random.value;
            // Random.value lies in [0,1]. Probability 0 never shows, and 0.5 shows on about half
            // the clicks.
            if (val < Probability)
            {
                Show();
            }
        }
        #endregion
    }
}
