/*
 * Holds one shared letter grid for the current level. InitWithLevel builds it from the level's
 * rows of strings, and callers then look up tiles, mark them empty and test whether two tiles
 * touch. Tiles are stored as Tiles[x, y], column first, so every access passes the column before
 * the row.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class GridState
{
    private GridState()
    {
    }

    private static GridState _instance;

    public static GridState Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GridState();
            }
            return _instance;
        }
    }

    public Grid Grid;
    public int TotalColumns { get; private set; }
    public int TotalRows { get; private set; }

    public void InitWithLevel(Level level)
    {
        // The column count comes from the first row only, so every row of the level is expected to
        // have the same length.
        TotalColumns = level.Grid.First().Count();
        TotalRows = level.Grid.Count();

        Grid = new Grid(TotalRows, TotalColumns);


        // Populate our grid with tiles based on level
        for (int r = 0; r < level.Grid.Count(); r++)
        {
            string[] row = level.Grid[r];
            for (int c = 0; c < row.Count(); c++)
            {
                // Each tile keeps its own X and Y so that ClearTile and AreNeighbours can index
                // back into the grid from the tile alone.
                Grid.Tiles[c, r] = new Tile()
                {
                    X = c,
                    Y = r,
                    Letter = level.Grid[r][c]
                };
            }
        }
    }

    public void ClearTiles(List<Tile> tiles)
    {
        foreach (Tile tile in tiles)
        {
            ClearTile(tile);
        }
    }

    public Tile GetTile(int x, int y)
    {
        return Grid.Tiles[x, y];
    }

    public void ClearTile(Tile tile)
    {
        // The tile is found again by its coordinates in the grid, so the stored tile at that
        // position is the one marked empty.
        Grid.Tiles[tile.X, tile.Y].Empty = true;
    }

    public bool AreNeighbours(Tile tileA, Tile tileB)
    {
        if (tileA.Empty || tileB.Empty)
        {
            return false;
        }

        if (tileA.X == tileB.X && tileA.Y == tileB.Y)
        {
            // Same tile
            return false;
        }

        int distanceX = Math.Abs(tileA.X - tileB.X);
        int distanceY = Math.Abs(tileA.Y - tileB.Y);

        // Diagonals count as neighbours: (2,3) and (3,4) give distances of 1 and 1 and touch,
        // while (2,3) and (4,3) give a column distance of 2 and do not.
        if (distanceX > 1 || distanceY > 1)
        {
           return false;
        }

        return true;
    }
}
