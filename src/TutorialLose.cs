/*
 * Shows the first-loss tutorial on Awake until its flag is stored, and each ShowTutorial call
 * makes sure the label has a LeanLocalizedText and refreshes it with the TutorialFirstLoose
 * phrase.
 */
using UnityEngine;
using TALVANIX;
using UnityEngine.UI;

public class TutorialLose : MonoBehaviour {

    public GameObject Tutorial;
    public Text Txt;

    void Awake() {
        if (!EncryptedPrefs.GetBool("IsLoseTutorialWasShown"))
            ShowTutorial(true);
    }

    public void ShowTutorial(bool status) {
        Tutorial.SetActive(status);
        EncryptedPrefs.SetBool("IsLoseTutorialWasShown", !status);
        Txt.GetOrAddComponent<LeanLocalizedText>();
        var ltm = Txt.GetComponent<LeanLocalizedText>();
        ltm.PhraseName = "TutorialFirstLoose";
        ltm.UpdateLocalization();
    }

}
