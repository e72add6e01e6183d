/*
 * Registers every scene builder and prefab factory with the Engine under its name, and holds the
 * builders themselves. A builder starts with SceneBasics and a canvas, then makes views and the
 * components whose fields point at them. It binds buttons by method name through the Button helper
 * or AddPersistentListener, and ends with a CommandCenter holding one child per command type.
 * Positions are offsets from the parent's centre in a 1080 by 1920 layout, so a Back button at
 * -440,860 sits near the top left corner. Because fields and listeners can only point at built
 * objects, a target such as GameController is created before the buttons that call it.
 */
using UnityEngine;
using UnityEngine.UI;
using Words.Commands;
using Lean;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// Builds each scene and prefab as the editor's files would hold them: objects, components,
    /// inspector fields and button listeners. Scene names are those of Models.GameScene, plus the
    /// scenes that no code navigates to.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// RegisterTutorial, in the other part of this partial class, adds the onboarding scene and
        /// the tutorial prefab among these registrations.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("StartingScene", StartingScene);
            Engine.RegisterScene("LevelSelectionScene", LevelSelectionScene);
            Engine.RegisterScene("GameScene", GameScene);
            Engine.RegisterScene("WorldFinishedScene", WorldFinishedScene);
            Engine.RegisterScene("GameFinishedScene", GameFinishedScene);
            Engine.RegisterPrefab("Prefabs/ClickedRound", () => UI("ClickedRound", null, 120, 120).With<Image>().gameObject);
            RegisterLevelSelectionPrefabs();
            RegisterGamePrefabs();
            RegisterTutorial();
            Engine.RegisterScene("AchievementScene", AchievementScene);
            Engine.RegisterPrefab("Prefabs/HintBankCell", () =>
            {
                // The target and method are null and the label is empty, so the cell gets no
                // listener here, only a ButtonClickDataHandler beside its Button.
                var cell = Button("HintBankCell", null, null, null, "");
                cell.gameObject.With<ButtonClickDataHandler>();
                return cell.gameObject;
            });
            Engine.RegisterPrefab("Prefabs/Achievement", () =>
            {
                var cell = UI("Achievement", null, 500, 350);
                cell.With<AchievementCell>(a =>
                {
                    // The 200 by 200 image centred at y 50 spans 150 down to -50. The title at
                    // -100 and the description at -150 therefore sit below it in the 350 high
                    // cell.
                    a.Image = Image("Image", cell.transform, 200, 200, 0, 50);
                    a.Title = Text("Title", cell.transform, "", -100);
                    a.Description = Text("Description", cell.transform, "", -150);
                });
                return cell;
            });
            Engine.RegisterPrefab("Prefabs/HintShop", HintShopPrefab);
            Engine.RegisterPrefab("Prefabs/ShareDialog", () =>
            {
                var root = Image("ShareDialog", null, 1080, 1920).gameObject;
                root.With<ShareDialog>(d =>
                {
                    d.TitleText = Text("TitleText", root.transform, "", 700);
                    d.DescriptionText = Text("DescriptionText", root.transform, "", 600);
                    d.shareOptionsTable = UI("OptionsTable", root.transform, 1000, 800);
                    // The close button gets no listener here; ShareDialog receives it through
                    // CloseButton.
                    d.CloseButton = Button("Close", root.transform, null, null, null, 440, 860);
                });
                return root;
            });
            Engine.RegisterPrefab("Prefabs/ShareOptionCell", () =>
            {
                var cell = UI("ShareOptionCell", null, 1000, 150);
                cell.With<Image>();
                var button = cell.With<Button>();
                var option = cell.With<ShareOptionCell>(o =>
                {
                    // The 2 high line at y 75 lies on the top edge of the 150 high cell, and the
                    // icon at x -400 sits near the left end of its 1000 width.
                    o.topSeparatorImage = Image("TopSeparator", cell.transform, 1000, 2, 0, 75);
                    o.iconImage = Image("Icon", cell.transform, 100, 100, -400);
                    o.TitleText = Text("TitleText", cell.transform);
                });
                // Added after the ShareOptionCell exists because the listener names that
                // component's OnClick method.
                button.onClick.AddPersistentListener(option, "OnClick");
                return cell;
            });
        }

        static void StartingScene()
        {
            SceneBasics();
            Obj("AmplitudeSetup").With<AmplitudeSetup>();
            Obj("AppService").With<AppService>();
            var canvas = Canvas();
            var commands = Obj("CommandCenter").With<CommandCenter>();
            // Command returns the command it built, so the Play button below can call its Execute
            // method.
            var showWorlds = Command<ShowWorldSelection>(commands.transform);
            Text("Title", canvas.transform, "Words", 400);
            // After the parent, Button takes the target, the method name and the label, followed
            // by optional x and y offsets.
            Button("Play", canvas.transform, showWorlds, "Execute", "Play");
        }

        static void LevelSelectionScene()
        {
            SceneBasics();
            var canvas = Canvas();
            var title = Text("Title", canvas.transform, "", 860);
            var worldScroll = (RectTransform)UI("WorldScrollView", canvas.transform, 1080, 1500).transform;
            var worldList = (RectTransform)UI("WorldList", worldScroll).transform;
            // The level scroll view starts at x 1080, one screen width to the right of the world
            // scroll view.
            var levelScroll = (RectTransform)UI("LevelScrollView", canvas.transform, 1080, 1500, 1080).transform;
            var levelList = (RectTransform)UI("LevelList", levelScroll).transform;
            var list = UI("LevelSelectionList", canvas.transform).With<LevelSelectionListController>(l =>
            {
                l.WorldListRoot = worldList; l.LevelListRoot = levelList; l.WorldScrollView = worldScroll; l.LevelScrollView = levelScroll;
            });
            // The selection controller gets the list and the title, and is the target of the Back
            // button below.
            var controller = Obj("LevelSelectionController").With<LevelSelectionController>(c => { c.GridController = list; c.titleText = title; });
            Button("Back", canvas.transform, controller, "BackToStartScreen", null, -440, 860);
        }

        static void RegisterLevelSelectionPrefabs()
        {
            // The name holds a space. Click in PlayerCommands joins all words but a trailing
            // number, so click World Cell 2 presses the second cell.
            Engine.RegisterPrefab("Prefabs/World Cell", () =>
            {
                var cell = UI("World Cell", null, 1000, 200);
                cell.With<Image>(); cell.With<Button>(); cell.With<ButtonClickDataHandler>();
                var title = Text("Title", cell.transform);
                cell.With<WorldCell>(w => w.titleText = title);
                return cell;
            });
            Engine.RegisterPrefab("Prefabs/LevelCell", () =>
            {
                var cell = UI("LevelCell", null, 1000, 160);
                // Besides its button parts, the level cell carries a CanvasGroup, whose alpha
                // decides in PlayerCommands whether the cell is listed.
                cell.With<Image>(); cell.With<Button>(); cell.With<ButtonClickDataHandler>(); cell.With<CanvasGroup>();
                var title = Text("Title", cell.transform);
                var status = Text("Status", cell.transform);
                var accessory = Image("Accessory", cell.transform);
                // The 106 by 106 preview holds a GridLayoutGroup; the PreviewGridCell prefab below
                // is 20 by 20.
                var preview = UI("PreviewGrid", cell.transform, 106, 106);
                preview.With<GridLayoutGroup>(); preview.With<PreviewGridController>();
                cell.With<LevelCellController>(c => { c.titleText = title; c.statusText = status; c.accessoryImage = accessory; c.previewGrid = preview; });
                return cell;
            });
            Engine.RegisterPrefab("Prefabs/PreviewGridCell", () => UI("PreviewGridCell", null, 20, 20).With<Image>().gameObject);
        }

        static void GameScene()
        {
            SceneBasics();
            Obj("LeanTouch").With<LeanTouch>();
            // GameController comes first so the top and bottom bar buttons can name it as their
            // target.
            var game = Obj("GameController").With<GameController>();
            var canvas = Canvas("UICanvas");
            var ui = canvas.transform;
            var raycaster = canvas.GetComponent<GraphicRaycaster>();

            // The 200 high bars centred at y 860 and -860 reach the top and bottom edges at 960
            // and -960; their buttons are placed relative to the bars.
            var topBar = Image("TopBar", ui, 1080, 200, 0, 860);
            var levelText = Text("LevelText", topBar.transform);
            var solvedBy = Text("SolvedByText", topBar.transform, "", -50);
            var back = Button("Back", topBar.transform, game, "BackToLevelSelection", null, -440);
            var tutorial = Button("Tutorial", topBar.transform, game, "ShowTutorial", null, 300);
            var share = Button("Share", topBar.transform, game, "ShareLevel", null, 440);

            var bottomBar = Image("BottomBar", ui, 1080, 200, 0, -860);
            var hint = Button("Hint", bottomBar.transform, game, "UseHint", null, -300);
            var hintText = Text("HintText", hint.transform);
            var retry = Button("Retry", bottomBar.transform, game, "Restart", null, 300);
            var shake = retry.gameObject.With<EmphasisShake>();

            // One CanvasGroup sits over both the target words panel and the preview text, so a
            // change to its alpha affects both together.
            var previewWords = UI("PreviewWords", ui, 1000, 400, 0, 500).With<CanvasGroup>();
            var targetWords = UI("TargetWordsPanel", previewWords.transform, 1000, 300).With<TargetWordsPanel>();
            UI("PreviewText", previewWords.transform, 1000, 80, 0, -180).With<Text>().gameObject.With<PreviewTextLabel>();

            // Placed as in the onboarding scene, with a top left pivot spanning -300 to 300 and
            // 250 to -350. DragToMatchWord and OfferHelpAfterTaps take the place of the onboarding
            // drag.
            var gridObject = UI("LetterGrid", ui, 600, 600, -300, 250);
            ((RectTransform)gridObject.transform).pivot = new Vector2(0, 1);
            var letterGrid = gridObject.With<LetterGrid>();
            var drag = gridObject.With<DragToMatchWord>(d => d.CanvasTouch = raycaster);
            gridObject.With<OfferHelpAfterTaps>();

            var fly = UI("MatchFlyAnimation", ui).With<MatchFlyAnimation>();
            // Full screen but starting at alpha 0, so PlayerCommands lists none of its texts until
            // the alpha rises above 0.01.
            var finished = UI("LevelFinished", ui, 1080, 1920).With<CanvasGroup>(g => g.alpha = 0);
            var finishedTexts = new[] { "HintsText", "PointsCountText", "PointsLabelText", "AwesomeText" };
            // The texts are made in the array's order, and the assignments below take them by
            // index, so both must change together.
            var texts = System.Array.ConvertAll(finishedTexts, n => Text(n, finished.transform));
            var ribbon = Image("Ribbon", finished.transform, 800, 200);
            var stars = Particles("Stars", finished.transform);
            finished.gameObject.With<LevelFinishedAnimation>(a =>
            {
                a.HintsText = texts[0]; a.PointsCountText = texts[1]; a.PointsLabelText = texts[2]; a.AwesomeText = texts[3];
                a.Ribbon = ribbon; a.RootCanvas = finished; a.StarsParticleController = stars;
            });

            var retryImage = Image("RetryImage", ui, 1080, 1920);
            // The full-screen retry image is itself a button calling Restart, like the Retry
            // button in the bottom bar.
            retryImage.gameObject.With<Button>().onClick.AddPersistentListener(game, "Restart");
            var deadEndText = Text("DeadendText", retryImage.transform);
            // Both overlays start inactive; the ShowRetry, HideRetry, ShowShareStep and
            // HideShareStep commands below are given them.
            retryImage.gameObject.SetActive(false);
            var shareStep = Image("ShareStepImage", ui, 1080, 1920);
            var askForHelp = Text("AskForHelpText", shareStep.transform);
            Button("ShareStepClose", shareStep.transform, game, "CloseShareStepWithButton", null, 0, -400);
            shareStep.gameObject.SetActive(false);

            // Set after the objects exist rather than in a With setup, since GameController was
            // made before them.
            game.DeadendText = deadEndText; game.AskForHelpText = askForHelp; game.shareButton = share;

            var cc = Obj("CommandCenter").With<CommandCenter>().transform;
            // Only the game scene hands StartLevel the PreviewWords group.
            Command<StartLevel>(cc, c => { c.Grid = letterGrid; c.Canvas = canvas; c.RetryButtonShake = shake; c.DragComponent = drag; c.HintButton = hint; c.WordPreviews = previewWords; });
            Command<UpdateLevelUI>(cc, c => { c.LevelText = levelText; c.SolvedByText = solvedBy; });
            Command<MatchWord>(cc, c => { c.FlyAnimation = fly; c.LetterGrid = letterGrid; c.TargetWordsPanel = targetWords; c.SceneController = game; });
            Command<FailWord>(cc, c => c.SceneController = game);
            Command<CheckDeadEnd>(cc, c => { c.Grid = letterGrid; c.RetryButtonShake = shake; c.DragComponent = drag; c.HintButton = hint; });
            // Commands with no setup keep their fields as built.
            Command<FinishLevel>(cc);
            Command<NextLevelSameScene>(cc, c => { c.TopBar = topBar; c.BottomBar = bottomBar; c.PreviewWords = previewWords; c.LevelFinished = finished; c.Canvas = canvas; c.GameController = game; });
            // Each Show and Hide pair gets the same set of objects, so both sides act on one set.
            Command<ShowRetry>(cc, c => { c.TileGrid = drag; c.TutorialButton = tutorial; c.HintsButton = hint; c.BackButton = back; c.ShareButton = share; c.RetryImage = retryImage; });
            Command<HideRetry>(cc, c => { c.TileGrid = drag; c.TutorialButton = tutorial; c.HintsButton = hint; c.BackButton = back; c.ShareButton = share; c.RetryImage = retryImage; });
            Command<ShowShareStep>(cc, c => { c.TileGrid = drag; c.TutorialButton = tutorial; c.HintsButton = hint; c.BackButton = back; c.RetryButton = retry; c.ShareStepImage = shareStep; });
            Command<HideShareStep>(cc, c => { c.TileGrid = drag; c.TutorialButton = tutorial; c.HintsButton = hint; c.BackButton = back; c.RetryButton = retry; c.ShareStepImage = shareStep; });
            Command<RestartGame>(cc, c => c.gameController = game);
            Command<UsedHint>(cc, c => c.HintText = hintText);
            Command<ShowHintStore>(cc, c => { c.UICanvas = canvas; c.TileGrid = drag; });
            Command<CloseHintStore>(cc, c => { c.UICanvas = canvas; c.TileGrid = drag; });
            Command<BuyHints>(cc);
            Command<ShowTutorial>(cc, c => { c.UICanvas = canvas; c.TileGrid = drag; });
            Command<CloseTutorial>(cc, c => { c.UICanvas = canvas; c.TileGrid = drag; });
            Command<ShowShareDialog>(cc, c => { c.UICanvas = canvas; c.TileGrid = drag; });
            Command<CloseShareDialog>(cc, c => { c.UICanvas = canvas; c.TileGrid = drag; });
            Command<GameOver>(cc);
            Command<ShowLevelCmd>(cc);
            Command<ShowNativeAlert>(cc);
        }

        static void RegisterGamePrefabs()
        {
            Engine.RegisterPrefab("Prefabs/LetterTile", () =>
            {
                var tile = UI("LetterTile", null, 100, 100);
                // Every tile goes on the Tiles layer, and its BoxCollider matches the 100 by 100
                // size.
                tile.layer = LayerMask.NameToLayer("Tiles");
                tile.With<SpriteRenderer>();
                tile.With<BoxCollider>(b => b.size = new Vector3(100, 100, 1));
                tile.With<LetterTile>();
                // The letter is a TextMesh on a child. PlayerCommands.Screen skips everything
                // under a LetterTile and prints the letters from Tile.Letter instead.
                Obj("Letter", tile.transform).With<TextMesh>();
                return tile;
            });
            Engine.RegisterPrefab("Prefabs/WordPreviewRow", () =>
            {
                var row = UI("WordPreviewRow", null, 1000, 80);
                row.With<HorizontalLayoutGroup>();
                return row;
            });
            Engine.RegisterPrefab("Prefabs/WordPreview", () =>
            {
                var word = UI("WordPreview", null, 300, 80);
                word.With<SingleWordPreview>(); word.With<LayoutElement>(); word.With<HorizontalLayoutGroup>();
                return word;
            });
            Engine.RegisterPrefab("Prefabs/WordPreviewLetter", () =>
            {
                // Its Text child is one slot that PlayerCommands.Screen joins into a word,
                // printing an empty text as an underscore.
                var letter = Image("WordPreviewLetter", null, 60, 60).gameObject;
                Text("Letter", letter.transform);
                Particles("Stars", letter.transform);
                return letter;
            });
        }

        static GameObject HintShopPrefab()
        {
            var root = Image("HintShop", null, 1080, 1920).gameObject;
            // Fields are set directly on the returned HintShop rather than inside a With setup.
            var shop = root.With<HintShop>();
            shop.Title = Text("Title", root.transform, "", 800);
            shop.ErrorMessage = Text("ErrorMessage", root.transform, "", 500);
            shop.ProductsContainer = UI("ProductsContainer", root.transform, 1000, 600, 0, 300);
            shop.PurchaseCells = new HintShopCell[4];
            for (int i = 0; i < 4; i++)
            {
                // The four bundle buttons sit 130 apart at y 200, 70, -60 and -190, all named
                // Bundle, so click Bundle 3 presses the third. None gets a listener here.
                var cell = Button("Bundle", shop.ProductsContainer.transform, null, null, null, 0, 200 - 130 * i);
                Text("Hint Amount", cell.transform);
                Text("Price", cell.transform);
                shop.PurchaseCells[i] = cell.gameObject.With<HintShopCell>();
            }
            shop.ShareCell = UI("ShareCell", root.transform, 1000, 300, 0, -400);
            shop.GetMoreHints = Text("GetMoreHints", shop.ShareCell.transform, "", 100);
            // Only these two buttons call HintShop methods by name; the close button is handed
            // over through CloseButton.
            shop.FacebookButton = Button("FacebookButton", shop.ShareCell.transform, shop, "ShareOnFacebook", null, -200).gameObject;
            shop.TwitterButton = Button("TwitterButton", shop.ShareCell.transform, shop, "ShareOnTwitter", null, 200).gameObject;
            shop.CloseButton = Button("Close", root.transform, null, null, null, 440, 860);
            return root;
        }

        static void WorldFinishedScene()
        {
            SceneBasics();
            var canvas = Canvas().transform;
            var controller = Obj("WorldFinishedController").With<WorldFinishedController>();
            controller.ScreenTitleText = Text("ScreenTitleText", canvas, "", 700);
            controller.HintsText = Text("HintsText", canvas, "", 500);
            controller.CompletedText = Text("CompletedText", canvas, "", 300);
            controller.AwardImage = Image("AwardImage", canvas, 300, 300, 0, 100);
            controller.AwardText = Text("AwardText", canvas, "", -100);
            controller.DebugButton = Button("DebugButton", canvas, null, null, null, -400, -800);
            controller.ParticlesButton = Button("ParticlesButton", canvas, null, null, null, 400, -800);
            controller.Ribbon = Image("Ribbon", canvas, 800, 200, 0, 500);
            // Continue calls NavigateForward on the controller, which therefore had to exist
            // first; DebugButton and ParticlesButton get no listener here.
            controller.ContinueButton = Button("Continue", canvas, controller, "NavigateForward", null, 0, -600);
            controller.ContinueButtonText = Text("ContinueButtonText", controller.ContinueButton.transform);
            controller.Confetti = Particles("Confetti", canvas);
            // The fade image is black with alpha 0, so it starts fully transparent.
            Image("Fade", canvas, 1080, 1920).gameObject.With<Fading>().GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }

        static void AchievementScene()
        {
            SceneBasics();
            var canvas = Canvas().transform;
            var scene = Obj("AchievementSceneController").With<AchievementSceneController>();
            Button("Back", canvas, scene, "GoBack", null, -440, 860);
            // The two 700 high containers centred at y 300 and -400 span 650 to -50 and -50 to
            // -750, within the content's 750 to -750.
            var content = (RectTransform)UI("Content", canvas, 1080, 1500).transform;
            var worlds = UI("UnlockedWorlds", content, 1080, 700, 0, 300);
            var words = UI("GuessedWords", content, 1080, 700, 0, -400);
            Obj("AchievementsGridController").With<AchievementsGridController>(g =>
            {
                g.UnlockedWorldsContainer = worlds; g.GuessedWordsContainer = words; g.ContentRect = content;
            });
        }

        static void GameFinishedScene()
        {
            SceneBasics();
            var canvas = Canvas().transform;
            var rays = Image("Rays", canvas, 1080, 1080).transform;
            var wellDone = Text("WellDoneText", canvas, "", 300);
            var comingSoon = Text("ComingSoonText", canvas, "", 100);
            // Rays is passed as a Transform, the other two as Texts.
            Obj("GameFinishedSceneController").With<GameFinishedSceneController>(c => { c.WellDoneText = wellDone; c.ComingSoonText = comingSoon; c.Rays = rays; });
        }
    }
}
