/*
 * Turns an anchor total into a rank and works out the anchors gained or lost per game. Multiplayer
 * games count double.
 */
using System;

public static class RankChangeSystem
{
    public enum Mode
    {
        SinglePlayer,
        MultiPlayer
    }

    private static readonly int[] rankAnchors = { 0, 10, 30, 60 };
    private static readonly Rank[] ranks = { Rank.CabinBoy, Rank.Sailor, Rank.WarrantOfficer, Rank.Admiral };

    /// <summary>
    /// Scans the thresholds from the top down and returns the first one that anchors reaches. For
    /// example, 35 anchors is below 60 but not below 30, so the rank is WarrantOfficer.
    /// </summary>
    public static Rank GetRank(int anchors)
    {
        var i = rankAnchors.Length - 1;
        while (anchors < rankAnchors[i])
        {
            i--;
        }
        return ranks[i];
    }

    public static int WinAnchors(Rank playerRank, Rank opponentRank, Mode mode)
    {
        // Beating a higher rank adds one anchor per rank of difference, and beating an equal or
        // lower rank gives the base only. For example, a Sailor (2) beating an Admiral (4) in
        // multiplayer gets (1 + 2) * 2 = 6.
        return (1 + Math.Max(0, opponentRank - playerRank)) * ModeFactor(mode);
    }

    public static int LoseAnchors(Mode mode)
    {
        return ModeFactor(mode);
    }

    private static int ModeFactor(Mode mode)
    {
        return mode == Mode.MultiPlayer ? 2 : 1;
    }
}
