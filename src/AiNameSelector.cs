/*
 * Publishes the opponent name for the next scene from a child toggle group. On start and on every
 * change of any child toggle, including inactive ones, it reads the label of the selected toggle
 * and pushes it under "OpponentName".
 */
using UnityEngine.UI;
using UnityEngine;
using TALVANIX;
using System.Linq;

[RequireComponent(typeof(ToggleGroup))]
public class AiNameSelector : MonoBehaviour
{
    private ToggleGroup group;

    void Start()
    {
        group = GetComponent<ToggleGroup>();
        var toggles = GetComponentsInChildren<Toggle>(true);
        foreach (var toggle in toggles)
        {
            toggle.onValueChanged.AddListener(OnToggleChanged);
        }
        SetOpponentName();
    }

    private void OnToggleChanged(bool value)
    {
        SetOpponentName();
    }

    private void SetOpponentName()
    {
        group = GetComponent<ToggleGroup>();
        // First() throws when no toggle in the group is on.
        var nameToggle = group.ActiveToggles().First();
        var text = nameToggle.GetComponentInChildren<Text>();
        var playerName = text.text;
        LevelDataTransferer.Push("OpponentName", playerName);
    }
}
