using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace Core.Localisation
{
    /// <summary>
    /// Localised texts from the flat JSON table Resources "Localisation/" + language code
    /// ("en" when the system language has no table).
    /// </summary>
    public static class TextManager
    {
        private const string DEFAULT_CODE = "en";

        private static SystemLanguage s_language;
        private static Dictionary<string, string> s_table;

        /// <summary>
        /// The text for key in the system language, or the key itself when it has none.
        /// </summary>
        public static string Get(string key)
        {
            if (s_table == null || Application.systemLanguage != s_language)
            {
                Load(Application.systemLanguage);
            }
            string text;
            return key != null && s_table.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// Two-letter code of the system language, e.g. French gives "fr".
        /// </summary>
        private static string GetLanguageCode(SystemLanguage systemLanguage)
        {
            string language = systemLanguage.ToString();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
            {
                if (culture.EnglishName == language && culture.TwoLetterISOLanguageName.Length == 2)
                {
                    return culture.TwoLetterISOLanguageName;
                }
            }
            return DEFAULT_CODE;
        }

        private static void Load(SystemLanguage language)
        {
            s_language = language;
            TextAsset asset = Resources.Load<TextAsset>("Localisation/" + GetLanguageCode(language));
            if (asset == null)
            {
                asset = Resources.Load<TextAsset>("Localisation/" + DEFAULT_CODE);
            }
            s_table = asset != null
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text)
                : new Dictionary<string, string>();
        }
    }
}
