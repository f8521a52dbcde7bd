/*
 * Logs an analytics event when the toggle changes, using ActionOnEnable or ActionOnDisable as the
 * action. A change whose action is empty is not logged, although Action is still overwritten.
 */
using UnityEngine;
using TALVANIX;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class GuiGAv3ToggleLog : GuiGAv3LogEvent {
	public string ActionOnEnable;
	public string ActionOnDisable;

	private void Awake() {
		var toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(OnChanged);
	}

	private void OnChanged(bool value) {
		Action = value ? ActionOnEnable : ActionOnDisable;
		if (value && !string.IsNullOrEmpty(ActionOnEnable) || !value && !string.IsNullOrEmpty(ActionOnDisable)) {
			Log();
		}
	}
}
