/*
 * Checks the level share dialog during play. It offers Facebook always and the other apps only
 * once their package is installed. Dragging on the grid stays off while the dialog is open. A
 * tapped option sends the level link to that app, or opens the Facebook dialog, and then tracks a
 * Sharing_shared_level event.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShareTests
    {
        [Fact]
        public void TheShareDialogOffersFacebookAndOnlyTheInstalledApps()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            var alone = h.Run("click Share", "screen");
            Assert.Contains("text TitleText: Share this level\ntext DescriptionText: Ask your friends for help\nbutton ShareOptionCell(Clone)\ntext TitleText: Facebook\nbutton Close", alone);
            Assert.Equal("fb_round_btn", Object.FindObjectOfType<ShareOptionCell>().iconImage.sprite.name);
            // The open dialog turns off word dragging, so the grid cannot be played underneath it.
            Assert.False(Object.FindObjectOfType<DragToMatchWord>().enabled);

            // After Close the drag works again and finds AXE, the first of three words.
            var closed = h.Run("click Close", "drag 2,2 2,1 2,0", "wait 1", "screen");
            Assert.DoesNotContain("ShareOptionCell", closed);
            Assert.EndsWith("words\n  AXE\n  ___\n  ___", closed);
            h.Run("install com.facebook.orca", "install com.whatsapp");
            var all = h.Run("click Share", "screen");
            // Installed apps get cells 2 and 3 after Facebook, in the order shown.
            Assert.Contains("text TitleText: Facebook\nbutton ShareOptionCell(Clone) 2\ntext TitleText: Messenger\nbutton ShareOptionCell(Clone) 3\ntext TitleText: WhatsApp", all);
        }

        [Fact]
        public void SharingThroughAnAppSendsTheLinkToItsPackageAndClosesTheDialog()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // Cell 2 is Messenger, because it is the only app installed here.
            var after = h.Run("install com.facebook.orca", "click Share", "click ShareOptionCell(Clone) 2", "screen");
            // Exactly one Android activity is started: a plain-text SEND intent addressed to the
            // chosen package.
            Assert.StartsWith("Intent {action=android.intent.action.SEND, android.intent.extra.TEXT=http://", AndroidDevice.StartedActivities.Single());
            Assert.EndsWith("/levels/w1l1, package=com.facebook.orca, type=text/plain}", AndroidDevice.StartedActivities.Single());
            Assert.True(h.Logged("event Sharing_shared_level {Level=1, World=0, Config_version=1, Level_hash=w1l1, Service_name=facebook_messenger}"));
            Assert.DoesNotContain("ShareOptionCell", after);
            Assert.True(Object.FindObjectOfType<DragToMatchWord>().enabled);
        }

        [Fact]
        public void SharingOnFacebookIsTrackedWhenTheDialogSucceeds()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            Assert.Contains("/levels/w1l1 [ok|cancel]", h.Run("click Share", "click ShareOptionCell(Clone)", "screen"));
            // Before the dialog's answer nothing is tracked for Facebook.
            Assert.False(h.Logged("Service_name=facebook}"));
            h.Run("answer ok");
            Assert.True(h.Logged("event Sharing_shared_level {Level=1, World=0, Config_version=1, Level_hash=w1l1, Service_name=facebook}"));
        }

        [Fact]
        public void ADialogOpenedAgainOnALevelReachedInPlaceSharesThatLevel()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            h.Run("click Share", "click Close");
            // The five-second wait lets the game move on to level 2 within the same scene.
            h.Solve(PlayTests.Level1, "wait 5");
            // The reopened dialog builds its link from the current level, w1l2, not from the level
            // it first opened on.
            Assert.Contains("/levels/w1l2 [ok|cancel]", h.Run("click Share", "click ShareOptionCell(Clone)", "screen"));
            h.Run("answer ok");
            Assert.True(h.Logged("event Sharing_shared_level {Level=2, World=0, Config_version=1, Level_hash=w1l2, Service_name=facebook}"));
        }
    }
}
