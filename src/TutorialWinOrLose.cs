/*
 * Shows rank tutorials on the end-of-game screen chosen by StateOfGame. A win shows the first win
 * message, then the second one on a later win, and a loss shows its own message. Showing writes
 * false to the matching flag and only a call with false writes true, so a message comes back on
 * each Awake until it has been hidden that way.
 */
using UnityEngine;
using TALVANIX;
using UnityEngine.UI;

public class TutorialWinOrLose : MonoBehaviour {

    public enum GameState {
        Win,
        Loose
    }

    public GameState StateOfGame;
    public GameObject Tutorial;
    public Text Txt;

    void Awake() {
        switch (StateOfGame) {
            case GameState.Win:
                if (!EncryptedPrefs.GetBool("IsWinTutorialWasShown"))
                    ShowTutorial(true);
                else if (!EncryptedPrefs.GetBool("IsSecondWinTutorialWasShown"))
                    ShowSecondTutorial(true);
                break;
            case GameState.Loose:
                if (!EncryptedPrefs.GetBool("IsLooseTutorialWasShown"))
                    ShowTutorial(true);
                break;
        }
    }

    public void ShowTutorial(bool status) {
        Tutorial.SetActive(status);
        // The key is built from the enum name, giving IsWinTutorialWasShown or
        // IsLooseTutorialWasShown, the keys Awake checks.
        EncryptedPrefs.SetBool("Is"+StateOfGame+"TutorialWasShown", !status);

        // Hard-coded Russian texts: one says a win raises the rank, the other that a loss lowers
        // it.
        switch (StateOfGame) {
            case GameState.Win:
                Txt.text = "За победу над противником вы растете в ранге";
                break;
            case GameState.Loose:
                Txt.text = "За поражение от противника вы падаете в ранге";
                break;
        }
    }

    public void ShowSecondTutorial(bool status) {
        Tutorial.SetActive(status);
        EncryptedPrefs.SetBool("IsSecondWinTutorialWasShown", !status);

        // Hard-coded Russian text saying that wins over stronger opponents earn more anchors than
        // wins over weaker ones.
        Txt.text = "За победу над более сильными противниками вы получаете больше якорей, нежели чем над слабыми";
    }
}
