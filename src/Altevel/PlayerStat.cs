/*
 * Serializable per-player counters with two derived values. Accuracy is hits over shots and 0 when
 * no shots were taken, e.g. 3 hits in 12 shots gives 0.25. TotalPlayed sums victories and defeats,
 * and Merge adds another record's counters field by field into this one.
 */
using System;
using UnityEngine;

namespace Altevel
{
    [Serializable]
    public class PlayerStat
    {
        public int Shots;

        public int Hits;

        public int Victories;

        public int Defeats;

        public int ShipsDestroyed;

        public int ShipsLost;

        public int SessionsPlayed;

        public float Accuracy {
            get {
                return Shots == 0 ? 0 : (float)Hits / (float)Shots;
            }
        }

        public int TotalPlayed {
            get
            {
                return Victories + Defeats;
            }
        }

        public void Merge(PlayerStat stat)
        {
            Shots += stat.Shots;
            Hits += stat.Hits;
            Victories += stat.Victories;
            Defeats += stat.Defeats;
            ShipsDestroyed += stat.ShipsDestroyed;
            ShipsLost += stat.ShipsLost;
            SessionsPlayed += stat.SessionsPlayed;
        }
    }
}
