/*
 * Keeps a button's interactability in step with ad availability and shows the ad when the button
 * is clicked. While the component is enabled, a coroutine polls AdManager about every tenth of a
 * second. Each poll combines whether an ad is loaded with whether the tag's timing allows one, and
 * applies the result to the button and the listed objects. Show re-checks right after requesting
 * the ad, so the button reflects the new state without waiting for the next poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    [RequireComponent(typeof(Button))]
    public class GuiAdManual : GuiAdBase
    {
        #region Fields

        /// <summary>
        /// Polling interval, in unscaled seconds.
        /// </summary>
        private const float AD_CHECK_DELAY = 0.1f;

        private Button button;
        private Coroutine adCheckCoroutine;
        [SerializeField] private List<GameObject> affectedObjects = new List<GameObject>();
        #endregion

        #region Editor

        public bool IsInteractionManaged = true;

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            button = GetComponent<Button>();
            // Added once in Awake rather than OnEnable, so re-enabling the component does not
            // stack duplicate click handlers.
            button.onClick.AddListener(OnButtonClick);
        }

        private void OnEnable()
        {
            // Starts disabled so the button cannot be clicked before the first availability check
            // runs; an unmanaged button keeps its state.
            if (IsInteractionManaged)
            {
                button.interactable = false;
            }

            adCheckCoroutine = StartCoroutine(AdCheckCoroutine());
        }

        private void OnDisable()
        {
            // Stops the poll so a disabled component does not keep querying AdManager.
            if (adCheckCoroutine != null)
            {
                StopCoroutine(adCheckCoroutine);
                adCheckCoroutine = null;
            }
        }

        private void OnButtonClick()
        {
            Show();
        }

        #endregion

        #region Help functions

        //////////////////////////////
        // SHOW
        //////////////////////////////
        public override void Show()
        {
            base.Show();

            UpdateButtonState();
        }

        //////////////////////////////
        // AD CHECK COROUTINE
        //////////////////////////////
        private IEnumerator AdCheckCoroutine()
        {
            // Starting at -1 makes the first loop pass check at once, because unscaled time is
            // never negative.
            float nextCheckTime = -1;
            while (true)
            {
                if (Time.unscaledTime > nextCheckTime)
                {
                    UpdateButtonState();
                    nextCheckTime = Time.unscaledTime + AD_CHECK_DELAY;
                }

                yield return null;
            }
        }

        //////////////////////////////
        // UPDATE STATE
        //////////////////////////////
        private void UpdateButtonState()
        {
            // Checks only the preferred network when showing is restricted to it, matching the
            // request Show will make.
            var network = ShowOnlyPreffered ? PrefferedNetwork : TypeOfAdNetwork.Any;
            bool isAvailible = AdManager.Instance.HasAd(AdType, network);
            isAvailible &= AdManager.Instance.IsRelaxed(AdTag); // #TAG: [CHECK AD SHOW TIMINGS]

            if (!IsInteractionManaged)
            {
                return;
            }

            button.interactable = isAvailible;
            for (int i = 0; i < affectedObjects.Count; i++)
            {
                affectedObjects[i].SetActive(isAvailible);
            }
        }
        #endregion
    }
}
