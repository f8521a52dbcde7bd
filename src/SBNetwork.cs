/*
 * Wraps the Google Play Games real-time multiplayer client for a two-player room. Commands start
 * or leave a room and send text as ASCII bytes. The listener callbacks log and re-raise each room
 * and peer event through public UEvent fields that other components subscribe to. Messages
 * containing "_rank" go to a separate event with the marker stripped; all others reach
 * RealTimeMessageReceived with the sender's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALVANIX;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

public class SBNetwork : Singleton<SBNetwork>, RealTimeMultiplayerListener {
    /// <summary>
    /// Minimum and maximum are both 1, so a room holds exactly one opponent.
    /// </summary>
    private const int MinOpponents = 1;
    private const int MaxOpponents = 1;
    private const int GameVariant = 0;


    public PlayGamesPlatform Platform { get { return PlayGamesPlatform.Instance; } }
    public IRealTimeMultiplayerClient RtClient { get { return Platform.RealTime; } }

#region Events
    public UEvent<float> RoomSetupProgress = new UEvent<float>();
    public UEvent<bool> RoomConnected = new UEvent<bool>();
    public UEvent LeftRoom = new UEvent();

    public UEvent<Participant> ParticipantLeft = new UEvent<Participant>();
    public UEvent<string[]> PeersConnected = new UEvent<string[]>();
    public UEvent<string[]> PeersDisconnected = new UEvent<string[]>();
    public UEvent<string, string> RealTimeMessageReceived = new UEvent<string, string>();
    public UEvent<string> RankRealTimeMessageReceived = new UEvent<string>();
#endregion

    public void Automatch() {
        KLogger.Log("Automatch");

        // When not signed in this only starts authentication and creates no game, so Automatch
        // must be called again after success.
        if (!Platform.IsAuthenticated()) {
            Platform.Authenticate((bool success)=>{
                KLogger.Log("Authenticate done: {0}", success);
            });
	    }else{
            RtClient.CreateQuickGame(MaxOpponents, MinOpponents, GameVariant, this);
	    }
    }

    public void Abort(){
        KLogger.Log("Abort");
        RtClient.LeaveRoom();
    }

    public void ShowWaitingRoomUI(){
        RtClient.ShowWaitingRoomUI();
    }

    public void CreateWithInvitationScreen(){
        RtClient.CreateWithInvitationScreen(MaxOpponents, MinOpponents, GameVariant, this);
    }

    public void LeaveRoom() {
        RtClient.LeaveRoom();
    }

    /// <summary>
    /// Sends the object's ToString text to all participants.
    /// </summary>
    public void Send(object obj){
        Send(obj.ToString());
    }

    public void Send(string message) {
        KLogger.Log("Sending: {0}", message);
        byte[] data = System.Text.Encoding.ASCII.GetBytes(message);

        // The true flag requests reliable delivery to every participant.
        RtClient.SendMessageToAll(true, data);
    }

    /// <summary>
    /// Sends to one participant, with reliability chosen by the caller.
    /// </summary>
    public void SendTo(bool isRelable, string participantId, string message){
        byte[] data = System.Text.Encoding.ASCII.GetBytes(message);

        RtClient.SendMessage(isRelable, participantId, data);
    }

    public List<Participant> GetConnectedParticipants() {
        var participants = RtClient.GetConnectedParticipants();
        foreach (var item in participants){
            KLogger.Log("Participant: {0}", item);
        }
        return participants;
    }

    /// <summary>
    /// Returns the first connected participant whose id differs from the local one, or null when
    /// there is none.
    /// </summary>
    public Participant GetOpponent() {
        var participants = RtClient.GetConnectedParticipants();
        Participant self = RtClient.GetSelf();
        foreach (var item in participants){
            if (item.ParticipantId == self.ParticipantId) {
                continue;
            }
            return item;
        }
        return null;
    }

    public void OnRoomSetupProgress(float percent) {
        KLogger.Log("OnRoomSetupProgress: {0}", percent);
        RoomSetupProgress.Invoke(percent);
    }

    public void OnRoomConnected(bool success) {
        KLogger.Log("OnRoomConnected: {0}", success);
        RoomConnected.Invoke(success);
    }

    public void OnLeftRoom() {
        KLogger.Log("OnLeftRoom");
        LeftRoom.Invoke();
    }

    public void OnParticipantLeft(Participant participant) {
        KLogger.Log("OnParticipantLeft: {0}", participant.DisplayName);
        ParticipantLeft.Invoke(participant);
    }

    public void OnPeersConnected(string[] participantIds) {
        KLogger.Log("OnPeersConnected");
        PeersConnected.Invoke(participantIds);
    }

    public void OnPeersDisconnected(string[] participantIds)  {
        KLogger.Log("OnPeersDisconnected");
        PeersDisconnected.Invoke(participantIds);
    }

    public void OnRealTimeMessageReceived(bool isReliable, string participantId, byte[] data) {
        // Decoding mirrors Send's ASCII encoding.
        string message = System.Text.Encoding.ASCII.GetString(data);

        KLogger.Log("OnRealTimeMessageReceived: {0}, {1}", participantId, message);

        // Contains matches anywhere in the text, and Replace removes every occurrence of the
        // marker before the rank event is raised.
        if (message.Contains("_rank")) {
            RankRealTimeMessageReceived.Invoke(message.Replace("_rank", string.Empty));
            return;
        }

        RealTimeMessageReceived.Invoke(participantId, message);
    }
}
