/*
 * Reports NameScreen as a screen view to the shared analytics singleton on Start, on enable or on
 * disable, each switched by its own flag. With both LogOnStart and LogOnEnable set, the first
 * activation logs twice.
 */
using UnityEngine;
using TALVANIX;

public class GuiGAv3LogScreen : MonoBehaviour {
    public string NameScreen;
    public bool LogOnStart;
    public bool LogOnDisable;
    public bool LogOnEnable = true;


    private void Start() {
		if (LogOnStart) {
			Log();
		}
	}

    private void OnEnable() {
        if (LogOnEnable) {
            Log();
        }
    }

    private void OnDisable() {
        if (LogOnDisable) {
            Log();
        }
    }

	public void Log() {
        print("GA log screen " + NameScreen);
		Singleton<GAnalytics>.Instance.Analytics.LogScreen(NameScreen);
	}
}
