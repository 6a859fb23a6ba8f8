/*
 * Loads the exercise texts of one language into a table keyed by the values of the Translations
 * enum and returns them on request. The constructor looks up each enum member's name under
 * ExerciseText in the XML file. GetTranslation checks the argument's type before reading the
 * table, and its second overload also fills in format placeholders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace FirstKeysCore.TextListLanguageInfo
{
    public class LanguageInfoText
    {
        private Dictionary<int, string> _translations;

        public LanguageInfoText(string filename)
        {
            ErrorLog.WriteEntry("Loading translations for locale '" + filename + "'.", System.Diagnostics.EventLogEntryType.Information);
            Type enumType = typeof(Translations);

            if (!File.Exists(filename))
            {
                throw new FileNotFoundException();
            }

            XmlDocument xmlDocExerciseText = new XmlDocument();
            try
            {
                xmlDocExerciseText.Load(filename);
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Error loading translation file." + filename, e, System.Diagnostics.EventLogEntryType.Warning);
            }

            // Every enum member gets an entry: if the file failed to load or has no text for a
            // member, the member's name in upper case is stored, so a missing translation shows as
            // that name rather than failing.
            _translations = new Dictionary<int, string>();
            
            Array enumValues = Enum.GetValues(enumType);
            foreach (int id in enumValues)
            {
                string name = Enum.GetName(enumType, id);
                string path = "ExerciseText/" + name;
                XmlNode textNode = xmlDocExerciseText.SelectSingleNode(path);
                string text = textNode == null ? null : textNode.InnerText;
                if (String.IsNullOrEmpty(text))
                {
                    ErrorLog.WriteEntry("Missing translation: " + enumType.Name + " - " + name, System.Diagnostics.EventLogEntryType.Warning);
                    text = name.ToUpper();
                }
                _translations.Add(id, text);
            }  
        }

        /// <summary>
        /// Accepts only values of the Translations enum; null, non-enum and other enum arguments
        /// each throw a different exception.
        /// </summary>
        public string GetTranslation(object id)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            Type argType = id.GetType();
            if (!argType.IsEnum)
                throw new ArgumentException("Argument must be an enum", "id");
            if (argType != typeof(Translations))
                throw new ArgumentOutOfRangeException("id", "id is not a member of a translated enumeration.");

            if (!_translations.ContainsKey((int)id))
                throw new ArgumentOutOfRangeException("id", "Value not translated.");

            return _translations[(int)id];
        }

        /// <summary>
        /// Formats the translated text with String.Format, so a text "{0} of {1}" with 3 and 10
        /// gives "3 of 10".
        /// </summary>
        public string GetTranslation(object id, params object[] args)
        {
            return String.Format(GetTranslation(id), args);
        }

    }
}
