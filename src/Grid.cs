/*
 * Models a letter board stored as Tiles[x, y], where letters settle toward y = _rows - 1.
 * GetTilesForLetter feeds MatchWordRecursively, a backtracking search for a path of eight-way
 * neighbours that spells a word. RemoveWord empties that path, and UpdateState then drops the
 * remaining letters down each column. IsSolvable replays these removals on copies made by the copy
 * constructor, trying word orders until all words come out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Grid
{
    private int _rows;
    private int _columns;


    public Grid(int rows, int columns)
    {
        _rows = rows;
        _columns = columns;
        // Indexed [column, row]; ToArrayOfStrings transposes it back to rows.
        Tiles = new Tile[columns, rows];

        for (var y = 0; y < rows; y++)
        {
            for (var x = 0; x < columns; x++)
            {
                Tiles[x, y] = new Tile(x, y, string.Empty);
            }
        }
    }

    public Grid(Grid grid)
    {
        _rows = grid._rows;
        _columns = grid._columns;
        Tiles = new Tile[_columns, _rows];

        // The copy gets fresh tiles with the same positions and letters, so removals on the copy
        // leave this grid's tiles alone.
        foreach (var tile in grid.Tiles)
        {
            var newTile = new Tile(tile.X, tile.Y, string.Empty);
            newTile.Letter = tile.Letter;
            Tiles[tile.X, tile.Y] = newTile;
        }
    }

    /// <summary>
    /// For each column, scans up from the last row and keeps the first empty tile, which is the
    /// lowest free cell; a full column adds nothing.
    /// </summary>
    public HashSet<Tile> FloorTiles()
    {
        var floorTiles = new HashSet<Tile>();
        for (var x = 0; x < _columns; x++)
        {
            for (var y = _rows - 1; y >= 0; y--)
            {
                var t = GetTile(x, y);
                if (t.Empty)
                {
                    floorTiles.Add(t);
                    break;
                }
            }
        }

        return floorTiles;
    }

    public HashSet<Tile> AdjacentTiles(Tile referenceTile, bool findEmpty = true)
    {
        var neighbours = new HashSet<Tile>();
        // An empty reference tile means no position is fixed yet, so the whole grid is searched.
        if (referenceTile.Empty)
        {
            foreach (var tile in Tiles)
            {
                if (tile.Empty == findEmpty)
                {
                    neighbours.Add(tile);
                }
            }
        }
        else
        {
            var neighbourTiles = Neighbours(referenceTile, findEmpty);
            foreach (var t in neighbourTiles)
            {
                if (t.Empty == findEmpty)
                {
                    neighbours.Add(t);
                }
            }
        }

        return neighbours;
    }

    /// <summary>
    /// With an empty reference tile this reduces to FloorTiles.
    /// </summary>
    public HashSet<Tile> NeighbouringFloorTiles(Tile referenceTile)
    {
        var neighbours = AdjacentTiles(referenceTile);
        var floorTiles = FloorTiles();
        var neighbouringFloorTiles = floorTiles.Intersect(neighbours);

        return new HashSet<Tile>(neighbouringFloorTiles);
    }

    public Tile[,] Tiles;

    public void SetTile(int x, int y, char letter)
    {
        SetTile(x, y, letter.ToString());
    }

    public void SetTile(int x, int y, string letter)
    {
        // Replaces the slot with a new tile, so a Tile held elsewhere keeps its old letter.
        var tile = new Tile(x, y, string.Empty);
        tile.Letter = letter;
        Tiles[x, y] = tile;
    }

    public void SetTile(Tile tile)
    {
        SetTile(tile.X, tile.Y, tile.Letter);
    }

    public Tile GetTile(int x, int y)
    {
        return Tiles[x, y];
    }

    /// <summary>
    /// Matches on each tile's own Y, which equals its slot index because every write stores a tile
    /// at its own X and Y.
    /// </summary>
    public HashSet<Tile> GetRow(int y)
    {
        var tilesInRow = new HashSet<Tile>();
        foreach (var t in Tiles)
        {
            if (t.Y == y)
            {
                tilesInRow.Add(t);
            }
        }

        return tilesInRow;
    }

    public HashSet<Tile> GetColumn(int x)
    {
        var tilesInColumn = new HashSet<Tile>();
        foreach (var t in Tiles)
        {
            if (t.X == x)
            {
                tilesInColumn.Add(t);
            }
        }

        return tilesInColumn;
    }

    /// <summary>
    /// Returns up to eight surrounding tiles whose emptiness equals findEmpty, clipped at the
    /// edges; a corner tile has at most three.
    /// </summary>
    public List<Tile> Neighbours(Tile tile, bool findEmpty = true)
    {
        var neighbours = new List<Tile>();
        for (var x = tile.X - 1; x <= tile.X + 1; x++)
        {
            for (var y = tile.Y - 1; y <= tile.Y + 1; y++)
            {
                if(x < 0 || x >= _columns || y < 0 || y >= _rows)
                    continue;
                if (x == tile.X && y == tile.Y)
                    continue;
                var t = GetTile(x, y);
                if (t.Empty == findEmpty)
                {
                    neighbours.Add(t);
                }
            }
        }

        return neighbours;
    }

    /// <summary>
    /// Normals share the tile's row or column and diagonals share neither: for (2,2), (2,1) is a
    /// normal and (1,1) is a diagonal.
    /// </summary>
    public void ClassifyEmptyNeighbours(Tile tile, out Tile[] normals, out Tile[] diagonals)
    {
        var n = new List<Tile>();
        var d = new List<Tile>();
        for (var x = tile.X - 1; x <= tile.X + 1; x++)
        {
            for (var y = tile.Y - 1; y <= tile.Y + 1; y++)
            {
                if(x < 0 || x >= _columns || y < 0 || y >= _rows)
                    continue;
                if (x == tile.X && y == tile.Y)
                    continue;
                var t = GetTile(x, y);
                if (t.Empty)
                {
                    if (x == tile.X || y == tile.Y)
                    {
                        n.Add(t);
                    }
                    else
                    {
                        d.Add(t);
                    }
                }
            }
        }

        normals = n.ToArray();
        diagonals = d.ToArray();
    }

    /// <summary>
    /// An empty reference tile returns every tile with the letter and ignores the blacklist.
    /// Otherwise only occupied, non-blacklisted neighbours count, and they come in unspecified
    /// HashSet order.
    /// </summary>
    public List<Tile> GetTilesForLetter(string letter, Tile referenceTile, List<Tile> blackListTiles)
    {
        var tiles = new List<Tile>();
        if (referenceTile.Empty)
        {
            foreach (var t in Tiles)
            {
                if (t.Letter == letter)
                {
                    tiles.Add(t);
                }
            }
        }
        else
        {
            var neighbours = AdjacentTiles(referenceTile, false);
            foreach (var t in neighbours)
            {
                if (blackListTiles != null && blackListTiles.Contains(t))
                {
                    continue;
                }

                if (t.Letter == letter)
                {
                    tiles.Add(t);
                }
            }
        }

        return tiles;
    }


    public List<Tile> GetTilesForLetter(string letter, Tile referenceTile)
    {
        return GetTilesForLetter(letter, referenceTile, null);
    }


    public List<Tile> GetTilesForLetter(string letter)
    {
        return GetTilesForLetter(letter, Tile.EmptyTile);
    }

    public string[][] ToArrayOfStrings()
    {
        string[][] strings = new string[_rows][];
        for (var row = 0; row < _rows; row++)
        {
            strings[row] = new string[_columns];
            for (var col = 0; col < _columns; col++)
            {
                strings[row][col] = Tiles[col, row].Letter;
            }
        }

        return strings;
    }

    /// <summary>
    /// Null gives null. Otherwise the array needs at least one row, and each cell needs at least
    /// one character; only the first character is kept.
    /// </summary>
    public static Grid FromArrayOfStrings(string[][] strings)
    {
        if (strings == null)
        {
            return null;
        }
        var rows = strings.Length;
        var columns = strings[0].Length; // this depends on the fact that the array is NOT jagged!
        var grid = new Grid(rows, columns);
        for (var row = 0; row < rows; row++)
        {
            for (var column = 0; column < columns; column++)
            {
                grid.SetTile(column, row, strings[row][column].ToCharArray()[0]);
            }
            
        }

        return grid;
    }

    /// <summary>
    /// A zero-sized grid counts as full.
    /// </summary>
    public bool IsFull()
    {
        foreach (var tile in Tiles)
        {
            if (tile.Empty)
            {
                return false;
            }
        }

        return true;
    }
    
	/// <summary>
	/// Builds one line per row, showing (letter), or (-) when the letter is an empty string.
	/// </summary>
	public void DebugPrint()
	{
		var list = string.Empty;
		for (int y = 0; y < _rows; y++) 
		{
			string column = string.Empty;
			for (int x = 0; x < _columns; x++) 
			{
				Tile t = GetTile(x,y);
				if (t.Letter == string.Empty) 
				{
					column += "(-)";	
				}
				else 
				{
					column += "(" + t.Letter + ")";
				}
			}
			list += column + "\n";
		}
	}

	public bool CanMatchWord(string word)
	{
		List<Tile> selectedTiles = new List<Tile>();
		var matches = MatchWordRecursively(Tile.EmptyTile, ref selectedTiles, word);
		return matches;
	}

    /// <summary>
    /// Each level pushes its starting tile, tries every candidate for the next letter, and pops
    /// itself if none leads to a match. The path so far is passed as the blacklist, so no tile
    /// repeats.
    /// </summary>
    public bool MatchWordRecursively(Tile startingTile, ref List<Tile> selectedTiles, string partialWord)
	{
		// Drops the EmptyTile placeholder and appends the last tile: for "AB", [Empty] grows to
		// [Empty, A] and ends as [A, B].
		if(partialWord == string.Empty) 
		{
			if (selectedTiles.Count > 0)
			{
				if (selectedTiles.First() == Tile.EmptyTile)
				{
					selectedTiles.RemoveAt(0);
				}
			}
			selectedTiles.Add(startingTile);
			return true;
		}

		var firstChar = partialWord.ToCharArray().First();
		var nextTiles = GetTilesForLetter(firstChar.ToString(), startingTile, selectedTiles);
		if(nextTiles.Count == 0) 
		{
			return false;
		}
		var remainingWord = partialWord.Substring(1);
		selectedTiles.Add(startingTile);
		foreach (var nextTile in nextTiles)
		{
			var matched = MatchWordRecursively(nextTile, ref selectedTiles, remainingWord);
			if (matched)
			{
				return true;
			}
		}
		
		// Removes this level's own tile, which is last because failed deeper calls have already
		// removed theirs.
		if(selectedTiles.Count > 0)
		{
			selectedTiles.Remove(selectedTiles.Last());
		}
		return false;
	}

	public void SetEmpty(Tile tile)
	{
		SetTile(tile.X, tile.Y, string.Empty);
	}
	
	/// <summary>
	/// On no match the grid is unchanged.
	/// </summary>
	public bool RemoveWord(string word)
	{
		var tilesToRemove = new List<Tile>();
		bool match = MatchWordRecursively(Tile.EmptyTile, ref tilesToRemove, word);
		if (match)
		{
			for (int i = 0; i < tilesToRemove.Count; i++)
			{
				var tile = tilesToRemove[i];
				Tiles[tile.X, tile.Y].Empty = true;
				
			}
			UpdateState();
		}
		return match;
	}
    
    /// <summary>
    /// Pass one records, for each occupied tile, how many empty cells lie below it. Pass two moves
    /// tiles down by that amount, bottom row first, so each destination is already vacated.
    /// Example, top to bottom: A, empty, B, empty gives drops of 2 and 1 and ends as empty, empty,
    /// A, B.
    /// </summary>
    public int[,] UpdateState()
    {
        int[,] indices = new int[_columns, _rows];
        for (var x = 0; x < _columns; x++)
        {
            var emptyTileCounter = 0;
            for (var y = _rows - 1; y >= 0; y--)
            {
                var t = Tiles[x,y];
                if (t.Empty)
                {
                    ++emptyTileCounter;
                    continue;
                }

                indices[x, y] = emptyTileCounter;
            }
        }

        for (var col = 0; col < _columns; col++)
        {
            for (var row = _rows - 1; row >= 0; row--)
            {
                var indexY = indices[col, row];
                if (indexY > 0)
                {
                    MoveTile(Tiles[col, row], 0, indexY);
                }
            }
        }

        return indices;
    }

	/// <summary>
	/// The destination must lie inside the grid; the source slot is only marked empty.
	/// </summary>
	public void MoveTile(Tile tile, int deltaX, int deltaY)
	{
		var newX = tile.X + deltaX;
		var newY = tile.Y + deltaY;
		
		Tiles[tile.X, tile.Y].Empty = true;
		Tiles[newX, newY] = new Tile {X = newX, Y = newY, Letter = tile.Letter};
	}

	/// <summary>
	/// Each order runs on a fresh copy because removals drop letters and change adjacency. An order
	/// counts only if all words were tried and the last one succeeded: with three words, failing on
	/// the third still leaves matches at 3, but foundMatch is false.
	/// </summary>
	public bool IsSolvable(List<string> words)
	{
		bool solved = false;
		// Repeated words are rejected before any search.
		if (DublicatesExist(words))
		{
			Debug.Log("dublicates in word list: "+ string.Join(",", words.ToArray()));
			return false;
		}
		var permutator = PermuteUtils.Permute(words, words.Count);
		foreach (var wordOrder in permutator)
		{
			var tmpGrid = new Grid(this);
			int matches = 0;
			bool foundMatch = false;
			foreach(var word in wordOrder)
			{
				matches++;
				foundMatch = tmpGrid.RemoveWord(word);
				if(!foundMatch)
				{
					break;
				}
			}

			if(matches == words.Count)
			{
				solved = foundMatch;
			}

			if(solved)
			{
				break;
			}
		}
		
		return solved;
	}

	/// <summary>
	/// Uses default, case-sensitive string equality.
	/// </summary>
	private bool DublicatesExist(List<string> words)
	{
		return words.GroupBy(n => n).Any(c => c.Count() > 1);
	}
}
