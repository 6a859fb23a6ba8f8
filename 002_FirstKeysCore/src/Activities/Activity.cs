/*
 * Holds a practice set-up (keyboard style, gap-finding algorithm, description, random order flag
 * and the gaps to practise) and saves or loads it as XML under an "Activity" root element. The
 * enum setters replace undefined values with a fallback and log a warning instead of throwing,
 * while the GapList setter throws on bad input. ItemsWithGaps asks the chosen gap finder which
 * items of a text list would show gaps. ReadXmlFile and WriteXmlFile use the same element names,
 * so a written file reads back into an equal set-up apart from Name, which neither method handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Xml;
using FirstKeysCore.Util;
using FirstKeysCore.GapFinder;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.Activities
{
    /// <summary>
    /// A class to hold details of the set-up the user wants to practice.
    /// </summary>
    class Activity : IActivity
    {
        /// <summary>
        /// With no initializer this starts as the zero value of ShowKeys until a setter or the copy
        /// constructor assigns it.
        /// </summary>
        private ShowKeys _keyboardStyle;
        private string _name = string.Empty;
        private GapFinderIds _gapFinderId = GapFinderIds.AllLetters;
        private string _activityDescription = string.Empty;
        private bool _isRandomOrder = true;
        private List<string> _gapList = new List<string>();

        /// <summary>
        /// The friendly name to describe this activity.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// What degree of help does the user want with the keyboard?
        /// </summary>
        public ShowKeys KeyboardStyle
        {
            get
            {
                return _keyboardStyle;
            }
            set
            {
                // Enum.IsDefined catches casts such as (ShowKeys)99, which would otherwise be
                // stored without complaint.
                if (Enum.IsDefined(typeof(ShowKeys), value))
                {
                    _keyboardStyle = value;
                }
                else
                {
                    _keyboardStyle = ShowKeys.Typing;
                    ErrorLog.WriteEntry("ShowKeys not a recognised enum", EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        /// Which GapFinder algorithm does the user want to use?
        /// </summary>
        public GapFinderIds GapFinderId
        {
            get
            {
                return _gapFinderId;
            }
            set
            {
                if (Enum.IsDefined(typeof(GapFinderIds), value))
                {
                    _gapFinderId = value;
                }
                else
                {
                    // An undefined value falls back to AllButFirst, not to the AllLetters value
                    // the field starts with.
                    _gapFinderId = GapFinderIds.AllButFirst;
                    ErrorLog.WriteEntry("GapFinderId not a recognised enum", EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        /// A description of what letters will be practiced.
        /// </summary>
        public string ActivityDescription 
        {
            get
            {
                return _activityDescription;
            }
            set
            {
                _activityDescription = value;
            }
        }

        /// <summary>
        /// The order will be randomised?
        /// </summary>
        public bool IsRandomOrder 
        {
            get
            {
                return _isRandomOrder;
            }
            set
            {
                _isRandomOrder = value;
            }
        }

        /// <summary>
        /// The items in this list cannot be null and the strings cannot be empty.
        /// </summary>
        public List<string> GapList 
        {
            get
            {
                return _gapList;
            }
            set
            {
                // The whole list is checked before it is assigned, so a bad item throws and leaves
                // the previous list in place.
                if (value == null)
                    throw new ArgumentNullException();
                foreach (var s in value)
                {
                    // Empty strings are rejected here, before HelperMethods.IsValidGap is asked
                    // about the content.
                    if (s.Length < 1)
                        throw new ArgumentOutOfRangeException();
                    if (!HelperMethods.IsValidGap(s))
                        throw new ArgumentOutOfRangeException();
                }
                // The caller's list object itself is stored, so later changes the caller makes to
                // it are seen by this activity.
                _gapList = value;
            }
        }

        public Activity()
        {
        }

        /// <summary>
        /// Copies straight into the fields, skipping the setter checks; the gap list is copied item
        /// by item so the new activity does not share the old one's list.
        /// </summary>
        public Activity(IActivity oldActivity)
        {
            _name = oldActivity.Name;
            _keyboardStyle = oldActivity.KeyboardStyle;
            _gapFinderId = oldActivity.GapFinderId;
            _activityDescription = oldActivity.ActivityDescription;
            _isRandomOrder = oldActivity.IsRandomOrder;
            foreach (var item in oldActivity.GapList)
            {
                _gapList.Add(item);
            }
        }

        public int ItemsWithGaps(ITextList currentTextList)
        {
            // The factory turns the stored id into the matching gap-finding algorithm.
            IGapFinder gapFinder = GapFinderFactory.GapFinderMethod(_gapFinderId);

            // Count up the numbers of items that have gaps.
            int shownItems = 0;
            bool[] hasGaps;
            foreach (ITextInfo item in currentTextList.Items)
            {
                // An item counts once if any of its flags is true; for example, flags [F,T], [F,F]
                // and [T,T] for three items give 2.
                hasGaps = gapFinder.FindGaps(item, _gapList);
                if (hasGaps.Contains(true))
                {
                    shownItems++;
                }
            }
            return shownItems;
        }

        internal static IActivity ReadXmlFile(string fileName)
        {
            // A missing file is reported before any parsing, as FileNotFoundException rather than
            // the wrapped exception below.
            if (!File.Exists(fileName))
                throw new FileNotFoundException();

            Activity tempActivity = new Activity();

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver the loader does not fetch external entities or DTDs referenced by
            // the file.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fileName);
                XmlNode rootNode = xmlDoc.SelectSingleNode("Activity");
                try
                {
                    // The current value is passed as the fallback, and a bad value only logs a
                    // warning, so the default keyboard style survives.
                    tempActivity.KeyboardStyle = ReadXmlNodes.ReadValue("KeyboardStyle", rootNode, tempActivity.KeyboardStyle);
                }
                catch (ArgumentException)
                {
                    ErrorLog.WriteEntry("Invalid value for KeyboardStyle in file " + fileName,
                        EventLogEntryType.Warning);
                }
                try
                {
                    tempActivity.GapFinderId = ReadXmlNodes.ReadValue("GapFinderName", rootNode, tempActivity.GapFinderId);
                }
                catch (Exception)
                {
                    ErrorLog.WriteEntry("Invalid value for GapFinderIds in file " + fileName,
                        EventLogEntryType.Warning);
                }
                // These two reads have no local catch, so a failure here escapes to the outer
                // handler and the whole load fails.
                tempActivity.ActivityDescription = ReadXmlNodes.ReadValue("ActivityDescription", rootNode,
                    tempActivity.ActivityDescription);
                tempActivity.IsRandomOrder = ReadXmlNodes.ReadValue("IsRandomOrder", rootNode, tempActivity.IsRandomOrder);
                try
                {
                    tempActivity.GapList = ReadXmlNodes.ReadValue("GapList", rootNode, new List<string>());
                }
                catch (Exception)
                {
                    ErrorLog.WriteEntry("Error reading GapList in XML file",
                        EventLogEntryType.Warning);
                    // A GapList the setter rejects becomes an empty list rather than failing the
                    // load.
                    tempActivity.GapList = new List<string>();
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including a bad document, is rethrown with the file name and
                // the original as inner exception.
                throw new Exception("Problem loading xml file: " + fileName, ex);
            }

            return tempActivity;
        }

        /// <summary>
        /// Writes out the activity.
        /// </summary>
        internal static void WriteXmlFile(IActivity currentActivity, string filename)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", "no");
            doc.AppendChild(xmldecl);

            // Create new root element
            XmlElement root = doc.CreateElement("Activity");
            doc.AppendChild(root);

            WriteXmlNodes.WriteValue(doc, root, "KeyboardStyle", currentActivity.KeyboardStyle);
            // The element is named GapFinderName though it holds the id; ReadXmlFile reads the
            // same name.
            WriteXmlNodes.WriteValue(doc, root, "GapFinderName", currentActivity.GapFinderId);
            WriteXmlNodes.WriteValue(doc, root, "ActivityDescription", currentActivity.ActivityDescription);
            WriteXmlNodes.WriteValue(doc, root, "IsRandomOrder", currentActivity.IsRandomOrder);
            WriteXmlNodes.WriteValue(doc, root, "GapList", currentActivity.GapList);
                        
            // Save writes over any existing file at this path.
            doc.Save(filename);
        }
    }
}
