/*
 * Unlocks Google Play Games achievements from the player's saved progress, and starts sign-in once
 * per install. Initialize runs at app start and stores the TriedToLogin flag so later launches
 * skip the silent sign-in. tryToReward reads the stored found-word count and the world of the last
 * unlocked level, then unlocks every achievement whose threshold has been reached.
 */
using UnityEngine;
using Prime31;
using Words.Extensions;

/// <summary>
/// Responsible for verifying and pushing to google play achievements.
/// </summary>
public class AchievementService {

	public static void Initialize() {
		Debug.Log ("AchievementService - Initialize...");

		// Verbose plugin logging is turned on only outside production builds.
		if (!RuntimeFlags.IsProduction) {
			PlayGameServices.enableDebugLog (true);
		}

		var userData = PersistenceService.Instance.LoadUserData ();

		if (!userData.TriedToLogin) {

			PlayGameServices.attemptSilentAuthentication ();
		
			// The flag is stored right after the attempt, whatever its outcome, so the silent
			// sign-in runs only on the first launch that reaches this point.
			PersistenceService.Instance.UpdateUserData ((ref Models.UserData u) => u.TriedToLogin = true);
		}
	}

	public static void tryToReward() {
			
		// Nothing is sent without a signed-in player. Progress is re-read on each call, so a call
		// after sign-in unlocks everything already earned.
		if (!PlayGameServices.isSignedIn ()) {
			return;
		}
		var userData = PersistenceService.Instance.LoadUserData ();

		var foundWordsCount = userData.FoundWordsCount;

		// The thresholds are checked independently rather than with else, so one call unlocks
		// every lower tier too: 120 found words unlocks 25, 50 and 100.
		if (foundWordsCount >= 25) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Found_25), true);
		}

		if (foundWordsCount >= 50) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Found_50), true);
		}

		if (foundWordsCount >= 100) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Found_100), true);
		}

		if (foundWordsCount >= 200) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Found_200), true);
		}

		if (foundWordsCount >= 500) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Found_500), true);
		}

		if (foundWordsCount >= 1000) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Found_1000), true);
		}

		var config = GameConfigLoader.Instance.Config;
		var lastUnlockedLevel = config.GetLastUnlockedLevel();
		// World is a zero-based index, since WorldFinishedController uses it to index the config's
		// Worlds array. Being in world 3 therefore means worlds 0 to 2 are done, and the checks
		// below unlock Completed_world_1 to Completed_world_3.
		var currentWorld = lastUnlockedLevel.World;

		if (currentWorld > 0) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_1), true);
		}

		if (currentWorld > 1) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_2), true);
		}

		if (currentWorld > 2) {
            PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_3), true);
        }

        if (currentWorld > 3) {
            PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_4), true);
        }

        if (currentWorld > 4) {
            PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_5), true);
        }

        if (currentWorld > 5) {
            PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_6), true);
        }

		if (currentWorld > 6) {
			PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_7), true);
		}

        if (currentWorld > 7) {
            PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_8), true);
        }

        if (currentWorld > 8) {
            PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_9), true);
        }

        if (currentWorld > 9) {
            PlayGameServices.unlockAchievement(AchievementModel.GoogleIdForAchievement(AchievementEnum.Completed_world_10), true);
        }
    }
}
