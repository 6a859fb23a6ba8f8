/*
 * Holds the culture used by the program, starting from the thread's culture when the class is
 * first used, and finds the keyboard layout for a text list language. It looks up the language's
 * entry in the manager's language info list. When the entry or the requested keyboard is not
 * found, it calls itself with the language's default language until a layout is found or the
 * language name is empty.
 */
using System.Globalization;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace FirstKeysCore.Util
{
    static class Locale
    {
        private static CultureInfo _currentCulture;
 
        static Locale()
        {
            _currentCulture = CultureInfo.CurrentCulture;
        }

        public static CultureInfo CurrentCulture { get { return _currentCulture; } set { _currentCulture = value; } }

        public static string SetCultureInfo(string currentCulture)
        {
            // CreateSpecificCulture throws for an unknown name, and _currentCulture is left
            // unchanged in that case. On success the culture's display name is returned.
            _currentCulture = CultureInfo.CreateSpecificCulture(currentCulture);
            return _currentCulture.DisplayName;
        }

        /// <summary>
        /// An empty keyboardInfo asks for the language's default layout. Language and keyboard
        /// names match case-insensitively, but the default layout name must match exactly.
        /// </summary>
        public static TextListLanguageInfo.KeyboardLayout GetLocaleKeyboard(string textListLanguage, string keyboardInfo)
        {
            // A null or empty language returns null, and this is also where the fallback calls
            // stop when the default language is empty.
            if (string.IsNullOrEmpty(textListLanguage))
            {
                ErrorLog.WriteEntry("No keyboard data for " + textListLanguage, System.Diagnostics.EventLogEntryType.Warning);
                return null;
            }

            // The default language is looked up before the language entry, so the fallback calls
            // below can use it.
            string defaultLang = FKCManager.GetInstance().TextListLangInfoList.GetDefaultLang(textListLanguage);

            TextListLanguageInfo.LanguageInfoList languageInfoList = FKCManager.GetInstance().TextListLangInfoList;

            TextListLanguageInfo.LanguageInfo languageInfo =
                languageInfoList.FirstOrDefault(l => string.Compare(l.Name, textListLanguage, true) == 0);

            TextListLanguageInfo.KeyboardLayout keyboard = null;

            if (languageInfo != null)
            {
                try
                {
                    if (keyboardInfo == "")
                    {
                        keyboard = languageInfo.Keyboards.Find(k => k.Name == languageInfo.DefaultKeyboardLayout); 
                    }
                    else
                    {
                        keyboard = languageInfo.Keyboards.Find(keyboard1 => string.Compare(keyboard1.Name, keyboardInfo, true) == 0);
                    }
                }
                catch
                {
                    ErrorLog.WriteEntry("GetLocaleKeyboard called with invalid keyboard style.", System.Diagnostics.EventLogEntryType.Warning);
                }
                // List.Find returns null when nothing matches, so an unknown keyboard name falls
                // back to the default language with this language's default layout name.
                if (keyboard == null)
                {
                    keyboard = GetLocaleKeyboard(defaultLang, languageInfo.DefaultKeyboardLayout);
                }
            }
            else
            {
                ErrorLog.WriteEntry("No language info available for " + textListLanguage, System.Diagnostics.EventLogEntryType.Warning);
                // An unknown language tries its default language with an empty keyboard name,
                // which selects that language's default layout.
                keyboard = GetLocaleKeyboard(defaultLang, "");
            }

            return keyboard;
        }

    }
}
