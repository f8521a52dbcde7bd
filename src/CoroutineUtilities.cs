/*
 * A coroutine wait measured in real time, so it still ends while Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtilities
{
    public static IEnumerator WaitForRealTime(float delay)
    {
        float pauseEndTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return null;
        }
    }
}
