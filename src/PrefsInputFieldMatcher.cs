/*
 * Fills the InputField from the string stored under Key, then saves each later edit shorter than
 * 14 characters back under that Key.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class PrefsInputFieldMatcher : PrefsMatcher<InputField>
{
    protected override void Awake()
    {
        base.Awake();
        var text = GetData<string>();
        component.text = text;
        // The listener is added only after the stored text is shown, so loading the text does not
        // save it straight back.
        component.onValueChanged.AddListener(TextChanged);
    }

    void TextChanged(string text)
    {
        if (text.Length < 14)
            SetData(text);
    }
}
