/*
 * Sets the configs folder under the persistent data path and initializes localization, only while
 * GameConfigLoader has no instance.
 */
using UnityEngine;

public class LoadConfig : MonoBehaviour 
{
	void Awake()
    {
        if (GameConfigLoader.Instance == null)
        {
            var persistentPath = System.IO.Path.Combine(Application.persistentDataPath, "Configs");
            // The folder is assigned before Initialize runs.
            GameConfigLoader.ConfigsFolder = persistentPath;
            LocalizationService.Instance.Initialize();
        }
    }
}
