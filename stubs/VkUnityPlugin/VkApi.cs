// Stand-in for the VK Unity plugin's VkApi (com.playGenesis.VkUnityPlugin): not the plugin's code; a local sign-in
// service whose API calls are answered, one frame later, from the session that VkStandIn holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    public class VkApi : MonoBehaviour
    {
        static VkApi instance;
        static bool loggedIn;

        public static VKToken CurrentToken = new VKToken();
        public static VkSettings VkSetts = new VkSettings();
        public static Downloader Downloader = new Downloader();

        public bool IsOnceOffered;
        public event Action LoggedIn;
        public event Action LoggedOut;

        public static VkApi VkApiInstance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("VkApi");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<VkApi>();
                }
                return instance;
            }
        }

        public bool IsUserLoggedIn { get { return loggedIn; } }

        internal static void ResetSession()
        {
            if (instance != null) DestroyImmediate(instance.gameObject);
            instance = null;
            loggedIn = false;
            CurrentToken = new VKToken();
        }

        public void Login()
        {
            Debug.Log("VK stand-in: login as " + VkStandIn.User.id);
            StartCoroutine(Later(() =>
            {
                loggedIn = true;
                CurrentToken = new VKToken { user_id = VkStandIn.User.id };
                if (LoggedIn != null) LoggedIn();
            }));
        }

        public void Logout()
        {
            loggedIn = false;
            CurrentToken = new VKToken();
            if (LoggedOut != null) LoggedOut();
        }

        public void Call(VKRequest r)
        {
            Debug.Log("VK stand-in: " + r.url);
            VkStandIn.Requests.Add(r);
            StartCoroutine(Later(() =>
            {
                Answer(r);
                if (r.CallBackFunction != null) r.CallBackFunction(r);
            }));
        }

        static IEnumerator Later(Action a)
        {
            yield return null;
            a();
        }

        static void Answer(VKRequest r)
        {
            // Keys and values are used as written, with no percent-decoding, unlike the VK
            // service, which decodes the query string. An escaped value therefore reaches
            // long.Parse still escaped and gives error 100.
            string[] parts = r.url.Split(new[] { '?' }, 2);
            Dictionary<string, string> q = new Dictionary<string, string>();
            if (parts.Length > 1)
                foreach (string[] kv in parts[1].Split('&').Where(s => s.Length > 0).Select(s => s.Split(new[] { '=' }, 2)))
                    q[kv[0]] = kv.Length > 1 ? kv[1] : string.Empty;
            object a;
            try
            {
                a = loggedIn ? Method(parts[0], q) : new VKError { error_code = 5, error_msg = "User authorization failed: no access_token passed." };
            }
            catch (Exception e) when (e is KeyNotFoundException || e is FormatException)
            {
                a = new VKError { error_code = 100, error_msg = "One of the parameters specified was missing or invalid" };
            }
            r.error = a as VKError;
            r.response = MiniJSON.Json.Serialize(r.error == null
                ? new Dictionary<string, object> { { "response", a } }
                : new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "error_code", (long)r.error.error_code }, { "error_msg", r.error.error_msg } } } });
        }

        static object Method(string method, Dictionary<string, string> q)
        {
            string s;
            switch (method)
            {
                case "users.get":
                    long id = q.TryGetValue("user_id", out s) ? long.Parse(s) : VkStandIn.User.id;
                    VKUser u = new[] { VkStandIn.User }.Concat(VkStandIn.Friends).FirstOrDefault(f => f.id == id);
                    return u == null ? (object)new VKError { error_code = 113, error_msg = "Invalid user id" } : new List<object> { ToJson(u) };
                case "account.getProfileInfo":
                    return ToJson(VkStandIn.User);
                case "apps.getFriendsList":
                    int count = q.TryGetValue("count", out s) ? int.Parse(s) : 20;
                    bool extended = q.TryGetValue("extended", out s) && s == "1";
                    return new Dictionary<string, object>
                    {
                        { "count", (long)VkStandIn.Friends.Count },
                        { "items", VkStandIn.Friends.Take(count).Select(f => extended ? ToJson(f) : (object)f.id).ToList() }
                    };
                case "groups.isMember":
                    return VkStandIn.Groups.Contains(long.Parse(q["group_id"])) ? 1L : 0L;
                case "groups.join":
                    VkStandIn.Groups.Add(long.Parse(q["group_id"]));
                    return 1L;
                // Answers with the number of invitations recorded so far, where the VK service
                // returns the id of the request it created.
                case "apps.sendRequest":
                    VkStandIn.Invited.Add(long.Parse(q["user_id"]));
                    return (long)VkStandIn.Invited.Count;
                default:
                    return new VKError { error_code = 3, error_msg = "Unknown method passed" };
            }
        }

        static Dictionary<string, object> ToJson(VKUser u)
        {
            return new Dictionary<string, object> { { "id", u.id }, { "first_name", u.first_name }, { "last_name", u.last_name }, { "photo_100", u.photo_100 } };
        }
    }
}
