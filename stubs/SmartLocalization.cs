// Stand-in for SmartLocalization's LanguageManager, written for this project from the game's
// calls: reads Assets/Resources/Localization/<locale>.txt (one "Key=Text" a line) for the chosen
// locale and returns the text for a key.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        static LanguageManager() { Engine.Resetting += () => instance = null; }

        public static LanguageManager Instance => instance ??= new LanguageManager();
        public static void SetDontDestroyOnLoad() { }

        public void ChangeLanguage(string languageCode)
        {
            var file = Resources.Load<TextAsset>("Localization/" + languageCode);
            if (file == null) { Debug.LogError("LanguageManager: no language file for " + languageCode); return; }
            texts.Clear();
            foreach (var line in file.text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split > 0) texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }

        public string GetTextValue(string key)
        {
            if (texts.TryGetValue(key, out var text)) return text;
            Debug.LogError("LanguageManager: no text for key " + key);
            return null;
        }
    }
}

namespace LitJson
{
    /// <summary>The one attribute the game uses that the LitJson package lacks; the package does not honour it.</summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field)]
    public class JsonIgnoreAttribute : System.Attribute { }
}
