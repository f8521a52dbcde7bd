/*
 * Shows the hot-seat tutorial on Awake until its flag is stored, which only a ShowTutorial(false)
 * call does; QuickStart fires the quick start button's click handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

public class TutorialHotseat : MonoBehaviour {

    public GameObject Tutorial;
    public GameObject QuickStartButton;

    void Awake() {
        if (!EncryptedPrefs.GetBool("IsHotSeatTutorialWasShown"))
            ShowTutorial(true);
    }

    public void ShowTutorial(bool status) {
        Tutorial.SetActive(status);
        EncryptedPrefs.SetBool("IsHotSeatTutorialWasShown", !status);
    }

    public void QuickStart() {
        QuickStartButton.GetComponent<Button>().onClick.Invoke();
    }
}
