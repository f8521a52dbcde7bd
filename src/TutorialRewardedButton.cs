/*
 * Shows the rewarded-button tutorial when this object's button is interactable, the first-win,
 * second-win and lose flags are stored and its own flag is not; only ShowTutorial(false) stores
 * that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

public class TutorialRewardedButton : MonoBehaviour {

    public GameObject RewardedButtonTutorial;

    void Start() {
        if (this.GetComponent<Button>().interactable &&
            EncryptedPrefs.GetBool("IsWinTutorialWasShown") &&
            EncryptedPrefs.GetBool("IsSecondWinTutorialWasShown") &&
            EncryptedPrefs.GetBool("IsLoseTutorialWasShown") &&
            !EncryptedPrefs.GetBool("IsRewardedButtonTutorialWasShown"))
                ShowTutorial(true);
    }

    public void ShowTutorial(bool status) {
        RewardedButtonTutorial.SetActive(status);
        EncryptedPrefs.SetBool("IsRewardedButtonTutorialWasShown", !status);
    }
}
