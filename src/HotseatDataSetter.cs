/*
 * On Awake it stores a localized opponent name and marks the game type as hotseat.
 */
using TALVANIX;
using UnityEngine;

public class HotseatDataSetter : MonoBehaviour
{
    private void Awake()
    {
        LevelDataTransferer.Push("OpponentName", Localization.Get("OpponentName"));
        LevelDataTransferer.Push("GameType", TypeOfGame.Hotseat);
    }
}
