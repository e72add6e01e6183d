/*
 * Detects a dead end. If no missing word can be formed on the current grid and the level is
 * unfinished, it marks tiles dead, pulses the retry button, and disables dragging and the hint
 * button. While the stored dead-end count is below 2, it also shows the retry overlay after a
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Words.Commands
{
    public class CheckDeadEnd : MonoBehaviour
    {
        public LetterGrid Grid;
        public EmphasisShake RetryButtonShake;
        public DragToMatchWord DragComponent;
        public Button HintButton;

        public void Execute()
        {
            List<string> missingWords = WordValidationService.Instance.MissingWords;
            bool anyMatch = false;

            // Stops at the first missing word that the grid can still form; one possible match is
            // enough.
            foreach (string word in missingWords)
            {
                if (GridState.Instance.Grid.CanMatchWord(word))
                {
                    anyMatch = true;
                    break;
                }
            }

            // An empty missing-word list leaves anyMatch false. The AllWordsMatched check then
            // keeps a finished level from counting as a dead end.
            if (!anyMatch && !WordValidationService.Instance.AllWordsMatched)
            {
                int retryCount = PersistenceService.Instance.LoadUserData().HasReachedDeadEndCount;

                // Only stored counts of 0 and 1 show the retry tutorial; nothing here increments
                // the count.
                if (retryCount < 2)
                {
                    TrackEvent.Onboarding.Showed_Retry_Tutorial();
                    StartCoroutine(ShowRetryOverlay());
                }

                Grid.SetTilesAsDead();
                RetryButtonShake.StartPulsating();
                this.DragComponent.enabled = false;
                this.HintButton.enabled = false;
            }
        }

        /// <summary>
        /// After 0.75 s it runs ShowRetry through CommandCenter, which disables the buttons and
        /// shows the overlay image.
        /// </summary>
        private IEnumerator ShowRetryOverlay()
        {
            yield return new WaitForSeconds(.75f);
            CommandCenter.Find<ShowRetry>().Execute();
        }
    }
}
