/*
 * Decides on enable which of two prompt buttons to show, based on the total games played across
 * single-player, hotseat and network modes. The ad-disable offer comes first. It shows when ads
 * are not disabled and at least DisableAdButtonCooldown games have passed since the count saved at
 * its last showing. Otherwise the rate-us button shows once RateUsButtonSessionButtonCooldown
 * games are reached, unless rate-us was already pressed.
 */
using UnityEngine;
using TALVANIX;
using Altevel;
using System;

public class GuiButtonController : MonoBehaviour
{
	public GameObject DisableAdButton;
	public GameObject RateUsButton;

    public int DisableAdButtonCooldown = 5;
    public int RateUsButtonSessionButtonCooldown = 3;

    private void OnEnable()
    {
        if (CheckIfDisableOfferShouldBeShown())
        {
            ShowDisableAdButton();
            return;
        }

        if (CheckIfRateUsShouldBeShown())
        {
            ShowRateUsButton();
        }
    }

    private void ShowDisableAdButton()
    {
        var lastOffer = EncryptedPrefs.GetInt("LastTimeAdDisablerOfferWas", 0);

        // Storing the current total restarts the cooldown, so the next offer needs another
        // DisableAdButtonCooldown games.
        lastOffer = CountUpAllSessions();
        EncryptedPrefs.SetInt("LastTimeAdDisablerOfferWas", lastOffer);
        EncryptedPrefs.Save();

        DisableAdButton.SetActive(true);
    }

    private void ShowRateUsButton()
    {
        RateUsButton.SetActive(true);
    }

    private bool CheckIfRateUsShouldBeShown()
    {
        var rateusWasPressed = EncryptedPrefs.GetBool("IsRateUsButtonWasPressed", false);
        if (rateusWasPressed)
        {
            return false;
        }

        var sessionCount = CountUpAllSessions();

        return sessionCount >= RateUsButtonSessionButtonCooldown;
    }

    private bool CheckIfDisableOfferShouldBeShown()
    {
        var lastOffer = EncryptedPrefs.GetInt("LastTimeAdDisablerOfferWas", 0);
        var isAdFree = EncryptedPrefs.GetBool("IsAdDisabled", false);
        if (isAdFree)
        {
            return false;
        }

        var sessionCount = CountUpAllSessions();



        // For example, a last offer at 12 games and 17 games now gives 17 - 12 = 5, which meets
        // the default cooldown of 5. With no saved offer the baseline is 0, so the first offer
        // comes at 5 games.
        return sessionCount - lastOffer >= DisableAdButtonCooldown;
    }

    /// <summary>
    /// A missing stat record for any mode counts as zero.
    /// </summary>
    int CountUpAllSessions()
    {

        var sessionCount = 0;
        var botStat = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + TypeOfGame.Single, null);
        var HSStat = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + TypeOfGame.Hotseat, null);
        var netStat = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + TypeOfGame.Network, null);

        if (botStat != null)
        {
            sessionCount += botStat.TotalPlayed;
        }
        if (HSStat != null)
        {
            sessionCount += HSStat.TotalPlayed;
        }
        if (netStat != null)
        {
            sessionCount += netStat.TotalPlayed;
        }

        return sessionCount;
    }

}
