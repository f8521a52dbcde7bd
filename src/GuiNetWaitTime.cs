/*
 * Counts up elapsed real seconds from zero, formatted by Utils.ToMMSS, while enabled. The counter
 * lives in the coroutine, so it restarts from zero at each enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

[RequireComponent(typeof(Text))]
public class GuiNetWaitTime : MonoBehaviour {
	private Coroutine lifecicle;

	private void OnEnable() {
		lifecicle = StartCoroutine(Lifecicle());
	}

	private void OnDisable() {
		StopCoroutine(lifecicle);
	}

	private IEnumerator Lifecicle() {
		var label = GetComponent<Text>();
		var timer = 0;
		while (enabled) {
			label.text = Utils.ToMMSS(timer);
			timer++;
			yield return new WaitForSecondsRealtime(1);
		}
	}
}
