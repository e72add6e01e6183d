/*
 * Checks the in-game tutorial and the onboarding scene. The tutorial turns off word dragging while
 * it is open. It advances on Next or a tap, closes after its last page, and can be offered after
 * five tile taps. Onboarding steps through swiping CAT, the wrong word STAR and a hint for RATS,
 * then saves FinishedTutorial and goes to level selection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void TheTutorialGoesOnWithNextOrATapAndItsLastPageClosesIt()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            Assert.Contains("text PageText: Tutorial page 1 of 4\nbutton Next", h.Run("click Tutorial", "screen"));
            Assert.False(Object.FindObjectOfType<DragToMatchWord>().enabled);
            Assert.Contains("Tutorial page 2 of 4", h.Run("click Next", "screen"));
            // A tap anywhere also advances the tutorial.
            Assert.Contains("Tutorial page 3 of 4", h.Run("tap 0,0", "screen"));
            // Two more Next clicks go past page 4 and close the tutorial.
            Assert.DoesNotContain("PageText", h.Run("click Next", "click Next", "screen"));
            Assert.True(Object.FindObjectOfType<DragToMatchWord>().enabled);
            Assert.True(h.Logged("event Game_in_game_tutorial_03_hints"));
            Assert.True(h.Logged("event Game_in_game_tutorial_completed"));
        }

        [Fact]
        public void FiveTapsOnTilesOfferTheTutorialAndAndroidBackClosesIt()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // Four taps are not enough to offer the tutorial.
            h.Run("tap 0,0", "tap 1,0", "tap 2,0", "tap 0,1");
            Assert.DoesNotContain("PageText", h.Screen());
            Assert.Contains("Tutorial page 1 of 4", h.Run("tap 1,1", "screen"));
            // Android back closes only the tutorial and keeps the game scene open.
            var closed = h.Run("back", "screen");
            Assert.Contains("scene GameScene", closed);
            Assert.DoesNotContain("PageText", closed);
        }

        [Fact]
        public void TheOnboardingRunsFromTheSwipeToTheHintedWordAndSavesItsEnd()
        {
            using var h = new GameHarness();
            var first = h.Run("scene StartingScene", "scene OnboardingScene", "wait 2", "screen");
            Assert.Contains("text TerryText: Swipe across the letters to find the word.", first);
            // The tiles are addressed as column,row, so "0,0 1,0 2,0" spells C, A, T along the one
            // row.
            Assert.Contains("grid\n  CAT", first);
            var hand = Object.FindObjectOfType<OnboardingSwipeAnimation>();
            Assert.Equal(3, hand.Tiles.Length);
            // A tap stops the hand hint, and it resumes after two idle seconds.
            h.Run("tap 1,0");
            Assert.False(hand.enabled);
            h.Run("wait 2");
            Assert.True(hand.enabled);

            var second = h.Run("drag 0,0 1,0 2,0", "wait 5", "screen");
            Assert.False(hand.enabled);
            Assert.Contains("text TerryText: Only one word is correct here. Find it!", second);
            // The second grid reads R A on row 0 and T S on row 1.
            Assert.Contains("grid\n  RA\n  TS\nwords\n  ____", second);

            // Even a two-tile drag over S and T already moves the step to MatchWrongWord.
            h.Run("drag 1,1 0,1");
            Assert.Equal(OnboardingStep.MatchWrongWord, Object.FindObjectOfType<OnboardingStateController>().CurrentStep);
            // The drag spells STAR, a real word but not the answer, which brings up the hint.
            var help = h.Run("drag 1,1 0,1 1,0 0,0", "wait 2", "screen");
            Assert.Contains("text TerryText: STAR is a word, but not the one. Use a hint!\nbutton Hint\n", help);

            Assert.Contains("text TerryText: The word starts with R. Find RATS!", h.Run("click Hint", "wait 3", "screen"));
            Assert.EndsWith("words\n  R___", h.Screen());
            // The drag spells RATS, which ends the onboarding.
            Assert.Contains("scene LevelSelectionScene", h.Run("drag 0,0 1,0 0,1 1,1", "wait 4", "screen"));
            Assert.True(h.User.FinishedTutorial);
            Assert.True(h.Logged("event Onboarding_tutorial_completed"));
        }

        [Fact]
        public void PreparingTheOnboardingHoldsItsIntroUntilTheOnboardingStarts()
        {
            using var h = new GameHarness();
            h.Run("scene OnboardingScene", "wait 2");
            var onboarding = Object.FindObjectOfType<OnboardingStateController>();
            onboarding.PrepareOnboarding();
            h.Run("wait 2");
            // A window scale of 0 means the intro is still held back after PrepareOnboarding
            // alone.
            Assert.Equal(0, onboarding.Window.transform.localScale.x);
            onboarding.StartOnboarding();
            h.Run("wait 2");
            Assert.Equal(1, onboarding.Window.transform.localScale.x);
        }

        [Fact]
        public void AWordCannotStartOnAForbiddenLetterUntilTheyAreCleared()
        {
            using var h = new GameHarness();
            h.Run("scene OnboardingScene", "wait 2");
            var grid = Object.FindObjectOfType<DragToMatchWordOnboarding>();
            // Only C is on the grid, so only a word starting on C is blocked.
            grid.AddForbiddenTiles("C", "X");
            Assert.EndsWith("words\n  ___", h.Run("drag 0,0 1,0 2,0", "wait 1", "screen"));
            grid.ClearForbiddenTiles();
            // Once cleared, the same drag finds CAT.
            Assert.EndsWith("words\n  CAT", h.Run("drag 0,0 1,0 2,0", "wait 1", "screen"));
        }
    }
}
