/*
 * Runs the level-complete transition without leaving the scene. Execute stores the level and the
 * bars' resting positions. After 0.75 s, AnimateOut slides the top and bottom bars off screen and
 * fades the word previews. A celebration line and the points total then show for 2 s.
 * StartNewLevel either navigates away at the end of the game or a world, or slides the bars back
 * and hands the next level to the GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Models;
using Words.Extensions;
using DG.Tweening;
using Words;

namespace Words.Commands
{
    public class NextLevelSameScene : MonoBehaviour
    {
        public Image TopBar;
        public Image BottomBar;
        public CanvasGroup PreviewWords;
        private string[] _celebrations;
        public CanvasGroup LevelFinished;
        public Canvas Canvas;
		public GameController GameController;
		
        /// <summary>
        /// Resting y positions of the two bars, captured in Execute and restored by StartNewLevel.
        /// </summary>
        private float _originalTopBarPosition;
        private float _originalBottomBarPosition;
        private Level _currentLevel;

        void Awake() {
            if (_celebrations == null)
            {
                // Celebration messages come from a per-locale text asset, one per non-empty line;
                // a missing asset falls back to a single default message.
                var celebrationsFile = Resources.Load<TextAsset>("Config/" + LocalizationService.Instance.CurrentLocale + "/celebrations");

                if (celebrationsFile) {
                    List<string> celebrations = new List<string>();
                    string[] lines = celebrationsFile.text.Split('\n');
                    _celebrations = lines.Where(s => s.Length > 0).ToArray();
                }
                else
                {
                    _celebrations = new string[] { "Congratulations" };
                }
            }
        }

        public void Execute(Level level)
        {
            _currentLevel = level;

            // Positions are captured on every Execute, before any tween moves the bars, so they
            // always record the resting layout.
            _originalTopBarPosition = TopBar.transform.localPosition.y;
            _originalBottomBarPosition = BottomBar.transform.localPosition.y;

            this.WaitSeconds(0.75f).Then(() =>
            {
                AnimateOut();
            });
        }
        
        void AnimateOut() {
            float screenHeight = Canvas.transform.GetComponent<RectTransform>().rect.height;
            float topBarHeight = TopBar.transform.GetComponent<RectTransform>().rect.height;
            float bottomBarHeight = BottomBar.transform.GetComponent<RectTransform>().rect.height;

            float animationDuration = 0.3f;

            var sequence = DOTween.Sequence();
            // With a 1920-high canvas and a 200-high top bar, the bar moves to local y 960 + 200 =
            // 1160, above the top edge at 960; the bottom bar mirrors this below.
            sequence.Append(TopBar.transform.DOLocalMoveY((screenHeight / 2.0f) + topBarHeight, animationDuration));
            sequence.Join(BottomBar.transform.DOLocalMoveY(-(screenHeight / 2.0f) - bottomBarHeight, animationDuration));
            // Join runs this fade alongside the bar moves, so all three share the same 0.3 s.
            sequence.Join(DOTween.To(() => { return PreviewWords.alpha; }, x => { PreviewWords.alpha = x; }, 0, animationDuration));
            // The level-complete display starts only after the bars and previews have finished
            // moving out.
            sequence.OnComplete(() => {
                DisplayLevelCompleteAnimation();
            });

            sequence.Play();
        }

        void DisplayLevelCompleteAnimation() {
            var levelFinished = LevelFinished.GetComponent<LevelFinishedAnimation>();

            // The points total is read when the display starts, so awards made before this moment
            // are included.
            var points = PointsService.Instance.Points;
            var celebration = _celebrations.RandomItem();

            levelFinished.Setup(_currentLevel, points, celebration);
            levelFinished.Animate();

            // The celebration stays on screen for 2 s before the next step begins.
            this.WaitSeconds(2.0f).Then(() => {
                StartNewLevel();
            });
        }

        void StartNewLevel() {

            float animationDuration = 0.3f;

            var nextLevel = _currentLevel.NextLevel();
            // No next level means the final level was beaten. A next level in a higher world means
            // a world ended, and that level is passed to the world-finished scene.
            if (nextLevel == null) {
                NavigationService.Instance.NavigateTo(GameScene.GameFinishedScene);
            }
            else if (nextLevel.World > _currentLevel.World) {
                NavigationService.Instance.NavigateTo(GameScene.WorldFinishedScene, nextLevel);
            } else {
                // The level label is updated before the bars slide back, so the new level shows as
                // they return.
                CommandCenter.Find<UpdateLevelUI>().Execute(nextLevel);
 
                var sequence = DOTween.Sequence();
                // Append makes the celebration fade out over 0.2 s before the bars start moving
                // back.
                sequence.Append(DOTween.To(() => { return LevelFinished.alpha; }, x => { LevelFinished.alpha = x; }, 0, 0.2f));
                sequence.Append(TopBar.transform.DOLocalMoveY(_originalTopBarPosition, animationDuration));
                sequence.Join(BottomBar.transform.DOLocalMoveY(_originalBottomBarPosition, animationDuration));
                // Previews end this sequence still at alpha 0; StartLevel is what sets them back
                // to 1 when its WordPreviews is assigned.
                sequence.Join(DOTween.To(() => { return PreviewWords.alpha; }, x => { PreviewWords.alpha = x; }, 0, animationDuration));

                sequence.OnComplete(() =>
                {
					// The next level starts only after the bars are back in place.
					this.GameController.StartNextLevel(nextLevel);
				});

                sequence.Play();
            }
            
        }
    }


}
