/*
 * Base class that makes a UI object receive click, press, release, enter, exit and scroll events
 * from the EventSystem. Each handler is an empty virtual method, so subclasses override only what
 * they need. The object stays a target for all six events either way.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TALVANIX.Gui_2
{
    public class GuiBlock : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler, IScrollHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnScroll(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
