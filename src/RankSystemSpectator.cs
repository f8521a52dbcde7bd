/*
 * Keeps the player's anchor total in EncryptedPrefs under "Anchors" and derives the rank from it
 * on each read. Win and Lose adjust the total by the amounts RankChangeSystem gives.
 */
using System;
using TALVANIX;

public class RankSystemSpectator : Singleton<RankSystemSpectator>
{
    public int Anchors
    {
        get { return EncryptedPrefs.GetInt("Anchors"); }
        // The total is clamped at zero, so a player with 1 anchor who loses a multiplayer game
        // (-2) ends at 0, not -1.
        private set { EncryptedPrefs.SetInt("Anchors", Math.Max(0, value)); }
    }

    public Rank PlayerRank
    {
        get { return RankChangeSystem.GetRank(Anchors); }
    }

    public void Win(Rank opponentRank, RankChangeSystem.Mode mode)
    {
        // The gain uses the rank held before this win, even if the new total crosses into the next
        // rank.
        Anchors += RankChangeSystem.WinAnchors(PlayerRank, opponentRank, mode);
    }

    public void Lose(Rank opponentRank, RankChangeSystem.Mode mode)
    {
        // The opponent's rank is not used here, so every loss costs the same for a given mode.
        Anchors -= RankChangeSystem.LoseAnchors(mode);
    }

    public void GetBonusAnchors(int amount)
    {
        Anchors += amount;
    }
}
