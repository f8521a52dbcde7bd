// Stand-in for the Google Play Games plugin's real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer): one room
// that connects the local player with one remote participant played by the host (see PlayGamesHost). Not Google's code.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string displayName, string participantId) { DisplayName = displayName; ParticipantId = participantId; }
        public string DisplayName { get; private set; }
        public string ParticipantId { get; private set; }
        public override string ToString() { return string.Format("[Participant: '{0}' ({1})]", DisplayName, ParticipantId); }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void ShowWaitingRoomUI();
        void SendMessageToAll(bool reliable, byte[] data);
        void SendMessage(bool reliable, string participantId, byte[] data);
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        void LeaveRoom();
    }
}

namespace GooglePlayGames
{
    internal sealed class RealTimeClient : IRealTimeMultiplayerClient
    {
        readonly PlayGamesPlatform platform;
        readonly List<Participant> connected = new List<Participant>();
        RealTimeMultiplayerListener listener;
        Participant self;

        public RealTimeClient(PlayGamesPlatform platform) { this.platform = platform; }

        /// <summary>
        /// In this stub, the opponent counts and the variant are ignored, and the room connects at
        /// once to one host-played opponent. The real service matches players over the network.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Create("quick game", listener); }
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Create("invitation", listener); }

        void Create(string how, RealTimeMultiplayerListener l)
        {
            Debug.Log("PlayGames: creating room (" + how + ")");
            connected.Clear();
            self = null;
            listener = null;
            if (!platform.IsAuthenticated())
            {
                l.OnRoomConnected(false);
                return;
            }
            listener = l;
            // The participant IDs are fixed here, while the plugin's IDs come from the service.
            self = new Participant(PlayGamesHost.UserName, "p_1");
            var remote = new Participant(PlayGamesHost.RemoteName, "p_2");
            l.OnRoomSetupProgress(20f);
            connected.Add(self);
            connected.Add(remote);
            l.OnPeersConnected(new[] { remote.ParticipantId });
            l.OnRoomSetupProgress(100f);
            l.OnRoomConnected(true);
        }

        public void ShowWaitingRoomUI() { PlayGamesPlatform.Show("Waiting room"); }
        public void SendMessageToAll(bool reliable, byte[] data) { Send(null, data); }
        /// <summary>
        /// In this stub, the reliable flag is ignored and every message goes to the outbox. The
        /// plugin sends reliable and unreliable messages over different transports.
        /// </summary>
        public void SendMessage(bool reliable, string participantId, byte[] data) { Send(participantId, data); }

        void Send(string to, byte[] data)
        {
            if (!connected.Any(p => p != self && (to == null || p.ParticipantId == to)))
            {
                Debug.Log("PlayGames: no recipient connected, message dropped");
                return;
            }
            PlayGamesHost.Outbox.Add(new PlayGamesHost.SentMessage { Data = data });
        }

        public List<Participant> GetConnectedParticipants() { return new List<Participant>(connected); }
        public Participant GetSelf() { return self; }

        public void LeaveRoom()
        {
            var l = listener;
            listener = null;
            self = null;
            connected.Clear();
            l?.OnLeftRoom();
        }

        Participant Remote()
        {
            var remote = connected.FirstOrDefault(p => p != self);
            if (remote == null) throw new InvalidOperationException("PlayGamesHost: no remote participant connected");
            return remote;
        }

        internal void Deliver(byte[] data, bool reliable) { listener.OnRealTimeMessageReceived(reliable, Remote().ParticipantId, data); }

        internal void DisconnectRemote()
        {
            var remote = Remote();
            connected.Remove(remote);
            listener.OnPeersDisconnected(new[] { remote.ParticipantId });
            listener.OnParticipantLeft(remote);
        }
    }
}
