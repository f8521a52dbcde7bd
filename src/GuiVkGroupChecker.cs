/*
 * Handles a button for one VK group. If the user is logged out, it starts a login; otherwise it
 * reads the parent GuiVk's membership flag and either opens the group page through AboutUs or
 * shows PopUp through the parent GuiExitKey.
 */
using Altevel;

using UnityEngine;
using UnityEngine.UI;

using com.playGenesis.VkUnityPlugin;

public class GuiVkGroupChecker : MonoBehaviour
{
	private GuiVk guiVk;

	public Group VkGroup;

	public GameObject PopUp;

	public void Awake()
	{
		// The flags read later start false and change only when GuiVk's membership replies arrive.
		this.guiVk = this.GetComponentInParent<GuiVk>();
	}

	public void CheckOrJoinGroup()
	{
		if (this.guiVk.VkApi.IsUserLoggedIn == false)
		{
			this.guiVk.VkApi.Login();

			return;
		}

		GuiExitKey extentionPoint = this.GetComponentInParent<GuiExitKey>();
		switch (this.VkGroup)
		{
			case Group.Altevel:
				if (this.guiVk.IsMemberOfAltevelGames)
				{
					this.GetComponent<AboutUs>().OurVk();
				}
				else
				{
					extentionPoint.Show(this.PopUp);
				}

				break;
			case Group.VkGames:
				if (this.guiVk.IsMemberOfVkGames)
				{
					this.GetComponent<AboutUs>().NotOurVkGames();
				}
				else
				{
					extentionPoint.Show(this.PopUp);
				}

				break;
		}
	}

	#region Nested type: Group

	public enum Group
	{
		Altevel,
		VkGames
	}

	#endregion
}
