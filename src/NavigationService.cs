/*
 * Loads a scene by the name of its GameScene enum value, replacing the current scene. An optional
 * object is kept in SceneData for the newly loaded scene to read, and every call overwrites it,
 * with null when no data is passed.
 */
using System;
using Models;
using UnityEngine.SceneManagement;

public class NavigationService
{
    private static NavigationService _instance;

    private NavigationService()
    {
        
    }
    
    public Object SceneData
    {
        set;
        get;
    }

    public static NavigationService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NavigationService();
            }
            return _instance;
        }
    }

    public void NavigateTo(GameScene scene, Object sceneData = null)
    {
        SceneData = sceneData;
        LoadSceneMode mode = LoadSceneMode.Single;
        SceneManager.LoadScene(Enum.GetName(typeof(GameScene), scene), mode);
    }
}
