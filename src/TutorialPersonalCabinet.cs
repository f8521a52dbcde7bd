/*
 * Shows the personal cabinet tutorial on Awake only once the start and multiplayer tutorial flags
 * are stored and its own flag is not; only ShowPersonalCabinetTutorial(false) stores that flag.
 */
using UnityEngine;
using TALVANIX;

public class TutorialPersonalCabinet : MonoBehaviour {

    public GameObject PersonalCabinetTutorial;

    void Awake() {
        if (EncryptedPrefs.GetBool("IsStartTutorialWasShown") &&
            EncryptedPrefs.GetBool("IsMultiplayerTutorialWasShown") &&
            !EncryptedPrefs.GetBool("IsPersonalCabinetTutorialWasShown"))
                ShowPersonalCabinetTutorial(true);
    }
    
    public void ShowPersonalCabinetTutorial(bool status) {
        PersonalCabinetTutorial.SetActive(status);
        EncryptedPrefs.SetBool("IsPersonalCabinetTutorialWasShown", !status);
    }

}
