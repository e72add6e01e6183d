/*
 * Calls the game's public helpers directly instead of through the screen. These are the generator
 * word bank, Grid matching and removal, permutations, weighted random picks, config editing and
 * locales, and the UI extension helpers with the VR cursor input. It also covers ActivateOnEnable,
 * NumberText, TimeUtils, the scene commands and the debug hint bank. Most tests still create a
 * GameHarness for the data path and frames that these calls need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Models;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Words.Commands;
using Words.Extensions;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class PublicCallsTests
    {
        [Fact]
        public void TheWordBankGivesAWordOfTheAskedLengthAndReloadsForAnotherLocale()
        {
            using var h = new GameHarness();
            // The bank is built for en-US and gives random words of the asked length from that
            // dictionary. It returns null for 0 letters and for 9.
            var bank = new GeneratorWordBank("en-US");
            var dictionary = File.ReadAllLines("Assets/Resources/Config/en-US/dictionary.txt");
            var word = bank.GetRandomWord(5);
            Assert.Equal(5, word.Length);
            Assert.Contains(word, dictionary);
            Assert.Null(bank.GetRandomWord(0));
            Assert.Null(bank.GetRandomWord(9));

            var repo = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(Path.Combine(h.DataPath, "Assets/Resources/Config/xx-TEST"));
            File.WriteAllText(Path.Combine(h.DataPath, "Assets/Resources/Config/xx-TEST/dictionary.txt"), "QUOKKA\n");
            // ChangeLocale reads its dictionary relative to the current directory, so the
            // directory is switched to the data path that holds xx-TEST. The finally block
            // restores it even if the call throws.
            Directory.SetCurrentDirectory(h.DataPath);
            try { bank.ChangeLocale("xx-TEST"); }
            finally { Directory.SetCurrentDirectory(repo); }
            // The new dictionary holds only QUOKKA, so 6 letters give it and 5 give null.
            Assert.Equal("QUOKKA", bank.GetRandomWord(6));
            Assert.Null(bank.GetRandomWord(5));
        }

        [Fact]
        public void TheGridMatchesRemovesWithFallsSolvesAndRoundTrips()
        {
            var rows = new[] { new[] { "C", "A", "T" }, new[] { "D", "O", "G" } };
            // The rows run from top to bottom: CAT over DOG.
            var grid = Grid.FromArrayOfStrings(rows);
            Assert.Equal(rows, grid.ToArrayOfStrings());
            // TAG goes T(2,0), A(1,0), G(2,1), using a diagonal step. CTA fails because C and T
            // are two columns apart, and CAC fails because it reuses the C.
            Assert.True(grid.CanMatchWord("TAG"));
            Assert.False(grid.CanMatchWord("CTA"));
            Assert.False(grid.CanMatchWord("CAC"));
            // A at 1,0 has five neighbours, C, T, D, O and G, so diagonals count. A full grid has
            // no floor tiles.
            Assert.Equal(5, grid.Neighbours(grid.GetTile(1, 0), false).Count);
            Assert.Empty(grid.FloorTiles());

            // CAT twice fails because each tile is used only once, and DOGS fails because there is
            // no S.
            Assert.True(grid.IsSolvable(new List<string> { "CAT", "DOG" }));
            Assert.False(grid.IsSolvable(new List<string> { "CAT", "CAT" }));
            Assert.False(grid.IsSolvable(new List<string> { "CAT", "DOGS" }));

            // Removing DOG lets CAT fall into the bottom row and leaves empty strings above it. A
            // second removal of DOG fails because those tiles are gone.
            Assert.True(grid.RemoveWord("DOG"));
            Assert.Equal(new[] { new[] { "", "", "" }, new[] { "C", "A", "T" } }, grid.ToArrayOfStrings());
            Assert.Equal(3, grid.FloorTiles().Count);
            Assert.Equal(2, grid.NeighbouringFloorTiles(grid.GetTile(0, 1)).Count);
            Assert.False(grid.RemoveWord("DOG"));
        }

        [Fact]
        public void PermutationsAndWeightedPicks()
        {
            // Gives the ordered pairs of the inputs, in input order.
            Assert.Equal(new[] { "ab", "ac", "ba", "bc", "ca", "cb" }, PermuteUtils.Permute(new[] { "a", "b", "c" }, 2).Select(p => string.Concat(p)));
            var seen = new List<string>();
            // The callback sees every arrangement in this swap order. Returning true stops the
            // run, and the list is left in the arrangement where it stopped, bac.
            PermuteUtils.GetPermutations(new List<string> { "a", "b", "c" }, p => { seen.Add(string.Concat(p)); return false; });
            Assert.Equal(new[] { "abc", "acb", "bac", "bca", "cba", "cab" }, seen);
            seen.Clear();
            var list = new List<string> { "a", "b", "c" };
            PermuteUtils.GetPermutations(list, p => { seen.Add(string.Concat(p)); return seen.Count == 3; });
            Assert.Equal(new[] { "abc", "acb", "bac" }, seen);
            Assert.Equal("bac", string.Concat(list));

            // With weights 1 and 3, b should come up about 3/4 × 4000 = 3000 times, which is
            // checked with a ±200 margin. A weight of 0 never comes up.
            var picks = Enumerable.Range(0, 4000).Select(_ => WeightedRandomizer.From(new Dictionary<string, int> { { "a", 1 }, { "b", 3 }, { "never", 0 } }).TakeOne()).ToList();
            Assert.InRange(picks.Count(p => p == "b"), 2800, 3200);
            Assert.DoesNotContain("never", picks);
        }

        [Fact]
        public void AnEditedConfigKeepsGlobalIndicesAndIsWrittenAndReadUnderItsLocale()
        {
            using var h = new GameHarness();
            h.Run("scene StartingScene");
            var config = GameConfigLoader.ReadBundledConfig("en-US");
            // Before these edits, world 0 holds levels 0 and 1. The added level becomes global
            // index 2 and pushes world 1's first level to 3. The new sixth world gets index 5, and
            // its first level is 11, following indices 0 to 10.
            config.RecalculateIndices();
            var added = config.AddLevel(config.Worlds[0]);
            added.AddWord("NEW");
            Assert.Equal(2, added.Index);
            Assert.Equal(3, config.Worlds[1].Levels[0].Index);
            var world = config.AddWorld();
            Assert.Equal(5, world.Index);
            Assert.Equal(11, config.AddLevel(world).Index);

            // The locale decides the folder, so the config is written to
            // Configs/xx-TEST/levels.json.
            config.Locale = "xx-TEST";
            GameConfigLoader.WriteConfigToDataPath(config);
            Assert.True(File.Exists(Path.Combine(h.DataPath, "Configs", "xx-TEST", "levels.json")));
            var read = GameConfigLoader.ReadConfigFromDataPath("xx-TEST");
            Assert.Equal(6, read.Worlds.Length);
            Assert.Equal(new[] { "NEW" }, read.Worlds[0].Levels[2].Words);

            // Switching the loader's locale loads the edited config: 10 bundled levels plus the 2
            // added.
            GameConfigLoader.Instance.ChangeLocale("xx-TEST");
            Assert.Equal(12, GameConfigLoader.Instance.Config.AllLevels().Count());
            Assert.Equal(11, GameConfigLoader.Instance.Config.Worlds[5].Levels[0].Index);
        }

        [Fact]
        public void TheUIExtensionsMapPointsFollowTheMouseAndSetOnlyOnChange()
        {
            using var h = new GameHarness();
            h.Run("scene StartingScene");
            // From sits at 300,400, and To is offset to a local 100,100 with its pivot at zero.
            var from = (RectTransform)new GameObject("From", typeof(RectTransform)).transform;
            from.position = new Vector3(300, 400);
            var to = (RectTransform)new GameObject("To", typeof(RectTransform)).transform;
            to.localPosition = new Vector3(100, 100);
            to.pivot = Vector2.zero;
            Assert.Equal(new Vector2(300, 400), from.switchToRectTransform(to));

            var cursor = new GameObject("Cursor").AddComponent<VRCursor>();
            // Sensitivities of 2 and 3, with the mouse at 10,20, put the cursor at 20,59.
            cursor.xSens = 2; cursor.ySens = 3;
            var target = new GameObject("Target");
            var collider = target.AddComponent<BoxCollider>();
            bool pressed = false;
            target.AddComponent<Image>();
            target.AddComponent<Button>().onClick.AddListener(() => pressed = true);
            Engine.MousePosition = new Vector2(10, 20);
            Engine.Frame();
            Assert.Equal(new Vector3(20, 59, 0), cursor.transform.position);
            Assert.Equal(cursor.transform.position, VRInputModule.cursorPosition);
            // Entering the target's collider makes it the cursor's target, so the next frame with
            // the button down clicks its Button.
            cursor.SendMessage("OnTriggerEnter", collider);
            Engine.MouseButton = true;
            Engine.Frame();
            Assert.True(pressed);
        }

        [Fact]
        public void ActivateOnEnableNumberTextAndTimeUtilsDoTheirPart()
        {
            using var h = new GameHarness();
            h.Run("scene StartingScene");
            var page = new GameObject("Page", typeof(RectTransform));
            // The tween starts when the page is enabled: scale is zero after the first frame and
            // one after 0.5 s.
            var tween = page.AddComponent<EasyTween>();
            page.AddComponent<ActivateOnEnable>().EasyTweenStart = tween;
            Engine.Frame();
            Assert.Equal(Vector3.zero, page.transform.localScale);
            h.Run("wait 0.5");
            Assert.Equal(Vector3.one, page.transform.localScale);

            var number = new GameObject("Number");
            var label = number.AddComponent<Text>();
            var numberText = number.AddComponent<NumberText>();
            // Setting Value writes it straight into the Text on the same object.
            numberText.Value = 42;
            Assert.Equal("42", label.text);

            bool waited = false;
            // The coroutine has not finished at 0.3 s of harness time but has by 0.6 s.
            IEnumerator Wait() { yield return TimeUtils.Wait(1f); waited = true; }
            numberText.StartCoroutine(Wait());
            h.Run("wait 0.3");
            Assert.False(waited);
            h.Run("wait 0.3");
            Assert.True(waited);
        }

        [Fact]
        public void TheSceneCommandsNavigateLogAndForceALevel()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            var level3 = GameConfigLoader.Instance.Config.GetLevel(2);
            // The harness logs native alerts as Title:Message.
            CommandCenter.Find<ShowNativeAlert>().Execute(new AlertData { Title = "Title", Message = "Message" });
            Assert.True(h.Logged("Title:Message"));

            // Level index 2 is level 3. It is loaded into the open scene on the next frame.
            Object.FindObjectOfType<GameController>().forceLoadLevel(level3);
            h.Run("wait 0");
            Assert.Contains("grid\n  ESP", h.Screen());

            // GameOver shows WorldFinishedScene for level 3. The screen still shows GameScene at
            // 0.3 s and the award by 0.5 s, and the level is passed on as SceneData.
            CommandCenter.Find<GameOver>().Execute(GameScene.WorldFinishedScene, level3);
            Assert.Contains("scene GameScene", h.Run("wait 0.3", "screen"));
            Assert.Contains("text AwardText: Egypt", h.Run("wait 0.2", "screen"));
            Assert.Same(level3, NavigationService.Instance.SceneData);

            h.Run("click Continue", "wait 1");
            // ShowLevelCmd opens level index 0 again, the grid that starts EFE.
            CommandCenter.Find<ShowLevelCmd>().Execute(GameConfigLoader.Instance.Config.GetLevel(0));
            Assert.Contains("grid\n  EFE", h.Run("wait 0", "screen"));
        }

        [Fact]
        public void TheDebugHintBankGivesTheHintsOfTheCellPressed()
        {
            using var h = new GameHarness();
            h.PlayLevel();
            // The provider fills in buy cells when it starts. Clicking the 3-hint cell raises the
            // 3 starting hints to 6.
            new GameObject("HintBank").AddComponent<HintBankCellProvider>();
            var cells = h.Run("wait 0", "screen");
            Assert.Contains("button HintBankCell(Clone) 3\ntext Label: Buy 3", cells);
            Assert.Contains("button HintBankCell(Clone) 5\ntext Label: Buy 5", cells);
            Assert.Contains("text HintText: 6 hints left", h.Run("click HintBankCell(Clone) 3", "screen"));
        }
    }
}
