/*
 * Runs the inherited rate-us action, then hides its own object.
 */
using UnityEngine;

public class GuiRateUs : AboutUs {

    public override void RateUs()
    {

        base.RateUs();

        gameObject.SetActive(false);

    }

}
