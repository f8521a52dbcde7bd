/*
 * Shows a string read from LevelDataTransferer under Key, either as the whole label or inserted
 * into the label's own {0} template, and can repeat this every frame. With IsNeedToLocalize set,
 * the resulting text becomes the phrase name of a localized-text component that is added when
 * needed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Altevel;
using TALVANIX;

[RequireComponent(typeof(Text))]
public class GuiDataTextMather : MonoBehaviour {
	public string Key;
	public bool CheckOnUpdate;
	public bool IsNeedToLocalize;

	private Text label;
    private LeanLocalizedText translation;

    private string notFormattedText;

	private void Start() {
		label = GetComponent<Text>();
        // The template is captured once in Start, before the first update overwrites the label.
        if (label.text.Contains("{0}"))
            notFormattedText = label.text;
		UpdateText();
    }

	private void Update() {
		if (CheckOnUpdate) {
			UpdateText();
		}
	}

	private void UpdateText() {
		var value = LevelDataTransferer.Peek<string>(Key);
        label.text = (string.IsNullOrEmpty(notFormattedText)) ? value : string.Format(notFormattedText, value);
		// Empty text and the literal text null are not looked up.
		if (IsNeedToLocalize && label.text != string.Empty && label.text != "null") {
			try {
				gameObject.GetOrAddComponent<LeanLocalizedText>().PhraseName = label.text;
				gameObject.GetOrAddComponent<LeanLocalizedText>().UpdateLocalization();
			}
			catch (System.Exception) {
				Debug.Log("Waiting for localization...");
			}
		}
	}
}
