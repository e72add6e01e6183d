/*
 * Plays through the game with harness commands: the world and level menus, the screen a level
 * starts with, building words by dragging, matching and falling tiles, and wrong words. It also
 * checks level and world rewards, starting the next level in place, the world and game finished
 * scenes, and the level previews. Drag points are column,row, with row 0 as the top printed row.
 * On level 1's grid EFE/URX/KLA, "drag 2,2 2,1 2,0" goes up the right column and spells AXE.
 * Level1, Level2 and Level10 are also used by other test classes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PlayTests
    {
        /// <summary>Drags that solve the bundled levels, in an order that works.</summary>
        public static readonly string[] Level1 = { "drag 2,2 2,1 2,0", "drag 1,0 0,1 1,1", "drag 0,1 1,2 0,2" };
        /// <summary>
        /// On level 2's grid RERF/CONI/KTHU these spell FIRE, ROCK and HUNT. Each drag after the
        /// first uses positions after the tiles have fallen; for example, after FIRE the R of ROCK
        /// sits at 0,0 and the O at 1,1.
        /// </summary>
        public static readonly string[] Level2 = { "drag 3,0 3,1 2,0 1,0", "drag 0,0 1,1 0,1 0,2", "drag 2,2 3,2 2,1 1,2" };
        public static readonly string[] Level10 = { "drag 0,0 1,1 0,2 1,3 2,3", "drag 1,3 0,2 1,2 0,3", "drag 2,3 2,2 3,2 3,1", "drag 3,3 3,2 2,3" };

        [Fact]
        public void TheWorldsListOpensUnlockedWorldsOnlyAndBackLeavesStepByStep()
        {
            using var h = new GameHarness();
            // World 2 is locked, so clicking it leaves the world list open.
            h.Run("scene StartingScene", "click Play", "click World Cell(Clone) 2");
            Assert.Contains("text Title: Choose a world", h.Screen());

            var levels = h.Run("click World Cell(Clone) 1", "screen");
            Assert.Contains("text Title: Choose a level", levels);
            Assert.Contains("button LevelCell(Clone)\ntext Title: Level 1\ntext Status: Not solved", levels);
            // The locked level 2 cell is not interactable and is drawn at 0.4 alpha.
            Assert.Contains("button LevelCell(Clone) 2 (not interactable)\ntext Title: Level 2", levels);
            Assert.Equal(0.4f, Object.FindObjectsOfType<LevelCellController>()[1].GetComponent<CanvasGroup>().alpha);

            Assert.Contains("text Title: Choose a world", h.Run("click Back", "screen"));
            Assert.Contains("scene StartingScene", h.Run("click Back", "screen"));
            // Pressing the back key on the world list also returns to the start scene.
            Assert.Contains("scene StartingScene", h.Run("click Play", "back", "screen"));
        }

        [Fact]
        public void ALevelStartsWithItsGridSlotsTitleSolvedByAndHints()
        {
            using var h = new GameHarness();
            var screen = h.PlayLevel();
            Assert.Contains("text LevelText: Level 1", screen);
            Assert.Contains("text SolvedByText: Solved by", screen);
            Assert.Contains("text HintText: 3 hints left", screen);
            // The level starts with the full 3×3 grid and three blank three-letter slots.
            Assert.EndsWith("grid\n  EFE\n  URX\n  KLA\nwords\n  ___\n  ___\n  ___", screen);
        }

        [Fact]
        public void DraggingBuildsTheWordWithANotePerTileAndGoingBackDropsTheLastLetter()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            var preview = GameObject.Find("PreviewText").GetComponent<Text>();
            // At turns a column,row into the world position of that tile, so that the mouse can be
            // moved frame by frame without the drag command.
            Vector2 At(int c, int r) => Object.FindObjectsOfType<LetterTile>().First(t => t.Tile.X == c && t.Tile.Y == r).transform.position;

            Engine.MouseButton = true;
            // With the button held, each frame adds the tile under the mouse. The third tile plays
            // note Tile_3.
            foreach (var cell in new[] { At(2, 2), At(2, 1), At(2, 0) }) { Engine.MousePosition = cell; Engine.Frame(); }
            Assert.Equal("AXE", preview.text);
            Assert.True(h.Logged("[Audio] play Tile_3"));
            // Moving back onto the previous tile removes the last letter, so AXE becomes AX.
            Engine.MousePosition = At(2, 1);
            Engine.Frame();
            Assert.Equal("AX", preview.text);
            // Releasing on a non-word clears the preview.
            Engine.MouseButton = false;
            Engine.Frame();
            Assert.Equal("", preview.text);
        }

        [Fact]
        public void AMatchedWordFillsItsSlotsAndTheTilesAboveFall()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            var screen = h.Run(Level1[0], Level1[1], "wait 1", "screen");
            // After AXE the right column is empty. FUR then takes U from column 0 and F and R from
            // column 1. The E above the U falls to the middle row, which leaves E.. over KL.
            Assert.EndsWith("grid\n  ...\n  E..\n  KL.\nwords\n  AXE\n  FUR\n  ___", screen);
            Assert.Equal(2, h.User.FoundWordsCount);
        }

        [Fact]
        public void AWrongOrFoundAgainWordShakesTheTilesAndCountsAnIncorrectTry()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // EFE along the top row is no word, so the first tile is rotated by the shake and one
            // incorrect try is counted.
            h.Run("drag 0,0 1,0 2,0");
            var tile = Object.FindObjectsOfType<LetterTile>().First(t => t.Tile.X == 0 && t.Tile.Y == 0);
            Assert.True(tile.transform.localEulerAngles.z > 0);
            Assert.Equal(1, h.GameData.IncorrectTries);
            // AXE and then FUR are valid words, so IncorrectTries stays at 1.
            h.Run(Level1[0], "wait 1", "drag 1,0 0,1 1,1", "wait 1");
            Assert.Equal(1, h.GameData.IncorrectTries);
            Assert.EndsWith("words\n  AXE\n  FUR\n  ___", h.Screen());
        }

        [Fact]
        public void FinishingALevelRewardsItOnceUnlocksTheNextAndStartsItInTheSameScene()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // The celebration shows 1.5 s after the last word, with +1 hint and the points.
            var celebration = h.Run(Level1[0], "wait 1", Level1[1], "wait 1", Level1[2], "wait 1.5", "screen");
            Assert.Contains("text HintsText: +1 hints", celebration);
            Assert.Contains("text PointsLabelText: Points", celebration);
            // The first solve gives 10 points and one hint (3 + 1 = 4) and unlocks the next level.
            Assert.Equal(10, h.User.Points);
            Assert.Equal(4, h.User.Hints);
            Assert.Equal(1, h.User.LastUnlockedLevel);
            // Three seconds later, level 2 has started in the same GameScene and the hint count
            // has carried over.
            var next = h.Run("wait 3", "screen");
            Assert.Contains("scene GameScene", next);
            Assert.Contains("text LevelText: Level 2", next);
            Assert.Contains("grid\n  RERF\n  CONI\n  KTHU", next);
            Assert.Contains("text HintText: 4 hints left", next);
            Assert.Equal(0, Engine.ErrorCount);

            // Level 1 now shows as solved. Solving it again gives no further points or hints.
            var levels = h.Run("click Back", "click World Cell(Clone) 1", "screen");
            Assert.Contains("text Title: Level 1\ntext Status: Solved", levels);
            h.Run("click LevelCell(Clone) 1");
            h.Solve(Level1, "wait 4");
            Assert.Equal(10, h.User.Points);
            Assert.Equal(4, h.User.Hints);
        }

        [Fact]
        public void AWorldsLastLevelLeadsToItsFinishAndTheNextWorldAndBackShowsTheLevelsSolved()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            h.Solve(Level1, "wait 4");
            // Level 2 is the last level of world 1, so solving it leads to WorldFinishedScene.
            // Points are 10 per level plus 50 for the world.
            var finished = h.Solve(Level2, "wait 4", "screen");
            Assert.Contains("scene WorldFinishedScene", finished);
            Assert.Contains("text HintsText: +2 hints", finished);
            Assert.Contains("text AwardText: Egypt", finished);
            Assert.Equal(10 + 10 + 50, h.User.Points);

            // Continue is invoked directly. Nine frames later the fade image is partly opaque, so
            // the transition is under way before level 3 shows.
            GameObject.Find("Continue").GetComponent<Button>().onClick.Invoke();
            for (int i = 0; i < 9; i++) Engine.Frame();
            Assert.True(GameObject.Find("Fade").GetComponent<Image>().color.a > 0);
            Assert.Contains("text LevelText: Level 3", h.Run("wait 1", "screen"));
            var levels = h.Run("click Back", "click World Cell(Clone) 1", "screen");
            Assert.Contains("text Title: Level 2\ntext Status: Solved", levels);
            // World 2's level 3 is open but not yet solved.
            Assert.Contains("text Title: Level 3\ntext Status: Not solved", h.Run("click Back", "click World Cell(Clone) 2", "screen"));
        }

        [Fact]
        public void TheGamesLastLevelLeadsToTheGameFinishedScene()
        {
            using var h = new GameHarness();
            // LastUnlockedLevel 9 unlocks the tenth level, which is the second level of world 5.
            // Level10 solves it.
            h.StartWith((ref Models.UserData u) => u.LastUnlockedLevel = 9);
            h.Run("click Play", "click World Cell(Clone) 5", "click LevelCell(Clone) 2");
            var end = h.Solve(Level10, "wait 4", "screen");
            Assert.Contains("scene GameFinishedScene", end);
            Assert.Contains("text WellDoneText: Well done! You finished every level.", end);
        }

        [Fact]
        public void TheLevelPreviewOfANonSquareGridIsAsWideAsARow()
        {
            using var h = new GameHarness();
            h.StartWith((ref Models.UserData u) => u.LastUnlockedLevel = 1);
            h.Run("click Play", "click World Cell(Clone) 1");
            // The second preview shows level 2, whose grid has 4 columns and 3 rows, so it has 4 ×
            // 3 = 12 tiles.
            var preview = Object.FindObjectsOfType<PreviewGridController>()[1];
            Assert.Equal(4, preview.GridWidth);
            Assert.Equal(3, preview.GridHeight);
            Assert.Equal(12, preview.transform.childCount);
        }
    }
}
