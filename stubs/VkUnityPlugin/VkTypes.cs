// Stand-in for the VK Unity plugin's data types (com.playGenesis.VkUnityPlugin): not the plugin's code, plain data holders.
using System;
using System.Collections.Generic;

namespace com.playGenesis.VkUnityPlugin
{
    public class VKRequest
    {
        public string url;
        public Action<VKRequest> CallBackFunction;
        public string response;
        public VKError error;
    }

    public class VKError
    {
        public int error_code;
        public string error_msg;
    }

    public class VKToken
    {
        public long user_id;
    }

    public class VKUser
    {
        public long id;
        public string first_name;
        public string last_name;
        public string photo_100;

        public static VKUser Deserialize(object o)
        {
            Dictionary<string, object> d = (Dictionary<string, object>)o;
            object v;
            return new VKUser
            {
                id = Convert.ToInt64(d["id"]),
                first_name = d.TryGetValue("first_name", out v) ? (string)v : null,
                last_name = d.TryGetValue("last_name", out v) ? (string)v : null,
                photo_100 = d.TryGetValue("photo_100", out v) ? (string)v : null
            };
        }
    }

    public class VkSettings
    {
    }

    public class Downloader
    {
    }
}
