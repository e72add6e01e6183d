/*
 * Holds the loaded game settings and world list, and numbers worlds and levels.
 */
using System;

namespace Models
{
	public class GameConfiguration
	{
		public static int DEFAULT_AB_TEST_GROUP = 0;

		public GameConfiguration ()
		{
		}

		public int InitialHints { get; set;}
		public int Version { get; set;}
		public int Ab_test_group {get; set;}
		public string Locale {get; set;}
		public World[] Worlds { get; set;}

		/// <summary>
		/// Level indices run across all worlds: worlds with 3 and 2 levels give Index 0 to 4 and
		/// World 0,0,0,1,1; a world with null Levels still uses up a world index.
		/// </summary>
		public void RecalculateIndices() {
			int levelIndex = 0;
			int worldIndex = 0;

			foreach (World world in Worlds) {
				world.Index = worldIndex;

				if (world.Levels != null) {
					foreach (Level level in world.Levels) {
						level.World = worldIndex;
						level.Index = levelIndex;
						levelIndex++;
					}
				}
				worldIndex++;
			}
		}
	}
}
