using UnityEngine;
using SmartLocalization;
using Models;
using Words.Extensions;
using System;

namespace Words.Commands
{
    public class FinishLevel : MonoBehaviour
    {
        public void Execute(Level level)
        {
            var userData = PersistenceService.Instance.LoadUserData();
            var currentLevel = level;
            var nextLevel = currentLevel.NextLevel();

            // Rewards are given only the first time a level is beaten. A highest played level of 0
            // means nothing beaten yet only while no level after the first is unlocked.
            bool unlockNewLevel = currentLevel.Index > userData.HighestPlayedLevel || (userData.HighestPlayedLevel == 0 && userData.LastUnlockedLevel == 0);
            if(unlockNewLevel)
            {
                PersistenceService.Instance.UpdateUserData(delegate(ref UserData u) { u.HighestPlayedLevel = currentLevel.Index; });

                HintService.Instance.AwardHints(currentLevel.HintsAward);

                // Stores the point total from before this award.
                PersistenceService.Instance.UpdateCurrentGameData(delegate(ref CurrentGameData data) { data.PointsBeforeAward = userData.Points; });

                // PointsExperiment
                int pointsToAward = currentLevel.PointsAward;
                int rewardVariance = userData.PointsExperiment;

                Debug.Log("pointsRewardTest: " + rewardVariance);

                // Variant 1: base×10 plus up to base×10 more, e.g. base 5 gives 50 to 99.
                if (rewardVariance == 1)
				{
                	var random = new System.Random();
                	pointsToAward = (currentLevel.PointsAward * 10) + random.Next(0, currentLevel.PointsAward * 10);
				}
				else if (rewardVariance == 2)
				{
					var random = new System.Random();
					var chance = random.Next(0,15); // 1 out of 15 chance (one in 15 multiplier for experiment B)

					// Variant 2: roughly one draw in 15 gives base×100 plus up to base×1000, e.g.
					// base 5 gives 500 to 5499; level 1 never gets it. Other variants keep the
					// plain base award.
					if (chance == 2 && currentLevel.Index > 1) // big points hits - if level index 1, always run else statement
					{
						pointsToAward = (currentLevel.PointsAward * 100) + random.Next(0, currentLevel.PointsAward * 1000);
					}
					else
					{
						pointsToAward = (currentLevel.PointsAward * 10) + random.Next(0, currentLevel.PointsAward * 10);
					}
				}

                /* Award points for a level */
                PointsService.Instance.AwardPoints(pointsToAward);

                /* If it was the last level in the world, award bonus */
                bool isLastLevelInTheWorld = (nextLevel == null) || (nextLevel.World > currentLevel.World);
                // The last level of a world also earns that world's bonus points and hints.
                if (isLastLevelInTheWorld)
                {
                    // Assumes World is a valid index into the Worlds array.
                    var world = GameConfigLoader.Instance.Config.Worlds[currentLevel.World];
                    PointsService.Instance.AwardPoints(world.PointsAward);
                    HintService.Instance.AwardHints(world.HintsAward);
                }
            }

            /* Unlock next level */
            if (nextLevel != null)
            {
                var lastUnlockedLevel = GameConfigLoader.Instance.Config.GetLevel(userData.LastUnlockedLevel);
                // Only moves the unlock mark forward, so replaying old levels never lowers it.
                if (nextLevel.IsAfter(lastUnlockedLevel))
                {
                    PersistenceService.Instance.UpdateUserData(delegate(ref UserData u) { u.LastUnlockedLevel = nextLevel.Index; });
                }
            }
        }
    }
}
