/*
 * Presents one user as a student entry in the teacher's student editor: name, avatar image path,
 * localized labels and a sorted, selectable list of report view models. The constructor hooks the
 * user's report and avatar change events and the current-item change of the reports' default
 * collection view, then fills the list. UpdateReports reconciles that list with the user's
 * reports. It runs at construction, on each ReportsChanged event and whenever the entry becomes
 * selected. Bindings learn of changes through PropertyChanged for Avatar and SelectedReport.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FirstKeysCore;
using FirstKeysCore.FolderList;
using FirstKeysCore.Reports;
using FirstKeysCore.Users;
using FirstKeysGui.Utils.SynchronizationContextCollection;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;

namespace FirstKeysGui.TeacherWindow.EditStudents
{
  public class StudentViewModel : INotifyPropertyChanged
  {
    #region Private Fields

    private IUser _user;
    private bool _isSelected;

    /// <summary>
    /// Its default collection view is the same object for every caller of
    /// CollectionViewSource.GetDefaultView, so the sort and current item set up here are what
    /// SelectedReport reads and what default-view bindings show.
    /// </summary>
    private SynchronizationContextCollection<ReportViewModel> _reports =
      new SynchronizationContextCollection<ReportViewModel>();

    #endregion //Private Fields

    public StudentViewModel(IUser user)
    {
      if (user == null)
      {
        throw new ArgumentNullException("user");
      }
      _user = user;
      // These handlers refresh the reports or re-notify Avatar when the user changes. They are
      // held weakly, so the longer-lived user does not keep this view model alive.
      WeakEventManager<IUser, EventArgs>.AddHandler(_user, "ReportsChanged", ReportListChanged);
      WeakEventManager<IUser, EventArgs>.AddHandler(_user, "AvatarChanged", AvatarChanged);
      CollectionViewSource.GetDefaultView(_reports).CurrentChanged += Reports_CurrentChanged;
      // Sorting happens in the view only, newest first. The collection itself keeps insertion
      // order.
      CollectionViewSource.GetDefaultView(_reports).SortDescriptions.Add(
        new SortDescription("TimestampActual", ListSortDirection.Descending));
      // Initial fill. Later refreshes come from the ReportsChanged handler and from IsSelected.
      UpdateReports();
    }

    ~StudentViewModel()
    {
      if (_user != null)
      {
        _user.ReportsChanged -= ReportListChanged;
        _user.AvatarChanged -= AvatarChanged;
      }
    }

    #region Public Properties

    public string Name
    {
      get { return _user.Name; }
    }

    public string Avatar
    {
      get
      {
        string avatarPath = Path.Combine(
          App.FolderList[FirstKeysFolderIds.AvatarsFolder], _user.AvatarFileName);
        // A missing avatar file falls back to the relative default image path instead of a broken
        // image source.
        if (File.Exists(avatarPath))
        {
          return Path.Combine(App.FolderList[FirstKeysFolderIds.AvatarsFolder], _user.AvatarFileName);
        }
        return "..\\..\\Images\\avatar.png";
      }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        // Only a real change counts, so setting true twice does not reload reports. Deselecting
        // leaves the list as it is.
        if (_isSelected != value)
        {
          _isSelected = value;
          if (value)
          {
            UpdateReports();
          }
        }
      }
    }

    public SynchronizationContextCollection<ReportViewModel> Reports
    {
      get { return _reports; }
    }
    public ReportViewModel SelectedReport
    {
      // The as-cast yields null when the view has no current item.
      get { return CollectionViewSource.GetDefaultView(_reports).CurrentItem as ReportViewModel; }
    }

    #endregion //Public Properties

    #region Localisation Properties

    /// <summary>
    /// Each label is translated again on every read.
    /// </summary>
    public string EditStudentButton
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.EditStudentButton); }
    }
    public string DeleteStudentButton
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.DeleteStudentButton); }
    }
    public string ReportsHeader
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.ReportsHeader); }
    }
    public string DateHeader
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.DateHeader); }
    }
    public string ScoreHeader
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.ScoreHeader); }
    }
    public string ExerciseColumn
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.ExerciseColumn); }
    }
    public string ActivityColumn
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.ActivityColumn); }
    }
    public string TextListColumn
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.TextListColumn); }
    }
    public string ViewCertificateButton
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.ViewCertificateButton); }
    }
    public string ViewReportButton
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.ViewReportButton); }
    }
    public string DeleteReportButton
    {
      get { return App.Localization.GetTranslation(Localization.TeacherWindow.DeleteReportButton); }
    }

    #endregion //Localisation Properties

    /// <summary>
    /// Keeps the view models of reports that still exist, so their state and the current item
    /// survive a refresh. Example: the user has reports A, B and C, and the list holds B and D. B
    /// matches and is struck from the working list, D is queued and removed, and A and C are added.
    /// </summary>
    private void UpdateReports()
    {
      IList<IReport> reports = new List<IReport>(_user.GetReports());
      // Removals are gathered first so _reports is not changed while it is being enumerated.
      IList<ReportViewModel> delReports = new List<ReportViewModel>();
      foreach (ReportViewModel report in _reports)
      {
        if (reports.Contains(report.Report))
        {
          // List.Remove drops only the first match, so a report returned twice keeps one copy and
          // gets a second view model.
          reports.Remove(report.Report);
        }
        else
        {
          delReports.Add(report);
        }
      }
      foreach (ReportViewModel report in delReports)
      {
        _reports.Remove(report);
      }
      foreach (IReport report in reports)
      {
        _reports.Add(new ReportViewModel(report));
      }
    }

    /// <summary>
    /// These handlers log failures as warnings instead of letting them propagate back into the code
    /// that raised the event.
    /// </summary>
    private void ReportListChanged(object sender, EventArgs e)
    {
      try
      {
        UpdateReports();
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for ReportListChanged in StudentViewModel", ex, EventLogEntryType.Warning);
      }
    }

    private void AvatarChanged(object sender, EventArgs e)
    {
      try
      {
        OnPropertyChanged("Avatar");
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for AvatarChanged in StudentViewModel", ex, EventLogEntryType.Warning);
      }
    }

    private void Reports_CurrentChanged(object sender, EventArgs e)
    {
      try
      {
        // The view's current item drives SelectedReport, so bindings re-read it here.
        OnPropertyChanged("SelectedReport");
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for Reports_CurrentChanged in StudentViewModel", ex, EventLogEntryType.Warning);
      }
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
