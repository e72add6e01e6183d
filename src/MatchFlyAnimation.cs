/*
 * Flies matched letter tiles into the slots of a target word on the panel, one after another. Each
 * letter is written into the word preview as its tile lands, and the tile is then destroyed. A
 * coroutine calls onFinished after the accumulated stagger delay.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchFlyAnimation : MonoBehaviour
{
    private List<LetterTile> _tilesToAnimate;

    public void Animate(List<LetterTile> tilesToAnimate, string targetWord, TargetWordsPanel targetPanel, Action onFinished)
    {
        List<GameObject> tilesDest = targetPanel.GetTilesForWord(targetWord);
        SingleWordPreview preview = targetPanel.GetWordPreview(targetWord);
        float delayIncrement = 0.075f;
        float currentDelay = 0f;
        float duration = 0.3f;
        // Tiles pair with slots by index; extra slots or extra tiles are skipped, so only the
        // smaller count is animated.
        for (int i = 0; i < tilesDest.Count; i++)
        {
            if (i < tilesToAnimate.Count)
            {
                LetterTile tileToAnimate = tilesToAnimate[i];
                GameObject objToPlace = tilesDest[i];
                Vector3 originalPosition = tileToAnimate.transform.position;

                // Detaching with worldPositionStays false would move the tile, so its saved world
                // position is put back before the move tween.
                tileToAnimate.transform.SetParent(null, false);
                tileToAnimate.transform.position = originalPosition;

                tileToAnimate.transform.DOMove(objToPlace.transform.position, duration).SetDelay(currentDelay);
                tileToAnimate.transform.DOScale(0.2f, duration).SetDelay(currentDelay).OnComplete(CurrySetTileAtoPosition(preview, tileToAnimate, i));
                // With four tiles the delays are 0, 0.075, 0.15 and 0.225 s and currentDelay ends
                // at 0.3, so onFinished fires at 0.3 s while the last tile lands at 0.525 s.
                currentDelay += delayIncrement;
            }
        }

        StartCoroutine(DelayCallback(currentDelay, onFinished));
    }

    /// <summary>
    /// Passing i as a parameter gives each callback its own position; a lambda written in the loop
    /// would share the single loop variable.
    /// </summary>
    private TweenCallback CurrySetTileAtoPosition(SingleWordPreview wordPreview, LetterTile tile, int position)
    {
        return delegate
        {
            string letter = tile.Tile.Letter;
            wordPreview.SetLetterAtPosition(letter, position, false, true);
            Destroy(tile.gameObject);
        };
    }

    private IEnumerator DelayCallback(float delay, Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
