/*
 * Builds and lays out the view of GridState. It destroys existing LetterTile children, then
 * creates a view for every non-empty cell. Each tile is placed from its column and row, the parent
 * RectTransform size, and a spacing chosen by column count. UpdateGrid shifts tile rows by
 * per-cell deltas and animates them to their new positions. After SetTilesAsDead, three taps
 * anywhere restart the game through the RestartGame command.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Lean;
using Words.Commands;

public class LetterGrid : MonoBehaviour
{
    /// <summary>
    /// Gap between tiles in parent units. ResetTiles sets it from the column count, so layouts
    /// built after ResetTiles use the new value.
    /// </summary>
    float _spacing = 10f;

    public int _tapped;
    public bool _isDeadEnd;

    public void InitializeGridAnimated()
    {
        var allTiles = ResetTiles();

        PositionTiles(allTiles, false);

        IntroAnimateTiles(allTiles);

        _tapped = 0;
        // Detaches the tap-to-restart listener that SetTilesAsDead adds.
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    List<LetterTile> ResetTiles()
    {
        var allTiles = GetAllChildTiles();

        foreach (var tile in allTiles)
        {
            Destroy(tile.gameObject);
        }

        int totalColumns = GridState.Instance.TotalColumns;
        int totalRows = GridState.Instance.TotalRows;

        List<LetterTile> newTiles = new List<LetterTile>();

        for (int y = 0; y < totalRows; y++)
        {
            for (int x = 0; x < totalColumns; x++)
            {
                Tile tile = GridState.Instance.GetTile(x, y);

                if (!tile.Empty)
                {
                    LetterTile letterTile = TileViewFactory.Instance.CreateTileView(tile);
                    letterTile.transform.SetParent(transform);
                    newTiles.Add(letterTile);
                }
            }
        }

        // Spacing by column count: 7 or more gives 3, up to 3 gives 10, and 4 to 6 gives 5.
        if (totalColumns >= 7)
        {
            _spacing = 3f;
        }
        else if (totalColumns <= 3)
        {
            _spacing = 10f;
        }
        else if (totalColumns <= 6)
        {
            _spacing = 5f;
        }

        return newTiles;
    }

    public void InitializeGrid()
    {
        var allTiles = ResetTiles();

        PositionTiles(allTiles, false);
    }

    public void UpdateGrid(int[,] updateDeltas)
    {
        var allTiles = GetAllChildTiles();

        foreach (var tile in allTiles)
        {
            // updateDeltas is indexed [column, row] at the tile's current row. A delta of 2 moves
            // a tile from row 1 to row 3, which is lower on screen because PositionTiles places
            // rows at negative y.
            var deltaY = updateDeltas[tile.Tile.X, tile.Tile.Y];

            if (deltaY != 0)
            {
                tile.Tile.Y += deltaY;
            }
        }

        PositionTiles(allTiles, true);
    }

    void PositionTiles(List<LetterTile> allTiles, bool animated)
    {
        int totalColumns = GridState.Instance.TotalColumns;
        int totalRows = GridState.Instance.TotalRows;

        RectTransform gridParentRect = (RectTransform)transform;

        // Worked example: a width of 500, 5 columns and spacing 5 give (500 - 4*5)/5 = 96 per
        // tile.
        float tileWidth = (gridParentRect.rect.width - (totalColumns - 1) * _spacing) / totalColumns;
        float tileHeight = (gridParentRect.rect.height - (totalRows - 1) * _spacing) / totalRows;

        foreach (var t in allTiles)
        {
            Transform tileTransform = t.GetComponent<Transform>();
            RectTransform rectTransform = (RectTransform)t.transform;

            int x = t.Tile.X;
            int y = t.Tile.Y;

            // Tiles are scaled uniformly from the width alone, so their height follows the tile's
            // own aspect ratio rather than tileHeight.
            float scaleFactor = tileWidth / rectTransform.rect.width;
            tileTransform.localScale = new Vector3(scaleFactor, scaleFactor, 0);

            // Column 0 and row 0 get no leading gap. With 96-wide tiles and spacing 5, column 2
            // starts at 2*(96+5) = 202. The next line adds half a scaled tile, which puts the
            // tile's centre at 250.
            Vector3 target = new Vector3(x * (tileWidth + spacing(x)), y * -(tileHeight + spacing(y)), 200);
            target += new Vector3(rectTransform.rect.width * scaleFactor / 2, -(rectTransform.rect.height * scaleFactor) / 2, 0);

            if (animated)
            {
                tileTransform.DOLocalMove(target, 0.7f);
            }
            else
            {
                tileTransform.localPosition = target;
            }
        }
    }

    /// <summary>
    /// Each tile scales up from 0 over 0.15 s, starting 0.075 s after the previous one, so 10 tiles
    /// finish after 9*0.075 + 0.15 = 0.825 s.
    /// </summary>
    public void IntroAnimateTiles(List<LetterTile> tiles)
    {
        float animationSpeed = 0.15f;
        float animationSpeedFactor = animationSpeed / 2f;
        float delay = 0;

        foreach (var t in tiles)
        {
            t.transform.DOScale(0, animationSpeed).From().SetDelay(delay).SetEase(Ease.OutCirc);
            delay += animationSpeedFactor;
        }
    }

    public void SetTilesAsDead()
    {
        _isDeadEnd = true;
        _tapped = 0;
        // The tap count restarts from zero here, so taps made before the dead end are not counted.
        LeanTouch.OnFingerTap += OnFingerTap;
        var allTiles = GetAllChildTiles();

        foreach (var tile in allTiles)
        {
            tile.SetAsDead();
        }
    }

    void OnFingerTap(LeanFinger finger)
    {
        _tapped++;

        // Counts every tap anywhere, not only taps on tiles. On the third tap the listener removes
        // itself before the restart command runs.
        if (_tapped >= 3 && _isDeadEnd)
        {
            _tapped = 0;
            LeanTouch.OnFingerTap -= OnFingerTap;
            CommandCenter.Find<RestartGame>().Execute(true);
        }
    }

    void OnDestroy()
    {
        // Stops the static LeanTouch event from keeping a reference to this destroyed grid.
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    float spacing(int coord)
    {
        return coord > 0 ? _spacing : 0;
    }

    List<LetterTile> GetAllChildTiles()
    {
        return gameObject.GetComponentsInChildren<LetterTile>().ToList();
    }
}
