/*
 * Lazily created, scene-persistent registry of the sprites in two Resources atlases, keyed by
 * sprite name. Instance creates a GameObject when none exists. Awake loads both atlases and
 * destroys any later duplicate. GetSprite logs an error and returns null for an unknown name or an
 * unloaded registry.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasSprites : MonoBehaviour
{
    private Texture2D _terriesAtlas;
    private Texture2D _uiAtlas;

    private static AtlasSprites _singletonInstance = null;

    public static AtlasSprites Instance
    {
        get
        {
            // AddComponent runs Awake immediately, so the atlases are already loaded when the new
            // component is returned.
            if (_singletonInstance == null)
            {
                GameObject gameObject = new GameObject();
                _singletonInstance = gameObject.AddComponent<AtlasSprites>();
            }

            return _singletonInstance;
        }
    }

    private Dictionary<string, Sprite> _sprites;

    void Awake()
    {
        name = "AtlasSprites";

        Object[] array = FindObjectsOfType(typeof(AtlasSprites));

        // A copy that wakes after the first instance is registered destroys itself before loading
        // anything, leaving the first registry in use.
        if (array.Length > 1 && _singletonInstance != null) 
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        List<string> atlasNames = new List<string> { "Atlas/TerriesAtlas0", "Atlas/UIAtlas0" };

        foreach (string atlasName in atlasNames)
        {
            LoadAll(atlasName);
        }

        _singletonInstance = this;
    }

    void LoadAll(string atlasPath)
    {
        if (_sprites == null) 
        {
            _sprites = new Dictionary<string, Sprite>();
        }

        Sprite[] sprites = Resources.LoadAll<Sprite>(atlasPath);

        // When two sprites share a name across both atlases, the first one loaded is kept and the
        // later one is only logged.
        foreach (Sprite sprite in sprites)
        {
            if (_sprites.ContainsKey(sprite.name))
            {
                Debug.LogError("Duplicate sprite name: " + sprite.name);
            }
            else
            {
                _sprites[sprite.name] = sprite;
            }
        }
    }
    
    public Sprite GetSprite(string name)
    {
        if (_sprites == null)
        {
            Debug.LogError("AtlasSprites component not initialized correctly");
            return null;
        }
        if (!_sprites.ContainsKey(name))
        {
            Debug.LogError("Requested sprite doesn't exist: " + name);
            return null;
        }

        return _sprites[name];
    }
}
