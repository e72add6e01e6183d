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
            Assert.False(Object.FindObjectOfType<DragToMatchWord>().enabled);

            h.Run("click Close", "install com.facebook.orca", "install com.whatsapp");
            var all = h.Run("click Share", "screen");
            Assert.Contains("text TitleText: Facebook\nbutton ShareOptionCell(Clone) 2\ntext TitleText: Messenger\nbutton ShareOptionCell(Clone) 3\ntext TitleText: WhatsApp", all);
        }

        [Fact]
        public void SharingThroughAnAppSendsTheLinkToItsPackageAndClosesTheDialog()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            var after = h.Run("install com.facebook.orca", "click Share", "click ShareOptionCell(Clone) 2", "screen");
            Assert.Equal("Intent {action=android.intent.action.SEND, android.intent.extra.TEXT=http://dalrotro.com/wordwise/levels/w1l1, package=com.facebook.orca, type=text/plain}",
                AndroidDevice.StartedActivities.Single());
            Assert.True(h.Logged("event Sharing_shared_level {Level=1, World=0, Config_version=1, Level_hash=w1l1, Service_name=facebook_messenger}"));
            Assert.DoesNotContain("ShareOptionCell", after);
            Assert.True(Object.FindObjectOfType<DragToMatchWord>().enabled);
        }

        [Fact]
        public void SharingOnFacebookIsTrackedWhenTheDialogSucceeds()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            Assert.Contains("dialog Facebook share dialog: http://dalrotro.com/wordwise/levels/w1l1", h.Run("click Share", "click ShareOptionCell(Clone)", "screen"));
            Assert.False(h.Logged("Service_name=facebook}"));
            h.Run("answer ok");
            Assert.True(h.Logged("event Sharing_shared_level {Level=1, World=0, Config_version=1, Level_hash=w1l1, Service_name=facebook}"));
        }

        [Fact]
        public void CloseClosesTheDialogAndGivesDraggingBack()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            var closed = h.Run("click Share", "click Close", "drag 2,2 2,1 2,0", "wait 1", "screen");
            Assert.DoesNotContain("ShareOptionCell", closed);
            Assert.EndsWith("words\n  AXE\n  ___\n  ___", closed);
        }
    }
}
