using System.Collections.Generic;
using TALVANIX;
using GooglePlayGames.BasicApi.Multiplayer;
using Altevel;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SBNetPlacingManager : MonoBehaviour, INetworkSync {
    public string NetworkTargetID = "SBNetPlacingManager";

    public UnityEventBool OpponentReady;
    private SBField field;
    private ManualShipPlacer placer;

    public bool IsPlayerReady { get; private set; }
    public bool IsOpponentReady { get; private set; }

    private void Awake() {
#if !DISABLE_GOOGLEPLAYGAMES
        SBNetwork network = Singleton<SBNetwork>.Instance;
        network.RealTimeMessageReceived.Add(OnNetMessageReceived);
#endif
        field = FindObjectOfType<SBField>();
        placer = FindObjectOfType<ManualShipPlacer>();
        GetNetOpponentName();
        LevelDataTransferer.Push("GameType", TypeOfGame.Network);
    }

    private void Start(){
#if !DISABLE_GOOGLEPLAYGAMES
        SBNetMessage invite = new SBNetMessage("SBNetPlacingManager", "GetNetOpponentName");
        Singleton<SBNetwork>.Instance.Send(invite);
#endif
    }

    private void OnDestroy() {
#if !DISABLE_GOOGLEPLAYGAMES
        if (!Singleton<SBNetwork>.IsExist()) {
            return;
        }
        SBNetwork network = Singleton<SBNetwork>.Instance;
        network.RealTimeMessageReceived.Remove(OnNetMessageReceived);
#endif
    }

    public bool CanStartGame() {
        return field.IsAllShipsPlaced && IsOpponentReady && IsPlayerReady;
    }

    public void Update() {
        if (CanStartGame()) {
            StartGame();
        }
    }

    public void SetPlayerReady(bool value) {
        IsPlayerReady = value;

        placer.enabled = !value;

#if !DISABLE_GOOGLEPLAYGAMES
        SBNetMessage<bool> readiness = new SBNetMessage<bool>("SBNetPlacingManager", "SetNetOpponentReady", value);
        SBNetMessage<List<ShipData>> shipData = new SBNetMessage<List<ShipData>>("SBNetPlacingManager", "SetNetOpponentShips", field.GetShipData());

        Singleton<SBNetwork>.Instance.Send(shipData);
        Singleton<SBNetwork>.Instance.Send(readiness);
#endif
    }

    private void OnNetMessageReceived(string participantId, string json) {
        string answer = Invoke(json);

        if (!string.IsNullOrEmpty(answer)) {
#if !DISABLE_GOOGLEPLAYGAMES
            Singleton<SBNetwork>.Instance.SendTo(true, participantId, answer);
#endif
        }
    }

    public void StartGame() {
        field.Save();
        SceneManager.LoadScene("3.2_PlaySceneNetwork");
    }

    public string GetTargetID(){
        return NetworkTargetID;
    }

    public string Invoke(SBNetMessage message) {
        string json = message.GetOriginalJson();

        string result = null;

        switch (message.Method) {
            case "SetNetOpponentShips":
            result = SetNetOpponentShips(json);
            break;
            case "SetNetOpponentReady":
            result = SetNetOpponentReady(json);
            break;
            case "SetNetOpponentName":
            result = SetNetOpponentName(json);
            break;
            case "GetNetOpponentName":
            result = GetNetOpponentName();
            break;
        }

        return result;
    }

    public string Invoke(string json) {
        SBNetMessage message = new SBNetMessage(json);
        return Invoke(message);
    }

    private string SetNetOpponentShips(string json) {
        SBNetMessage<List<ShipData>> message = new SBNetMessage<List<ShipData>>(json);

        KLogger.Log("'SBNetPlacingManager' SetNetOpponentShips invoked {0}", message.Params);

        LevelDataTransferer.Push("Player2Ships", message.Params);

        return null;
    }

    public string SetNetOpponentReady(string json) {
        SBNetMessage<bool> message = new SBNetMessage<bool>(json);

        KLogger.Log("'SBNetPlacingManager' SetNetOpponentReady invoked {0}", message.Params);

        IsOpponentReady = message.Params;

        OpponentReady.Invoke(message.Params);

        return null;
    }

    public string GetNetOpponentName() {
        var playerName = EncryptedPrefs.GetString("PlayerName", string.Empty);
        byte[] data = System.Text.Encoding.UTF8.GetBytes(playerName);
        SBNetMessage<byte[]> names = new SBNetMessage<byte[]>("SBNetPlacingManager", "SetNetOpponentName", data);
        return names.ToString();
    }

    public string SetNetOpponentName(string json) {
        SBNetMessage<byte[]> message = new SBNetMessage<byte[]>(json);
        string playerName = System.Text.Encoding.UTF8.GetString(message.Params);
        KLogger.Log("'SBNetPlacingManager' NetOpponentName invoked {0}", playerName);

        LevelDataTransferer.Push("OpponentName", playerName);

        return null;
    }
}
