/*
 * Shows the first-win tutorial and, on a later win, the second one, driven by two stored flags.
 */
using UnityEngine;
using TALVANIX;
using UnityEngine.UI;

public class TutorialWin : MonoBehaviour {

    public GameObject Tutorial;
    public Text Txt;

    void Awake() {
        if (!EncryptedPrefs.GetBool("IsWinTutorialWasShown"))
            ShowTutorial(true);
        else if (!EncryptedPrefs.GetBool("IsSecondWinTutorialWasShown"))
            ShowTutorial(true);
    }

    public void ShowTutorial(bool status) {
        // Read before writing, so the same call picks the key. While the first flag is unset,
        // showing writes false to it and hiding writes true; after that, the second flag and the
        // TutorialSecondWin phrase are used.
        var isWin = EncryptedPrefs.GetBool("IsWinTutorialWasShown");
        Tutorial.SetActive(status);
        EncryptedPrefs.SetBool(isWin ? "IsSecondWinTutorialWasShown" : "IsWinTutorialWasShown", !status);
        var ltm = Txt.gameObject.GetOrAddComponent<LeanLocalizedText>();
        Txt.text = isWin ? ltm.PhraseName = "TutorialSecondWin" : ltm.PhraseName = "TutorialFirstWin";
        ltm.UpdateLocalization();
    }
}
