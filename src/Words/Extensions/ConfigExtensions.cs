/*
 * Extension helpers over the game configuration. Levels are found by flattening worlds in order
 * and matching on Index or Id, and worlds, levels and words are appended by copying arrays through
 * Add. NextLevel and PreviousLevel read the global GameConfigLoader config rather than a passed
 * one. Unlock checks compare against the last unlocked level stored in user data.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Words.Extensions
{ 
	public static class ConfigExtensions
	{
		public static Level NextLevel(this Level level)
		{
			var config = GameConfigLoader.Instance.Config;
			var levels = AllLevels(config);
			// Null when no level has the adjacent Index.
			var nextLevel = levels.Where( l => l.Index == level.Index + 1).FirstOrDefault();
			return nextLevel;
		}

		public static Level PreviousLevel(this Level level)
		{
			var config = GameConfigLoader.Instance.Config;
			var levels = AllLevels(config);
			var previousLevel = levels.Where( l => l.Index == level.Index - 1).FirstOrDefault();
			return previousLevel;
		}

		public static bool IsAfter(this Level thisLevel, Level otherLevel)
		{
			return thisLevel.Index > otherLevel.Index;
		}

		public static bool IsSame(this Level thisLevel, Level otherLevel)
		{
			if (thisLevel.Index == otherLevel.Index)
			{
				return true;
			}
			return false;
		}
	
		/// <summary>
		/// Only upper bounds are checked; negative indices throw.
		/// </summary>
		public static Level GetLevel(this Models.GameConfiguration config, int world, int level)
		{
			if (world >= config.Worlds.Length)
			{
				return null;
			}
			var w = config.Worlds[world];
			if (level >= w.Levels.Length)
			{
				return null;
			}
			return w.Levels[level];
		}

		public static Level GetLevel(this GameConfiguration config, int levelIndex)
		{
			var levels = config.AllLevels();
			// FirstOrDefault yields null when nothing matches.
			var level = levels.Where( (l) => l.Index == levelIndex).FirstOrDefault();
			return level;
		}

		public static Level GetLevel(this GameConfiguration config, string levelId)
		{
			var levels = config.AllLevels();
			var level = levels.Where( (l) => l.Id == levelId).FirstOrDefault();
			return level;
		}

		/// <summary>
		/// Loads user data afresh on each call.
		/// </summary>
		public static Level GetLastUnlockedLevel(this GameConfiguration config)
		{
			var userData = PersistenceService.Instance.LoadUserData();
			return GetLevel(config, userData.LastUnlockedLevel);
		}

		public static IEnumerable<Level> AllLevels(this GameConfiguration config)
		{
			return config.Worlds.SelectMany( (World w) => w.Levels);
		}

		public static World AddWorld(this GameConfiguration config)
		{
			var newWorld = new World();
			// Add returns a new array, so the result must be assigned back before indices are
			// recalculated.
			config.Worlds = config.Worlds.Add(newWorld);
			config.RecalculateIndices();
			return newWorld;
		}

		public static Level AddLevel(this GameConfiguration config, World world)
		{
			var newLevel = new Level();
			world.Levels = world.Levels.Add(newLevel);
			config.RecalculateIndices();
			return newLevel;
		}

		public static void AddWord(this Level level, string word)
		{
			level.Words = level.Words.Add(word);
		}
		/// <summary>
		/// A null array is treated as empty, so null.Add(x) yields [x]; the input array is never
		/// modified.
		/// </summary>
		public static T[] Add<T>(this T[] collection, T item)
		{
			var list = collection == null ? new List<T>() : new List<T>(collection);
			list.Add(item);
			return list.ToArray();
		}

		/// <summary>
		/// A world is unlocked when the last unlocked level's Index is at or beyond its first
		/// level's Index; the world needs at least one level.
		/// </summary>
		public static bool IsWorldUnlocked(this GameConfiguration gameConfig, World world)
		{
			var firstWorldLevel = world.Levels.First();
			var lastUnlockedLevel = gameConfig.GetLastUnlockedLevel();

			if (lastUnlockedLevel.IsAfter(firstWorldLevel) || lastUnlockedLevel.IsSame(firstWorldLevel))
			{
				return true;
			}
			return false;
		}
		
		public static bool IsNullOrEmpty<T>(this T[] collection)
		{
			if (collection == null)
			{
				return true;
			}
			if (collection.Length == 0)
			{
				return true;
			}
			return false;
		}}
}
