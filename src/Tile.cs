/// <summary>
/// Grid tile value holding two coordinates and a letter, compared on all three fields, and empty
/// when the letter is null or empty.
/// </summary>
public struct Tile
{
    public int X;
    public int Y;
    public string Letter;

    public Tile(int x, int y, string letter = "")
    {
        this.X = x;
        this.Y = y;
        this.Letter = letter;
    }

    public bool Empty
    {
        get
        {
            return string.IsNullOrEmpty(Letter);
        }
        // Any assignment, true or false, clears the letter; the assigned value is ignored.
        set
        {
            Letter = string.Empty;
        }
    }

    public override bool Equals(object obj)
    {
        if (obj is Tile)
        {
            var tile = (Tile)obj;
            return this == tile;
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Coordinates fold as X + 100*Y, e.g. (3,2) gives 203 before the letter's hash is added; a
        // null letter adds 0.
        return this.X + 100 * this.Y + (this.Letter != null ? this.Letter.GetHashCode() : 0);
    }

    public static Tile EmptyTile
    {
        get
        {
            return new Tile(-1, -1, string.Empty);
        }
    }

    public override string ToString()
    {
        return string.Format("[{0}]({1};{2})", this.Letter, this.X, this.Y);
    }

    public static bool operator ==(Tile thisTile, Tile otherTile)
    {	
        // A null letter and an empty letter both count as Empty but are unequal here.
        return (thisTile.X == otherTile.X) && (thisTile.Y == otherTile.Y) && (thisTile.Letter == otherTile.Letter);
    }

    public static bool operator !=(Tile thisTile, Tile otherTile)
    {	
        return !(thisTile == otherTile);
    }

}
