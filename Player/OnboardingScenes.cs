/*
 * Builds the onboarding scene and a four-page tutorial prefab, and registers both with the Engine.
 * The scene lays out a letter grid, a target words panel, a speech bubble and a hint button on one
 * canvas. It hands them to an OnboardingStateController that has two fixed levels, and adds a
 * CommandCenter whose commands play those levels. Each With call returns a component and runs its
 * setup, so a field can only point at an object that was built before it.
 */
using Lean;
using Models;
using UnityEngine;
using UnityEngine.UI;
using Words.Commands;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Only registers by name. Each call of the prefab lambda builds a fresh TutorialController
        /// tree.
        /// </summary>
        static void RegisterTutorial()
        {
            Engine.RegisterScene("OnboardingScene", OnboardingScene);
            Engine.RegisterPrefab("Prefabs/TutorialController", () =>
            {
                var root = Image("TutorialController", null, 1080, 1920).gameObject;
                // There are four pages, matched one for one with Page1Controller to
                // Page4Controller below, so changing the count means changing both places.
                var pages = new TutorialPageController[4];
                for (int i = 0; i < 4; i++)
                {
                    var page = UI("Page" + (i + 1), root.transform, 1000, 1600);
                    Text("PageText", page.transform, "Tutorial page " + (i + 1) + " of 4", 400);
                    // The tween is built first because ActivateOnEnable on the same page takes it
                    // as EasyTweenStart.
                    var tween = page.With<EasyTween>(t => t.rectTransform = (RectTransform)page.transform);
                    page.With<ActivateOnEnable>(a => a.EasyTweenStart = tween);
                    // No target or method is given, so no listener is added here; the page
                    // controller gets the button through NextButton.
                    var next = Button("Next", page.transform, null, null, null, 0, -600);
                    pages[i] = page.With<TutorialPageController>(p => p.NextButton = next);
                }
                root.With<TutorialController>(t =>
                {
                    t.Page1Controller = pages[0]; t.Page2Controller = pages[1]; t.Page3Controller = pages[2]; t.Page4Controller = pages[3];
                });
                return root;
            });
        }

        /// <summary>
        /// Turns each row string into an array of one-letter strings, so rows "RA" and "TS" give
        /// [["R","A"],["T","S"]]. Row lengths are not checked, and Index is left as Level sets it.
        /// </summary>
        static Level OnboardingLevel(string id, string[] words, params string[] rows) =>
            new Level { Id = id, Words = words, Grid = System.Array.ConvertAll(rows, r => System.Array.ConvertAll(r.ToCharArray(), c => c.ToString())) };

        static void OnboardingScene()
        {
            SceneBasics();
            Obj("LeanTouch").With<LeanTouch>();
            var canvas = Canvas("UICanvas");
            var ui = canvas.transform;
            var levelText = Text("LevelText", ui, "", 860);
            var window = Image("Window", ui, 1000, 1200);
            var targetWords = UI("TargetWordsPanel", ui, 1000, 300, 0, 500).With<TargetWordsPanel>();
            // With the top left pivot set on the next line, x -300 and y 250 mark the grid's top
            // left corner. The 600 by 600 grid therefore spans -300 to 300 across and 250 down to
            // -350.
            var gridObject = UI("LetterGrid", ui, 600, 600, -300, 250);
            ((RectTransform)gridObject.transform).pivot = new Vector2(0, 1);
            var letterGrid = gridObject.With<LetterGrid>();
            // Takes the canvas's GraphicRaycaster; where the canvas has none, GetComponent gives
            // null.
            var grid = gridObject.With<DragToMatchWordOnboarding>(d => d.CanvasTouch = canvas.GetComponent<GraphicRaycaster>());
            var fly = UI("MatchFlyAnimation", ui).With<MatchFlyAnimation>();
            var terry = Image("Terry", ui, 300, 300, -300, -600);
            var bubble = UI("SpeechBubble", ui, 600, 200, 150, -600).With<CanvasGroup>();
            var terryText = Text("TerryText", bubble.transform);

            // Has no parent, so it sits outside the canvas as a scene root; 540,960 is the middle
            // of a 1080 by 1920 layout.
            var tutorial = UI("Onboarding", null, 1080, 1920, 540, 960);
            var hint = Button("Hint", ui, null, null, null, 0, -860);
            var shake = hint.gameObject.With<EmphasisShake>();
            var swipe = tutorial.With<OnboardingSwipeAnimation>(s =>
            {
                s.Hand = Obj("Hand", tutorial.transform).With<SpriteRenderer>();
                s.Arrow = Obj("Arrow", tutorial.transform).With<SpriteRenderer>();
            });
            // Off from the start, so the swipe animation does nothing until some code enables it.
            swipe.enabled = false;
            var onboarding = tutorial.With<OnboardingStateController>(o =>
            {
                o.Terry = terry; o.TerryText = terryText; o.SpeechBubble = bubble; o.Window = window; o.UICanvas = canvas;
                o.PreviewPanel = targetWords; o.HintButton = hint; o.Grid = grid;
                // The first level is the single row CAT with target CAT. The second is the two by
                // two grid R A over T S with target STAR.
                o.Levels = new[] { OnboardingLevel("onboarding1", new[] { "CAT" }, "CAT"), OnboardingLevel("onboarding2", new[] { "STAR" }, "RA", "TS") };
                o.Levels[1].Index = 1;
                // STAR, RATS and ARTS all use exactly the four letters of the second grid.
                o.AllowedWordsForSecondStep = new[] { "STAR", "RATS", "ARTS" };
            });
            var controller = Obj("OnboardingSceneController").With<OnboardingSceneController>(c => c.Onboarding = onboarding);
            // Added only now because the listener needs the controller. The method is named as a
            // string, so it must match UseHint on OnboardingSceneController.
            hint.onClick.AddPersistentListener(controller, "UseHint");

            // Unlike GameScene, SceneController here points at OnboardingSceneController and
            // WordPreviews is not set. There are also no finish, retry, share or hint store
            // commands.
            var cc = Obj("CommandCenter").With<CommandCenter>().transform;
            Command<StartLevel>(cc, c => { c.Grid = letterGrid; c.Canvas = canvas; c.RetryButtonShake = shake; c.DragComponent = grid; c.HintButton = hint; });
            Command<UpdateLevelUI>(cc, c => c.LevelText = levelText);
            Command<MatchWord>(cc, c => { c.FlyAnimation = fly; c.LetterGrid = letterGrid; c.TargetWordsPanel = targetWords; c.SceneController = controller; });
            Command<FailWord>(cc, c => c.SceneController = controller);
            Command<CheckDeadEnd>(cc, c => { c.Grid = letterGrid; c.RetryButtonShake = shake; c.DragComponent = grid; c.HintButton = hint; });
        }
    }
}
