/*
 * Covers hints in a level: spending them, which letter they reveal, and keeping them with the
 * level. It also covers the hint shop that opens when none are left, bundle purchases through the
 * IAP test switches, and the three-hint rewards for sharing. OpenLevelWithHints seeds the user's
 * hint count, opens level 1 of world 1, and returns the screen. The level's words are AXE, FUR and
 * ELK, with three letters each.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HintTests
    {
        static string OpenLevelWithHints(GameHarness h, int hints)
        {
            h.StartWith((ref Models.UserData u) => u.Hints = hints);
            return h.Run("click Play", "click World Cell(Clone) 1", "click LevelCell(Clone) 1", "screen");
        }

        [Fact]
        public void AHintRevealsTheNextLetterOfTheLeastRevealedWordAndComesBackWithTheLevel()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // A new user has 3 hints, so one click leaves 2 and reveals the first letter of AXE.
            var screen = h.Run("click Hint", "screen");
            Assert.Contains("text HintText: 2 hints left", screen);
            Assert.EndsWith("words\n  A__\n  ___\n  ___", screen);
            Assert.Equal(2, h.User.Hints);
            // A slot filled by a hint shows the purchased placeholder sprite.
            Assert.Equal("small_placeholder_tile_purchased@2x", Object.FindObjectsOfType<SingleWordPreview>()[0].OrderedTiles()[0].GetComponent<UnityEngine.UI.Image>().sprite.name);

            // AXE now has one letter revealed and the other words have none. The next hint
            // therefore goes to the next word with the fewest revealed letters, giving FUR its F.
            Assert.EndsWith("words\n  A__\n  F__\n  ___", h.Run("click Hint", "screen"));
            // Leaving the level and opening it again keeps both the revealed letters and the spent
            // hints.
            var again = h.Run("click Back", "click World Cell(Clone) 1", "click LevelCell(Clone) 1", "screen");
            Assert.EndsWith("words\n  A__\n  F__\n  ___", again);
            Assert.Contains("text HintText: 1 hints left", again);
        }

        [Fact]
        public void NothingIsSpentWhenEveryWordIsFullyRevealed()
        {
            using var h = new GameHarness();
            OpenLevelWithHints(h, 20);
            // The three words have 9 letters in all. Ten clicks with 20 hints spend 9 and leave
            // 11, because the tenth click finds nothing left to reveal and spends nothing.
            h.Run(Enumerable.Repeat("click Hint", 10).ToArray());
            Assert.EndsWith("words\n  AXE\n  FUR\n  ELK", h.Screen());
            Assert.Equal(11, h.User.Hints);
        }

        [Fact]
        public void WithNoHintsTheHintButtonOpensTheShopWhichCloseAndBackClose()
        {
            using var h = new GameHarness();
            OpenLevelWithHints(h, 0);
            // With no hints, Hint opens the shop instead. In the harness the store is unavailable,
            // so it shows its error message and still offers the sharing buttons. Each opening
            // adds to HintBankShown, and dragging is disabled while the shop is open.
            var shop = h.Run("click Hint", "screen");
            Assert.Contains("text Title: Get more hints", shop);
            Assert.Contains("text ErrorMessage: The store is not available right now.", shop);
            Assert.Contains("button FacebookButton", shop);
            Assert.Contains("button TwitterButton", shop);
            Assert.Equal(1, h.GameData.HintBankShown);
            Assert.False(Object.FindObjectOfType<DragToMatchWord>().enabled);

            // Closing the shop turns dragging back on. The back key closes it too and leaves the
            // game in GameScene.
            Assert.DoesNotContain("button Close", h.Run("click Close", "screen"));
            Assert.True(Object.FindObjectOfType<DragToMatchWord>().enabled);
            Assert.DoesNotContain("button Close", h.Run("click Hint", "back", "screen"));
            Assert.Contains("scene GameScene", h.Screen());
        }

        [Fact]
        public void BuyingABundleBlocksTheCanvasUntilTheStoreAnswersAndGivesItsHintsOnlyWhenPaid()
        {
            using var h = new GameHarness();
            // Four test bundles. The price text uses integer division, so 10, 30, 75 and 200 hints
            // cost 1.99, 3.99, 7.99 and 20.99 €, and priceFloat holds the same numbers.
            IAP.TestProducts = new[] { 10, 30, 75, 200 }.Select(n => new IAPProduct
                { productId = "com.dalrotro.words.consumable." + n + "_hints", price = n / 10 + ".99 €", priceFloat = n / 10 + 0.99f, currencyCode = "EUR" }).ToList();
            OpenLevelWithHints(h, 0);
            Object.FindObjectOfType<ShowHintStore>().Execute(false);
            var shop = h.Run("click Close", "click Hint", "screen");
            // The first bundle lists 10 hints at 1.99 €.
            Assert.Contains("button Bundle\ntext Hint Amount: 10 hints\ntext Price: 1.99 €", shop);

            // Bundle 2 is the 30-hint one. Until the store answers, Close is blocked and the
            // activity indicator is shown.
            var waiting = h.Run("click Bundle 2", "screen");
            Assert.Contains("button Close (blocked)", waiting);
            Assert.True(Handheld.ActivityIndicatorShown);
            // After a second the answer has come in. Since TestPurchasesSucceed is not set yet,
            // the purchase fails, no hints are given and a purchase error is logged.
            var answered = h.Run("wait 1", "screen");
            Assert.Contains("button Close\n", answered);
            Assert.False(Handheld.ActivityIndicatorShown);
            Assert.Equal(0, h.User.Hints);
            Assert.True(h.Logged("Billing_supported=True"));
            Assert.True(h.Logged("event Error {Category=purchases, Title=Purchase Failed, Details=2 :: unpaid"));

            // Once purchases succeed, the 30 hints are added, the shop closes, and the purchase is
            // logged with its product, price 3.99 and currency EUR.
            IAP.TestPurchasesSucceed = true;
            var bought = h.Run("click Bundle 2", "wait 1", "screen");
            Assert.Equal(30, h.User.Hints);
            Assert.Contains("text HintText: 30 hints left", bought);
            Assert.DoesNotContain("button Close", bought);
            Assert.True(h.Logged("30_hints x1 at 3.99"));
            Assert.True(h.Logged("event Hints_made_purchase {Product_identifier=com.dalrotro.words.consumable.30_hints, Price=3.99"));
            Assert.True(h.Logged("Currency_code=EUR, From_game_screen=True}"));
        }

        [Fact]
        public void SharingOnTwitterGivesThreeHintsOnceOpensTheTweetAndClosesTheShop()
        {
            using var h = new GameHarness();
            OpenLevelWithHints(h, 0);
            // Sharing on Twitter gives 3 hints, opens the tweet URL, closes the shop and sets
            // HasSharedOnTwitter.
            var after = h.Run("click Hint", "click TwitterButton", "screen");
            Assert.Contains("text HintText: 3 hints left", after);
            Assert.DoesNotContain("button Close", after);
            Assert.True(h.User.HasSharedOnTwitter);
            Assert.True(h.Logged("[Device] open URL https://twitter.com/intent/tweet"));

            // Three clicks spend the three hints, and the fourth opens the shop again.
            // TwitterButton is gone because that reward is given only once.
            var next = h.Run("click Hint", "click Hint", "click Hint", "click Hint", "screen");
            Assert.Contains("button FacebookButton", next);
            Assert.DoesNotContain("TwitterButton", next);
        }

        [Fact]
        public void SharingOnFacebookGivesThreeHintsOnlyWhenTheDialogSucceeds()
        {
            using var h = new GameHarness();
            OpenLevelWithHints(h, 0);
            // Facebook opens a share dialog. Cancelling it gives nothing and leaves the shop open.
            Assert.Contains("dialog Facebook share dialog: http://wordgame.com.example/", h.Run("click Hint", "click FacebookButton", "screen"));
            var cancelled = h.Run("answer cancel", "screen");
            Assert.Contains("button Close", cancelled);
            Assert.Equal(0, h.User.Hints);

            // Answering ok gives the 3 hints, closes the shop and sets HasSharedOnFacebook.
            var shared = h.Run("click FacebookButton", "answer ok", "screen");
            Assert.Contains("text HintText: 3 hints left", shared);
            Assert.DoesNotContain("button Close", shared);
            Assert.True(h.User.HasSharedOnFacebook);
        }

        [Fact]
        public void TheShopsFacebookShareGivesItsHintsAfterTheShareDialogWasOpenedAndClosed()
        {
            using var h = new GameHarness();
            OpenLevelWithHints(h, 0);
            // The level's own Share dialog is opened and closed first. The shop's Facebook reward
            // still works afterwards, the level share is not logged, and no errors occur.
            var shared = h.Run("click Share", "click Close", "click Hint", "click FacebookButton", "answer ok", "screen");
            Assert.Contains("text HintText: 3 hints left", shared);
            Assert.True(h.User.HasSharedOnFacebook);
            Assert.False(h.Logged("Sharing_shared_level"));
            Assert.Equal(0, Engine.ErrorCount);
        }
    }
}
