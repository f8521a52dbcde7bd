/*
 * On Awake, shows the VK login offer popup to a logged-out user, unless IsOnceOffered is already
 * set or the stored counter has reached 2.
 */
using TALVANIX;

using Altevel;

using UnityEngine;
using UnityEngine.UI;

using com.playGenesis.VkUnityPlugin;

public class GuiVkShowIfNotLoggenIn : MonoBehaviour
{
	public GameObject VkSentencePopUp;

	private void Awake()
	{
		if (VkApi.VkApiInstance.IsOnceOffered == true || EncryptedPrefs.GetInt("AmountOfVkLoginOffered", 0) >= 2)   // 2 раза
			return;

		// Пользователь не залогинен
		if (VkApi.VkApiInstance.IsUserLoggedIn == false)
		{
			this.GetComponent<GuiExitKey>().Show(this.VkSentencePopUp);
			VkApi.VkApiInstance.IsOnceOffered = true;
			// The counter is read again and incremented: 1 becomes 2, after which Awake returns
			// early.
			EncryptedPrefs.SetInt("AmountOfVkLoginOffered", EncryptedPrefs.GetInt("AmountOfVkLoginOffered", 0) + 1);
		}
	}
}
