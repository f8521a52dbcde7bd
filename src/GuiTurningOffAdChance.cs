/*
 * On each enable, hides itself when ads are disabled, and otherwise shows itself by chance.
 */
using UnityEngine;
using TALVANIX;

public class GuiTurningOffAdChance : MonoBehaviour {

    public GuiTurningOffAdChance()
    {
    }

    public float ChanceOfShowing = 15.0f;

	void OnEnable () {
        Debug.Log("IsAdDisabled: " + EncryptedPrefs.GetBool("IsAdDisabled", false));

        if (EncryptedPrefs.GetBool("IsAdDisabled", false))
        {
            transform.gameObject.SetActive(false);
            return;
        }

        System.Random rnd = new System.Random();
        // Next(0, 100) yields 0 to 99 and the test is inclusive, so with 15 there are 16 of 100
        // values that show the object.
        var num = rnd.Next(0, 100);
        var isShow = num <= ChanceOfShowing;

        transform.gameObject.SetActive(isShow);
    }
}
