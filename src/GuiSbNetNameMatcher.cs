/*
 * Each time it is enabled, it shows the opponent's DisplayName in the attached Text and stores it
 * under OpponentName.
 */
using TALVANIX;
using UnityEngine;
using UnityEngine.UI;

public class GuiSbNetNameMatcher : MonoBehaviour
{
    private void OnEnable()
    {
        var opponent = Singleton<SBNetwork>.Instance.GetOpponent();
        var text = this.GetComponent<Text>();
        text.text = opponent.DisplayName;
        LevelDataTransferer.Push("OpponentName", opponent.DisplayName);
    }
}
