/*
 * Extends a text with the result of one attempt: per-position flags for a correct answer and for
 * hint use, and a star per position. The lowest of those stars is the text's score.
 */
using System.Collections.Generic;
using System.Linq;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.Reports
{
    class ReportTextInfo : FKTextInfo,IReportTextInfo
    {
        #region Members
        bool[] _isGapCorrect;
        bool[] _gapHint;
        Star[] _rating;
        #endregion

        #region Properties

        public bool[] IsGapCorrect
        {
            get { return _isGapCorrect; }
            set { _isGapCorrect = value; }
        }

        public bool[] GapHint
        {
            get { return _gapHint; }
            set { _gapHint = value; }
        }

        public Star[] Rating
        {
            get { return _rating; }
            set { _rating = value; }
        } 

        public Star Score { get { return FindLowestStar(_rating); } }

        #endregion

        #region Constructor
        public ReportTextInfo(ITextInfo current)
        {
            // Text is set before IsGap because the IsGap setter checks the array length against
            // the current text.
            Text = current.Text;
            IsGap = new bool[current.Text.Length];
            _isGapCorrect = new bool[current.Text.Length];
            _gapHint = new bool[current.Text.Length];
            _rating = new Star[current.Text.Length];
            
            // Starts from a perfect result: every position is correct, has no hint and is Gold.
            // The gap flags are copied from current, whose IsGap must be at least as long as its
            // text.
            for (var i = 0; i < IsGapCorrect.Length; i++)
            {
                IsGap[i] = current.IsGap[i];
                _isGapCorrect[i] = true;
                _gapHint[i] = false;
                _rating[i] = Star.Gold;
            }
        }

        public ReportTextInfo(string text, bool[] isGap,
                          bool[] isGapCorrect, bool[] gapHint, Star[] rating)
        {
            Text = text;
            IsGap = isGap;
            _isGapCorrect = isGapCorrect;
            _gapHint = gapHint;
            _rating = rating;
        }
        #endregion

        /// <summary>
        /// Stars rank Black, Bronze, Silver, Gold from lowest, and the first one present in that
        /// order wins. Example: {Gold, Silver, Gold} gives Silver. An empty set, or one with none
        /// of the four, gives Black.
        /// </summary>
        internal static Star FindLowestStar(IEnumerable<Star> stars)
        {
            if (stars.Contains(Star.Black))
            {
                return Star.Black;
            }
            if (stars.Contains(Star.Bronze))
            {
                return Star.Bronze;
            }
            if (stars.Contains(Star.Silver))
            {
                return Star.Silver;
            }
            if (stars.Contains(Star.Gold))
            {
                return Star.Gold;
            }
            return Star.Black;
        }
    }
}
