/*
 * Drives the running game through a GameHarness and checks what its services do. It covers the
 * achievements screen, Play Games sign-in and unlocks, local reminder notifications and the hint
 * given for coming back, the rating dialog, Amplitude tracking, sounds and particles, and the
 * Android press ripple. Each test starts a harness, seeds UserData, then sends text commands to
 * Run. It checks the returned screen dump, the engine log, static fakes such as
 * NativeToolkit.ScheduledNotifications, or live objects found with Object.FindObjectOfType.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Models;
using UnityEngine;
using Words.Extensions;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class ServicesTests
    {
        /// <summary>Opens the world-finished screen as finishing the world before that level does.</summary>
        static void FinishWorldBefore(GameHarness h, int levelIndex)
        {
            // Progress is saved before navigating, so the world-finished screen opens for a user
            // who has already unlocked that level. The "wait 1" lets the screen finish opening
            // before callers read it.
            PersistenceService.Instance.UpdateUserData((ref UserData u) => u.LastUnlockedLevel = levelIndex);
            NavigationService.Instance.NavigateTo(GameScene.WorldFinishedScene, GameConfigLoader.Instance.Config.GetLevel(levelIndex));
            h.Run("wait 1");
        }

        [Fact]
        public void TheAchievementsScreenShowsFinishedWorldsAndWordMilestonesPaddedWithLockedCells()
        {
            using var h = new GameHarness();
            // Six unlocked levels and 60 found words are the seed that both grids below are read
            // against.
            h.StartWith((ref UserData u) => { u.LastUnlockedLevel = 6; u.FoundWordsCount = 60; });
            var screen = h.Run("scene AchievementScene", "screen");
            // Six cells are expected: the finished worlds plus locked cells that fill out the
            // grid.
            Assert.Equal(6, Object.FindObjectOfType<AchievementsGridController>().UnlockedWorldsContainer.transform.childCount);
            // In the dump, world 3 is the last finished cell and the next one reads Locked.
            Assert.Contains("text Title: World 3\ntext Description: You finished world 3\ntext Title: Locked", screen);
            // With 60 words found, the 50-word milestone is the last reached and the following
            // cell is locked.
            Assert.Contains("text Title: 50 words\ntext Description: You found 50 words\ntext Title: Locked", screen);
            Assert.Equal(4, Object.FindObjectOfType<AchievementsGridController>().GuessedWordsContainer.transform.childCount);
            Assert.Equal(2350, Object.FindObjectOfType<AchievementsGridController>().ContentRect.sizeDelta.y);
            Assert.Contains("scene StartingScene", h.Run("click Back", "screen"));
        }

        [Fact]
        public void PlayGamesSignsInOncePerInstallAndNewWordsUnlockWhatTheyReach()
        {
            using var h = new GameHarness();
            // Starting at 24 words means one more found word crosses the 25-word milestone.
            h.StartWith((ref UserData u) => { u.FoundWordsCount = 24; u.LastUnlockedLevel = 2; });
            Assert.True(h.Logged("[Play Games] signed in silently"));
            // Solving only the first word of level 1 takes the count to 25.
            h.Run("click Play", "click World Cell(Clone) 1", "click LevelCell(Clone) 1", PlayTests.Level1[0]);
            Assert.True(h.Logged("[Play Games] unlock achievement GOOGLE_ACHIEVEMENT_ID_FOUND_25"));
            Assert.True(h.Logged("[Play Games] unlock achievement GOOGLE_ACHIEVEMENT_ID_WORLD_1"));
            // Only milestones actually reached are unlocked, so world 2 must not appear anywhere
            // in the log.
            Assert.False(h.Logged("GOOGLE_ACHIEVEMENT_ID_WORLD_2"));

            // After a restart the log only holds the new run, so a missing sign-in line shows that
            // silent sign-in ran just once.
            h.Restart();
            h.Run("scene StartingScene");
            Assert.False(h.Logged("[Play Games] signed in silently"));
        }

        [Fact]
        public void NotificationsAreScheduledOnlyWhenAllowedWithTheTextsForTheHintsLeft()
        {
            using var h = new GameHarness();
            // The user has no hints and has not yet allowed notifications.
            h.StartWith((ref UserData u) => u.Hints = 0);
            LocalNotificationService.ScheduleNotifications();
            // Nothing is scheduled while notifications are not allowed, even with zero hints.
            Assert.Empty(NativeToolkit.ScheduledNotifications);

            PersistenceService.Instance.UpdateUserData((ref UserData u) => u.AllowedNotifications = true);
            LocalNotificationService.ScheduleNotifications();
            // The notification's title (the app's name) is left out.
            Assert.Equal(new[]
            {
                "id 1 in 1440 min: Your hints are waiting. Come back and play!",
                "id 2 in 4320 min: Level 1 is waiting for you.",
                "id 3 in 10080 min: We miss you! Come back for a free hint."
            }, NativeToolkit.ScheduledNotifications.Select(n => Regex.Replace(n, "min: \\w+: ", "min: ")));
            // Scheduling also stamps NotificationsScheduledDate with the current time, which the
            // come-back test reads.
            Assert.True((DateTime.Now - h.User.NotificationsScheduledDate).TotalMinutes < 1);

            PersistenceService.Instance.UpdateUserData((ref UserData u) => u.Hints = 2);
            LocalNotificationService.ScheduleNotifications();
            // Scheduling again replaces the earlier set, so the count stays at three instead of
            // growing to six.
            Assert.Equal(3, NativeToolkit.ScheduledNotifications.Count);
            // With hints left, the first reminder switches to the text for a user who still has
            // hints.
            Assert.EndsWith("You still have hints. Come back and play!", NativeToolkit.ScheduledNotifications[0]);
        }

        [Fact]
        public void AUserWithNoHintsWhoComesBackADayAfterTheRemindersGetsOneHintAtLaunchOrOnResume()
        {
            using var h = new GameHarness();
            // Reminders scheduled a week ago and zero hints make this launch count as coming back.
            h.StartWith((ref UserData u) => { u.AllowedNotifications = true; u.Hints = 0; u.NotificationsScheduledDate = DateTime.Now.AddDays(-7); });
            h.Restart();
            h.Run("scene StartingScene");
            Assert.Equal(1, h.User.Hints);
            Assert.True(h.Logged("InitializeIAP..."));
            Assert.Equal(0, Engine.ErrorCount);

            h.Run("click Play");
            // At 23 hours the reminders are too recent to earn a hint on resume.
            PersistenceService.Instance.UpdateUserData((ref UserData u) => { u.Hints = 0; u.NotificationsScheduledDate = DateTime.Now.AddHours(-23); });
            // The log is cleared so the checks that follow only see what the pause and resume
            // wrote.
            Engine.Log.Clear();
            h.Run("pause", "resume");
            Assert.Equal(0, h.User.Hints);
            Assert.True(h.WaitUntil(() => h.Logged("Got response from backend")));

            // Two days back is past the threshold, so this resume awards the hint.
            PersistenceService.Instance.UpdateUserData((ref UserData u) => u.NotificationsScheduledDate = DateTime.Now.AddDays(-2));
            Engine.Log.Clear();
            h.Run("pause", "resume");
            Assert.Equal(1, h.User.Hints);
            Assert.True(h.Logged("event Notification_awarded_for_coming_back"));
            Assert.True(h.Logged("AppService: App did wakeup"));
            Assert.True(h.Logged("Going to call url http://127.0.0.1:9/words_api/v2/config"));
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void RunningOutOfHintsAsksOnceForNotificationsAndTheAnswerGivesAHint()
        {
            using var h = new GameHarness();
            // With one hint, the first Hint click uses it up, which is what brings up the
            // reminders question.
            h.StartWith((ref UserData u) => u.Hints = 1);
            var asked = h.Run("click Play", "click World Cell(Clone) 1", "click LevelCell(Clone) 1", "click Hint", "screen");
            Assert.Contains("dialog Confirm: Reminders", asked);
            h.Run("answer yes");
            Assert.True(h.User.AskedForNotifictions);
            Assert.True(h.User.AllowedNotifications);
            // Agreeing gives back one hint after the one just spent.
            Assert.Equal(1, h.User.Hints);
            Assert.Equal(3, NativeToolkit.ScheduledNotifications.Count);
            // The question is asked only once, so using the last hint again shows no dialog.
            Assert.DoesNotContain("dialog", h.Run("click Hint", "screen"));
        }

        [Fact]
        public void TheRatingDialogShowsInWorldThreeAndAgainInWorldFourAfterLater()
        {
            using var h = new GameHarness();
            h.Run("scene StartingScene");
            // No rating dialog appears at this level.
            FinishWorldBefore(h, 4);
            Assert.DoesNotContain("dialog Rate", h.Screen());

            FinishWorldBefore(h, 6);
            Assert.Contains("dialog Rate: Rate this game", h.Screen());
            // Answer 1 defers the rating and sets ShouldAskAgainForFeedback.
            h.Run("answer 1");
            Assert.True(h.User.ShouldAskAgainForFeedback);
            // Finishing the same level again does not ask twice.
            FinishWorldBefore(h, 6);
            Assert.DoesNotContain("dialog Rate", h.Screen());

            FinishWorldBefore(h, 8);
            // Answer 0 leads to the "Sorry to hear that" confirmation, and declining it logs a
            // support e-mail.
            h.Run("answer 0");
            Assert.Contains("dialog Confirm: Sorry to hear that", h.Screen());
            h.Run("answer no");
            Assert.True(h.Logged("[E-mail] to support@feedback.example"));
            // After the e-mail path the user is not asked again.
            FinishWorldBefore(h, 8);
            Assert.DoesNotContain("dialog", h.Screen());
        }

        [Fact]
        public void RatingTheAppIsRecorded()
        {
            using var h = new GameHarness();
            h.Run("scene StartingScene");
            FinishWorldBefore(h, 6);
            // Answer 2 records that the user rated the app.
            h.Run("answer 2");
            Assert.True(h.User.UserHasRatedApp);
            Assert.True(h.Logged("event Rating_response_rated"));
        }

        [Fact]
        public void TrackedEventsAndUserPropertiesReachAmplitude()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            Assert.True(h.Logged("[Amplitude] init AMPLITUDE_RELEASE_API_KEY"));
            // The event carries the level, world, config version, level hash and start counters.
            Assert.True(h.Logged("[Amplitude] event Game_started {Level=1, World=0, Config_version=1, Level_hash=w1l1, Level_finished_before=False, Level_started_no=1}"));
            // The string has no closing brace, so only the leading user properties are matched.
            Assert.True(h.Logged("[Amplitude] user properties {Billing_supported=False, Version_code=37, Hints_left=3, Unlocked_level=0, Locale=en-US"));
            h.Run("click Back");
            Assert.True(h.Logged("[Amplitude] event Game_aborted {Level=1"));
        }

        [Fact]
        public void MatchesAndFinishesPlayTheirSoundsAndBurstTheirParticles()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            h.Solve(PlayTests.Level1);
            // The line itself is passed as the assertion message, so a failure names the missing
            // log entry.
            foreach (var line in new[] { "[Audio] play Tile_3", "[Audio] play WordMatch", "[Audio] play LevelFinished", "[Particles] Stars emits 30" })
                Assert.True(h.Logged(line), line);
            // Level 2 is used here so the world-finished screen plays its own sound and confetti.
            FinishWorldBefore(h, 2);
            Assert.True(h.Logged("[Audio] play WorldFinished"));
            Assert.True(h.Logged("[Particles] Confetti emits 30"));
        }

        [Fact]
        public void APressOnAnAndroidCanvasShowsAPooledRippleThatGoesBack()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            Engine.MousePosition = new Vector2(300, 400);
            Engine.MouseButton = true;
            // One frame with the button held places a single ripple at the press position.
            Engine.Frame();
            var waves = Object.FindObjectsOfType<Transform>().Where(t => t.name == "ClickedRound(Clone)").ToList();
            Assert.Single(waves);
            Assert.Equal(new Vector3(300, 400, 0), waves[0].position);
            Engine.MouseButton = false;
            // After release and a second, the pooled ripple is no longer found among the active
            // objects.
            h.Run("wait 1");
            Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "ClickedRound(Clone)");
            // Buttons use no transition of their own, presumably because the ripple stands in for
            // the press feedback.
            Assert.Equal(UnityEngine.UI.Selectable.Transition.None, GameObject.Find("Hint").GetComponent<UnityEngine.UI.Button>().transition);
        }
    }
}
