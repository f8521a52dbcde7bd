/*
 * On click, logs how long the object has been enabled, sorted into one of the TimeRanges buckets,
 * as the event label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TALVANIX;

public class GuiGAv3ButtonTimeLog : GuiGAv3LogEvent {
	public List<float> TimeRanges = new List<float>();

	private float startTime;

	private void Awake() {
		var button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}

	private void OnEnable() {
		startTime = Time.unscaledTime;
	}

	private void OnClick() {
		LogTime();
	}

	private void LogTime() {
		// TimeRanges must be non-empty and ascending. For example, with thresholds 5, 10 and 30
		// and 12 seconds elapsed, the first larger threshold is 30 at index 2, so 10 is logged.
		var deltaTime = Time.unscaledTime - startTime;
		// Durations beyond the last threshold report the last threshold, those before the first
		// report the first.
		var result = TimeRanges[TimeRanges.Count - 1];

		for (int i = 0; i < TimeRanges.Count; i++) {
			var range = TimeRanges[i];
			if (deltaTime < range) {
				result = TimeRanges[i > 0 ? i - 1 : 0];
				break;
			}
		}

		KLogger.Log("Time is: ", result);
		Log(Category, Action, result.ToStringInvariant(), Value);
	}
}
