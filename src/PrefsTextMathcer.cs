/*
 * Shows the string stored under Key in the Text from Start, and every frame while CheckOnUpdate is
 * set. A "{0}" in the Text's first content is kept as the format pattern, read only once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class PrefsTextMathcer : PrefsMatcher<Text>
{
    public bool CheckOnUpdate;
    private string notFormattedText;

    private void Start()
    {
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
        // Example: with the pattern "Lives: {0}" and "3" stored, the Text shows "Lives: 3".
        // Without a pattern, the stored string is shown as is.
        component.text = string.IsNullOrEmpty(notFormattedText) ? text : string.Format(notFormattedText, text);
    }
}
