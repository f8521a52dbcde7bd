/*
 * On awake, applies TargetFrameRate as the application-wide frame rate target.
 */
using UnityEngine;

public class TargetFrameRateSetter : MonoBehaviour
{
    public int TargetFrameRate = 30;

    void Awake()
    {
        Application.targetFrameRate = TargetFrameRate;
    }
}
