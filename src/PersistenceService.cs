/*
 * Stores the user data and the current game data as JSON strings in PlayerPrefs, each under its
 * own key. The load methods create and save a fresh object when nothing is stored, so callers do
 * not receive null. The update methods load the object, let a delegate change it by reference, and
 * save the result.
 */
using Models;
using UnityEngine;
using LitJson;

public delegate void UpdateUserDataDelegate(ref UserData userData);
public delegate void UpdateCurrentGameDataDelegate(ref CurrentGameData currentGameData);

public class PersistenceService
{
    private static PersistenceService _instance;

    private PersistenceService()
    {
    }

    public static PersistenceService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PersistenceService();
            }
            return _instance;
        }
    }

    private void Save<T>(string key, T obj)
    {
        // Convert obj to something that can be saved
        // Current method is just JSON
        string json = JsonMapper.ToJson(obj);
        PlayerPrefs.SetString(key, json);
    }

    private T Load<T>(string key)
    {
        // Load an object from PlayerPrefs
        // Current method is from JSON to Object
        string json = PlayerPrefs.GetString(key);
        // A key that was never saved reads back as empty, so this returns default(T), null for
        // these classes, which the callers below treat as missing.
        if (! string.IsNullOrEmpty(json))
        {
            T obj = JsonMapper.ToObject<T>(json);
            return obj;
        }
        return default(T);
    }

    public void UpdateUserData(UpdateUserDataDelegate updateFunc)
    {
        UserData userData = LoadUserData();
        // The delegate takes the object by ref, so it may also replace it; whatever it leaves in
        // userData is what gets saved.
        updateFunc(ref userData);
        Save(Constants.KEY_USER_DATA, userData);
    }

    public UserData LoadUserData()
    {
        UserData userData = Load<UserData>(Constants.KEY_USER_DATA);
        if (userData == null)
        {
            userData = new UserData();
            // A new user starts with the configured number of hints, so GameConfigLoader must be
            // initialised, as LocalizationService.Initialize does, before the first load.
            userData.Hints = GameConfigLoader.Instance.Config.InitialHints;
            Save(Constants.KEY_USER_DATA, userData);
        }
        return userData;
    }

    public void UpdateCurrentGameData(UpdateCurrentGameDataDelegate updateFunc)
    {
        CurrentGameData currentGameData = LoadCurrentGameData();
        updateFunc(ref currentGameData);
        Save(Constants.KEY_CURRENT_GAME_DATA, currentGameData);
    }

    public CurrentGameData LoadCurrentGameData()
    {
        CurrentGameData currentGameData = Load<CurrentGameData>(Constants.KEY_CURRENT_GAME_DATA);
        if (currentGameData == null)
        {
            currentGameData = new CurrentGameData();
            Save(Constants.KEY_CURRENT_GAME_DATA, currentGameData);
        }
        return currentGameData;
    }
}
