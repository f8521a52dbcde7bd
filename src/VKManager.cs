/*
 * A singleton wrapper over the VK plugin. Its properties forward to the static VkApi instance,
 * downloader and settings, and Login and Logout can also be run from the inspector context menu.
 */
using TALVANIX;
using UnityEngine;
using com.playGenesis.VkUnityPlugin;

[SingletonPrefab("[Resource]VKManager")]
public class VKManager : Singleton<VKManager>
{
	public VkApi Api
	{
		get { return VkApi.VkApiInstance; }
	}

	public Downloader Download
	{
		get { return VkApi.Downloader; }
	}

	public VkSettings Settings
	{
		get { return VkApi.VkSetts; }
	}

	[ContextMenu("Login")]
	public void Login()
	{
		Api.Login();
	}

	[ContextMenu("Logout")]
	public void Logout()
	{
		Api.Logout();
	}

	public void GetCurrentProfileInfo()
	{
		// No callback is set, so the response is not handled here.
		VKRequest request = new VKRequest()
		                    {
		                    	url = "account.getProfileInfo?user_id=" + VkApi.CurrentToken.user_id
		                    };
		Api.Call(request);
	}
}
