// Stand-in for the VK plugin's GlobalErrorHandler and its Notification (not the plugin's code): errors that the
// game hands on are logged and kept, where the plugin would show them to the user.
using System.Collections.Generic;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    public class GlobalErrorHandler : MonoBehaviour
    {
        public static GlobalErrorHandler Instance
        {
            get { return FindObjectOfType<GlobalErrorHandler>() ?? new GameObject("GlobalErrorHandler").AddComponent<GlobalErrorHandler>(); }
        }

        public Notification Notification = new Notification();
    }

    public class Notification
    {
        public readonly List<VKRequest> Notified = new List<VKRequest>();

        public void Notify(VKRequest r)
        {
            Notified.Add(r);
            Debug.Log("VK error: " + r.error.error_msg);
        }
    }
}
