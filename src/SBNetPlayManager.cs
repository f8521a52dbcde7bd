using TALVANIX;
#if !DISABLE_GOOGLEPLAYGAMES
using GooglePlayGames.BasicApi.Multiplayer;
#endif
using UnityEngine;
using UnityEngine.Events;

public class SBNetPlayManager : MonoBehaviour {
    public string NetworkTargetID = "SBNetPlayManager";

    public UnityEvent OnOpponentLeft;

    private void Awake() {
#if !DISABLE_GOOGLEPLAYGAMES
        var network = Singleton<SBNetwork>.Instance;
        network.PeersDisconnected.Add(PeersDisconnected);
        network.ParticipantLeft.Add(ParticipantLeft);
#endif
    }

    private void OnDestroy() {
#if !DISABLE_GOOGLEPLAYGAMES
        if (!Singleton<SBNetwork>.IsExist()) {
            return;
        }
        var network = Singleton<SBNetwork>.Instance;
        network.PeersDisconnected.Remove(PeersDisconnected);
        network.ParticipantLeft.Remove(ParticipantLeft);
#endif
    }

#region Net Events
#if !DISABLE_GOOGLEPLAYGAMES
    private void ParticipantLeft(Participant participant){
        OnOpponentLeft.Invoke();
    }
#endif

    private void PeersDisconnected(string[] participants) {
        OnOpponentLeft.Invoke();
    }
#endregion
}
