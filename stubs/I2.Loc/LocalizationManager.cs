// Stand-in for I2.Loc.LocalizationManager (I2 Localization): translations from I2Languages.csv beside the program, current language kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private const string LanguageKey = "I2 Language";
        private static readonly I2BasePersistentStorage storage = new I2BasePersistentStorage();
        private static string currentLanguage;

        public static List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        /// <summary>Reads I2Languages.csv from the program's folder (AppContext.BaseDirectory).</summary>
        public static void UpdateSources()
        {
            Sources.Clear();
            Sources.Add(LanguageSourceData.Load(Path.Combine(AppContext.BaseDirectory, "I2Languages.csv")));
        }

        private static LanguageSourceData Source
        {
            get
            {
                if (Sources.Count == 0) UpdateSources();
                return Sources[0];
            }
        }

        /// <summary>Starts as the saved language, else the machine's language when the table has it, else English.</summary>
        public static string CurrentLanguage
        {
            get
            {
                if (currentLanguage == null)
                {
                    string saved = storage.GetSetting_String(LanguageKey, "");
                    if (HasLanguage(saved)) currentLanguage = saved;
                    else
                    {
                        CultureInfo c = CultureInfo.CurrentUICulture;
                        if (HasLanguage(c.EnglishName)) currentLanguage = c.EnglishName;
                        else if (!c.IsNeutralCulture && HasLanguage(c.Parent.EnglishName)) currentLanguage = c.Parent.EnglishName;
                        else currentLanguage = HasLanguage("English") ? "English" : Source.languages[0];
                    }
                }
                return currentLanguage;
            }
            set
            {
                if (!HasLanguage(value) || value == currentLanguage) return;
                currentLanguage = value;
                storage.SetSetting_String(LanguageKey, value);
                Debug.Log("[i18n] language " + value);
            }
        }

        public static bool HasLanguage(string Language)
        {
            return !string.IsNullOrEmpty(Language) && Source.languages.Contains(Language);
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            return new List<string>(Source.languages);
        }

        /// <summary>The term's text in the current language, else its English text, else null.</summary>
        public static string GetTranslation(string Term)
        {
            return Source.Get(Term, CurrentLanguage) ?? Source.Get(Term, "English");
        }

        public static string GetTermTranslation(string Term)
        {
            return GetTranslation(Term);
        }

        /// <summary>Stand-in only: forgets the table and the language, so both are read again on next use.</summary>
        public static void ResetStandIn()
        {
            Sources.Clear();
            currentLanguage = null;
        }
    }
}
