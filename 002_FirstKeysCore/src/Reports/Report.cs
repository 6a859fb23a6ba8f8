/*
 * Holds one report: when it was made, which exercise, activity and text list it covered, and a
 * result item for each text. ReadXmlFile builds a Report from elements under a Report root.
 * WriteXmlFile writes the same element names, turning each item's arrays into digit strings with
 * ArraySerialiser. Score, StarScore and Total are computed from the item list each time they are
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FirstKeysCore.Util;

namespace FirstKeysCore.Reports
{
    class Report : IReport 
    {
        /// <summary>
        /// DateTime.MinValue marks a date that is not yet set. The Date setter accepts an
        /// assignment only while the value is still MinValue.
        /// </summary>
        DateTime _date = DateTime.MinValue;
        string _filename;
        string _activityName;
        string _textListName;
        string _textListFolder;
        string _exerciseName;
        List<IReportTextInfo> _listOfTexts = new List<IReportTextInfo>();
        
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if(_date!=DateTime.MinValue)
                {
                    throw new Exception("Cannot re-assign the date");
                }
                _date = value;
            }
        }

        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public string ActivityName
        {
            get { return _activityName; }
            set { _activityName = value; }
        }

        public string TextListName
        {
            get { return _textListName; }
            set { _textListName = value; }
        }

        public string TextListFolder
        {
            get { return _textListFolder; }
            set { _textListFolder = value; }
        }

        public string ExerciseName
        { 
            get { return _exerciseName; }
            set { _exerciseName = value; }
        }

        /// <summary>
        /// Counts texts whose every gap was answered correctly: an item scores only if IsGapCorrect
        /// has no false entry, so an item with an empty array also counts. Each item is cast to
        /// ReportTextInfo in the loop, so the list must hold only that type.
        /// </summary>
        public int Score 
        {
            get
            {
                var score = 0;
                foreach (ReportTextInfo reportTextInfo in _listOfTexts)
                {
                    if (reportTextInfo.IsGapCorrect.Count(b => !b) == 0)
                        score++;
                }
                return score;
            }
        }

        /// <summary>
        /// Gives one entry per text, in list order, each being the lowest star in that text's
        /// Rating as worked out by ReportTextInfo.Score.
        /// </summary>
        public List<Star> StarScore
        {
            get
            {
                var starscore = new List<Star>();
                foreach (ReportTextInfo reportTextInfo in _listOfTexts)
                {
                    starscore.Add(reportTextInfo.Score);
                }
                return starscore;
            }
        }

        public int Total 
        {
            get { return _listOfTexts.Count(); }
        }

        public List<IReportTextInfo> ListOfTexts
        {
            get { return _listOfTexts; }
            set { _listOfTexts = value; }
        }

        /// <summary>
        /// Throws FileNotFoundException when the file is absent. Any later failure, whether in
        /// parsing or in building the date or items, is wrapped in one exception that names the
        /// file.
        /// </summary>
        public static Report ReadXmlFile(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException();
            }

            Report report = null;
            try
            {
                report = new Report();

                var xDocument = new XmlDocument();
                // With no resolver, loading does not fetch external resources named in the file.
                xDocument.XmlResolver = null;
                xDocument.Load(filename);
                report.FileName = filename;
                // This selects the root element only if it is named Report.
                var reportNode = xDocument.SelectSingleNode("Report");

                // Missing date parts take these defaults, so with all five absent the date is 1
                // January 2000 at 01:00. Seconds are not stored and are always zero.
                var iDay = ReadXmlNodes.ReadValue("Date", reportNode, 1);
                var iMonth = ReadXmlNodes.ReadValue("Month", reportNode, 1);
                var iYear = ReadXmlNodes.ReadValue("Year", reportNode, 2000);
                var iHours = ReadXmlNodes.ReadValue("Hours", reportNode, 1);
                var iMinutes = ReadXmlNodes.ReadValue("Minutes", reportNode, 0);

                // Out-of-range parts, such as Month 13, make the DateTime constructor throw, and
                // the catch below wraps that exception.
                report.Date = new DateTime(iYear, iMonth, iDay, iHours, iMinutes, 0);
                report.ExerciseName = ReadXmlNodes.ReadValue("Exercise", reportNode, "No exercise");
                report.ActivityName = ReadXmlNodes.ReadValue("Activity", reportNode, "No activity");
                report.TextListName = ReadXmlNodes.ReadValue("TextList", reportNode, "No textlist");

                //Read the base text
                foreach (XmlNode itemNode in xDocument.SelectNodes("/Report/TextListItems/Item"))
                {
                    var text = ReadXmlNodes.ReadValue("Text", itemNode, "");
                    // Each array is stored as a digit string. A missing element yields an empty
                    // array, not one matching the text length.
                    var isGap = ArraySerialiser.BinaryStringToBoolArray(ReadXmlNodes.ReadValue("IsGap", itemNode, ""));
                    var isGapCorrect = ArraySerialiser.BinaryStringToBoolArray(ReadXmlNodes.ReadValue("IsGapCorrect", itemNode, ""));
                    var gapHint = ArraySerialiser.BinaryStringToBoolArray(ReadXmlNodes.ReadValue("GapHint", itemNode, ""));
                    var rating = ArraySerialiser.NumberStringToStarArray(ReadXmlNodes.ReadValue("StarRating", itemNode, ""));

                    // This constructor passes isGap through the IsGap setter, which throws when
                    // its length differs from the text length, so one damaged item fails the whole
                    // load.
                    var reportText = new ReportTextInfo(text, isGap, isGapCorrect, gapHint, rating);
                    report.ListOfTexts.Add(reportText);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Problem loading xml file: " + filename, ex);
            }
            return report;
        }

        /// <summary>
        /// Writes a root Report element holding the date parts, the names and a TextListItems list
        /// of Item elements, using the names ReadXmlFile reads back. FileName and TextListFolder
        /// are not written, and the seconds of the date are dropped.
        /// </summary>
        public static void WriteXmlFile(IReport report, string filename)
        {
            //Setup the document
            var xDocument = new XmlDocument();
            var declaration = xDocument.CreateXmlDeclaration("1.0", "UTF-8", "no");
            xDocument.AppendChild(declaration);

            var reportNode = xDocument.CreateElement("Report");
            xDocument.AppendChild(reportNode);

            WriteXmlNodes.WriteValue(xDocument, reportNode, "Date", report.Date.Day);
            WriteXmlNodes.WriteValue(xDocument, reportNode, "Month", report.Date.Month);
            WriteXmlNodes.WriteValue(xDocument, reportNode, "Year", report.Date.Year);
            WriteXmlNodes.WriteValue(xDocument, reportNode, "Hours", report.Date.Hour);
            WriteXmlNodes.WriteValue(xDocument, reportNode, "Minutes", report.Date.Minute);
            WriteXmlNodes.WriteValue(xDocument, reportNode, "Exercise", report.ExerciseName);
            WriteXmlNodes.WriteValue(xDocument, reportNode, "Activity", report.ActivityName);
            WriteXmlNodes.WriteValue(xDocument, reportNode, "TextList", report.TextListName);


            var itemsNode = xDocument.CreateElement("TextListItems");
            reportNode.AppendChild(itemsNode);

            foreach (var reportText in report.ListOfTexts)
            {
                var itemNode = xDocument.CreateElement("Item");

                WriteXmlNodes.WriteValue(xDocument, itemNode, "Text", reportText.Text);
                // Gap flags become strings of '0' and '1', and ratings become strings of '1' to
                // '4', one character per text position.
                WriteXmlNodes.WriteValue(xDocument, itemNode, "IsGap", ArraySerialiser.ToBinaryString(reportText.IsGap));
                WriteXmlNodes.WriteValue(xDocument, itemNode, "IsGapCorrect", ArraySerialiser.ToBinaryString(reportText.IsGapCorrect));
                WriteXmlNodes.WriteValue(xDocument, itemNode, "GapHint", ArraySerialiser.ToBinaryString(reportText.GapHint));
                WriteXmlNodes.WriteValue(xDocument, itemNode, "StarRating", ArraySerialiser.ToNumberString(reportText.Rating));
                
                itemsNode.AppendChild(itemNode);
            }
            // Save replaces any existing file at this path.
            xDocument.Save(filename);
        }
    }
}
