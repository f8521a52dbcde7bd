/*
 * Sends an analytics event made from Category, Action, Label and Value through the shared
 * GAnalytics singleton, optionally on enable. Subclasses can call either overload to send these
 * fields or values of their own.
 */
using UnityEngine;
using TALVANIX;

public class GuiGAv3LogEvent : MonoBehaviour {
	public string Category;
	public string Action;
	public string Label;
	public int Value;
	public bool LogOnEnable;

	private void OnEnable() {
		if (LogOnEnable) {
			Log();
		}
    }

	public void Log() {
		Log(Category, Action, Label, Value);
	}

	public void Log(string category, string action, string label, int value) {
        print("GA log event " + Category + "   Action " + Action);
		Singleton<GAnalytics>.Instance.Analytics.LogEvent(category, action, label, value);
	}
}
