/*
 * Hooks VK plugin actions to buttons: logging in and hiding the current window, inviting the
 * friend whose id is kept on this object's GuiFriendVkInfo, and joining every group in
 * arrayOfGroups. Awake subscribes JoinVkGroups to LoggedIn, so each login sends one join request
 * per listed group, and the results are only logged.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using com.playGenesis.VkUnityPlugin;

public class GuiVkButtonCommands : MonoBehaviour
{
	/// <summary>
	/// Each id here becomes its own groups.join request on every login.
	/// </summary>
	private readonly int[] arrayOfGroups = { 133586894, 120296177 };

	/// <summary>
	/// Метод отвечает за переход в пресет входа в ВК и открытия окна для входа.
	/// </summary>
	public void LogIn()
	{
		VkApi.VkApiInstance.Login();
		this.GetComponent<Altevel.GuiExitKey>().Hide(0.4f);
	}

	/// <summary>
	/// Приглашает выбраного друга.
	/// </summary>
	public void InviteFriend()
	{
		// The friend id is read from a GuiFriendVkInfo on this same object, so this component has
		// to sit on the friend entry.
		VKRequest r = new VKRequest
		              {
		              	url =
		              		"apps.sendRequest?user_id=" + this.GetComponent<GuiFriendVkInfo>().Id +
		              		"&text=Сыграй со мной в Морской Бой!&type=invite",
		              	CallBackFunction = this.OnAppSendRequest
		              };
		VkApi.VkApiInstance.Call(r);
	}

	public virtual void OnAppSendRequest(VKRequest r)
	{
		if (r.error != null)
		{
			GlobalErrorHandler.Instance.Notification.Notify(r);
			return;
		}

		Debug.Log(r.response);
	}

	/// <summary>
	/// Делает вхождение в две сообщества, Altevel и MyMail.
	/// </summary>
	public void JoinVkGroups()
	{
		foreach (int groupId in this.arrayOfGroups)
		{
			VKRequest r = new VKRequest
			              {
			              	url = "groups.join?group_id=" + groupId,
			              	CallBackFunction = this.JoinVkGroupsCallBack
			              };
			VkApi.VkApiInstance.Call(r);
		}
	}

	/// <summary>
	/// Errors only go to the log; on success the first value of the parsed response is logged.
	/// </summary>
	private void JoinVkGroupsCallBack(VKRequest r)
	{
		if (r.error != null)
		{
			Debug.Log(r.error.error_msg);
			return;
		}

		Dictionary<string, object> data = MiniJSON.Json.Deserialize(r.response) as Dictionary<string, object>;
		Debug.Log("Joined?:" + data.Values.FirstOrDefault());
	}

	private void Awake()
	{
		VkApi.VkApiInstance.LoggedIn += this.JoinVkGroups;
	}
}
