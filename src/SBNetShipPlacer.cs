/*
 * Handles network messages addressed to NetworkTargetID: a PlaceShips message's ship list is
 * stored under "OpponentShips" for the next level, and every method returns null so no reply is
 * sent.
 */
using System.Collections.Generic;
using TALVANIX;
using Altevel;
using UnityEngine;

public class SBNetShipPlacer : MonoBehaviour, INetworkSync {
    public string NetworkTargetID;

    public string GetTargetID(){
        return NetworkTargetID;
    }

    public string Invoke(SBNetMessage message) {
        string json = message.GetOriginalJson();

        switch (message.Method) {
            case "PlaceShips":
            // Other method names are ignored.
            return PlaceShips(json);
        }
        return null;
    }

    public string Invoke(string json){
        SBNetMessage message = new SBNetMessage(json);
        return Invoke(message);
    }

    private string PlaceShips(string json) {
        SBNetMessage<IList<ShipData>> message = new SBNetMessage<IList<ShipData>>(json);

        KLogger.Log("'SBNetShipPlacer' PlaceShips invoked", message.Params);

        LevelDataTransferer.Push("OpponentShips", message.Params);

        return null;
    }
}
