/*
 * Turns a touch-and-drag gesture over letter tiles into a word attempt. A finger landing on a tile
 * starts a chain. Dragging onto an unselected grid neighbour of the last tile extends the chain,
 * and dragging back onto the second-to-last tile removes the last one. Each change is mirrored
 * into WordPreviewService and plays a note. Lifting the same finger takes the completed preview
 * word and sends it for validation. The answer comes back through OnWordMatch, which hands the
 * selected tiles to a MatchWord or FailWord command and then starts a new selection list.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;
using System.Collections.Generic;
using System.Linq;
using Words.Commands;

public class DragToMatchWord : MonoBehaviour
{
    /// <summary>
    /// Turned off when a chain starts and back on at every finger lift, so the canvas UI ignores
    /// touches while a drag is in progress.
    /// </summary>
    public GraphicRaycaster CanvasTouch;
    /// <summary>
    /// Tiles of the current chain in selection order; Last() is the tile that new neighbours are
    /// checked against. After each match result it is replaced with a new list, so the list handed
    /// to the command is not changed afterwards by this class.
    /// </summary>
    protected List<LetterTile> selectedTiles = new List<LetterTile>();

    /// <summary>
    /// The finger that owns the current chain; null between chains, and only this finger can
    /// extend, shrink or finish the chain.
    /// </summary>
    LeanFinger draggingFinger;
    /// <summary>
    /// May be absent from the GameObject, so every use is null-checked.
    /// </summary>
    OfferHelpAfterTaps _tapDetector;

    void Awake()
    {
        _tapDetector = GetComponent<OfferHelpAfterTaps>();
    }

    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerUp += OnFingerUp;
        LeanTouch.OnFingerDrag += OnFingerDrag;
        WordValidationService.Instance.OnWordMatch += OnWordMatch;
    }

    /// <summary>
    /// Mirrors OnEnable exactly, so a disabled component receives no touch or match callbacks.
    /// </summary>
    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerUp -= OnFingerUp;
        LeanTouch.OnFingerDrag -= OnFingerDrag;
        WordValidationService.Instance.OnWordMatch -= OnWordMatch;
    }

    /// <summary>
    /// Starts a chain only when the touch lands on a tile that is not already selected. While a
    /// chain is active, checkInput returns null for any other finger, so a second finger cannot
    /// start another chain.
    /// </summary>
    public void OnFingerDown(LeanFinger finger)
    {
        LetterTile tile = checkInput(finger);
        if (tile != null && !selectedTiles.Contains(tile))
        {
            draggingFinger = finger;
            CanvasTouch.enabled = false;
            selectTile(tile);
        }
    }

    public void OnFingerDrag(LeanFinger finger)
    {
        // Any drag resets _tapDetector, whichever finger it comes from.
        if (_tapDetector != null)
        {
            _tapDetector.Reset();
        }

        if (finger == draggingFinger)
        {
            LetterTile tile = checkInput(finger);
            if (tile != null)
            {
                // selectedTiles always holds at least one tile here, because draggingFinger is set
                // only together with a first selection and backtracking never goes below one tile,
                // so Last() has an element. Hovering over a selected tile other than the previous
                // one does nothing.
                if (!selectedTiles.Contains(tile) && areNeighbours(tile, selectedTiles.Last()))
                {
                    selectTile(tile);
                }
                else if (wentBackToPreviousTile(tile))
                {
                    deselectTile(selectedTiles.Last());
                }
            }
        }
    }

    /// <summary>
    /// True when the finger is over the tile just before the last one. For example, with chain [T,
    /// A, P] and the finger on A, P is removed. With fewer than two tiles there is nothing to step
    /// back to.
    /// </summary>
    bool wentBackToPreviousTile(LetterTile currentTile)
    {
        if (selectedTiles.Count >= 2)
        {
            LetterTile previousTile = selectedTiles[selectedTiles.Count - 2];
            return areSame(currentTile, previousTile);
        }
        return false;
    }

    bool areNeighbours(LetterTile tileA, LetterTile tileB)
    {
        return GridState.Instance.AreNeighbours(tileA.Tile, tileB.Tile);
    }

    /// <summary>
    /// Compares the underlying Tile values rather than the LetterTile views; a null on either side
    /// counts as different.
    /// </summary>
    bool areSame(LetterTile tileA, LetterTile tileB)
    {
        if (tileA != null && tileB != null)
        {
            return tileA.Tile == tileB.Tile;
        }
        return false;
    }

    public void OnFingerUp(LeanFinger finger)
    {
        // Canvas input comes back on any lift, even of a finger that does not own the chain.
        CanvasTouch.enabled = true;
        // A lift by a finger that never started a chain leaves draggingFinger unchanged and sends
        // no word.
        if (finger == draggingFinger)
        {
            draggingFinger = null;
            string word = WordPreviewService.Instance.Complete();
            ValidateWord(word);
        }
    }

    protected virtual void ValidateWord(string word)
    {
        WordValidationService.Instance.ValidateWord(word);
    }

    /// <summary>
    /// Only isNewWord true counts as success; every false result goes through failedMatch, which
    /// also counts an incorrect try.
    /// </summary>
    protected void OnWordMatch(string word, bool isNewWord)
    {
        if (isNewWord)
        {
            successfulMatch(word);
        }
        else
        {
            failedMatch(word);
        }
    }

    void selectTile(LetterTile tile)
    {
        if (tile != null)
        {
            // The tile is added before playSound so that the count picks the note; for example,
            // the third tile plays Note3.
            selectedTiles.Add(tile);
            tile.Select();
            WordPreviewService.Instance.NewLetter(tile.Tile.Letter);
            playSound(selectedTiles.Count);
        }
    }

    /// <summary>
    /// Maps chain length to a rising note: 1 to 4 give Note1 to Note4, and 0 or 5 and above give
    /// Note5. Shrinking a chain from 3 to 2 tiles plays Note2.
    /// </summary>
    void playSound(int tileIndex)
    {
        GameSounds sound = GameSounds.Note5;

        switch (tileIndex)
        {
            case 1:
                sound = GameSounds.Note1;
                break;
            case 2:
                sound = GameSounds.Note2;
                break;
            case 3:
                sound = GameSounds.Note3;
                break;
            case 4:
                sound = GameSounds.Note4;
                break;
            default:
                sound = GameSounds.Note5;
                break;
        }

        SoundManager.Instance.Play(sound);
    }

    void deselectTile(LetterTile tile)
    {
        // Only the last tile is ever deselected, so removing it matches the preview's
        // UndoLastLetter.
        selectedTiles.Remove(tile);
        tile.Deselect();
        WordPreviewService.Instance.UndoLastLetter();
        playSound(selectedTiles.Count);
    }

    void successfulMatch(string word)
    {
        CommandCenter.Find<MatchWord>().Execute(selectedTiles, word);
        selectedTiles = new List<LetterTile>();
    }

    void failedMatch(string word)
    {
        // The persisted IncorrectTries counter is incremented before the FailWord command runs.
        PersistenceService.Instance.UpdateCurrentGameData((ref Models.CurrentGameData data) =>
        {
            data.IncorrectTries++;
        });
        CommandCenter.Find<FailWord>().Execute(selectedTiles, word);
        selectedTiles = new List<LetterTile>();
    }

    /// <summary>
    /// Public and virtual so the onboarding subclass can filter hits. Returns null for any finger
    /// other than the active one while a chain is in progress.
    /// </summary>
    public virtual LetterTile checkInput(LeanFinger finger)
    {
        if (draggingFinger != null && finger != draggingFinger)
        {
            return null;
        }

        Ray pointerRay = finger.GetRay(null);
        RaycastHit pointerRaycast = new RaycastHit();

        // Only colliders on the layer named Tiles can be hit, at unlimited distance along the
        // finger's ray. A hit object without a LetterTile yields null.
        var mask = 1 << LayerMask.NameToLayer("Tiles");

        if (Physics.Raycast(pointerRay, out pointerRaycast, Mathf.Infinity, mask))
        {
            LetterTile tile = pointerRaycast.collider.gameObject.GetComponent<LetterTile>();
            if (tile != null)
            {
                return tile;
            }
        }

        return null;
    }
}
