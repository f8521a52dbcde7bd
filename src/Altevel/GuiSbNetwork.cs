/*
 * Gives scene objects six public methods that pass each call, with its argument where there is
 * one, unchanged to Singleton<SBNetwork>.Instance. Matchmaking, aborting, room screens, leaving
 * the room and sending a message are all reached from here. The component keeps no state of its
 * own.
 */
using TALVANIX;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Altevel
{
    public class GuiSbNetwork : MonoBehaviour
    {
        public void Automatch()
        {
            Singleton<SBNetwork>.Instance.Automatch();
        }

        public void Abort()
        {
            Singleton<SBNetwork>.Instance.Abort();
        }

        public void ShowWaitingRoomUI()
        {
            Singleton<SBNetwork>.Instance.ShowWaitingRoomUI();
        }

        public void CreateWithInvitationScreen()
        {
            Singleton<SBNetwork>.Instance.CreateWithInvitationScreen();
        }

        public void LeaveRoom()
        {
            Singleton<SBNetwork>.Instance.LeaveRoom();
        }

        public void Send(string message)
        {
            Singleton<SBNetwork>.Instance.Send(message);
        }
    }
}
