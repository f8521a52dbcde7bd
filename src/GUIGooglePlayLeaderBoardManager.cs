/*
 * Button handlers for Google Play Games: Awake caches the manager singleton, ShowLeaderBoard opens
 * the board chosen by Leaderboard, and the other two open all leaderboards or the achievements UI.
 */
using UnityEngine;
using TALVANIX;

using Altevel;

public class GUIGooglePlayLeaderBoardManager : MonoBehaviour {
    GPlayManager gpm;

    public enum LeaderBoard {
        SinglePlayer,
        Multiplayer
    }

    public LeaderBoard Leaderboard;

    void Awake() {
       gpm = Singleton<GPlayManager>.Instance;
    }

    public void ShowLeaderBoard() {
        switch (Leaderboard) {
            case LeaderBoard.SinglePlayer:
                gpm.ShowSinglplayerLeaderBoard();
                break;
            case LeaderBoard.Multiplayer:
                gpm.ShowMultiplayerLeaderBoard();
                break;
        }
    }

    public void ShowAllLeaderBoards() {
        gpm.ShowLeaderboard();
    }

    public void ShowAchievements() {
        Social.ShowAchievementsUI();
    }
}
