/*
 * Backs a certificate view by exposing a student name and the fields of an IReport (exercise,
 * activity, text list, a formatted time and per-star counts) as bindable properties, along with
 * localized labels. Setting Report raises change notifications for every report-derived property,
 * so bindings refresh together. The constructor registers two routed commands with a CommandSink,
 * and the ICommandSink members forward to it. Printing scales the element passed as the command
 * parameter onto one page and then keeps the print command disabled unless the attempt throws.
 * Closing only raises RequestCloseCertificate, leaving the actual closing to whoever subscribes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VMCommanding;
using System.ComponentModel;
using FirstKeysCore;
using FirstKeysCore.Reports;
using System.Diagnostics;
using System.Printing;

namespace FirstKeysGui.Certificate
{
  public class CertificateViewModel : ICommandSink, INotifyPropertyChanged
  {

    /// <summary>
    /// Raised by CloseCertificate; the view model closes nothing itself, so a subscriber must act
    /// on it.
    /// </summary>
    public event EventHandler RequestCloseCertificate;

    /// <summary>
    /// Shared static commands that views can bind to; each instance registers its own handlers for
    /// them in its CommandSink.
    /// </summary>
    public static readonly RoutedCommand PrintCertificateCommand = new RoutedCommand();
    public static readonly RoutedCommand CloseCertificateCommand = new RoutedCommand();

    private IReport _report = null;
    private string _name = string.Empty;
    private readonly CommandSink _commandSink = new CommandSink();
    /// <summary>
    /// Set when printing starts and cleared only if printing throws; while it is true
    /// CanPrintCertificate returns false.
    /// </summary>
    private bool _certificatePrinted = false;

    public CertificateViewModel()
      : base()
    {
      // Registering here gives both constructors working commands, since the two-argument
      // constructor chains to this one first.
      this.RegisterCommands();
    }

    public CertificateViewModel(string name, IReport report)
      : this()
    {
      // Both arguments are required, and an empty name is rejected the same way as a null one.
      if (report == null) throw new ArgumentNullException("report");
      if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
      // Goes through the setter so the report-derived notifications fire; the name goes straight
      // to the field because nothing can have subscribed to PropertyChanged during construction.
      this.Report = report;
      this._name = name;
    }

    public string Name
    {
      get { return _name; }
      set
      {
        if (_name != value)
        {
          _name = value;
          OnPropertyChanged("Name");
        }
      }
    }


    public IReport Report
    {
      get { return this._report; }
      set
      {
        // Reference comparison, so assigning the same report object again raises nothing.
        if (this._report != value)
        {
          this._report = value;
          // These names match the properties that read _report; Name is left out because it does
          // not depend on the report.
          OnPropertyChanged("Exercise");
          OnPropertyChanged("Activity");
          OnPropertyChanged("TextList");
          OnPropertyChanged("TimeStamp");
          OnPropertyChanged("Score_Black");
          OnPropertyChanged("Score_Bronze");
          OnPropertyChanged("Score_Gold");
          OnPropertyChanged("Score_Silver");
        }
      }
    }

    public string Exercise
    {
      get
      {
        if (_report == null) return string.Empty;
        return _report.ExerciseName;
      }
    }

    public string Activity
    {
      get
      {
        if (_report == null) return string.Empty;
        return _report.ActivityName;
      }
    }

    public string TextList
    {
      get
      {
        if (_report == null) return string.Empty;
        return _report.TextListName;
      }
    }

    public string TimeStamp
    {
      get
      {
        // MinValue stands for no date, whether the report is missing or its Date equals MinValue;
        // in both cases the current time is shown.
        DateTime timestamp = DateTime.MinValue;
        if (_report != null)
        {
          timestamp = _report.Date;
        }
        
        if (timestamp == DateTime.MinValue)
        {
          timestamp = DateTime.Now;
        }

        // Long date plus the 24-hour hour and minutes, both formatted by the application's chosen
        // culture rather than the thread culture.
        return timestamp.ToString("D", App.Localization.FormatProvider)
          + " "
          + timestamp.ToString("H:mm", App.Localization.FormatProvider);
      }
    }

    public int Score_Black
    {
      get
      {
        if (_report == null) return 0;
        // Counts the entries in StarScore equal to Black; for StarScore [Gold, Gold, Silver] the
        // four Score_ properties give Black 0, Bronze 0, Gold 2 and Silver 1.
        return (from t in _report.StarScore where t == Star.Black select t).Count();
      }
    }

    public int Score_Bronze
    {
      get
      {
        if (_report == null) return 0;
        return (from t in _report.StarScore where t == Star.Bronze select t).Count();
      }
    }

    public int Score_Gold
    {
      get
      {
        if (_report == null) return 0;
        return (from t in _report.StarScore where t == Star.Gold select t).Count();
      }
    }

    public int Score_Silver
    {
      get
      {
        if (_report == null) return 0;
        return (from t in _report.StarScore where t == Star.Silver select t).Count();
      }
    }

    public string NameLabel
    {
      get { return App.Localization.GetTranslation(Localization.Certificate.Name); }
    }

    public string ExerciseLabel
    {
      get { return App.Localization.GetTranslation(Localization.Certificate.Exercise); }
    }

    public string LetterRulesLabel
    {
      get { return App.Localization.GetTranslation(Localization.Certificate.LetterRules); }
    }

    public string TextListLabel
    {
      get { return App.Localization.GetTranslation(Localization.Certificate.TextList); }
    }

    public string DateAndTimeLabel
    {
      get { return App.Localization.GetTranslation(Localization.Certificate.DateAndTime); }
    }

    public string PrintButton
    {
      get { return App.Localization.GetTranslation(Localization.General.Print); }
    }

    public string OKButton
    {
      get { return App.Localization.GetTranslation(Localization.General.OK); }
    }

    private void OnRequestCloseCertificate()
    {
      if (this.RequestCloseCertificate != null)
      {
        RequestCloseCertificate(this, new EventArgs());
      }
    }

    private void RegisterCommands()
    {
      // The command parameter is expected to be the element to print; anything that is not a
      // FrameworkElement arrives as null, and PrintCertificate then returns without printing.
      this._commandSink.RegisterCommand(PrintCertificateCommand, param => this.CanPrintCertificate(), param => this.PrintCertificate(param as FrameworkElement));
      // Closing is always allowed.
      this._commandSink.RegisterCommand(CloseCertificateCommand, param => true, param => this.CloseCertificate());
    }

    private void UnRegisterCommands()
    {
      if (this._commandSink == null) return;
      this._commandSink.UnregisterCommand(PrintCertificateCommand);
      this._commandSink.UnregisterCommand(CloseCertificateCommand);
    }

    public Boolean CanPrintCertificate()
    {
      try
      {
        return !this._certificatePrinted;
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for CanPrintCertificate in CertificateViewModel", ex, EventLogEntryType.Warning);
        return false;
      }
    }

    public void PrintCertificate(FrameworkElement visual)
    {
      ErrorLog.WriteEntry("Printing certificate...", EventLogEntryType.Information);
      Transform origTransform = null;
      try
      {
        // Set before anything else so the command reports it cannot execute while printing; the
        // catch below clears it again on failure.
        this._certificatePrinted = true;
        if (visual == null) return;
        PrintDialog printDialog = new PrintDialog();

        PrintCapabilities printCapabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
        // Landscape is used whenever the printer offers it, and the capabilities are read again
        // because the imageable area depends on the ticket's orientation.
        if (printCapabilities.PageOrientationCapability.Contains(PageOrientation.Landscape))
        {
          printDialog.PrintTicket.PageOrientation = PageOrientation.Landscape;
          printCapabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
        }

        // A single scale for both axes fits the element inside the imageable area without
        // distortion: for an area of 1000 by 700 and an element of 500 by 500, the ratios are 2
        // and 1.4, so the scale is 1.4.
        double scale = Math.Min(printCapabilities.PageImageableArea.ExtentWidth / visual.ActualWidth,
                                printCapabilities.PageImageableArea.ExtentHeight / visual.ActualHeight);

        // Kept so the on-screen layout can be restored after printing or after a failure.
        origTransform = visual.LayoutTransform;
        visual.LayoutTransform = new ScaleTransform(scale, scale);

        Size sz = new Size(printCapabilities.PageImageableArea.ExtentWidth, printCapabilities.PageImageableArea.ExtentHeight);
        // Measure and Arrange lay the scaled element out at the page size and imageable origin, so
        // PrintVisual captures the page layout rather than the on-screen one.
        visual.Measure(sz);
        visual.Arrange(new Rect(new Point(printCapabilities.PageImageableArea.OriginWidth, printCapabilities.PageImageableArea.OriginHeight), sz));

        printDialog.PrintVisual(visual, App.Localization.GetTranslation(Localization.Certificate.WindowTitle));

        visual.LayoutTransform = origTransform;
        // Re-runs layout so the element returns to its on-screen size within its parent.
        visual.UpdateLayout();
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Error printing certificate.", ex, EventLogEntryType.Warning);
        // A failed print restores the on-screen layout and can be tried again.
        if (origTransform != null)
        {
          visual.LayoutTransform = origTransform;
          visual.UpdateLayout();
        }
        this._certificatePrinted = false;
      }
    }

    public void CloseCertificate()
    {
      try
      {
        this.OnRequestCloseCertificate();
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for CloseCertificate in CertificateViewNodel", ex, EventLogEntryType.Warning);
      }
    }

    #region ICommandSink Members

    public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
    {
      // Defers to the CommandSink that holds the handlers registered in RegisterCommands.
      return this._commandSink.CanExecuteCommand(command, parameter, out handled);
    }

    public void ExecuteCommand(ICommand command, object parameter, out bool handled)
    {
      this._commandSink.ExecuteCommand(command, parameter, out handled);
    }

    #endregion

    #region INotifyPropertyChanged Members
    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
      {
        // Raised only when something has subscribed.
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }
}
