/*
 * Fills the level label from the localized Game.Level format. When a solved-by label is assigned,
 * it also shows a solved-by count. The count comes from user data and the level's distance from
 * the game's last level.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;
using SmartLocalization;

namespace Words.Commands
{
    public class UpdateLevelUI : MonoBehaviour
    {
        public Text LevelText;
        public Text SolvedByText;

        public void Execute(Level level)
        {
            LevelText.text = string.Format(LanguageManager.Instance.GetTextValue("Game.Level"), level.DisplayName);

            if (SolvedByText != null)
            {
                var userData = PersistenceService.Instance.LoadUserData();
                var solvedBy = 0;

                if (userData != null)
                {
                    solvedBy = userData.SolvedBy - (int)(level.Index * userData.SolvedByDeltaRatio);

                    var gameConfig = GameConfigLoader.Instance.Config;
                    var lastWorld = gameConfig.Worlds[gameConfig.Worlds.Length - 1];
                    var lastLevelInWorld = lastWorld.Levels[lastWorld.Levels.Length - 1];
                    // One more than the index of the last level in the last world.
                    var delayedLevelIndexFactor = lastLevelInWorld.Index + 1;     // unlocked levels (we need to reduce solved by as we are delayed)
                    // With SolvedBy 60000 and a last level index of 99, D is 100, so this is 0.2 *
                    // 60000 / 60000 = 0.2.
                    var growthFactor = 0.2 * userData.SolvedBy / (600 * delayedLevelIndexFactor);      // as level # increases, so does solved by
                    // Squared distance from the last level: for index 0 and D 100 it is (1 -
                    // 100)^2 = 9801, and for index 99 it is 0.
                    var distanceFactor = System.Math.Pow(level.Index + 1 - delayedLevelIndexFactor, 2);     // further the number from the delay, the bigger the difference once it goes below activeLevelLimit
                    // Continuing the example, index 0 gives (int)(0.2 * 9801 + 11) = 1971, and the
                    // last level gives 11. The count therefore shrinks quadratically toward the
                    // end of the game.
                    solvedBy = (int)((growthFactor * distanceFactor) + 11);
                }

                // With null user data the count stays 0; a negative result can only come from a
                // negative stored SolvedBy.
                if (solvedBy < 0)
                {
                    solvedBy = 0;
                }

                if (SolvedByText != null)
                {
                    // N0 adds group separators and no decimals, so 1971 shows as 1,971 in an
                    // English culture.
                    SolvedByText.text = string.Format(LanguageManager.Instance.GetTextValue("Game.SolvedBy"), solvedBy.ToString("N0"));
                }
            }
        }
    }
}
