/*
 * A purchase button that is visible only while the persisted "IsAdDisabled" flag in EncryptedPrefs
 * is false. Purchaise sets and saves the flag, then hides the object; OnPurchaiseFailed reapplies
 * the same visibility rule.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

public class GuiPurchaser : MonoBehaviour {


    public GuiPurchaser()
    {
    }


    public void Awake()
    {
        gameObject.SetActive(!EncryptedPrefs.GetBool("IsAdDisabled", false));
    }

    public void Purchaise()
    {
        EncryptedPrefs.SetBool("IsAdDisabled", true);
        EncryptedPrefs.Save();
        KLogger.Log("Purchaise succeed :)!");
        gameObject.SetActive(!EncryptedPrefs.GetBool("IsAdDisabled", false));
    }

    public void OnPurchaiseFailed()
    {
        KLogger.Log("Purchaise failed :(!");
        gameObject.SetActive(!EncryptedPrefs.GetBool("IsAdDisabled", false));
    }


}
