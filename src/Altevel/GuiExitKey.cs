/*
 * Exposes ExitKeyQuit's show and delayed-hide window calls as instance methods that UI events can
 * target.
 */
using UnityEngine;

namespace Altevel
{
    public class GuiExitKey : MonoBehaviour
    {
        #region Editor

        #endregion

        #region MonoBehaviour

        //////////////////////////////
        // SHOW & HIDE
        //////////////////////////////
        public void Show(GameObject go)
        {
            ExitKeyQuit.Instance.WindowShow(go);
        }

        // убрать текущее окно
        public void Hide(float delay)
        {
            // Hides whatever popup is on top of the stack, which is not necessarily the window
            // this component belongs to.
            ExitKeyQuit.Instance.WindowHideDelay(delay);
        }
        #endregion
    }
}
