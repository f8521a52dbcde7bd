/*
 * Reports achievements to the Unity Social platform at full progress. The triggers are game events
 * passed in by callers and the saved per-mode player stats. Every unlock goes through
 * UnlockAchievement, which does nothing once the saved AllAchievementsUnlocked flag is set. On the
 * first Awake the battle-count achievements are checked from stored stats, and a saved flag stops
 * that check from running on later launches. CheckForAllAchievementCompleted loads the platform's
 * list and awards the all-achievements entry when every other entry is completed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using TALVANIX;
using Altevel;

public class AchievementManager : Singleton<AchievementManager> {
	protected override void Awake() {
		base.Awake();

		// The flag is written only after the check returns, so if the check throws, the flag stays
		// unset and the check runs again on the next Awake.
		if (!EncryptedPrefs.GetBool("IsAchievementChecked", false)) {
			CheckAmountOfBattlesAchievements();
			EncryptedPrefs.SetBool("IsAchievementChecked", true);
		}
	}

	public void UnlockAchievement(string achievement) {
		if (EncryptedPrefs.GetBool("AllAchievementsUnlocked", false)) return;
		// A progress of 100 reports the achievement as fully completed.
		Social.ReportProgress(achievement, 100, (bool success) => {

		});
	}

	public void MultiKillAchievement(int amount) {
		// The thresholds are nested: 2 kills unlock only the double kill, while 3 or more unlock
		// both the double and the triple kill.
		if (amount >= 2) {
			UnlockAchievement("ACHIEVEMENT_ID_DOUBLE_KILL");

			if (amount >= 3) {
				UnlockAchievement("ACHIEVEMENT_ID_TRIPLE_KILL");
			}
		}
	}

	public void GetShipKillFromFirstStrike(bool isShipMine) {
		if (isShipMine) {
			UnlockAchievement("ACHIEVEMENT_ID_LOST_FIRST_SHOT");
		}
		else {
			UnlockAchievement("ACHIEVEMENT_ID_KILL_FIRST_STRIKE");
		}
	}

	private void CheckForAllAchievementCompleted() {
		Social.LoadAchievements((IAchievement[] achievements) => {
			if (achievements != null && achievements.Length > 0) {
				// The all-achievements entry is left out of this test, so any other incomplete
				// entry stops the unlock.
				if (achievements.Any(ach => !ach.completed && ach.id != "ACHIEVEMENT_ID_ALL_ACHIEVEMENTS")) return;
				else {
					UnlockAchievement("ACHIEVEMENT_ID_ALL_ACHIEVEMENTS");
					EncryptedPrefs.SetBool("AllAchievementsUnlocked", true);
				}
			}
			else {
				Debug.Log("No achievements returned");
			}
		});
	}

	public void BotWinAchievement(TypeOfDifficulty difficulty) {
		// A difficulty not listed here falls to default and unlocks nothing.
		switch (difficulty) {
		case TypeOfDifficulty.Easy:
			UnlockAchievement("ACHIEVEMENT_ID_DEFEATED_CORAL_INLET");
			break;
		case TypeOfDifficulty.Hard:
			UnlockAchievement("ACHIEVEMENT_ID_DEFEATED_WAVERIDER_STRAIT");
			break;
		case TypeOfDifficulty.Normal:
			UnlockAchievement("ACHIEVEMENT_ID_DEFEATED_GULF_OF_PACIFIER");
			break;
		case TypeOfDifficulty.Nightmare:
			UnlockAchievement("ACHIEVEMENT_ID_DEFEATED_BLUE_BAY_OCEAN");
			break;
		default:
			break;
		}
	}

	public void WinStreakAchievement(int streak) {
		if (streak >= 3) {
			UnlockAchievement("ACHIEVEMENT_ID_KINGSTON_HARBOUR");

			if (streak >= 5) {
				UnlockAchievement("ACHIEVEMENT_ID_SHENANDOAH_MASTERS");
			}
		}
	}

	public void CheckAmountOfBattlesAchievements() {
		var statBot = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + TypeOfGame.Single, null);
		var statNet = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + TypeOfGame.Network, null);
		
		var wins = 0;
		if (statBot != null) {
			wins += statBot.Victories;
		}
		if (statNet != null) {
			wins += statNet.Victories;
		}

		// Wins are summed over the single-player and network stats. For example, 7 bot wins and 4
		// network wins give 11, which unlocks the 5 and 10 tiers but not the 50 tier.
		if (wins >= 5) {
			UnlockAchievement("ACHIEVEMENT_ID_SHIPS_MASTER");

			if (wins >= 10) {
				UnlockAchievement("ACHIEVEMENT_ID_NAVAL_COMMANDER");
			}

			if (wins >= 50) {
				UnlockAchievement("ACHIEVEMENT_ID_MIGHTY_ADMIRAL");
			}
		}

		if (statNet != null) {
			if (statNet.Victories >= 1) {
				UnlockAchievement("ACHIEVEMENT_ID_ROOKY");
			}
		}

		if (statNet != null && statBot != null) {
			// Defeats are counted only when both stat records exist; if either is missing, this
			// achievement is not checked.
			if (statBot.Defeats + statNet.Defeats >= 15) {
				UnlockAchievement("ACHIEVEMENT_ID_LIFE_ON_THE_OCEAN_WAVE");
			}
		}
	}
}
