/*
 * Prepares a level for play. It resets grid state, word validation and hints for the level and
 * rebuilds the letter grid with animation. It also restores the controls a dead end may have
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;

namespace Words.Commands
{
    public class StartLevel : MonoBehaviour
    {
        public LetterGrid Grid;
        public Canvas Canvas;
        public EmphasisShake RetryButtonShake;
        public DragToMatchWord DragComponent;
        public Button HintButton;
        public CanvasGroup WordPreviews;

        public void Execute(Level level, bool updateUI = true)
        {
            GridState.Instance.InitWithLevel(level);
            WordValidationService.Instance.LevelStarted(level);
            HintService.Instance.Reset();

            Grid.InitializeGridAnimated();
            // BroadcastMessage calls any method named Start on components under the canvas, so
            // their Start logic runs again for each level.
            Canvas.BroadcastMessage("Start");

            // Passing false leaves the level label and solved-by text as they are.
            if (updateUI)
            {
                CommandCenter.Find<UpdateLevelUI>().Execute(level);
            }

            // Undoes what CheckDeadEnd sets on a dead end: the pulsing retry button and disabled
            // dragging and hint button.
            RetryButtonShake.StopPulsating();
            this.DragComponent.enabled = true;
            this.HintButton.enabled = true;

            if (WordPreviews != null)
			    WordPreviews.alpha = 1; // previously faded down to zero if retry was pressed.
        }
    }
}
