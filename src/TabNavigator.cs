using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabNavigator : MonoBehaviour
{
    public bool DontSkipButton;

    private EventSystem system;

    private void Start()
    {
        system = EventSystem.current;
    }

    private void Update()
    {
        if (system.currentSelectedGameObject == null)
        {
            return;
        }

        // Return, Tab or keypad Enter move down the Selectable navigation; holding Left Shift
        // moves up.
        if ((Input.GetKeyDown(KeyCode.Return))
            || (Input.GetKeyDown(KeyCode.Tab))
            || (Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            Selectable next;

            if (Input.GetKey(KeyCode.LeftShift))
            {
                next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            }
            else
            {
                next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            }

            if (next == null)
            {
                return;
            }

            var inputfield = next.GetComponent<InputField>();
            if (inputfield != null)
            {
                inputfield.OnPointerClick(new PointerEventData(system)); //if it's an input field, also set the text caret
            }

            var button = next.GetComponent<Button>();
            if (button != null)
            {
                // By default a button target is stepped over to the next one in the same direction;
                // only one button is skipped and the new target is not checked again.
                if (DontSkipButton == false)
                {
                    next = Input.GetKey(KeyCode.LeftShift) ? button.FindSelectableOnUp() : button.FindSelectableOnDown();
                    if (next == null)
                    {
                        return;
                    }
                }
                else
                {
                    // With DontSkipButton, landing on a button also clicks it.
                    button.onClick.Invoke();
                }
            }
            system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
        }
    }
}
