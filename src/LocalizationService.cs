/*
 * Picks the game's locale from the device language and falls back to en-US for any language
 * missing from the table. It then switches the SmartLocalization LanguageManager to that locale
 * and passes it to GameConfigLoader. The constructor fills the table and keeps the LanguageManager
 * alive across scene loads. Initialize must run before CurrentLocale is set or the game config is
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;

public class LocalizationService
{
    // Console language codes: https://msdn.microsoft.com/en-us/library/ee825488(v=cs.20).aspx
    private const string DEFAULT_LOCALE = "en-US";

    Dictionary<SystemLanguage, string> _supportedLanguages;

    private LocalizationService()
    {
        LanguageManager.SetDontDestroyOnLoad();

        _supportedLanguages = new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, DEFAULT_LOCALE},
            {SystemLanguage.Italian, "it-IT"},
            {SystemLanguage.Danish, "da-DK"},
            {SystemLanguage.Russian, "ru-RU"},
            {SystemLanguage.French, "fr-FR"},
            {SystemLanguage.Swedish, "sv-SE"},
            {SystemLanguage.German, "de-DE"}
        };
    }

    private static LocalizationService _instance;

    public static LocalizationService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationService();
            }
            return _instance;
        }
    }

    public string CurrentLocale { get; private set; }

    public void Initialize()
    {
        // Standard aplication language is the system language
        SystemLanguage systemLanguage = Application.systemLanguage;

        // If not in supported languages, we revert to default
        string locale = DEFAULT_LOCALE;
        // When the language is missing, TryGetValue writes null into locale and overwrites the
        // default assigned above, so the check below restores it.
        _supportedLanguages.TryGetValue(systemLanguage, out locale);
        if (locale == null)
        {
            locale = DEFAULT_LOCALE;
        }

        LanguageManager languageManager = LanguageManager.Instance;
        languageManager.ChangeLanguage(locale);

        // CurrentLocale is set here, before the config loader is initialised, because the loader
        // receives it as its locale.
        CurrentLocale = locale;

        Debug.Log("System language: " + systemLanguage + "Using language: " + locale);

        // Initializee the singleton here so it has access to the XML document
        GameConfigLoader.InitializeSingleton(CurrentLocale);
    }

    public List<string> SupportedLocales
    {
        get
        {
            // Returns a new list of locale codes, one per entry in the table, with English given
            // as the default locale.
            return _supportedLanguages.Values.ToList();
        }
    }
}
