/*
 * Pushes its GameObject onto the ExitKeyQuit popup stack when enabled and pops the top entry when
 * disabled.
 */
using UnityEngine;

public class PopupHelper : MonoBehaviour {
	void OnEnable ()
	{
        ExitKeyQuit.Instance.RegisterPopup(gameObject);
	}

    void OnDisable()
    {
        ExitKeyQuit.Instance.UnregisterPopup();
    }
}
