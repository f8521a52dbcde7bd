using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TALVANIX;

using Altevel;

using UnityEngine;
using UnityEngine.UI;

using com.playGenesis.VkUnityPlugin;

/// <summary>
/// ГУИ, показывающаяя статус ВК.
/// </summary>
public class GuiVk : MonoBehaviour
{
	/// <summary>
	/// Задержка между открытием окна входа в ВК и сменой верхнего текста.
	/// </summary>
	public float AnimatorDelay = 1.5f;

	public Action ButtonChanged;
	public Text LogTextButton;
	public Text AltevelTextButton;
	public Text VkGamesTextButton;
	public GameObject User;
	public GameObject FriendsList;
	public GameObject FriendPopUp;

	public GuiSelectLocalization LocalizationButton = null;
	public VkApi VkApi;
	public VkSettings VkSettings;

	/// <summary>
	/// Состоит ли вошедший пользователь в группе разработчиков Vk Games.
	/// </summary>
	public bool IsMemberOfVkGames = false;

	/// <summary>
	/// Состоит ли вошедший пользователь в группе разработчиков AltevelGames.
	/// </summary>
	public bool IsMemberOfAltevelGames = false;

	/// <summary>
	/// Set on every login and cleared only after a friends list is built, so reopening the pop-up
	/// reuses the existing entries until the next login.
	/// </summary>
	private bool isFriendsNeedToBeUpdate = true;
	/// <summary>
	/// Set on every login and cleared once the membership check has tried the joins, so a join
	/// that does not take effect is not repeated.
	/// </summary>
	private bool isGroupsJoinNeeded = true;

	public void Awake()
	{
		VkApi = VkApi.VkApiInstance;
		this.VkSettings = VkApi.VkSetts;

		VkApi.LoggedIn += this.Gui_LoggedIn;
		VkApi.LoggedOut += this.Gui_LoggedOut;
	}

	private void OnDestroy()
	{
		VkApi.LoggedIn -= this.Gui_LoggedIn;
		VkApi.LoggedOut -= this.Gui_LoggedOut;
	}

	/// <summary>
	/// Проверяем авторизован ли пользователь, и устанавливаем соответсвующие значения кнопкам.
	/// </summary>
	public void Start()
	{
		// The events only report later changes, so the current login state is applied once here.
		if (VkApi.IsUserLoggedIn)
			this.Gui_LoggedIn();
		else
			this.Gui_LoggedOut();
	}

	/// <summary>
	/// Событие о том, что пользователь залогинился.
	/// </summary>
	private void Gui_LoggedIn()
	{
		// Both handlers do nothing while this object is inactive, so the button text and user
		// panel keep their old state until an event arrives while it is active.
		if (!this.gameObject.activeSelf)
			return;
		this.SetProfileInformation();

		this.LogTextButton.GetComponent<LeanLocalizedText>().PhraseName = "VkExit";
		this.LogTextButton.GetComponent<LeanLocalizedText>().UpdateLocalization();

		this.isGroupsJoinNeeded = true;
		// Both membership flags keep their previous values until these asynchronous checks return.
		this.IsMemberOfAltevelGroup();
		this.IsMemberOfVkGamesGroup();

		this.isFriendsNeedToBeUpdate = true; // For friends list to be updated.

		this.User.SetActive(true);
	}

	/// <summary>
	/// Событие о том, что пользователь разлогинился.
	/// </summary>
	private void Gui_LoggedOut()
	{
		if (!this.gameObject.activeSelf)
			return;
		this.LogTextButton.GetComponent<LeanLocalizedText>().PhraseName = "VkEnter";
		this.LogTextButton.GetComponent<LeanLocalizedText>().UpdateLocalization();

		this.User.SetActive(false);
	}

	/// <summary>
	/// Инвертирует состояние логина в соцсеть.
	/// </summary>
	public void LogInOut()
	{
		if (VkApi.IsUserLoggedIn)
		{
			KLogger.Log("LOG OUT");
			VkApi.Logout();
		}
		else
		{
			KLogger.Log("LOG IN");
			VkApi.Login();
		}
	}

	/// <summary>
	/// Получает и заполняет профиль вошедшего пользователя.
	/// </summary>
	private void SetProfileInformation()
	{
		// The request is asynchronous, and the profile panel is filled in the callback.
		VKRequest r = new VKRequest
		              {
		              	url = "users.get?user_id=" + VkApi.CurrentToken.user_id + "&fields=name, surname,photo_100",
		              	CallBackFunction = this.SetProfileInformationCallBack
		              };

		VkApi.VkApiInstance.Call(r);
	}

