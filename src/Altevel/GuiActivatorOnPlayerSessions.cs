/*
 * Hides its own GameObject on enable until the games played in single-player and network modes
 * together reach Threshold, with a missing stat record counting as zero. For example, a Threshold
 * of 5 with 3 bot games and 1 network game hides it.
 */
using UnityEngine;
using TALVANIX;

namespace Altevel {
	public class GuiActivatorOnPlayerSessions : MonoBehaviour {
		public int Threshold;

		private void OnEnable() {
			var totalPlayed = 0;
			var botStat = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + TypeOfGame.Single, null);
			var netStat = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + TypeOfGame.Network, null);
			if (botStat != null) {
				totalPlayed += botStat.TotalPlayed;
			}
			if (netStat != null) {
				totalPlayed += netStat.TotalPlayed;
			}

			if (totalPlayed < Threshold) {
				gameObject.SetActive(false);
			}
		}
	}
}
