/*
 * Restores which toggle of a ToggleGroup is on from an int index stored under Key, and saves the
 * active toggle's index whenever any child toggle changes. Toggles are collected from the
 * children, inactive ones included, and their hierarchy order defines each index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleGroup))]
public class PrefsToggleGroupMatcher : PrefsMatcher<ToggleGroup>
{
    private List<Toggle> toggles = new List<Toggle>();

    // Use this for initialization
    void Start()
    {
        GetComponentsInChildren(true, toggles);
        var index = GetData<int>();
        // With nothing stored the index is 0, the first toggle. A stored index at or above the
        // toggle count makes the List indexer throw.
        var activeToggle = toggles[index];
        activeToggle.isOn = true;
        component.NotifyToggleOn(activeToggle);
        foreach (var toggle in toggles)
        {
            // Listeners are attached only after the initial isOn is set, so restoring the saved
            // state does not save it again.
            toggle.onValueChanged.AddListener(OnToggleChanged);
        }
    }

    private void OnToggleChanged(bool value)
    {
        var activeToggle = component.ActiveToggles().First();
        var index = GetToggleIndex(activeToggle);
        SetData(index);
    }
    
    private int GetToggleIndex(Toggle toggle)
    {
        // The index comes from the list filled in Start, so saving and loading agree only while
        // the hierarchy order stays the same.
        return toggles.IndexOf(toggle);
    }
}