	private void SetProfileInformationCallBack(VKRequest r)
	{
		if (r.error != null)
		{
			Debug.Log(r.error.error_msg);
			return;
		}

		Dictionary<string, object> data = MiniJSON.Json.Deserialize(r.response) as Dictionary<string, object>;
		// users.get answers with an array, and its first item is the current user.
		List<object> items = (List<object>)data["response"];

		VKUser user = VKUser.Deserialize(items[0]);

		// The photo loads in a coroutine, so the name below appears before the avatar.
		this.StartCoroutine(this.StartPhotoDownload(user.photo_100, this.User));

		this.User.GetComponentInChildren<Text>().text = user.first_name + " " + user.last_name;

		this.User.GetComponentInChildren<Image>().enabled = true;
	}

	/// <summary>
	/// Загружает и заполняет список друзей, если пользователь залогинен, иначе логинит.
	/// </summary>
	public void SetFriendsList()
	{
		// When logged out this only starts login, and the pop-up opens on a later press.
		if (VkApi.IsUserLoggedIn == false)
		{
			VkApi.Login();
			return;
		}

		this.GetComponent<GuiExitKey>().Show(this.FriendPopUp);
		this.StartCoroutine(this.SetFriendsListCour());
	}

	/// <summary>
	/// Устанавливает список друзей, ждет заданный в настройках(дефолт 1.5 сек) интервал, позволяя окну входа в ВК закрыться.
	/// </summary>
	private IEnumerator SetFriendsListCour()
	{
		if (this.isFriendsNeedToBeUpdate)
		{
			// Old entries are destroyed only when a refresh is due. Otherwise the previous list
			// stays in the pop-up.
			foreach (Transform obj in this.FriendsList.transform)
				UnityEngine.Object.Destroy(obj.gameObject);

			// This is a real-time wait, so it runs even when Time.timeScale is zero. With the
			// default of 1.5 it gives the login window 1.5 s to close.
			yield return new WaitForSecondsRealtime(this.AnimatorDelay);

			// fields=name,surname,photo_100 помогает нам загрузить только информацию первого порядка, названия, фото, фамилию, имя
			VKRequest request = new VKRequest
			                    {
			                    	url =
			                    		"apps.getFriendsList?&extended=1&count=50&fields=name,surname,photo_100&type=invite",
			                    	CallBackFunction = this.SetFriendsListCallback
			                    };
			VkApi.Call(request);
		}
		else
		{
			yield return new WaitForSecondsRealtime(this.AnimatorDelay);
		}
	}

	private void SetFriendsListCallback(VKRequest r)
	{
		if (r.error != null)
		{
			GlobalErrorHandler.Instance.Notification.Notify(r);
			return;
		}

		Debug.Log(r.response);

		// Распарсили, достали, инициализировали.
		Dictionary<string, object> data = MiniJSON.Json.Deserialize(r.response) as Dictionary<string, object>;
		// With extended=1 the response is an object whose items array holds up to 50 user records,
		// because of count=50.
		Dictionary<string, object> response = (Dictionary<string, object>)data["response"];
		List<object> items = (List<object>)response["items"];
		List<VKUser> vkdata = items.Select(VKUser.Deserialize).ToList();
		// Для каждого друга из списка создаём префаб, заполняем поля именем, фоткой и записываем id
		foreach (VKUser u in vkdata)
		{
			// One prefab instance is loaded from Resources by name for each friend.
			GameObject friend = UnityEngine.Object.Instantiate(Resources.Load("VkFriend", typeof(GameObject))) as GameObject;
			GuiFriendVkInfo info = friend.GetComponent<GuiFriendVkInfo>();
			string userName = u.first_name + " " + u.last_name;
			friend.GetComponentInChildren<Text>().text = userName;
			info.Name = userName;
			info.Id = u.id;
			friend.transform.parent = this.FriendsList.transform;

			// Закидываем подготовку аватарки в корутину
			this.StartCoroutine(this.StartPhotoDownload(u.photo_100, friend));
		}

		// The flag is cleared only on success, so an error return leaves it set and the next
		// opening requests the list again.
		this.isFriendsNeedToBeUpdate = false;
	}

	/// <summary>
	/// Скачивает изображение и записывает в указанное GameObject.
	/// </summary>
	private IEnumerator StartPhotoDownload(string url, GameObject user)
	{
		WWW www = new WWW(url);
		// This yields until the download finishes. The whole texture then becomes the sprite, with
		// a centred pivot and 100 pixels per unit.
		yield return www; // тут юнити подгруппает картинку из сети
		Sprite mySprite = Sprite.Create(
		                                www.texture,
		                                new Rect(0, 0, www.texture.width, www.texture.height),
		                                new Vector2(0.5f, 0.5f),
		                                100.0F);
		user.GetComponentInChildren<Image>().sprite = mySprite;
	}

