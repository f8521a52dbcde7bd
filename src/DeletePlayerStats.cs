/*
 * Enabling this component wipes all PlayerPrefs and three encrypted keys, then logs their values
 * so the reset can be checked.
 */
using UnityEngine;
using TALVANIX;

public class DeletePlayerStats : MonoBehaviour
{
	void OnEnable () {
		PlayerPrefs.DeleteAll();
		EncryptedPrefs.DeleteKey("IsAdDisabled");
		EncryptedPrefs.DeleteKey("IsRateUsButtonWasPressed");
		EncryptedPrefs.DeleteKey("LastTimeAdDisablerOfferWas");
		Debug.Log("IsAdDisabled:" + EncryptedPrefs.GetBool("IsAdDisabled"));
		Debug.Log("IsRateUsButtonWasPressed:" + EncryptedPrefs.GetBool("IsRateUsButtonWasPressed"));
		Debug.Log("LastTimeAdDisablerOfferWas:" + EncryptedPrefs.GetInt("LastTimeAdDisablerOfferWas"));
	}
}
