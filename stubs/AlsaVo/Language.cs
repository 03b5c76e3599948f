// Stand-in for the maker's SDK (AlsaVo): the localization table. Get(table, key) returns the text
// of that key in that table for the current language (User.language), read from the language
// table shipped with the game, Resources/language/<LanguageName>.json (table -> key -> text),
// loaded through UnityEngine.Resources and parsed with System.Text.Json. A language without a
// table file falls back to English; a missing table or key shows as "#table/key".
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace AlsaVo
{
    public class Language
    {
        private static Language instance;
        public static Language Instance => instance ?? (instance = new Language());

        private const string folder = "language/";
        private const string fallbackLanguage = "English";

        // Parsed tables per language name; a language without a file is stored as null.
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> loaded =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        public string Get(string table, string key)
        {
            Dictionary<string, Dictionary<string, string>> tables = Tables(User.language) ?? Tables(fallbackLanguage);
            if (tables != null && table != null && key != null
                && tables.TryGetValue(table, out Dictionary<string, string> entries)
                && entries != null && entries.TryGetValue(key, out string text) && text != null)
            {
                return text;
            }
            return "#" + table + "/" + key;
        }

        private Dictionary<string, Dictionary<string, string>> Tables(string languageName)
        {
            if (string.IsNullOrEmpty(languageName)) return null;
            if (loaded.TryGetValue(languageName, out Dictionary<string, Dictionary<string, string>> tables))
                return tables;

            TextAsset asset = Resources.Load<TextAsset>(folder + languageName);
            tables = asset == null ? null
                : JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(asset.text);
            loaded[languageName] = tables;
            return tables;
        }
    }
}
