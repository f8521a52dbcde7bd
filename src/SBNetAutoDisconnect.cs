/*
 * Leaves the network room when destroyed, if an SBNetwork instance exists.
 */
using TALVANIX;
using UnityEngine;

public class SBNetAutoDisconnect : MonoBehaviour
{
    private void OnDestroy()
    {
        if (Singleton<SBNetwork>.IsExist())
        {
            Singleton<SBNetwork>.Instance.LeaveRoom();
        }
    }
}
