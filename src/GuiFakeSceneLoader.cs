/*
 * On enable, waits a random real-time interval from TimeTillBotConnection, then leaves the network
 * room and loads FakeSceneName through the inherited Load. Disabling stops the pending wait, so
 * nothing loads if the object goes inactive first.
 */
using TALVANIX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiFakeSceneLoader : GuiSceneLoader
{
    public RangeI TimeTillBotConnection = new RangeI(30, 40);
    public string FakeSceneName = "2.4_PlaySceneNetworkFake";

    private Coroutine lifecycle;

    void OnEnable()
    {
        lifecycle = StartCoroutine(Lifecycle());
    }

    void OnDisable()
    {
        if (lifecycle != null)
            StopCoroutine(lifecycle);
    }

    private IEnumerator Lifecycle()
    {
        // The integer Range excludes Max, so the defaults give a wait of 30 to 39 seconds.
        var wait = Random.Range(TimeTillBotConnection.Min, TimeTillBotConnection.Max);

        yield return new WaitForSecondsRealtime(wait);

        Singleton<SBNetwork>.Instance.LeaveRoom();

        Load(FakeSceneName);
    }

}
