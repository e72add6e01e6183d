using UnityEngine;
using UnityEngine.UI;
using Models;

/// <summary>
/// Shows one world in the world list: its name on the world's colour. The click handler on the same
/// object opens the world's levels.
/// </summary>
public class WorldCell : MonoBehaviour
{
    public Text titleText;
    public ButtonClickDataHandler clickHandler;

    private World _world;

    void Awake()
    {
        clickHandler = gameObject.GetComponent<ButtonClickDataHandler>();
    }

    public World World
    {
        get { return _world; }
        set
        {
            _world = value;
            titleText.text = _world.Name;
            GetComponent<Image>().color = ColorPalette.BackgroundColorForWorld(_world.Index);
        }
    }
}
