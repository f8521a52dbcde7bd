/*
 * Sends the inherited analytics event with its configured fields each time the button is clicked.
 */
using UnityEngine;
using TALVANIX;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GuiGAv3ButtonLog : GuiGAv3LogEvent {
	private void Awake() {
		var button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}

	private void OnClick() {
		Log();
	}
}
