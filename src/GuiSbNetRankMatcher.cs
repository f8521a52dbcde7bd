/*
 * On enable it clears the stored opponent rank, sends the player's rank to the opponent as the
 * rank followed by _rank, and waits for a reply. When the reply arrives it stores it, unsubscribes
 * and destroys itself. If the component is destroyed first, a random rank is stored instead.
 */
using TALVANIX;
using GooglePlayGames.BasicApi.Multiplayer;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiSbNetRankMatcher : MonoBehaviour
{
    private bool isRealRankCame;

    private void OnEnable()
    {
        LevelDataTransferer.Push("OpponentRank", string.Empty);
        var opponent = Singleton<SBNetwork>.Instance.GetOpponent();
        var rankInMessage = Singleton<RankSystemSpectator>.Instance.PlayerRank + "_rank";
        Singleton<SBNetwork>.Instance.SendTo(true, opponent.ParticipantId, rankInMessage);

        Singleton<SBNetwork>.Instance.RankRealTimeMessageReceived.Add(OpponentRankCame);
    }

    public void OpponentRankCame(string rank)
    {
        LevelDataTransferer.Push("OpponentRank", rank);
        Singleton<SBNetwork>.Instance.RankRealTimeMessageReceived.Remove(OpponentRankCame);
        isRealRankCame = true;
        Destroy(this);
    }

    private void OnDestroy()
    {
        if (!isRealRankCame)
        {
            SetRandomAiRank();
        }
    }

    private void SetRandomAiRank()
    {
        // The integer Random.Range excludes its upper bound, so the cast yields Rank values 1 to
        // 4.
        var rank = (Rank)UnityEngine.Random.Range(1, 5);

        LevelDataTransferer.Push("OpponentRank", rank.ToString());
    }
}
