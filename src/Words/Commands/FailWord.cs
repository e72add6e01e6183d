/*
 * Plays the fail animation on each selected tile, skipping null entries. It then reports the
 * rejected word to the scene controller if that controller implements IGameEventsResponder.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Words.Commands
{
    public class FailWord : MonoBehaviour
    {
        /// <summary>
        /// Typed as MonoBehaviour so any scene script can be assigned; the interface is checked at
        /// run time.
        /// </summary>
        public MonoBehaviour SceneController;
        public void Execute(List<LetterTile> selectedTiles, string word)
        {
            foreach (LetterTile tileView in selectedTiles)
            {
                if (tileView != null)
                {
                    tileView.FailAnimation();
                }
            }

            var controller = SceneController as IGameEventsResponder;
            if (controller != null) controller.OnFailedMatch(word);
        }
    }
}
