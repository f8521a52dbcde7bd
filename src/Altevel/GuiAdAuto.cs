/*
 * Calls the inherited ad Show when the component is enabled, optionally after a delay, when it is
 * disabled, or in both cases.
 */
using System.Collections;
using UnityEngine;

namespace Altevel
{
    public class GuiAdAuto : GuiAdBase
    {
        public bool ShowOnEnable = true;
        public bool ShowOnDisable;
        public float Delay;

        #region MonoBehaviour

        private void OnEnable()
        {
            if (!ShowOnEnable)
            {
                return;
            }

            // A zero or negative delay shows the ad on the same frame, and a positive one starts a
            // waiting coroutine.
            if (Delay <= 0)
            {
                Show();
            }
            else
            {
                StartCoroutine(ShowCoroutine(Delay));
            }
        }

        private void OnDisable()
        {
            if (ShowOnDisable)
            {
                Show();
            }
        }
        #endregion

        #region Help functions

        //////////////////////////////
        // SHOW COROUTINE
        //////////////////////////////
        private IEnumerator ShowCoroutine(float delay)
        {
            // Unscaled time keeps the countdown running while timeScale is zero. With delay 2 and
            // a start at 10, Show fires on the first frame after 12.
            var showTime = Time.unscaledTime + delay;
            while (true)
            {
                if (Time.unscaledTime > showTime)
                {
                    Show();
                    yield break;
                }
                yield return null;
            }
        }
        #endregion
    }
}
