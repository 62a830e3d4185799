// Stand-in for I2 Localization's LocalizationManager: terms looked up in the language source resource "I2Languages".
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // I2Languages.json: {"English": {"term": "text", ...}, ...}
        const string SourcePath = "I2Languages";
        const string Language = "English";

        static TextAsset s_Source;
        static Dictionary<string, string> s_Terms;

        // An unknown term gives null, so the caller shows the term itself.
        public static string GetTranslation(string Term)
        {
            if (string.IsNullOrEmpty(Term)) return null;
            Dictionary<string, string> terms = Terms();
            return terms != null && terms.TryGetValue(Term, out string text) ? text : null;
        }

        static Dictionary<string, string> Terms()
        {
            TextAsset source = Resources.Load<TextAsset>(SourcePath);
            if (source == null) return null;
            if (!ReferenceEquals(source, s_Source))
            {
                s_Source = source;
                s_Terms = new Dictionary<string, string>();
                using JsonDocument doc = JsonDocument.Parse(source.text);
                if (doc.RootElement.TryGetProperty(Language, out JsonElement language))
                    foreach (JsonProperty term in language.EnumerateObject()) s_Terms[term.Name] = term.Value.GetString();
            }
            return s_Terms;
        }
    }
}
