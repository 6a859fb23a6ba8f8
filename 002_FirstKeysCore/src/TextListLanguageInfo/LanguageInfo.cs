/*
 * Loads the settings of one language from its folder: voices, symbol search name, default keyboard
 * layout, font family, keyboard layouts, exercise text translations and speech exceptions.
 * LoadInfo is the entry point; it reads info.xml through ReadXmlFile, then the Keyboards subfolder
 * through ReadKeyboardLayouts, then the translation file, then the speech exceptions file. Each
 * step catches and logs its own failure as a warning, so one bad file leaves only its own
 * properties unset while the rest still load. Only a missing language folder makes LoadInfo return
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics;

namespace FirstKeysCore.TextListLanguageInfo
{
    public class LanguageInfo
    {
        private string _name;
        private string _maleVoice;
        private string _femaleVoice;
        private string _symbolSearchName;
        private string _defaultKeyboardLayout;
        private string _fontFamily;
        private List<KeyboardLayout> _keyboards;
        private Dictionary<string, string> _speechExceptions;
        private LanguageInfoText _translations;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string MaleVoice
        {
            get { return _maleVoice; }
            set { _maleVoice = value; }
        }

        public string FemaleVoice
        {
            get { return _femaleVoice; }
            set { _femaleVoice = value; }
        }

        public string SymbolSearchName
        {
            get { return _symbolSearchName; }
            set { _symbolSearchName = value; }
        }

        public string FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; }
        }

        public List<KeyboardLayout> Keyboards
        {
            get { return _keyboards; }
            set { _keyboards = value; }
        }

        public string DefaultKeyboardLayout
        {
            get { return _defaultKeyboardLayout; }
            set { _defaultKeyboardLayout = value; }
        }

        public Dictionary<string, string> SpeechExceptions
        {
            get { return _speechExceptions; }
            set { _speechExceptions = value; }
        }

        public LanguageInfoText Translations
        {
            get { return _translations; }
            set { _translations = value; }
        }

        /// <summary>
        /// The returned object has an upper-cased Name and a non-null SpeechExceptions. Keyboards
        /// stays null when the Keyboards folder is missing or reading it throws, and Translations
        /// stays null when the text file is missing or fails to load; LanguageInfoList drops
        /// languages with either of those null.
        /// </summary>
        public static LanguageInfo LoadInfo(string pathname, string name)
        {
            LanguageInfo ret = new LanguageInfo();
            if (Directory.Exists(pathname))
            {
                ret.Name = name.ToUpper();
                try
                {
                    // ReadXmlFile returns null if reading the values fails; ret is then kept.
                    ret = ReadXmlFile(Path.Combine(pathname, "info.xml"), ret) ?? ret;
                }
                catch (Exception e)
                {
                    ErrorLog.WriteEntry("Problem loading xml file: " + pathname, e, System.Diagnostics.EventLogEntryType.Warning);
                }

                // This runs after info.xml is read because the keyboard layouts take the font
                // family read there; if info.xml failed, FontFamily may still be null here.
                string keyboardLayoutsPath = Path.Combine(pathname, "Keyboards");
                if (Directory.Exists(keyboardLayoutsPath))
                {
                    try
                    {
                        ret.Keyboards = ReadKeyboardLayouts(keyboardLayoutsPath, ret.FontFamily);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.WriteEntry("Problem loading keyboard layouts in: " + keyboardLayoutsPath, e, System.Diagnostics.EventLogEntryType.Warning);
                    }
                }

                string translations = Path.Combine(pathname, "Exercise text.xml");
                if (File.Exists(translations))
                {
                    try
                    {
                        ret.Translations = new LanguageInfoText(translations);
                    }
                    catch (Exception e)
                    {
                        ErrorLog.WriteEntry("Problem loading xml file: " + translations, e, System.Diagnostics.EventLogEntryType.Warning);
                    }
                }

                // No existence check is needed here: ReadSpeechExceptions returns an empty
                // dictionary when the file is absent, and the catch also falls back to an empty
                // one, so SpeechExceptions is never null after this step.
                try
                {
                    ret.SpeechExceptions = ReadSpeechExceptions(pathname);
                }
                catch (Exception e)
                {
                    ErrorLog.WriteEntry("Problem loading speech exceptions file", e, System.Diagnostics.EventLogEntryType.Warning);
                    ret.SpeechExceptions = new Dictionary<string, string>();
                }

                return ret;
            }
            return null;
        }

        /// <summary>
        /// Fills the given object in place and returns it, or returns null if reading the values
        /// throws; fields set before the throw keep their new values. A missing file throws
        /// FileNotFoundException, which LoadInfo catches.
        /// </summary>
        private static LanguageInfo ReadXmlFile(string filename, LanguageInfo current)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException();
            }
            ValidationEventHandler eventHandler = new ValidationEventHandler(OnValidateFailed);
            // The schema comes from an embedded resource string; problems found in it or in the
            // file go to OnValidateFailed, which logs them as warnings instead of throwing.
            StringReader stringReader = new StringReader(Properties.Resources.InfoSchema);
            XmlSchema schema = XmlSchema.Read(stringReader, eventHandler);
            XmlDocument xmlDocInfo = new XmlDocument();
            // Validation is advisory: a load or validation failure is logged, and the code goes on
            // to read whatever values the document holds.
            try
            {
                xmlDocInfo.Load(filename);
                xmlDocInfo.Schemas.Add(schema);
                xmlDocInfo.Validate(eventHandler);
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Unable to validate xml against schema: " + filename, e, System.Diagnostics.EventLogEntryType.Error);
            }

            try
            {
                XmlNode rootNode = xmlDocInfo.SelectSingleNode("TextListLanguageInfo");
                // Each value is read with the fallback given as the third argument, so a language
                // without a SymbolSearch or FontFamily entry gets "English_UK" or
                // "#SassoonCRInfant".
                current.MaleVoice = global::FirstKeysCore.Util.ReadXmlNodes.ReadValue("MaleVoice", rootNode, string.Empty);
                current.FemaleVoice = global::FirstKeysCore.Util.ReadXmlNodes.ReadValue("FemaleVoice", rootNode, string.Empty);
                current.SymbolSearchName = global::FirstKeysCore.Util.ReadXmlNodes.ReadValue("SymbolSearch", rootNode, "English_UK");
                current.DefaultKeyboardLayout = global::FirstKeysCore.Util.ReadXmlNodes.ReadValue("DefaultKeyboardLayout", rootNode, "");
                current.FontFamily = global::FirstKeysCore.Util.ReadXmlNodes.ReadValue("FontFamily", rootNode, "#SassoonCRInfant");
                return current;
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Problem loading xml file: " + filename, e, System.Diagnostics.EventLogEntryType.Warning);
                return null;
            }
        }

        private static void OnValidateFailed(object sender, ValidationEventArgs e)
        {
            ErrorLog.WriteEntry(e.Message, System.Diagnostics.EventLogEntryType.Warning);
        }

        #region ReadKeyboardLayouts
        /// <summary>
        /// Each *.xml file in the folder is loaded as one layout using the language's font family.
        /// A file that throws is logged and skipped, so the result can be shorter than the file
        /// count, and it is an empty list, not null, when no file loads.
        /// </summary>
        private static List<KeyboardLayout> ReadKeyboardLayouts(string pathname, string fontFamily)
        {
            ErrorLog.WriteEntry("Reading keyboard layouts for: " + pathname, System.Diagnostics.EventLogEntryType.Information);
            List<KeyboardLayout> keyboards = new List<KeyboardLayout>();
            if (!Directory.Exists(pathname))
            {
                throw new DirectoryNotFoundException();
            }
            DirectoryInfo directory = new DirectoryInfo(pathname);
            foreach (FileInfo file in directory.GetFiles("*.xml"))
            {
                ErrorLog.WriteEntry("Reading keyboard file: " + file.Name, System.Diagnostics.EventLogEntryType.Information);
                KeyboardLayout keyboard = null;
                try
                {
                    keyboard = KeyboardLayout.LoadKeyboardLayout(file.FullName, fontFamily);
                }
                catch (Exception e)
                {
                    ErrorLog.WriteEntry("Failed on load keyboard: " + file.FullName, e, System.Diagnostics.EventLogEntryType.Warning);
                }
                if (keyboard != null)
                {
                    keyboards.Add(keyboard);
                }
            }
            return keyboards;
        }
        #endregion

        #region ReadSpeechExceptions
        /// <summary>
        /// Reads "Speech Exceptions.txt" as key=value lines, lower-cased and split at the first '='
        /// only: "Dr=Doctor" gives key "dr" and value "doctor", and "a=b=c" gives key "a" and value
        /// "b=c". Lines without '=' are skipped, and a missing file gives an empty dictionary.
        /// </summary>
        private static Dictionary<string, string> ReadSpeechExceptions(string pathname)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            DirectoryInfo directory = new DirectoryInfo(pathname);
            string filename = Path.Combine(directory.FullName, "Speech Exceptions.txt");
            if (!File.Exists(filename))
            {
                return ret;
            }
            using (StreamReader Reader = new StreamReader(filename))
            {
                string line = Reader.ReadLine().ToLower();
                while (line != null)
                {
                    if (line.Contains("="))
                    {
                        string[] data = line.Split(new char[] { '=' }, 2);
                        // A repeated key takes the value of its last line.
                        ret[data[0]] = data[1];
                    }
                    // Each following line is lower-cased only after the null check, because
                    // ReadLine returns null at the end of the file.
                    line = Reader.ReadLine();
                    if (line != null)
                    {
                        line = line.ToLower();
                    }
                }
            }
            return ret;
        }
        #endregion


    }
}
