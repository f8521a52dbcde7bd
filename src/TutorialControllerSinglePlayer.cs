/*
 * Until the single-player start tutorial flag is stored, Start locks the difficulty menu to Easy.
 * The other three toggles and the back button are disabled and greyed, and OpponentRank is pushed
 * as CabinBoy through LevelDataTransferer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TALVANIX;

public class TutorialControllerSinglePlayer : MonoBehaviour {

    public Toggle Easy;
    public Toggle Middle;
    public Toggle Hard;
    public Toggle Nightmare;

    public Button BackButton;

    void Start() {
        if (!EncryptedPrefs.GetBool("IsSinglePlayerStartTutorialWasShown"))
            StartSingleplayerTutorial();
    }

    void StartSingleplayerTutorial() {
        List<Toggle> toggles = new List<Toggle>() { Middle, Hard, Nightmare };

        Easy.isOn = true;

        foreach (var toggle in toggles) {
            toggle.interactable = false;
            toggle.GetComponentInChildren<Text>().color = Color.gray;
        }

        BackButton.interactable = false;
        Color tc = Color.gray;
        BackButton.gameObject.GetComponentInTrueChildren<Image>().color = tc;
        BackButton.GetComponentInChildren<Text>().color = tc;
       
        TALVANIX.LevelDataTransferer.Push("OpponentRank", "CabinBoy");
    }
}
