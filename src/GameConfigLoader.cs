/*
 * Keeps one per-locale level configuration, read from JSON either in a writable folder under
 * ConfigsFolder or from Unity Resources. InitializeSingleton must run after ConfigsFolder is set.
 * It first seeds or refreshes the writable copy from the bundled one, then creates Instance and
 * loads from the writable folder. Finally it asks BackendUpdateService for updated configs and
 * reloads when that service responds. ConfigChangedEvent fires only after such a response.
 */
using System;
using UnityEngine;
using System.Linq;
using LitJson;
using Models;
using System.IO;

public class GameConfigLoader
{
	private static GameConfigLoader _instance;
	/// <summary>
	/// Assigned only by InitializeSingleton, so it is null until that has run.
	/// </summary>
	public static GameConfigLoader Instance { get; private set; }
	
	public string Locale { get; private set; }
	public GameConfiguration Config { get; private set; }
	public ConfigLocation ConfigLocation { get; private set; }

	/// <summary>
	/// Root of every writable locale folder; it must be assigned before any path helper runs,
	/// because Path.Combine throws ArgumentNullException on a null part.
	/// </summary>
	public static string ConfigsFolder;
		
	/// <summary>
	/// Loads nothing; Config stays null until LoadConfig is called.
	/// </summary>
	public GameConfigLoader (string locale, ConfigLocation location = ConfigLocation.DocumentsFolder) {
		Locale = locale;
		ConfigLocation = location;
	}

	/// <summary>
	/// Raised only from BackendResponce, never by LoadConfig or ChangeLocale.
	/// </summary>
	public event Action ConfigChangedEvent;
    /// <summary>
    /// Replaces Config on every call, so a missing source leaves Config null rather than keeping
    /// the previous one.
    /// </summary>
    public void LoadConfig() {
		switch (ConfigLocation) {
			case  ConfigLocation.DocumentsFolder:
	        	Config = ReadConfigFromDataPath(Locale);
	        	break;
	    	case ConfigLocation.BundledResource:
	        	Config = ReadBundledConfig(Locale);
	        	break;
	    }

	    // Config was loaded, or not...
	    if (Config != null) {
        	Config.RecalculateIndices();
        }
    }

    /// <summary>
    /// Reloads from the same ConfigLocation; subscribers to ConfigChangedEvent are not notified.
    /// </summary>
    public void ChangeLocale(string locale) {
    	Locale = locale;
    	LoadConfig();
    }

    #region Static Methods - Read/Write Config Data

    public static string ConfigFolderForLocale(string locale) {
    	return Path.Combine(ConfigsFolder, locale);
    }

    /// <summary>
    /// With ConfigsFolder "/data/configs" and locale "en" this gives
    /// "/data/configs/en/levels.json".
    /// </summary>
    public static string ConfigFileLocation(string locale) {
    	return Path.Combine(ConfigFolderForLocale(locale), "levels.json");
    }

   	/// <summary>
   	/// The target path comes from config.Locale, not from any loader state; an existing file is
   	/// overwritten.
   	/// </summary>
   	public static void WriteConfigToDataPath(GameConfiguration config) {
        string json = JsonMapper.ToJson(config);
        string configPath = ConfigFileLocation(config.Locale);
        EnsureLocalDirectoryExists(config.Locale);
        File.WriteAllText(configPath, json);
        Debug.Log("Finishing writing config json to " + configPath);
    }

    /// <summary>
    /// Returns null only when the file is absent; a parse failure escapes to the caller, which is
    /// why UpdateDocumentsFromBundleIfNeeded catches JsonException.
    /// </summary>
    public static GameConfiguration ReadConfigFromDataPath(string locale) {
    	string configPath = ConfigFileLocation(locale);
    	if (File.Exists(configPath)) {
    		string json = File.ReadAllText(configPath);
        	GameConfiguration config = JsonMapper.ToObject<GameConfiguration>(json);
            Debug.Log("Successfully loaded documents config from " + configPath);
            return config;
    	} else {
            Debug.Log("Failed to load documents config " + configPath);
    		return null;
    	}
    }

    /// <summary>
    /// Only the default test-group copy is bundled, and Resources paths carry no extension.
    /// </summary>
    public static GameConfiguration ReadBundledConfig(string locale) {
    	// Default case...load from the Resources Folder!
        string bundlePath = "Config/" + locale + "/" + GameConfiguration.DEFAULT_AB_TEST_GROUP + "/levels";
        TextAsset bundleConfig = Resources.Load<TextAsset>(bundlePath);
        if (bundleConfig != null) {
            GameConfiguration config = JsonMapper.ToObject<GameConfiguration>(bundleConfig.text);
            Debug.Log("Successfully loaded bundled config from " + bundlePath);
            return config;
        } else {
        	Debug.Log("Failed to load bundled config " + bundlePath);
        	return null;
        }
    }
    #endregion

    #region Static Methods - Singleton

