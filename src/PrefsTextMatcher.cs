/*
 * Shows the string stored under Key in the Text on each enable, and every frame while
 * CheckOnUpdate is set. If the Text holds "{0}" at enable time, that text is kept as the format
 * pattern.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class PrefsTextMatcher : PrefsMatcher<Text>
{
    public bool CheckOnUpdate;
    private string notFormattedText;

    private void OnEnable() {
        if (component.text.Contains("{0}"))
        {
            notFormattedText = component.text;
        }
        UpdateText();
    }

    // Update is called once per frame
    void Update()
    {
        if (CheckOnUpdate)
            UpdateText();
    }

    void UpdateText()
    {
        string text = GetData<string>();
        // Example: with the pattern "Score: {0}" and "42" stored, the Text shows "Score: 42".
        // Without a pattern, the stored string replaces the text.
        component.text = string.IsNullOrEmpty(notFormattedText) ? text : string.Format(notFormattedText, text);
    }
}
