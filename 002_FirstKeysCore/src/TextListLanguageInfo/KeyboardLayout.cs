/*
 * Describes an on-screen keyboard as rows of keys, plus a font and hint and highlight colours. A
 * layout is built in one of three ways: read from an XML file checked against a schema held in the
 * resources, taken from the locale data, or made from the letters an exercise needs and split into
 * rows by AddKeys. The constructor is private, so the static methods are the only way to get an
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using FirstKeysCore.TextLists;
using FirstKeysCore.Util;

namespace FirstKeysCore.TextListLanguageInfo
{
    public class KeyboardLayout
    {
        #region Members

        /// <summary>
        /// These are defaults used until a file or caller sets other values. ReadFromFile falls
        /// back to the same colour strings when the attributes are absent.
        /// </summary>
        string _fontFamily = "#SassoonCRInfant";

        string _hintColour = "#FF0000";
        string _highlightColour = "#FF4788c8";
        /// <summary>
        /// The outer list holds rows and each inner list holds the keys of one row. The list itself
        /// cannot be replaced, only filled.
        /// </summary>
        readonly List<List<KeyboardKey>> _keys;
        string _name;

        #endregion

        #region Properties

        public List<List<KeyboardKey>> Keys
        {
            get { return _keys; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; }
        }

        public string HintColour
        {
            get { return _hintColour; }
            set { _hintColour = value; }
        }

        public string HighlightColour
        {
            get { return _highlightColour; }
            set { _highlightColour = value; }
        }

        #endregion

        KeyboardLayout()
        {
            _keys = new List<List<KeyboardKey>>();
        }

        /// <summary>
        /// Compares letter with each key's text across all rows, ignoring case, so "A" matches a
        /// key labelled "a".
        /// </summary>
        public bool IsContainsKey(string letter)
        {
            foreach (var row in Keys)
            {
                foreach (var key in row)
                {
                    if (string.Compare(letter, key.KeyText, true) == 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits keys into floor(n/8)+1 rows of up to ceil(n/rows) keys, filling rows in order.
        /// Each key is removed from the list passed in, which is empty afterwards. Examples: 16
        /// keys give 3 rows of 6, 6 and 4; 10 keys give 2 rows of 5.
        /// </summary>
        void AddKeys(List<KeyboardKey> keys)
        {
            var numberOfRows = (int) (Math.Floor(keys.Count()/8.0) + 1);
            var numberOfKeysPerRow = (int) Math.Ceiling(keys.Count/(double) numberOfRows);

            // When all keys fit in one row (fewer than 8 keys), an empty row is added before and
            // after it, so such a layout has three rows with the keys in the middle one.
            if (numberOfRows == 1)
            {
                Keys.Add(new List<KeyboardKey>());
            }

            for (var i = 0; i < numberOfRows; i++)
            {
                var row = new List<KeyboardKey>();
                for (var j = 0; j < numberOfKeysPerRow; j++)
                {
                    if (keys.Count == 0)
                        break;
                    row.Add(keys[0]);
                    keys.Remove(keys[0]);
                }
                Keys.Add(row);
            }

            if (numberOfRows == 1)
            {
                Keys.Add(new List<KeyboardKey>());
            }
        }

        #region Static Methods
        /// <summary>
        /// A missing file throws FileNotFoundException. Any failure while reading or validating is
        /// logged as a warning and the method returns null, so callers must check for null.
        /// </summary>
        internal static KeyboardLayout LoadKeyboardLayout(string filepath, string fontFamily)
        {
            var fileInfo = new FileInfo(filepath);
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException();
            }
            KeyboardLayout keyboardLayout = null;
            try
            {
                ErrorLog.WriteEntry("Load keyboard layout for:" + filepath, EventLogEntryType.Information);
                keyboardLayout = ReadFromFile(fileInfo, fontFamily);
                // The layout is named after the file without its extension; for example
                // "British.xml" gives "British".
                keyboardLayout.Name = fileInfo.Name.Remove(fileInfo.Name.IndexOf(fileInfo.Extension));
            }
            catch
            {
                //File not found or problem parsing file.
                ErrorLog.WriteEntry("Unable to load keyboard layout from file :"+fileInfo.FullName, EventLogEntryType.Warning);
            }
            return keyboardLayout;
        }


        internal static KeyboardLayout SetKeyboardLayout(string textListLanguageInfo, string keyboardInfo)
        {
            ErrorLog.WriteEntry("Set keyboard for: "+textListLanguageInfo +", "+keyboardInfo, EventLogEntryType.Information);
            return Locale.GetLocaleKeyboard(textListLanguageInfo, keyboardInfo);
        }

        /// <summary>
        /// Builds a keyboard holding one key for each distinct character at a gap position. The
        /// check is case-sensitive, so for "Bob" with every letter a gap, the keys are "B", "o" and
        /// "b".
        /// </summary>
        internal static KeyboardLayout SetKeyboardLayout(ITextInfo exerciseText)
        {
            var keyboard = new KeyboardLayout();

            var keys = new List<KeyboardKey>();

            for (var index = 0; index < exerciseText.Text.Length; index++)
            {
                if (exerciseText.IsGap[index])
                {
                    if (!keys.Exists(key => key.KeyText == exerciseText.Text[index].ToString()))
                    {
                        keys.Add(new KeyboardKey(exerciseText.Text[index].ToString()));
                    }
                }
            }

            keys.Shuffle();

            keyboard.AddKeys(keys);

            return keyboard;
        }

        /// <summary>
        /// Only the FromGapList finder gets a keyboard here, with one key per gap-list entry
        /// (duplicates kept), laid out by AddKeys. For any other finder a warning is logged and
        /// null is returned.
        /// </summary>
        internal static KeyboardLayout SetKeyboardLayout(List<string> gapList, GapFinder.GapFinderIds gapFinder)
        {
            ErrorLog.WriteEntry("Setting gap keyboard", EventLogEntryType.Information);
            if (gapFinder == GapFinder.GapFinderIds.FromGapList)
            {
                var keyboard = new KeyboardLayout();

                var keys = new List<KeyboardKey>();

                foreach (var gap in gapList)
                {
                    keys.Add(new KeyboardKey(gap));
                }
                keys.Shuffle();

                keyboard.AddKeys(keys);

                return keyboard;
            }
            ErrorLog.WriteEntry("Failed to set gap keyboard", EventLogEntryType.Warning);
            return null;
        }

        /// <summary>
        /// Loads the file, validates it against the schema held in the resources, then reads the
        /// colours, the font and the rows of keys. Validation problems go to OnValidateFailed,
        /// which only logs them, so a file that breaks the schema but still parses is read anyway.
        /// </summary>
        internal static KeyboardLayout ReadFromFile(FileInfo file, string fontFamily)
        {
            var keyboardLayout = new KeyboardLayout();

            var xmlToSchemaErrorLog = new ValidationEventHandler(OnValidateFailed);

            var xmlStream = new StringReader(Properties.Resources.KeyboardSchema);
            //Read the schema
            var schema = XmlSchema.Read(xmlStream, xmlToSchemaErrorLog);

            //Setup the document and add the schema
            var xDocument = new XmlDocument();
            xDocument.XmlResolver = null;
            try
            {
                xDocument.Load(file.FullName);
                xDocument.Schemas.Add(schema);
                xDocument.Validate(xmlToSchemaErrorLog);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unable to validate xml against schema: "+file.FullName, ex, EventLogEntryType.Error);
                // A file that cannot be loaded is rethrown, so LoadKeyboardLayout gives null.
                throw new Exception("Problem loading xml file: " + file.FullName, ex);
            }

            try
            {
                ErrorLog.WriteEntry("Reading xml file for keyboard", EventLogEntryType.Information);
                var keyboardNode = xDocument.SelectSingleNode("KeyboardLayout");

                // The colours are attributes on the root element, while FontFamily is a child
                // element. Each falls back to a default, and the font falls back to the fontFamily
                // argument.
                keyboardLayout.HintColour = ReadXmlNodes.ReadAttribute("HintColour", keyboardNode, "#FF0000");
                keyboardLayout.HighlightColour = ReadXmlNodes.ReadAttribute("HighlightColour", keyboardNode, "#FF4788c8");
                keyboardLayout.FontFamily = ReadXmlNodes.ReadValue("FontFamily", keyboardNode, fontFamily);

                // A root not named KeyboardLayout gives null here, and the layout then keeps its
                // defaults and has no rows.
                if (keyboardNode != null)
                {
                    foreach (XmlNode rowNode in keyboardNode.SelectNodes("KeyboardRow"))
                    {
                        ErrorLog.WriteEntry("Adding a new keyboard row", EventLogEntryType.Information);
                        var keyRow = new List<KeyboardKey>();
                        if (rowNode != null)
                        {
                            foreach (XmlNode keyNode in rowNode.SelectNodes("Key"))
                            {
                                if (keyNode != null && keyNode.ParentNode == rowNode)
                                {
                                    var key = new KeyboardKey();

                                    // An empty Key element becomes a single space.
                                    if (keyNode.InnerText == string.Empty)
                                    {
                                        key.KeyText = " ";
                                    }
                                    else
                                    {
                                        key.KeyText = keyNode.InnerText;
                                    }

                                    key.TextColour = ReadXmlNodes.ReadAttribute("TextColour",
                                                                                keyNode, "Black");
                                    // The outline defaults to the key's text colour, so it must be
                                    // read after TextColour.
                                    key.TextOutlineColour = ReadXmlNodes.ReadAttribute("TextOutlineColour",
                                                                                        keyNode, key.TextColour);
                                    key.KeyColour = ReadXmlNodes.ReadAttribute("KeyColour",
                                                                                keyNode, "White");
                                    key.BorderColour = ReadXmlNodes.ReadAttribute("BorderColour",
                                                                                    keyNode, "DarkGray");
                                    // Keys are hidden unless the file sets IsVisible, and have
                                    // width 1 unless Width is given.
                                    key.IsVisible = ReadXmlNodes.ReadAttribute("IsVisible",
                                                                                keyNode, false);
                                    key.Width = ReadXmlNodes.ReadAttribute("Width",
                                                                            keyNode,1);

                                    keyRow.Add(key);
                                    ErrorLog.WriteEntry("Add key to row: "+key.KeyText, EventLogEntryType.Information);
                                }
                                else
                                {
                                    ErrorLog.WriteEntry("key node is null", EventLogEntryType.Warning);
                                }
                            }
                        }
                        // Each KeyboardRow element adds a row, even one with no keys.
                        keyboardLayout.Keys.Add(keyRow);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the nodes is wrapped with the file name.
                // LoadKeyboardLayout catches it and returns null.
                throw new Exception("Problem loading xml file: " + file.FullName, ex);
            }
            return keyboardLayout;
        }

        /// <summary>
        /// Logs each schema warning or error as a warning entry and lets loading go on.
        /// </summary>
        static void OnValidateFailed(object sender, ValidationEventArgs e)
        {
            ErrorLog.WriteEntry(e.Message, EventLogEntryType.Warning);
        }
        #endregion

    }
}
