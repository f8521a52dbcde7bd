/*
 * Relays SBNetwork callbacks to UnityEvents that can be assigned in the inspector. While enabled,
 * the component is registered on five of the network's handler lists. Each handler drops the
 * callback's arguments and invokes the matching parameterless event, and a room-connection result
 * is split into success and failure events. Registration in OnEnable and removal in OnDisable must
 * stay paired, so a disabled component receives no further callbacks.
 */
using TALVANIX;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.Events;

namespace Altevel
{
    public class GuiSbNetworkEvents : MonoBehaviour
    {
        public UnityEvent RoomCreated;
        public UnityEvent RoomCreationFailed;

        public UnityEvent RoomLeft;
        public UnityEvent ParticipantLeft;

        public UnityEvent PeersConnected;
        public UnityEvent PeersDisonnected;

        private void OnEnable()
        {
            var instance = Singleton<SBNetwork>.Instance;
            instance.RoomConnected.Add(OnGameCreated);
            instance.LeftRoom.Add(OnRoomLeft);
            instance.ParticipantLeft.Add(OnParticipantLeft);
            instance.PeersConnected.Add(OnPeersConnected);
            instance.PeersDisconnected.Add(OnPeersDisonnected);
        }

        private void OnDisable()
        {
            // Skips unregistering when IsExist reports false, so Instance is not read when no
            // network object exists.
            if (!Singleton<SBNetwork>.IsExist())
            {
                return;
            }

            var instance = Singleton<SBNetwork>.Instance;
            instance.RoomConnected.Remove(OnGameCreated);
            instance.LeftRoom.Remove(OnRoomLeft);
            instance.ParticipantLeft.Remove(OnParticipantLeft);
            instance.PeersConnected.Remove(OnPeersConnected);
            instance.PeersDisconnected.Remove(OnPeersDisonnected);
        }

        private void OnGameCreated(bool success)
        {
            if (success)
            {
                RoomCreated.Invoke();
            }
            else
            {
                RoomCreationFailed.Invoke();
            }
        }

        private void OnRoomLeft()
        {
            RoomLeft.Invoke();
        }

        /// <summary>
        /// Which participant left is discarded, so listeners only learn that someone left.
        /// </summary>
        private void OnParticipantLeft(Participant participant)
        {
            ParticipantLeft.Invoke();
        }

        private void OnPeersConnected(string[] participantIds)
        {
            PeersConnected.Invoke();
        }

        private void OnPeersDisonnected(string[] participantIds)
        {
            PeersDisonnected.Invoke();
        }
    }
}
