/*
 * Draws one letter tile and switches its text and background colours between the palette's
 * deselected, selected, dead-end and wrong states. Start caches the child TextMesh and the
 * SpriteRenderer, so the state methods check both for null in case they run before Start.
 * FailAnimation flashes the wrong colours, fades them back and shakes the tile with DOTween.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class LetterTile : MonoBehaviour
{
    private TextMesh _textMesh;
    private SpriteRenderer _background;
    public Tile Tile;

    void Start()
    {
        _textMesh = gameObject.GetComponentInChildren<TextMesh>();
        _textMesh.color = ColorPalette.TileDeselectedLetter;

        // Tile must be assigned before Start runs; an empty letter leaves the TextMesh text as it
        // is.
        if (!string.IsNullOrEmpty(Tile.Letter))
        {
            _textMesh.text = Tile.Letter.ToUpper();
        }
        _background = gameObject.GetComponent<SpriteRenderer>();
        _background.color = ColorPalette.TileDeselectedBackground;
    }

    void Update()
    {
    }

    public void Select()
    {
        // Finishes every running DOTween tween, not just this tile's, so a fade left by
        // FailAnimation cannot keep overwriting the selected colours after they are set.
        DOTween.CompleteAll();

        if (_background != null)
        {
            _background.color = ColorPalette.TileSelectedBackground;
        }

        if (_textMesh != null)
        {
            _textMesh.color = ColorPalette.TileSelectedLetter;
        }
    }

    public void SetAsDead()
    {
        if (_background != null)
        {
            _background.color = ColorPalette.TileDeadEndBackground;
        }

        if (_textMesh != null)
        {
            _textMesh.color = ColorPalette.TileDeadEndLetter;
        }
    }

    public void Deselect()
    {
        if (_background != null)
        {
            _background.color = ColorPalette.TileDeselectedBackground;
        }

        if (_textMesh != null)
        {
            _textMesh.color = ColorPalette.TileDeselectedLetter;
        }
    }

    public void FailAnimation()
    {
        if (_background != null)
        {
            _background.color = ColorPalette.TileWrongBackground;
            // Jumps to the wrong colour, then fades back to deselected over one second.
            DOTween.To(() => _background.color, x => _background.color = x, ColorPalette.TileDeselectedBackground, 1f);
        }

        if (_textMesh != null)
        {
            _textMesh.color = ColorPalette.TileWrongLetter;
            DOTween.To(() => _textMesh.color, x => _textMesh.color = x, ColorPalette.TileDeselectedLetter, 1f);
        }

        float angle = 2f;
        float duration = 1f;
        // From() makes the tile start tilted 2 degrees and spring back to its current rotation
        // with an elastic ease.
        transform.DORotate(new Vector3(0, 0, angle), duration).From().SetEase(Ease.OutElastic, 6, 0.2f);
    }
}
