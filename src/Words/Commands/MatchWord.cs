/*
 * Handles an accepted word. The selected tiles are cleared from the grid state at once and flown
 * to the target words panel. When the flight ends, it either reports that all words are matched or
 * refreshes the grid and checks for a dead end.
 */
using UnityEngine;
using System.Collections.Generic;
using Words.Commands;

namespace Words.Commands
{
    public class MatchWord : MonoBehaviour
    {
        public MatchFlyAnimation FlyAnimation;
        public LetterGrid LetterGrid;
        public TargetWordsPanel TargetWordsPanel;
        public MonoBehaviour SceneController;

        public void Execute(List<LetterTile> selectedTiles, string word)
        {
            // The model is updated before the animation, so GridState already lacks these tiles
            // while they are still flying.
            foreach (LetterTile tileView in selectedTiles)
            {
                GridState.Instance.ClearTile(tileView.Tile);
            }

            // DropTiles is passed as the completion callback, so the rest of the update waits for
            // the flight to finish.
            FlyAnimation.Animate(selectedTiles, word, this.TargetWordsPanel, DropTiles);
        }

        //update logic, after flying words animation finished
        private void DropTiles()
        {
            SoundManager.Instance.Play(GameSounds.WordMatch);

            // The dead-end check is skipped on the last word; CheckDeadEnd does nothing once all
            // words are matched anyway.
            if (WordValidationService.Instance.AllWordsMatched)
            {
                var controller = SceneController as IGameEventsResponder;
                if (controller != null) controller.OnAllWordsMatched();
            }
            else
            {
                // The view is refreshed from the updated state before CheckDeadEnd reads
                // GridState.
                this.LetterGrid.UpdateGrid(GridState.Instance.Grid.UpdateState());
                CommandCenter.Find<CheckDeadEnd>().Execute();
            }
        }
    }
}