	/// <summary>
	/// Вступает в группу AltevelGames, если пользователь ещё не состоит в ней.
	/// </summary>
	public void JoinAltevelGroup()
	{
		if (VkApi.IsUserLoggedIn == false)
		{
			VkApi.Login();
			return;
		}

		// An existing member is sent to the group page instead of joining.
		if (this.IsMemberOfAltevelGames)
		{
			this.GetComponent<AboutUs>().OurVk();
			return;
		}

		VKRequest r = new VKRequest
		              {
		              	url = "groups.join?group_id=133586894",
		              	CallBackFunction = this.JoinVkGroupCallBack
		              };

		VkApi.VkApiInstance.Call(r);
	}

	public void JoinMmGamesGroup()
	{
		if (VkApi.IsUserLoggedIn == false)
		{
			VkApi.Login();
			return;
		}

		VKRequest r = new VKRequest
		              {
		              	url = "groups.join?group_id=120296177",
		              	CallBackFunction = this.JoinVkGroupCallBack
		              };

		VkApi.VkApiInstance.Call(r);
	}

	public void JoinVkGamesGroup()
	{
		if (VkApi.IsUserLoggedIn == false)
		{
			VkApi.Login();
			return;
		}

		if (this.IsMemberOfVkGames)
		{
			this.GetComponent<AboutUs>().NotOurVkGames();
			return;
		}

		VKRequest r = new VKRequest
		              {
		              	url = "groups.join?group_id=78616012",
		              	CallBackFunction = this.JoinVkGroupCallBack
		              };

		VkApi.VkApiInstance.Call(r);
	}

	/// <summary>
	/// All three join calls share this callback, and after any successful join both membership
	/// flags are queried again.
	/// </summary>
	private void JoinVkGroupCallBack(VKRequest r)
	{
		if (r.error != null)
		{
			Debug.Log(r.error.error_msg);
			return;
		}

		Dictionary<string, object> data = MiniJSON.Json.Deserialize(r.response) as Dictionary<string, object>;
		Debug.Log("Joined?:" + data.Values.FirstOrDefault());

		this.IsMemberOfVkGamesGroup();
		this.IsMemberOfAltevelGroup();
	}


	/// <summary>
	/// Проверка состоит ли пользователь в группе VK Games.
	/// </summary>
	public void IsMemberOfVkGamesGroup()
	{
		VKRequest r = new VKRequest
		              {
		              	url = "groups.isMember?group_id=78616012&user_id=" + VkApi.CurrentToken.user_id + string.Empty,
		              	CallBackFunction = this.IsMemberOfVkGamesGroupCallBack
		              };

		VkApi.VkApiInstance.Call(r);
	}

	/// <summary>
	/// Проверка состоит ли пользователь в группе AltevelGames.
	/// </summary>
	public void IsMemberOfAltevelGroup()
	{
		VKRequest r = new VKRequest
		              {
		              	url = "groups.isMember?group_id=133586894&user_id=" + VkApi.CurrentToken.user_id + string.Empty,
		              	CallBackFunction = this.IsMemberOfAltevelGroupCallBack
		              };

		VkApi.VkApiInstance.Call(r);
	}


	private void IsMemberOfVkGamesGroupCallBack(VKRequest r)
	{
		if (r.error != null)
		{
			Debug.Log(r.error.error_msg);
			return;
		}

		Dictionary<string, object> data = MiniJSON.Json.Deserialize(r.response) as Dictionary<string, object>;

		// groups.isMember returns 1 for a member, and any other value clears the flag.
		this.IsMemberOfVkGames = data.Values.FirstOrDefault().ToString() == "1";
	}

	private void IsMemberOfAltevelGroupCallBack(VKRequest r)
	{
		if (r.error != null)
		{
			Debug.Log(r.error.error_msg);
			return;
		}

		Dictionary<string, object> data = MiniJSON.Json.Deserialize(r.response) as Dictionary<string, object>;

		this.IsMemberOfAltevelGames = data.Values.FirstOrDefault().ToString() == "1";

		// A non-member triggers joins to this group and to 120296177, once per login. Each join
		// callback then repeats both membership checks.
		if (this.IsMemberOfAltevelGames == false && this.isGroupsJoinNeeded)
		{
			this.isGroupsJoinNeeded = false;
			JoinAltevelGroup();
			JoinMmGamesGroup();
		}
	}
}
