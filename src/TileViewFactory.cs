/*
 * A single lazily created factory that builds a letter tile view from a prefab and binds it to a
 * tile model.
 */
using UnityEngine;

public class TileViewFactory
{
    private static TileViewFactory _instance;

    private TileViewFactory()
    {
    }

    public static TileViewFactory Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TileViewFactory();
            }
            return _instance;
        }
    }

    public LetterTile CreateTileView( Tile tile )
    {
        // The prefab is loaded on every call and must carry a LetterTile component.
        LetterTile view = (Object.Instantiate (Resources.Load ("Prefabs/LetterTile")) as GameObject).GetComponent<LetterTile> ();
        view.Tile = tile;

        return view;
    }
}
