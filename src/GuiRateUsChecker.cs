/*
 * Hides its object on enable once the saved flag shows that rate-us was pressed.
 */
using UnityEngine;
using TALVANIX;

public class GuiRateUsChecker : MonoBehaviour {

    void OnEnable()
    {
   
        var rateusWasPresses = EncryptedPrefs.GetBool("IsRateUsButtonWasPressed", false);

        transform.gameObject.SetActive(!rateusWasPresses);
    }
}
