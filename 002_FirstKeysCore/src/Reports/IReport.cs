using System;
using System.Collections.Generic;
using FirstKeysCore.TextLists;


namespace FirstKeysCore.Reports
{
    /// <summary>
    /// Gold is the best rating and Black the worst.
    /// </summary>
    public enum Star
    {
        Gold,
        Silver,
        Bronze,
        Black
    }

    public interface IReport
    {
        DateTime Date { get; }

        string FileName { get; set; }

        String ActivityName { get; set; }

        String TextListName { get; set; }

        String TextListFolder { get; set; }

        String ExerciseName { get; set; }

        int Score { get; }

        /// <summary>
        /// One star per text in the report, in the order of ListOfTexts.
        /// </summary>
        List<Star> StarScore { get; }

        /// <summary>
        /// Score is compared against Total to rate the whole exercise.
        /// </summary>
        int Total { get; }

        List<IReportTextInfo> ListOfTexts { get; set; }

    }

    /// <summary>
    /// Returns the attributes from each item in the text list, plus, what the user put in.
    /// A report has a list of these.
    /// </summary>
    public interface IReportTextInfo : ITextInfo
    {
        /// <summary>
        /// Did the user get each gap correct?
        /// </summary>
        bool[] IsGapCorrect { get; }

        /// <summary>
        /// Did the user request a hint for each gap?
        /// </summary>
        bool[] GapHint { get; }

        /// <summary>
        /// What rating (number of stars) did the user get for each gap?
        /// </summary>
        Star[] Rating { get; }

        /// <summary>
        /// The total for all the gaps in this item. 
        /// </summary>
        Star Score { get; }
    }
}
