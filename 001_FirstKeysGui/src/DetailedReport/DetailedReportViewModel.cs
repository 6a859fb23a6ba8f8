/*
 * Turns an IReport into rows for a detailed report. The view model is itself a list holding one
 * ReportItem per text in the report, in the report's order, and also exposes the report's header
 * fields and localized titles. Each ReportItem builds two inline sequences character by character,
 * one for the exercise text and one for the student's result. Gap positions are underlined in
 * both, and failures are marked in red. Each item also maps its Star score to a localized comment
 * and an image path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FirstKeysCore.Reports;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace FirstKeysGui.DetailedReport
{
  /// <summary>
  /// Being a List&lt;ReportItem&gt; makes the instance itself the row collection, sitting alongside
  /// the header properties.
  /// </summary>
  public class DetailedReportViewModel : List<ReportItem>
  {
    private string _name;
    private IReport _report;

    /// <summary>
    /// report must not be null, because its ListOfTexts is enumerated here and the header
    /// properties read it later; studentName is stored as given.
    /// </summary>
    public DetailedReportViewModel(string studentName, IReport report)
      : base()
    {
      this._name = studentName;
      this._report = report;

      foreach (var reportText in report.ListOfTexts)
      {
        this.Add(new ReportItem(reportText));
      }
    }

    public string Name { get { return this._name; } }

    public string ExerciseName { get { return this._report.ExerciseName; } }

    public string ActivityName { get { return this._report.ActivityName; } }

    public string TextListName { get { return this._report.TextListName; } }

    public string Timestamp
    {
      get
      {
        // Uses the current thread culture's long date and short time patterns.
        return this._report.Date.ToLongDateString() + " " + this._report.Date.ToShortTimeString();
      }
    }

    public string StudentNameTitle
    {
      get { return App.Localization.GetTranslation(Localization.Reports.StudentNameTitle); }
    }

    public string DateAndTimeTitle
    {
      get { return App.Localization.GetTranslation (Localization.Reports.DateAndTimeTitle); }
    }

    public string ExerciseTitle
    {
      get { return App.Localization.GetTranslation(Localization.Reports.ExerciseTitle); }
    }

    public string ActivityTitle
    {
      get { return App.Localization.GetTranslation(Localization.Reports.ActivityTitle); }
    }

    public string TextListTitle
    {
      get { return App.Localization.GetTranslation(Localization.Reports.TextListTitle); }
    }

    public string ExerciseTextHeader
    {
      get { return App.Localization.GetTranslation(Localization.Reports.ExerciseTextHeader); }
    }

    public string StudentTypingHeader
    {
      get { return App.Localization.GetTranslation(Localization.Reports.StudentTypingHeader); }
    }

    public string CommentHeader
    {
      get { return App.Localization.GetTranslation(Localization.Reports.CommentHeader); }
    }

  }


  public class ReportItem
  {
    private Span _exerciseText;
    private Span _studentText;
    private Star _score;

    public ReportItem(IReportTextInfo reportTextInfo)
    {
      
      // One underline decoration, drawn with a black pen of width 1 and no offset, shared by every
      // gap character in both texts.
      TextDecoration td = new TextDecoration(TextDecorationLocation.Underline,
              new Pen(Brushes.Black, 1.0), 0.0d, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);

      this._exerciseText = new Span();
      this._studentText = new Span();
      this._score = reportTextInfo.Score;

      // True only when IsGapCorrect has no false entry anywhere in the array; this decides below
      // whether the whole student line turns red.
      bool allGapsCorrect = (from g in reportTextInfo.IsGapCorrect where g == false select g).Count() == 0;

      // Text, IsGap, IsGapCorrect and GapHint are indexed together, so the three flag arrays must
      // be at least as long as Text.
      for (int i = 0; i < reportTextInfo.Text.Length; i++)
      {
        // Each character gets its own Span so that its decoration and colour can differ from its
        // neighbours.
        Span span = new Span();
        span.Inlines.Add(new Run(reportTextInfo.Text[i].ToString()));
        if (reportTextInfo.IsGap[i])
        {
          span.TextDecorations.Add(td);
        }
        this._exerciseText.Inlines.Add(span);

        span = new Span();
        // Checked at every position, not only at gaps. Example: Text "cat", IsGap [false, true,
        // false] and IsGapCorrect [true, false, true] give the exercise text "cat" with "a"
        // underlined, and the student text "c-t" all in red with the dash underlined.
        if (!reportTextInfo.IsGapCorrect[i])
        {
          span.Inlines.Add(new Run("-"));
        }
        else
        {
          span.Inlines.Add(new Run(reportTextInfo.Text[i].ToString()));

          //Show hinted characters in red
          if (reportTextInfo.GapHint[i])
          {
            span.Foreground = Brushes.Red;
          }
        }

        //If a gap is wrong in the current text, show all studenttext in red.
        if (!allGapsCorrect)
        {
          span.Foreground = Brushes.Red;
        }

        // Gap positions are underlined in the student text as well, so gaps are marked in both
        // texts.
        if (reportTextInfo.IsGap[i])
        {
          span.TextDecorations.Add(td);
        }
        this._studentText.Inlines.Add(span);
      }
    }

    public InlineCollection StudentText
    {
      get
      {
        // Returns the inline collection of the container Span built in the constructor, not a
        // copy.
        return this._studentText.Inlines;
      }
    }

    public InlineCollection ExerciseText
    {
      get
      {
        return this._exerciseText.Inlines;
      }
    }

    public string Comment
    {
      get
      {
        // Any Star value other than the four listed gives an empty comment.
        switch (this._score)
        {
          case Star.Black:
            return App.Localization.GetTranslation (Localization.Reports.StarBlackDescription);
          case Star.Bronze:
            return App.Localization.GetTranslation(Localization.Reports.StarBronzeDescription);
          case Star.Silver:
            return App.Localization.GetTranslation(Localization.Reports.StarSilverDescription);
          case Star.Gold:
            return App.Localization.GetTranslation(Localization.Reports.StarGoldDescription);
          default:
            return string.Empty;
        }
      }
    }

    public string ScoreImage
    {
      get
      {
        switch (this._score)
        {
          // Relative paths to star image files; any other score gives an empty string.
          case Star.Black:
            return @"..\Images\Star_Black.png";
          case Star.Bronze:
            return @"..\Images\Star_Bronze.png";
          case Star.Silver:
            return @"..\Images\Star_Silver.png";
          case Star.Gold:
            return @"..\Images\Star_Gold.png";
          default:
            return string.Empty;
        }
      }
    }
  }
}
