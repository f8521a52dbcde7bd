/*
 * Seeds the saved player name only when it is empty, using the Play Games user name or "Player" as
 * a fallback.
 */
using TALVANIX;
using UnityEngine;

public class FirstTimeNameInit : MonoBehaviour
{
    void Awake()
    {
        var name = EncryptedPrefs.GetString("PlayerName", string.Empty);
        if (!string.IsNullOrEmpty(name))
        {
            return;
        }
        // Needs the GPlayManager singleton, which activates Play Games in its Awake.
        var gameDataName = Altevel.GPlayManager.Instance.GetUserName();
        if (string.IsNullOrEmpty(gameDataName))
        {
            EncryptedPrefs.SetString("PlayerName", "Player");
        }
        else
        {
            EncryptedPrefs.SetString("PlayerName", gameDataName);
        }
    }
}
