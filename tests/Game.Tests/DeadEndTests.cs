/*
 * Checks dead ends, where the grid left can no longer make the level's words, and what happens
 * around them. A dead end greys the grid, locks dragging and hints, and after a short delay shows
 * a retry overlay. The tests show that the overlay stops appearing once two dead ends are saved,
 * and that the retry image, the Retry button and three taps on the grey grid differ in what they
 * count. They also cover the share step shown on the tenth failed word, the order in which the
 * Android back key closes things, and that paused time is left out of SolutionTime. ReachDeadEnd
 * seeds the user data before playing.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DeadEndTests
    {
        /// <summary>Opens level 2 and plays HUNT, then ROCK through the R that FIRE needs: a dead end.</summary>
        static void ReachDeadEnd(GameHarness h, int deadEndsSaved = 0)
        {
            // LastUnlockedLevel 1 unlocks level 2. deadEndsSaved presets how many dead ends the
            // user has already reached.
            h.StartWith((ref Models.UserData u) => { u.LastUnlockedLevel = 1; u.HasReachedDeadEndCount = deadEndsSaved; });
            // Drag points are column,row. On the grid RERF/CONI/KTHU the first drag spells HUNT.
            // After the 1 second wait the tiles have fallen, so 2,2 is now the R for ROCK.
            h.Run("click Play", "click World Cell(Clone) 1", "click LevelCell(Clone) 2", "drag 2,2 3,2 2,1 1,2", "wait 1", "drag 2,2 1,2 0,1 0,2");
        }

        [Fact]
        public void ADeadEndGreysTheTilesLocksDragAndHintAndShowsTheRetryOverlay()
        {
            using var h = new GameHarness();
            ReachDeadEnd(h);
            // Every tile in the grid, not just the used ones, takes the dead-end background.
            Assert.All(Object.FindObjectOfType<LetterGrid>().GetComponentsInChildren<LetterTile>(), t => Assert.Equal(ColorPalette.TileDeadEndBackground, t.GetComponent<SpriteRenderer>().color));
            Assert.True(Object.FindObjectOfType<EmphasisShake>().Pulsating);
            Assert.False(Object.FindObjectOfType<DragToMatchWord>().enabled);
            Assert.Contains("button Hint (disabled)", h.Screen());
            // The overlay appears only after a delay, so the screen is read 0.5 s later. While the
            // overlay shows, Back is disabled.
            var overlay = h.Run("wait 0.5", "screen");
            Assert.Contains("button RetryImage\ntext DeadendText: No more words can be made. Try again!", overlay);
            Assert.Contains("button Back (disabled)", overlay);
        }

        [Fact]
        public void AfterTwoSavedDeadEndsTheRetryOverlayNoLongerShows()
        {
            using var h = new GameHarness();
            // With two dead ends already saved, no overlay appears, but the hint stays locked.
            ReachDeadEnd(h, deadEndsSaved: 2);
            var screen = h.Run("wait 1", "screen");
            Assert.DoesNotContain("RetryImage", screen);
            Assert.Contains("button Hint (disabled)", screen);
        }

        [Fact]
        public void RetryFromTheOverlayCountsTheDeadEndAndFromTheButtonJustRestarts()
        {
            using var h = new GameHarness();
            ReachDeadEnd(h);
            // Restarting from the overlay resets the grid to level 2's start and counts both a
            // dead end and a reset.
            var restarted = h.Run("wait 1", "click RetryImage", "screen");
            Assert.Contains("grid\n  RERF\n  CONI\n  KTHU", restarted);
            Assert.DoesNotContain("RetryImage", restarted);
            Assert.Equal(1, h.User.HasReachedDeadEndCount);
            Assert.Equal(1, h.GameData.ResetsUsed);
            Assert.True(h.Logged("[Amplitude] event Game_restarted"));

            // Only HUNT is played here, which is no dead end, and then the Retry button is
            // clicked. ResetsUsed rises to 2 while the dead-end count stays at 1.
            h.Run("drag 2,2 3,2 2,1 1,2", "wait 1", "click Retry");
            Assert.Contains("grid\n  RERF\n  CONI\n  KTHU", h.Screen());
            Assert.Equal(1, h.User.HasReachedDeadEndCount);
            Assert.Equal(2, h.GameData.ResetsUsed);
        }

        [Fact]
        public void ThreeTapsOnTheGreyGridRestartWithoutCountingADeadEnd()
        {
            using var h = new GameHarness();
            ReachDeadEnd(h);
            // Two taps leave the overlay up. The third tap restarts the level and removes the
            // overlay.
            h.Run("wait 1", "tap 3,1", "tap 3,1");
            Assert.Contains("RetryImage", h.Screen());
            Assert.Contains("grid\n  RERF\n  CONI\n  KTHU", h.Run("tap 3,1", "screen"));
            Assert.DoesNotContain("RetryImage", h.Screen());
            // A restart by taps does not add to the dead-end count.
            Assert.Equal(0, h.User.HasReachedDeadEndCount);
        }

        [Fact]
        public void TheTenthFailedWordShowsTheShareStepUntilItsCloseButtonHidesItForGood()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // 0,0 to 1,0 spells EF, which is no word, so this makes nine failed words. A tap is
            // not a failed word, so the share step is not shown yet.
            h.Run(Enumerable.Repeat("drag 0,0 1,0", 9).Concat(new[] { "tap 0,0" }).ToArray());
            Assert.DoesNotContain("ShareStepImage", h.Screen());

            // The tenth failed word shows the share step, and Retry is disabled while it is shown.
            var step = h.Run("drag 0,0 1,0", "screen");
            Assert.Contains("button ShareStepClose", step);
            Assert.Contains("button Retry (disabled)", step);
            Assert.Contains("button Share\n", step);

            // Once closed, the step does not come back on the next failed word, and the user's
            // HasShowedSharingTutorial flag is set.
            h.Run("click ShareStepClose", "drag 0,0 1,0");
            Assert.DoesNotContain("ShareStepClose", h.Screen());
            Assert.True(h.User.HasShowedSharingTutorial);
            Assert.Contains("button Retry\n", h.Screen());
        }

        [Fact]
        public void AndroidBackClosesTheRetryOverlayThenTheShareStepThenLeavesTheLevel()
        {
            using var h = new GameHarness();
            ReachDeadEnd(h);
            h.Run("wait 1");
            // The share step is opened on top of the retry overlay, so one back press has two
            // layers to close.
            Object.FindObjectOfType<GameController>().ShowShareStep();
            // The key is held through several frames and then released. The screen after it shows
            // that only the retry overlay closed.
            Engine.KeysHeld.Add(KeyCode.Escape);
            h.Run("wait 0.2");
            Engine.KeysHeld.Remove(KeyCode.Escape);
            var first = h.Run("wait 0.1", "screen");
            Assert.DoesNotContain("RetryImage", first);
            Assert.Contains("ShareStepClose", first);
            // The harness back command closes the share step first. The next back press leaves the
            // level.
            Assert.DoesNotContain("ShareStepClose", h.Run("back", "screen"));
            Assert.Contains("scene LevelSelectionScene", h.Run("back", "screen"));

            // The grey grid left behind no longer counts taps: three in the next level restart nothing.
            h.Run("click World Cell(Clone) 1", "click LevelCell(Clone) 1", "tap 0,0", "tap 1,0", "tap 2,0");
            Assert.False(h.Logged("event Game_restarted"));
        }

        [Fact]
        public void TheTimeInALevelLeavesOutThePausedTime()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // Thread.Sleep lets real time pass without running frames. This gives about 1.1 s of
            // play, then 4 s paused, then another 1.1 s.
            Thread.Sleep(1100);
            h.Run("pause");
            Thread.Sleep(4000);
            h.Run("resume");
            Thread.Sleep(1100);
            h.Run("click Back");
            // Two sessions of a second or more each; the four paused seconds would take it past 5.
            Assert.InRange(h.GameData.SolutionTime, 2, 5);
        }
    }
}
