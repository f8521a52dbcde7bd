/*
 * Sets the Toggle from the bool stored under Key on Start, then saves every later change of isOn
 * under that Key.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class PrefsToggleMatcher : PrefsMatcher<Toggle>
{
    // Use this for initialization
    void Start()
    {
        component.isOn = GetData<bool>();
        component.onValueChanged.AddListener(OnToggleValueChanged);
    }

    private void OnToggleValueChanged(bool isOn)
    {
        SetData(isOn);
    }
}