   	/// <summary>
   	/// Exactly one of three branches runs before loading: copy one locale, copy all locales, or
   	/// refresh an existing file.
   	/// </summary>
   	public static void InitializeSingleton(string locale) {
   		string docFileLocation = ConfigFileLocation(locale);

   		// Checks if some form of root exists	 
   		if (!File.Exists(docFileLocation))
        {
            string solutionpath = GameConfigLoader.ConfigsFolder;

            // The root folder exists but this locale's file does not, so only this locale is
            // seeded.
            if (Directory.Exists(solutionpath))
            {
                Debug.Log("Couln't find config for " + locale + ". Going to copy from bundle");
                CopyBundledConfigToDocumentsFolder(locale);
            }

            else
            {
                // first time something is written to persistent data path, copy from bundle to the documents folder for all locales
                Debug.Log("Couln't find root config folder. Going to copy all from bundle");
                // No root yet, so the folder is created and every supported locale is copied at
                // once.
                Directory.CreateDirectory(solutionpath);
                CopyAllBundledConfigsToDocumentsFolder();
            }
        }

        // Copy bundle to documents solution
        else
        {
            // A file already exists, so it is kept unless it is broken or older than the bundle.
            UpdateDocumentsFromBundleIfNeeded(locale);
        }

        // I need to load the configs from Documents...
        Debug.Log("Initializing Config Loader with locale " + locale);

        // Now I can safely initialize the singleton
        GameConfigLoader.Instance = new GameConfigLoader(locale, ConfigLocation.DocumentsFolder);
        // Reads from the documents folder, so the copying above must finish first or Config would
        // be null.
        GameConfigLoader.Instance.LoadConfig();

        BackendUpdateService.Instance.RequestUpdatedConfigs();
        BackendUpdateService.Instance.OnBackendResponse += BackendResponce;
    }

    /// <summary>
    /// Rereads the current locale from disk on every response and notifies only when the response
    /// carried at least one config and someone is subscribed.
    /// </summary>
    private static void BackendResponce (LocalizedGameConfigs obj) {
    	Instance.LoadConfig();
    	if (obj.LocalizedConfigs.Length > 0 && Instance.ConfigChangedEvent != null) {
    		Instance.ConfigChangedEvent();
    	}
    }

    /// <summary>
    /// A saved copy that does not parse, has no worlds or lacks the first world's TerrySprite is
    /// replaced by the bundled one; without a bundled copy the saved one is kept.
    /// </summary>
    private static void UpdateDocumentsFromBundleIfNeeded(string locale) {
        Debug.Log("Going to update config from bundle if needed with locale " + locale);

        // A null bundle read is tolerated; it only disables the version check further down.
        GameConfiguration configFromBundle = ReadBundledConfig(locale);
        GameConfiguration configFromDocuments = null;
        try {
            // Wrapped so an unparsable saved file is handled like a missing one instead of
            // aborting initialization.
            configFromDocuments = ReadConfigFromDataPath(locale);
        } catch (JsonException e) {
            Debug.Log("Saved config " + locale + " is unreadable: " + e.Message);
        }

        // Check if documents data is corrupted
        if (configFromDocuments == null || configFromDocuments.Worlds == null || configFromDocuments.Worlds.Length == 0
            || configFromDocuments.Worlds[0].TerrySprite == null)
        {
            CopyBundledConfigToDocumentsFolder(locale);
            return;
        }


        // lets write, if bundle version is greater than documents version
        if (configFromBundle != null && configFromBundle.Version > configFromDocuments.Version 
        	&& configFromBundle.Ab_test_group == configFromDocuments.Ab_test_group) {
            // Replaces the file only for a strictly newer bundle in the same test group; bundle 3
            // over saved 2 replaces it, while 2 over 2 or a different group keeps the saved copy.
            CopyBundledConfigToDocumentsFolder(locale);
            return;
        }
    }

    private static void CopyAllBundledConfigsToDocumentsFolder() {
    	foreach(string locale in LocalizationService.Instance.SupportedLocales) {
    		CopyBundledConfigToDocumentsFolder(locale);
    	}
    }

    /// <summary>
    /// The file lands in the folder named by the bundled config's own Locale field.
    /// </summary>
    private static void CopyBundledConfigToDocumentsFolder(string locale)
    {
    	GameConfiguration bundledConfig = ReadBundledConfig(locale);
    	Debug.Log("Going to copy bundled config to documents folder " + locale);
        if (bundledConfig != null)
        {
            WriteConfigToDataPath(bundledConfig);
            Debug.Log("Config " + locale + " copied from Bundle to Documents folder");
        }
        else
        {
            Debug.Log("Failed to copy " + locale + " from bundle to Documents folder");
        }
    }

    private static void EnsureLocalDirectoryExists(string locale)
    {

    	// When the file already exists, its folder must exist too, so both directory checks are
    	// skipped.
    	string docFileLocation = ConfigFileLocation(locale);

    	// If the file exists, it implies the folder exists.
    	// Don't bother checking otherwise
    	if (!File.Exists(docFileLocation)) {
    		string folderLocation = ConfigFolderForLocale(locale);
    		if (!Directory.Exists(folderLocation))
    		{
    			// If the folder doesn't exist, create it for me!
    			Directory.CreateDirectory(folderLocation);
    		}
    	}
    }
    #endregion
}
