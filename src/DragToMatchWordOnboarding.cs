/*
 * Restricts drag-to-match input during onboarding. It can ignore all touches, refuse forbidden
 * letters as the starting tile of a chain, and turn every finished word into a failure while
 * recording it in LastRefusedWord.
 */
using UnityEngine;
using System.Linq;
using Lean;
using Words.Commands;
using System.Collections.Generic;

public class DragToMatchWordOnboarding : DragToMatchWord
{
    /// <summary>
    /// Letters that may not start a chain; null until the first AddForbiddenTile, and null means no
    /// restriction. ClearForbiddenTiles empties the list but keeps it.
    /// </summary>
    List<string> _forbiddenTiles = null;
    public bool RefuseAnyWord = false;
    public bool TouchEnabled = true;

    public string LastRefusedWord
    {
        get;
        private set;
    }

    public override LetterTile checkInput(LeanFinger finger)
    {
        LetterTile tile = base.checkInput(finger);

        if (!TouchEnabled)
        {
            return null;
        }

        if (tile != null && _forbiddenTiles != null)
        {
            // Only the first tile is checked, so a forbidden letter can still appear later in a
            // chain. For example, with R forbidden, dragging from A onto R is accepted.
            bool isFirstTile = selectedTiles.Count() == 0;
            bool tileIsForbidden = _forbiddenTiles.Any(s => s == tile.Tile.Letter);

            var isDisallowed = isFirstTile && tileIsForbidden;

            if (isDisallowed || !TouchEnabled)
            {
                return null;
            }
        }

        return tile;
    }

    public void AddForbiddenTile(string letter)
    {
        if (_forbiddenTiles == null)
        {
            _forbiddenTiles = new List<string>();
        }

        _forbiddenTiles.Add(letter);
    }

    public void AddForbiddenTiles(params string[] word)
    {
        for (int i = 0; i < word.Length; i++)
        {
            AddForbiddenTile(word[i]);
        }
    }

    public void ClearForbiddenTiles()
    {
        if (_forbiddenTiles != null)
        {
            _forbiddenTiles.Clear();
        }
    }

    protected override void ValidateWord(string word)
    {
        // The validation service is skipped and OnWordMatch runs at once with isNewWord false. The
        // selection therefore goes through failedMatch, the FailWord command and the
        // IncorrectTries increment.
        if (RefuseAnyWord)
        {
            LastRefusedWord = word;
            OnWordMatch(word, false);
        }
        else
        {
            base.ValidateWord(word);
        }
    }
}
