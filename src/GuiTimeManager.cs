/*
 * Sets the global time scale while this object is active: TimeScaleOnEnabled (default 0, which
 * pauses) on enable and TimeScaleOnDisable (default 1) on disable.
 */
using UnityEngine;

public class GuiTimeManager : MonoBehaviour
{
    public float TimeScaleOnDisable = 1;
    public float TimeScaleOnEnabled = 0;

    private void OnEnable()
    {
        Time.timeScale = TimeScaleOnEnabled;
    }

    private void OnDisable()
    {
        Time.timeScale = TimeScaleOnDisable;
    }
}
