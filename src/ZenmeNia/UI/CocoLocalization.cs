/*
 * CocoLocalization.Get reads the language from CocoLanguageSetting on every call and reloads its
 * single cached table whenever that language differs from the one loaded, so a language change
 * takes effect on the next lookup; GameLocalization just forwards to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia.Localization
{
    public enum CocoLanguage
    {
        English,
        ChineseSimplified,
        ChineseTraditional,
    }

    /// <summary>The game's language: the one chosen (kept in PlayerPrefs), else the system's.</summary>
    public static class CocoLanguageSetting
    {
        private const string LanguageKey = "CocoLanguage";

        public static CocoLanguage Language
        {
            get
            {
                // A stored choice beats the system language; it is kept as the enum's int, so the
                // members' order must not change.
                if (PlayerPrefs.HasKey(LanguageKey)) return (CocoLanguage)PlayerPrefs.GetInt(LanguageKey);
                switch (Application.systemLanguage)
                {
                    // Plain Chinese counts as Simplified; every other system language falls back
                    // to English.
                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                        return CocoLanguage.ChineseSimplified;
                    case SystemLanguage.ChineseTraditional:
                        return CocoLanguage.ChineseTraditional;
                    default:
                        return CocoLanguage.English;
                }
            }
            set
            {
                PlayerPrefs.SetInt(LanguageKey, (int)value);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Texts by key for the current language, from Resources "Localization/&lt;language&gt;" (lines
    /// "key=text"). A key with no text gives the key itself.
    /// </summary>
    public static class CocoLocalization
    {
        private static Dictionary<string, string> s_Texts;
        private static CocoLanguage s_TextsLanguage;

        public static string Get(string key)
        {
            if (string.IsNullOrEmpty(key)) return string.Empty;
            CocoLanguage language = CocoLanguageSetting.Language;
            if (s_Texts == null || s_TextsLanguage != language) Load(language);
            string text;
            return s_Texts.TryGetValue(key, out text) ? text : key;
        }

        private static void Load(CocoLanguage language)
        {
            s_TextsLanguage = language;
            s_Texts = new Dictionary<string, string>();
            // The resource is named after the enum member, e.g. Localization/ChineseSimplified;
            // with no asset the table stays empty and every key returns itself.
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
            if (asset == null) return;
            foreach (string line in asset.text.Split('\n'))
            {
                int split = line.IndexOf('=');
                // Skips lines without '=', lines with an empty key (split 0) and lines starting
                // with #; a repeated key keeps its last text.
                if (split <= 0 || line.StartsWith("#")) continue;
                // Text after the first '=' is kept whole, so a=b=c maps a to b=c; Trim also drops
                // the trailing carriage return of CRLF lines, and a written backslash-n becomes a
                // line break.
                s_Texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
            }
        }
    }
}

namespace ZenmeNia
{
    /// <summary>The game's texts by key (see CocoLocalization).</summary>
    public static class GameLocalization
    {
        public static string Get(string key)
        {
            return Localization.CocoLocalization.Get(key);
        }
    }
}
