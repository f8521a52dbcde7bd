/*
 * Switches between two objects depending on whether an ad of the inherited AdType is ready and its
 * tag is relaxed. It re-checks about ten times a second, in real time, while enabled.
 */
using UnityEngine;
using System.Collections;
using TALVANIX;

public class GuiRateOrMoreGames : Altevel.GuiAdBase
{
    public GameObject HasAdObject;
    public GameObject NoAdObject;
    public GameObject TurnOffAddsObject;

    private Coroutine adCheckCoroutine;

    void OnEnable()
    {
        adCheckCoroutine = StartCoroutine(AdCheckCoroutine());
    }

    void OnDisable()
    {
        StopCoroutine(adCheckCoroutine);
    }

    private IEnumerator AdCheckCoroutine()
    {
        // Starting below any possible time makes the first pass check immediately.
        var nextCheckTime = -1.0f;
        while (enabled)
        {
            if (Time.unscaledTime > nextCheckTime)
            {
                UpdateButtonState();
                nextCheckTime = Time.unscaledTime + 0.1f;
            }
            yield return null;
        }
    }

    private void UpdateButtonState()
    {
        
        // With ShowOnlyPreffered set, only the preferred network counts; otherwise any network
        // does.
        var network = ShowOnlyPreffered ? PrefferedNetwork : Altevel.TypeOfAdNetwork.Any;
        bool hasAd = TALVANIX.Singleton<Altevel.AdManager>.Instance.HasAd(AdType, network);
        // Both conditions must hold for the ad object to show.
        hasAd &= TALVANIX.Singleton<Altevel.AdManager>.Instance.IsRelaxed(AdTag);
        
        HasAdObject.SetActive(hasAd);
        NoAdObject.SetActive(!hasAd);
    }
}
