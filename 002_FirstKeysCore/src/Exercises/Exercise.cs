/*
 * Stores an exercise as three names (an activity name, plus a text list name and its folder) and
 * turns those names into live objects through the shared core instance that FKCManager returns.
 * GetActivity and GetTextList look the names up and return null when nothing matches instead of
 * throwing. ReadXmlFile and WriteXmlFile save and load only those three names under an Exercise
 * root element, so Name and FolderName are set by other means. FKCManager.FolderList must be set
 * before either lookup runs, because GetInstance throws until it is.
 */
using System;
using System.IO;
using System.Xml;
using FirstKeysCore.FolderManager;
using FirstKeysCore.Activities;
using FirstKeysCore.Util;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.Exercises
{
    /// <summary>
    /// Exercise - an activity paired with a text list, stored as xml
    /// </summary>
    public class Exercise : IExercise, IFolderObject
    {
        private string _name;
        private string _activityName;
        private string _textListName;
        private string _textListFolder;
        private string _folderName;
        private string _extension = ".xml";

        #region Properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ActivityName
        {
            get { return _activityName; }
            set { _activityName = value; }
        }

        public string TextListName
        {
            get { return _textListName; }
            set
            {
                // The folder belongs in TextListFolderPath, so a backslash is refused here.
                // SetTextListName and CopyProperties assign the field directly and skip this
                // check.
                if (value.Contains("\\")) throw new Exception("Invalid characters in textlist name");
                _textListName = value; 
            }
        }

        public string TextListFolderPath
        {
            get { return _textListFolder; }
            set { _textListFolder = value; }
        }

        public string FolderName
        {
            get { return _folderName; }
            set { _folderName = value; }
        }

        // Extensions that this class can work with
        public string Extension
        {
            // Fixed to ".xml" and has no setter, matching the format that ReadXmlFile and
            // WriteXmlFile use.
            get { return _extension; }
        }

        #endregion

        public Exercise()
        {
            // FolderName is not set here and stays null until it is assigned.
            _name = String.Empty;
            _activityName = String.Empty;
            _textListName = String.Empty;
            _textListFolder = String.Empty;
        }

        /// <summary>
        /// Copies all properties from the given object into this object (for saving/moving/copying)
        /// </summary>
        public void CopyProperties(IFolderObject oldExercise)
        {
            // When oldExercise is not an Exercise, obj is null. _name is still copied through the
            // interface, then reading obj.ActivityName throws, and the catch logs a warning and
            // leaves the rest of the fields unchanged.
            Exercise obj = oldExercise as Exercise;
            try
            {
                _name = oldExercise.Name;
                _activityName = obj.ActivityName;
                _textListName = obj.TextListName;
                _textListFolder = obj.TextListFolderPath;
                _folderName = obj.FolderName;
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Failed to copy exercise object", e, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Sets the activity name, can be changed after exercise has been loaded
        /// </summary>
        /// <param name="activityName"></param>
        public void SetActivityName(string activityName)
        {
            _activityName = activityName;
        }

        /// <summary>
        /// Sets the text list that this exercise will use, can be changed after exercise has been loaded
        /// </summary>
        public void SetTextListName(string textListName, string textListFolder)
        {
            _textListName = textListName;
            _textListFolder = textListFolder;
        }

        /// <summary>
        /// Returns the activity object from the activity name
        /// </summary>
        public IActivity GetActivity()
        {
            IActivity activity = null;
            try
            {
                // An unknown activity name skips the indexer and returns null. An exception,
                // including GetInstance throwing when FolderList is unset, is logged and also
                // returns null.
                if (FKCManager.GetInstance().Activities.ContainsName(_activityName))
                    activity = FKCManager.GetInstance().Activities[_activityName];
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Activity " + _activityName + " for this exercise " + _name + 
                                    "does not exist", e, System.Diagnostics.EventLogEntryType.Warning);
            }
            return activity;
        }

        /// <summary>
        /// Returns the text list object from the textList name and folder
        /// </summary>
        public ITextList GetTextList()
        {
            try
            {

                // The lookup has two levels: first the folder by path, then the text list by name
                // inside that folder. A miss at either level, or any exception, returns null.
                FolderManager<TextList> root = FKCManager.GetInstance().TextListRootDir;

                if (!root.ContainsName(_textListFolder)) return null;
                AFolder<TextList> folder = root[_textListFolder];

                if (!folder.ContainsName(_textListName)) return null;
                return folder[_textListName];
            }
            catch { return null; }
        }

        #region Xml Properties

        public void ReadXmlFile(string filename)
        {
            // A missing file is checked outside the try, so callers get a plain
            // FileNotFoundException. Every other load failure is rethrown with the filename and
            // the original exception attached.
            if (!File.Exists(filename)) throw new FileNotFoundException();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                XmlNode node = doc.SelectSingleNode("Exercise");

                // Only the three names are read back, and Name and FolderName are left as they
                // were.
                _activityName = ReadXmlNodes.ReadValue("ActivityName", node, "First Letter Only");
                _textListName = ReadXmlNodes.ReadValue("TextList", node, "Animals");
                _textListFolder = ReadXmlNodes.ReadValue("TextListFolder", node, "");
            }
            catch (Exception e) { throw new Exception("Problem loading xml file: " + filename, e); }
        }

        public void WriteXmlFile(string filename)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "UTF-8", "no");
            doc.AppendChild(decl);
            XmlElement root = doc.CreateElement("Exercise");
            doc.AppendChild(root);

            // These element names must match the ones read in ReadXmlFile, or a saved exercise
            // will not load its own values.
            WriteXmlNodes.WriteValue(doc, root, "ActivityName", _activityName);
            WriteXmlNodes.WriteValue(doc, root, "TextList", _textListName);
            WriteXmlNodes.WriteValue(doc, root, "TextListFolder", _textListFolder);

            doc.Save(filename);
        }

        #endregion
    }
}
