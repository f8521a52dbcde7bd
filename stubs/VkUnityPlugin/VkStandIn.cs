// Host-only controls for the VK Unity plugin stand-in (com.playGenesis.VkUnityPlugin): not plugin API.
using System.Collections.Generic;

namespace com.playGenesis.VkUnityPlugin
{
    public static class VkStandIn
    {
        public static VKUser User;
        public static List<VKUser> Friends;
        public static HashSet<long> Groups;
        public static List<long> Invited;
        public static List<VKRequest> Requests;

        static VkStandIn() { Reset(); }

        public static void Reset()
        {
            User = new VKUser { id = 1, first_name = "Local", last_name = "User", photo_100 = "http://localhost/photo_100.png" };
            Friends = new List<VKUser>();
            Groups = new HashSet<long>();
            Invited = new List<long>();
            Requests = new List<VKRequest>();
            VkApi.ResetSession();
        }
    }
}
