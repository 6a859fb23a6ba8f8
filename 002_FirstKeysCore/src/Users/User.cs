/*
 * Holds one learner's settings, keeps numeric settings within range and replaces unknown enum
 * values, logging a warning each time, and reads and writes them as an XML file whose root element
 * is User. Reports are kept as Report*.xml files in the folder named by Name inside the users
 * directory. GetReports loads them, SaveReport writes a new one under the first free numbered
 * name, and DeleteReport removes one; both SaveReport and DeleteReport can raise ReportsChanged.
 * NextAvatarImage steps through the manager's avatar list and raises AvatarChanged. ReadXmlFile
 * takes the users directory to be the parent of the folder holding the settings file, so reports
 * are found beside that file only when its folder is named after the user.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using FirstKeysCore.Activities;
using FirstKeysCore.Reports;
using FirstKeysCore.Util;
using System.Xml;
using System.IO;

// ReSharper disable once CheckNamespace
namespace FirstKeysCore.Users
{
    internal class User : IUser
    {
        /// <summary>
        /// Raised by DeleteReport on every call and by SaveReport only when a file was written,
        /// always with empty EventArgs.
        /// </summary>
        public event EventHandler ReportsChanged;

        /// <summary>
        /// The null check lets the event be raised when nothing has subscribed.
        /// </summary>
        private void OnReportsListChanged() {
            if (ReportsChanged != null)
                ReportsChanged(this, new EventArgs());
        }

        /// <summary>
        /// Raised on every NextAvatarImage call, even when the name ends up unchanged: with a
        /// one-item list that already holds the current name, the index goes 0, then 1, then wraps
        /// back to 0.
        /// </summary>
        public event EventHandler AvatarChanged;
        private void OnAvatarChanged() {
            if (AvatarChanged != null)
                AvatarChanged(this, new EventArgs());
        }

        #region Private Fields

        /// <summary>
        /// With the default empty name, Path.Combine returns the users directory itself, so reports
        /// would be looked for there.
        /// </summary>
        private string _name = string.Empty;
        private string _avatarFileName = string.Empty;
        private bool _useHighContrastColours;
        private bool _isKeyboardUpper;
        private bool _isClickToType = true;
        /// <summary>
        /// Stays null when the parameterless constructor is used, and Path.Combine throws on a null
        /// path, so GetReports and SaveReport need one of the other constructors.
        /// </summary>
        private string _usersDirectory;

        /// <summary>
        /// Stored and loaded as KeyboardLayout elements with a locale attribute. The setter keeps
        /// the dictionary it is given, so that dictionary is shared with the caller.
        /// </summary>
        private Dictionary<string, string> _keyboardLayouts = new Dictionary<string, string>();

        private GapStyle _gapStyle = GapStyle.Underscore;
        /// <summary>
        /// Kept within 0 to 10 by the setter. ReadXmlFile falls back to the same 4.
        /// </summary>
        private int _timeToShowCompleteWord = 4;
        private bool _isSpokenBefore = true;
        private SoundEffects _textSound = SoundEffects.Phonics;

        /// <summary>
        /// KeysBeforeHint and LivesBeforeNextText are both held within -1 to 20 by their setters.
        /// </summary>
        private int _keysBeforeHint = 3;
        private int _livesBeforeNextText = 5;

        #endregion Private Fields

        #region Constructors

        public User() { }
        public User(string usersFolder)
        {
            _usersDirectory = usersFolder;
        }

        /// <summary>
        /// Copies every setting from another user, KeyboardLayouts into a dictionary of its own.
        /// </summary>
        public User(IUser user, string usersFolder)
        {
            // Fields are assigned directly, so copied values skip the range and enum checks in the
            // setters.
            _avatarFileName = user.AvatarFileName;
            _gapStyle = user.GapStyle;
            _isClickToType = user.IsClickToType;
            _isKeyboardUpper = user.IsKeyboardUpper;
            // A new dictionary is made, so later layout edits on either user do not show up in the
            // other.
            _keyboardLayouts = new Dictionary<string, string>(user.KeyboardLayouts);
            _isSpokenBefore = user.IsSpokenBefore;
            _keysBeforeHint = user.KeysBeforeHint;
            _livesBeforeNextText = user.LivesBeforeNextText;
            _name = user.Name;
            _timeToShowCompleteWord = user.TimeToShowCompleteWord;
            _textSound = user.TextSound;
            _useHighContrastColours = user.UseHighContrastColours;
            _usersDirectory = usersFolder;
        }

        #endregion Constructors

        #region Public Properties

        public string Name { get { return _name; } set { _name = value; } }
        public string AvatarFileName { get { return _avatarFileName; } set { _avatarFileName = value; } }
        public bool UseHighContrastColours { get { return _useHighContrastColours; } set { _useHighContrastColours = value; } }
        public bool IsKeyboardUpper { get { return _isKeyboardUpper; } set { _isKeyboardUpper = value; } }
        public bool IsClickToType { get { return _isClickToType; } set { _isClickToType = value; } }
        public Dictionary<string, string> KeyboardLayouts { get { return _keyboardLayouts; } set { _keyboardLayouts = value; } }

        public GapStyle GapStyle { get { return _gapStyle; } 
            set
            {
                // An integer cast to GapStyle that matches no member falls back to Dash, not to
                // the field's initial Underscore.
                if (Enum.IsDefined(typeof(GapStyle), value))
                {
                    _gapStyle = value;
                }
                else
                {
                    _gapStyle = GapStyle.Dash;
                    ErrorLog.WriteEntry("GapStyle not a recognised enum", EventLogEntryType.Warning);
                }
            } }

        public int TimeToShowCompleteWord { get { return _timeToShowCompleteWord; } 
            set
            {
                // For example, 15 is stored as 10 and -3 as 0, each with a warning logged.
                if (value >= 0 && value <= 10)
                {
                    _timeToShowCompleteWord = value;
                }
                else
                {
                    if (value < 0)
                    {
                        _timeToShowCompleteWord = 0;
                        ErrorLog.WriteEntry("Time to show complete word below valid range", EventLogEntryType.Warning);
                    }
                    else
                    {
                        _timeToShowCompleteWord = 10;
                        ErrorLog.WriteEntry("Time to show complete word above valid range", EventLogEntryType.Warning);
                    }
                }
            }
        }

        public bool IsSpokenBefore { get { return _isSpokenBefore; } set { _isSpokenBefore = value; } }

        public SoundEffects TextSound { get { return _textSound; } 
            set
            {
                // An undefined value becomes None rather than the initial Phonics.
                if (Enum.IsDefined(typeof(SoundEffects), value))
                {
                    _textSound = value;
                }
                else
                {
                    _textSound = SoundEffects.None;
                    ErrorLog.WriteEntry("SoundEffects (wrongSound) is not a recognised enum", EventLogEntryType.Warning);
                }
            } }

        public int KeysBeforeHint { get { return _keysBeforeHint; } 
            set
            {
                // -1 is the lowest accepted value, so -5 is stored as -1 and 25 as 20.
                if (value >= -1 && value <= 20)
                {
                    _keysBeforeHint = value;
                }
                else
                {
                    if (value < -1)
                    {
                        _keysBeforeHint = -1;
                        ErrorLog.WriteEntry("Keys pressed before hint below valid range", EventLogEntryType.Warning);
                    }
                    else
                    {
                        _keysBeforeHint = 20;
                        ErrorLog.WriteEntry("Keys pressed before hint above valid range", EventLogEntryType.Warning);
                    }
                }
            }
        }

        public int LivesBeforeNextText
        {
            get { return _livesBeforeNextText; }
            set
            {
                if (value >= -1 && value <= 20)
                {
                    _livesBeforeNextText = value;
                }
                else
                {
                    if (value < -1)
                    {
                        _livesBeforeNextText = -1;
                        ErrorLog.WriteEntry("LivesBeforeNextText below valid range", EventLogEntryType.Warning);
                    }
                    else
                    {
                        _livesBeforeNextText = 20;
                        ErrorLog.WriteEntry("LivesBeforeNextText above valid range", EventLogEntryType.Warning);
                    }
                }
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Each file that fails to load is logged and skipped, so the result can hold fewer reports
        /// than there are matching files. GetFiles throws if the folder does not exist, and that is
        /// not caught here. No event is raised.
        /// </summary>
        public IEnumerable<IReport> GetReports()
        {
            List<IReport> reports = new List<IReport>();

            var dir = new DirectoryInfo(Path.Combine(_usersDirectory, _name));
            FileInfo[] filePaths = dir.GetFiles("Report*.xml");

            foreach (FileInfo file in filePaths)
            {
                try
                {
                    IReport report = Report.ReadXmlFile(file.FullName);
                    reports.Add(report);
                }
                catch (Exception exc)
                {
                    ErrorLog.WriteEntry("Failed to load report: " + file.FullName, exc, EventLogEntryType.Warning);
                }
            }

            return reports;
        }

        public void DeleteReport(IReport report)
        {
            // A file that is already gone is skipped without error, but listeners are still told
            // the list changed.
            if (File.Exists(report.FileName))
            {
                File.Delete(report.FileName);
            }
            OnReportsListChanged();
        }

        /// <summary>
        /// Advances to the name after the current one and wraps at the end. With [a, b, c], current
        /// c gives index 2, then 3, which wraps to 0, giving a. A current name that is not in the
        /// list gives -1, then 0, so it restarts at the first.
        /// </summary>
        public void NextAvatarImage()
        {
            // An empty list clears the avatar name.
            var answer = new List<string>(FKCManager.GetInstance().AvatarList);
            if (answer.Count() == 0)
            {
                _avatarFileName = string.Empty;
            }
            else
            {
                int tempIndex = -1;
                if (answer.Contains(_avatarFileName))
                {
                    tempIndex = answer.IndexOf(_avatarFileName);
                }

                tempIndex++;

                if (tempIndex >= answer.Count)
                {
                    tempIndex = 0;
                }
                _avatarFileName = answer[tempIndex];
            }
            OnAvatarChanged();
        }

        /// <summary>
        /// Names the file by date plus the first free three-digit counter. With "Report 20240105
        /// 001" and "003" on disk, 20240105 gives "Report 20240105 002".
        /// </summary>
        internal void SaveReport(Report newReport)
        {
            var dir = new DirectoryInfo(Path.Combine(_usersDirectory, _name));
            int tempIndex = 0;
            string fileName;

            // The counter starts at 1, so a day's first report gets 001. D3 sets only a minimum
            // width, so a 1000th report gets four digits.
            do
            {
                tempIndex++;
                fileName = string.Format("Report {0} {1:D3}", newReport.Date.ToString("yyyyMMdd"), tempIndex);
            }
            while (FileOps.FilePath(dir.FullName, fileName, ".xml").Exists);

            // The name is checked without ".xml", because FileOps.IsNameValid rejects any dot.
            // When the check fails, nothing is written and no event is raised.
            if (IsNameValid(fileName))
            {
                FileInfo filePath = FileOps.FilePath(dir.FullName, fileName, ".xml");
                Report.WriteXmlFile(newReport, filePath.FullName);
                OnReportsListChanged();
            }
            else
            {
                ErrorLog.WriteEntry("Filename is not valid: " + Path.Combine(dir.FullName, fileName),
                    EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// A missing file raises FileNotFoundException before the try block, so callers get it
        /// unwrapped. Every later failure is rethrown as an Exception that names the file and
        /// carries the cause as its inner exception.
        /// </summary>
        public static User ReadXmlFile(string filename)
        {
            ErrorLog.WriteEntry("FirstKeysCore.Users.User.ReadXmlFile - filename: '" + filename + "'.", EventLogEntryType.Information);

            if (!File.Exists(filename))
            {
                ErrorLog.WriteEntry("FirstKeysCore.Users.User.ReadXmlFile - File not found.", EventLogEntryType.Warning);
                throw new FileNotFoundException();
            }
            User user = null;
            
            try
            {
                // The users directory is the grandparent of the file, for example users for
                // users/Anna/user.xml.
                user = new User(new FileInfo(filename).Directory.Parent.FullName);

                var doc = new XmlDocument();
                // With no resolver, external resources that the document refers to are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.Load(filename);
                XmlNode rootNode = doc.SelectSingleNode("User");

                // Each read is given the value the new User already holds, and its result goes
                // through the property setter, so range clamping and enum checks apply to file
                // values.
                user.UseHighContrastColours = ReadXmlNodes.ReadValue("HighContrastColours", rootNode, user.UseHighContrastColours);
                user.AvatarFileName = ReadXmlNodes.ReadValue("AvatarFileName", rootNode, user.AvatarFileName);

                user.IsKeyboardUpper = ReadXmlNodes.ReadValue("IsKeyboardUpper", rootNode, user.IsKeyboardUpper);
                user.IsClickToType = ReadXmlNodes.ReadValue("IsClickToType", rootNode, user.IsClickToType);
                // The whole dictionary is replaced by what ReadAttributes returns.
                user.KeyboardLayouts = ReadXmlNodes.ReadAttributes("KeyboardLayout", "locale", rootNode);

                try
                {
                    // When ReadValue throws ArgumentException, the setter is never called, so the
                    // field keeps Underscore. An undefined value that reaches the setter becomes
                    // Dash instead.
                    user.GapStyle = ReadXmlNodes.ReadValue("GapStyle", rootNode, user.GapStyle);
                }
                catch (ArgumentException)
                {
                    ErrorLog.WriteEntry("Invalid value for GapStyle in file " + filename,
                        EventLogEntryType.Warning);
                }

                // The literal 4 matches the field's initial value.
                user.TimeToShowCompleteWord = ReadXmlNodes.ReadValue("TimeToShowCompleteWord", rootNode, 4);

                user.IsSpokenBefore = ReadXmlNodes.ReadValue("IsSpokenBefore", rootNode, user.IsSpokenBefore);

                try
                {
                    // As with GapStyle, an ArgumentException leaves Phonics, while an undefined
                    // value reaching the setter becomes None.
                    user.TextSound = ReadXmlNodes.ReadValue("TextSound", rootNode, user.TextSound);
                }
                catch (ArgumentException)
                {
                    ErrorLog.WriteEntry("Invalid value for SoundEffects in file " + filename,
                        EventLogEntryType.Warning);
                }

                user.KeysBeforeHint = ReadXmlNodes.ReadValue("KeysBeforeHint", rootNode, user.KeysBeforeHint);
                user.LivesBeforeNextText = ReadXmlNodes.ReadValue("LivesBeforeNextText", rootNode, user.LivesBeforeNextText);
            }
            catch(Exception ex)
            {
                throw(new Exception("Problem loading xml file: " + filename, ex));
            }

            ErrorLog.WriteEntry("FirstKeysCore.Users.User.ReadXmlFile - finished reading file.", EventLogEntryType.Information);
            return user;
        }

        /// <summary>
        /// Writes the same element names that ReadXmlFile reads, in the same order, so a saved user
        /// can be loaded back. Any IUser can be written, and Save replaces an existing file.
        /// </summary>
        public static void WriteXmlFile(IUser user, string filename)
        {
            var doc = new XmlDocument();

            XmlDeclaration xmlDeclaration = doc.CreateXmlDeclaration("1.0", "UTF-8", "no");
            doc.AppendChild(xmlDeclaration);

            XmlElement rootNode = doc.CreateElement("User");
            doc.AppendChild(rootNode);

            WriteXmlNodes.WriteValue(doc, rootNode, "HighContrastColours", user.UseHighContrastColours);
            WriteXmlNodes.WriteValue(doc, rootNode, "AvatarFileName", user.AvatarFileName);

            WriteXmlNodes.WriteValue(doc, rootNode, "IsKeyboardUpper", user.IsKeyboardUpper);
            WriteXmlNodes.WriteValue(doc, rootNode, "IsClickToType", user.IsClickToType);
            WriteXmlNodes.WriteAttributes(doc, rootNode, "KeyboardLayout", "locale",
                                          user.KeyboardLayouts);

            WriteXmlNodes.WriteValue(doc, rootNode, "GapStyle", user.GapStyle);
            WriteXmlNodes.WriteValue(doc, rootNode, "TimeToShowCompleteWord", user.TimeToShowCompleteWord);
            WriteXmlNodes.WriteValue(doc, rootNode, "IsSpokenBefore", user.IsSpokenBefore);
            WriteXmlNodes.WriteValue(doc, rootNode, "TextSound", user.TextSound);
            WriteXmlNodes.WriteValue(doc, rootNode, "KeysBeforeHint", user.KeysBeforeHint);
            WriteXmlNodes.WriteValue(doc, rootNode, "LivesBeforeNextText", user.LivesBeforeNextText);

            doc.Save(filename);
        }

        /// <summary>
        /// Defers entirely to FileOps.IsNameValid.
        /// </summary>
        public bool IsNameValid(string fileName)
        {
            if (!FileOps.IsNameValid(fileName)) return false;

            return true;
        }
    }
}
