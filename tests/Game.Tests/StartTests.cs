/*
 * Checks how starting the game handles the saved level config under DataPath. A missing copy is
 * filled from the bundled one. A copy is kept when its version is equal and replaced when it is
 * older, unreadable, has no worlds, or lacks the first world's TerrySprite.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        /// <summary>
        /// This is the path of the en-US levels.json copy in the harness's DataPath.
        /// </summary>
        static string SavedConfig(GameHarness h) => Path.Combine(h.DataPath, "Configs", "en-US", "levels.json");

        static void SaveCopy(GameHarness h, string from, string to)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavedConfig(h)));
            // The directory is created first because a fresh DataPath does not have it yet. The
            // copy is the bundled config with one text replacement.
            File.WriteAllText(SavedConfig(h), File.ReadAllText("Assets/Resources/Config/en-US/0/levels.json").Replace(from, to));
        }

        [Fact]
        public void StartingCopiesTheBundledConfigSavesTheNewUserAndPlayLeadsToTheWorlds()
        {
            using var h = new GameHarness();
            var screen = h.Run("scene StartingScene", "screen");

            Assert.Contains("scene StartingScene", screen);
            Assert.Contains("button Play", screen);
            // The saved copy is compact JSON with no space after the colon, unlike the bundled
            // text that SaveCopy edits.
            Assert.Contains("\"Name\":\"Stone Age\"", File.ReadAllText(SavedConfig(h)));
            Assert.Contains("\"Hints\":3", PlayerPrefs.GetString(Constants.KEY_USER_DATA));
            Assert.True(h.Logged("event Error {Category=purchases, Title=Billing not supported"));
            Assert.Contains("scene LevelSelectionScene", h.Run("click Play", "screen"));
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void AnOlderSavedCopyIsReplacedAndAnEqualOneKept()
        {
            using var h = new GameHarness();
            // Only the name changes and the version stays equal, so the saved copy must survive
            // startup.
            SaveCopy(h, "\"Name\": \"Stone Age\"", "\"Name\": \"Old Age\"");
            h.Run("scene StartingScene");
            Assert.Contains("Old Age", File.ReadAllText(SavedConfig(h)));

            // A second harness has its own DataPath, so its copy starts apart from the first one.
            using var older = new GameHarness();
            SaveCopy(older, "\"Version\": 1", "\"Version\": 0");
            older.Run("scene StartingScene");
            Assert.Contains("\"Version\":1", File.ReadAllText(SavedConfig(older)));
        }

        [Theory]
        [InlineData("\"TerrySprite\": \"terry_stone_age\",", "")]
        [InlineData("\"Worlds\": [", "\"Worlds\": [], \"Old\": [")]
        [InlineData("\"Worlds\": [", "\"Worl")]
        public void ASavedCopyThatIsUnreadableHasNoWorldsOrLacksTheFirstWorldsTerrySpriteIsReplaced(string from, string to)
        {
            using var h = new GameHarness();
            SaveCopy(h, from, to);
            Assert.Contains("button World Cell(Clone)", h.Run("scene StartingScene", "click Play", "screen"));
            Assert.Contains("terry_stone_age", File.ReadAllText(SavedConfig(h)));
            Assert.Equal(0, Engine.ErrorCount);
        }
    }
}
