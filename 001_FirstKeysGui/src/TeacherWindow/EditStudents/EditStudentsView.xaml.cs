/*
 * Backs the teacher's student-management screen. EditStudentsViewModel is an observable collection
 * of StudentViewModel that mirrors App.FKCore.Users: it rebuilds itself whenever the users'
 * Changed event fires, sorts by Name through its default collection view, and keeps the selected
 * student by name across rebuilds. Six routed commands are registered with a CommandSink, and the
 * view reaches them through the ICommandSink members. Those commands add, delete and edit
 * students, open certificate and report windows, and delete reports for the selected student.
 * Editing works on a duplicate user shown in one static editor window, and the duplicate replaces
 * the original only after a valid save. ReportViewModel formats one report's time and star counts
 * for display.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace FirstKeysGui.TeacherWindow.EditStudents {
    /// <summary>
    /// Interaction logic for EditStudentsView.xaml
    /// </summary>
    public partial class EditStudentsView : UserControl {
        public EditStudentsView() {
            InitializeComponent();
        }
    }

    //////////////////////////////////////////////////////////////////////
    // Class: EditStudentsViewModel
    //////////////////////////////////////////////////////////////////////
    public class EditStudentsViewModel : System.Collections.ObjectModel.ObservableCollection<StudentViewModel>, VMCommanding.ICommandSink {
        // Commands
        public static readonly System.Windows.Input.RoutedCommand AddStudentCommand = new System.Windows.Input.RoutedCommand();
        /// <summary>
        /// Each command is bound to its CanExecute/Execute pair in RegisterCommands; being static,
        /// the same command objects are shared by every instance.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand DeleteStudentCommand = new System.Windows.Input.RoutedCommand();
        public static readonly System.Windows.Input.RoutedCommand ViewCertificateCommand = new System.Windows.Input.RoutedCommand();
        public static readonly System.Windows.Input.RoutedCommand ViewReportCommand = new System.Windows.Input.RoutedCommand();
        public static readonly System.Windows.Input.RoutedCommand DeleteReportCommand = new System.Windows.Input.RoutedCommand();
        public static readonly System.Windows.Input.RoutedCommand EditStudentCommand = new System.Windows.Input.RoutedCommand();

        /// <summary>
        /// Static, so at most one editor window is tracked across all instances; EditStudent closes
        /// any leftover before opening a new one.
        /// </summary>
        private static FirstKeysGui.StudentEditor.StudentEditorWindow _studentEditorWindow = null;
        /// <summary>
        /// Kept in a field so CertificateViewModel_CloseCertificate can reach the dialog that is
        /// currently open.
        /// </summary>
        private System.Windows.Window _certificateWindow;
        private System.Windows.Window _reportWindow;

        /// <summary>
        /// Holds the command-to-delegate map that CanExecuteCommand and ExecuteCommand forward to.
        /// </summary>
        private readonly VMCommanding.CommandSink _commandSink = new VMCommanding.CommandSink();

        /// <summary>
        /// Bound to the add-student text box; CanAddStudent validates this value and AddStudent
        /// uses it as the new name.
        /// </summary>
        private string _newStudentName = string.Empty;

        //==============================================================
        // Constructor

        public EditStudentsViewModel() {
            // The sort is added before the list is filled, so the view presents students ordered
            // by Name from the first fill onward.
            CollectionViewSource.GetDefaultView(this).SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            App.FKCore.Users.Changed += new EventHandler(UserNamesChanged);
            // Performs the first fill by hand; the Changed subscription above only covers later
            // changes.
            UserNamesChanged(null, null);
            // Subscribed after the first fill, so that fill does not go through
            // Students_CurrentChanged.
            CollectionViewSource.GetDefaultView(this).CurrentChanged += Students_CurrentChanged;

            RegisterCommands();
        }

        /// <summary>
        /// Detaches from the users' Changed event and the command sink; the App.FKCore check avoids
        /// a dereference if the core is already gone.
        /// </summary>
        ~EditStudentsViewModel() {
            if (App.FKCore != null) {
                App.FKCore.Users.Changed -= new EventHandler(UserNamesChanged);
            }

            this.UnRegisterCommands();
        }

        //==============================================================
        // Coordinating properties and methods for the view to use

        public bool IsStudentSelected {
            // Reads the selection from the default collection view, the same view that sorting and
            // SelectStudent use.
            get { return (CollectionViewSource.GetDefaultView(this).CurrentItem != null); }
        }

        // For adding a new student
        public string NewStudentName {
            get {
                return _newStudentName;
            }

            set {
                // Only a real change notifies; the extra "CanAddStudent" notification is raised
                // because add-ability depends on this name.
                if (_newStudentName != value) {
                    _newStudentName = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NewStudentName"));
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CanAddStudent"));
                }
            }
        }

        // Presentation properties
        public string AddStudentTitle {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.AddStudentTitle); }
        }

        public string AddStudentButton {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.AddStudentButton); }
        }

        public string ViewDetailButton {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.ViewDetailButton); }
        }

        //==============================================================
        // Private class methods

        private void SelectStudent(string studentName) {
            // Null or empty names leave the current selection as it is.
            if (string.IsNullOrEmpty(studentName)) {
                return;
            }

            var studentToSelect =
                    this.FirstOrDefault(item => item.Name == studentName);

            // When no student has that name, for example because it was deleted, the previous
            // current item is left unchanged.
            if (studentToSelect != null) {
                CollectionViewSource.GetDefaultView(this).MoveCurrentTo(studentToSelect);
            }
        }

        //==============================================================
        // Event handlers

        private void UserNamesChanged(object sender, System.EventArgs e) {
            try {
                string userToMaintainSelection = null;

                // The name is captured before Clear, because clearing the collection drops the
                // current item.
                if (this.IsStudentSelected) {
                    userToMaintainSelection = ((StudentViewModel)CollectionViewSource.GetDefaultView(this).CurrentItem).Name;
                }

                // Empty the current list
                this.Clear();

                // Fill with up-to-date users
                foreach (FirstKeysCore.Users.IUser student in App.FKCore.Users) {
                    this.Add(new StudentViewModel(student));
                }

                // Reselection goes by name, since every StudentViewModel is new after the rebuild;
                // exceptions below are logged and swallowed so the event source is not disturbed.
                if (userToMaintainSelection != null) {
                    this.SelectStudent(userToMaintainSelection);
                }
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for UserNamesChanged in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        private void Students_CurrentChanged(object sender, EventArgs e) {
            try {
                // Both notifications follow the current item, since the selection decides whether
                // a student is selected and editable.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsStudentSelected"));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CanEditStudent"));
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for Students_CurrentChanged in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        //==============================================================
        // Commanding for view to call

        private void RegisterCommands() {
            // Parameters are converted with "as", so a parameter of the wrong type becomes null,
            // and each Can method returns false for null; AddStudent ignores its parameter and
            // uses NewStudentName.
            _commandSink.RegisterCommand(
                AddStudentCommand,
                param => this.CanAddStudent(),
                param => this.AddStudent());

            _commandSink.RegisterCommand(
                DeleteStudentCommand,
                param => this.CanDeleteStudent(param as string),
                param => this.DeleteStudent(param as string));

            _commandSink.RegisterCommand(
                ViewCertificateCommand,
                param => this.CanViewCertificate(param as ReportViewModel),
                param => this.ViewCertificate(param as ReportViewModel));

            _commandSink.RegisterCommand(
                ViewReportCommand,
                param => this.CanViewReport(param as ReportViewModel),
                param => this.ViewReport(param as ReportViewModel));

            _commandSink.RegisterCommand(
                DeleteReportCommand,
                param => this.CanDeleteReport(param as ReportViewModel),
                param => this.DeleteReport(param as ReportViewModel));

            _commandSink.RegisterCommand(
                EditStudentCommand,
                param => this.CanEditStudent(param as string),
                param => this.EditStudent(param as string));
        }

        private void UnRegisterCommands() {
            if (_commandSink == null) {
                return;
            }

            // Removes the same six commands that RegisterCommands added.
            _commandSink.UnregisterCommand(EditStudentsViewModel.AddStudentCommand);
            _commandSink.UnregisterCommand(EditStudentsViewModel.DeleteStudentCommand);
            _commandSink.UnregisterCommand(EditStudentsViewModel.ViewCertificateCommand);
            _commandSink.UnregisterCommand(EditStudentsViewModel.ViewReportCommand);
            _commandSink.UnregisterCommand(EditStudentsViewModel.DeleteReportCommand);
            _commandSink.UnregisterCommand(EditStudentsViewModel.EditStudentCommand);
        }

        public bool CanAddStudent() {
            try {
                // Any failure in validation counts as "cannot add" instead of propagating to the
                // command system.
                return App.FKCore.Users.IsNameValid(_newStudentName);
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanAddStudent in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        public void AddStudent() {
            try {
                FirstKeysCore.Users.IUser user = App.FKCore.Users.CreateNew();
                // Selection runs before NewStudentName is cleared, because it looks the new
                // student up by that name.
                user.Name = this.NewStudentName;
                App.FKCore.Users.Add(user);
                this.SelectStudent(this.NewStudentName);
                this.NewStudentName = string.Empty;
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for AddStudent in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public bool CanDeleteStudent(string userName) {
            try {
                // A null name, which includes a non-string command parameter, disables the delete
                // command.
                if (userName == null) {
                    return false;
                }

                return App.FKCore.Users.ContainsName(userName);
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanDeleteStudent in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        public void DeleteStudent(string userName) {
            try {
                if (userName == null) {
                    // These checks throw inside the try, so a bad argument is logged by the catch
                    // below and does not propagate.
                    throw new System.ArgumentNullException("userName");
                }

                if (!App.FKCore.Users.ContainsName(userName)) {
                    throw new System.ArgumentException("Cannot delete user that does not exist.", "userName");
                }

                // Confirm deleting student
                string prompt = App.Localization.GetTranslation(FirstKeysGui.Localization.Users.DeleteUserPrompt, userName);
                string title = App.Localization.GetTranslation(FirstKeysGui.Localization.Users.DeleteUserTitle);

                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(
                    prompt,
                    title,
                    System.Windows.MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    System.Windows.MessageBoxResult.No);
                // The dialog defaults to No, so only an explicit Yes removes the student; the user
                // object is found by name through the users indexer.
                if (result == System.Windows.MessageBoxResult.Yes) {
                    App.FKCore.Users.Remove(App.FKCore.Users[userName]);
                }
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for DeleteStudent in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public bool CanViewCertificate(ReportViewModel selectedReportViewModel) {
            try {
                // Only the report is checked here; the selected student is read when the command
                // runs.
                return (selectedReportViewModel != null);
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanViewCertificate in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        public void ViewCertificate(ReportViewModel selectedReportViewModel) {
            try {
                if (selectedReportViewModel == null) {
                    throw new System.ArgumentNullException("selectedReportViewModel");
                }

                // The certificate uses the current student's name; with no current item the cast
                // gives null, reading Name throws, and the catch logs it.
                string userName = ((StudentViewModel)CollectionViewSource.GetDefaultView(this).CurrentItem).Name;

                _certificateWindow = new System.Windows.Window();
                _certificateWindow.Title = App.Localization.GetTranslation(FirstKeysGui.Localization.Certificate.WindowTitle);

                // The Viewbox scales the certificate view to fill the maximized window, which
                // cannot be resized.
                var viewbox = new System.Windows.Controls.Viewbox();
                viewbox.Child = new FirstKeysGui.Certificate.CertificateView();
                _certificateWindow.Content = viewbox;

                FirstKeysGui.Certificate.CertificateViewModel certificateVM =
                        new FirstKeysGui.Certificate.CertificateViewModel(userName, selectedReportViewModel.Report);
                // Lets the certificate view model close its own window through
                // CertificateViewModel_CloseCertificate.
                certificateVM.RequestCloseCertificate += this.CertificateViewModel_CloseCertificate;
                _certificateWindow.DataContext = certificateVM;
                _certificateWindow.WindowState = System.Windows.WindowState.Maximized;
                _certificateWindow.ResizeMode = System.Windows.ResizeMode.NoResize;
                // ShowDialog blocks until the window closes, so the unsubscribe below runs only
                // after that.
                _certificateWindow.ShowDialog();

                // Since this is modal, the view model should be out of scope at this point.
                // However, if this view was changed to be non-modal, then this cleanup would be necessary.
                certificateVM.RequestCloseCertificate -= this.CertificateViewModel_CloseCertificate;
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for ViewCertificate in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        private void CertificateViewModel_CloseCertificate(object sender, EventArgs e) {
            try {
                if (_certificateWindow != null) {
                    // Setting DialogResult on a window opened with ShowDialog closes it; the null
                    // check covers a request arriving when no certificate window exists.
                    _certificateWindow.DialogResult = false; // close Certificate window
                }
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CertificateViewModel_CloseCertificate in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public bool CanViewReport(ReportViewModel selectedReportViewModel) {
            try {
                return (selectedReportViewModel != null);
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanViewReport in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        public void ViewReport(ReportViewModel selectedReportViewModel) {
            try {
                if (selectedReportViewModel == null) {
                    throw new System.ArgumentNullException("selectedReportViewModel");
                }

                // Same source of the student name as ViewCertificate; this window has no close
                // hook and is closed by the user.
                string userName = ((StudentViewModel)CollectionViewSource.GetDefaultView(this).CurrentItem).Name;

                _reportWindow = new System.Windows.Window();
                _reportWindow.Title = App.Localization.GetTranslation(FirstKeysGui.Localization.Reports.WindowTitle);
                _reportWindow.Content = new FirstKeysGui.DetailedReport.DetailedReportView();

                FirstKeysGui.DetailedReport.DetailedReportViewModel detailedReportVM =
                        new FirstKeysGui.DetailedReport.DetailedReportViewModel(userName, selectedReportViewModel.Report);
                _reportWindow.DataContext = detailedReportVM;
                // Modal, so the teacher cannot act on the student list while the report is open.
                _reportWindow.ShowDialog();
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for ViewReport in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public bool CanDeleteReport(ReportViewModel selectedReportViewModel) {
            try {
                return (selectedReportViewModel != null);
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanDeleteReport in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        public void DeleteReport(ReportViewModel selectedReportViewModel) {
            try {
                if (selectedReportViewModel == null) {
                    throw new System.ArgumentNullException("selectedReportViewModel");
                }

                // Confirm deleting report
                string prompt = App.Localization.GetTranslation(FirstKeysGui.Localization.Reports.DeleteReportPrompt);
                string title = App.Localization.GetTranslation(FirstKeysGui.Localization.Reports.DeleteReportTitle);

                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(
                    prompt,
                    title,
                    System.Windows.MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    System.Windows.MessageBoxResult.No);
                if (result == System.Windows.MessageBoxResult.Yes) {
                    // The current student is read only after the teacher confirms, and the report
                    // is deleted from that user's record.
                    string userName = ((StudentViewModel)CollectionViewSource.GetDefaultView(this).CurrentItem).Name;

                    App.FKCore.Users[userName].DeleteReport(selectedReportViewModel.Report);

                    // No further changes....the view should be getting updates through the collection change mechanism...
                }
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for DeleteReport in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public bool CanEditStudent(string userName) {
            try {
                if (userName == null) {
                    return false;
                }

                // Unknown names disable editing, which keeps EditStudent's indexer lookup to
                // existing users.
                if (!App.FKCore.Users.ContainsName(userName)) {
                    return false;
                }

                return true;
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanEditStudent in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        public void EditStudent(string userName) {
            try {
                // The static overload returns either the saved copy or the unchanged original, and
                // its Name is then used to restore the selection.
                FirstKeysCore.Users.IUser newStudent = EditStudent(App.FKCore.Users[userName]);
                this.SelectStudent(newStudent.Name);
                // Rebuilds the list explicitly; the rebuild keeps the selection just made, because
                // it reselects by name.
                this.UserNamesChanged(null, null);

                // No need to raise UsersListChanged event - that will happen through the collection changed mechanism
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for EditStudent in EditStudentsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        //==============================================================
        // Static methods

        public static FirstKeysCore.Users.IUser EditStudent(FirstKeysCore.Users.IUser student) {
            // Called with the user looked up by name; a null student is rejected before any window
            // opens.
            if (student == null) {
                throw new ArgumentNullException("student");
            }

            // All edits go to this duplicate, so cancelling or a failed save leaves the original
            // user untouched.
            FirstKeysCore.Users.IUser editStudent = App.FKCore.Users.Duplicate(student);
            FirstKeysGui.StudentEditor.StudentEditorViewModel viewModel = new FirstKeysGui.StudentEditor.StudentEditorViewModel(editStudent);

            while (true) {
                // Each pass builds a fresh window, since a closed WPF window cannot be shown
                // again; any window left from before is closed first.
                if (_studentEditorWindow != null) {
                    CloseStudentEditorWindow();
                }

                try {
                    // If building the window fails, the error is logged and the original is
                    // returned without an edit.
                    _studentEditorWindow = new FirstKeysGui.StudentEditor.StudentEditorWindow();
                    _studentEditorWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    _studentEditorWindow.DataContext = viewModel;
                } catch (Exception ex) {
                    FirstKeysCore.ErrorLog.WriteEntry("Failed to open student editor window.", ex, System.Diagnostics.EventLogEntryType.Error);
                    return student;  // return the original student...
                }

                // ShowDialog returns true only on an accepted dialog; false or null counts as
                // cancel and returns the original.
                if (_studentEditorWindow.ShowDialog() != true) {
                    return student; // return the original student...
                }

                // Any broken rules preventing save?
                if ((student.Name == editStudent.Name) || App.FKCore.Users.IsNameValid(editStudent.Name)) {
                    // The save goes ahead when the name is unchanged or is accepted as a valid new
                    // name; otherwise the loop reopens the editor with the same view model, so
                    // other edits are kept.
                    break;
                }

                // Rules are broken...show a message
                System.Windows.MessageBox.Show(
                    App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNamePrompt),
                    App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNameTitle),
                    System.Windows.MessageBoxButton.OK);
                // Resets the copy to the original name, so the reopened editor starts from a name
                // that passes the unchanged-name check.
                editStudent.Name = student.Name; // something that's okay...
            }

            try {
                // Holds the edited name, which is restored after Replace; e.g. "Ann" edited to
                // "Anna" stores "Anna" here.
                string originalName = editStudent.Name;
                editStudent.Name = student.Name;
                // The copy takes the original name first so Replace swaps it in under the existing
                // name; in the example the copy is "Ann" at this point.
                App.FKCore.Users.Replace(student, editStudent);

                // A rename follows only when the name was edited; in the example "Ann" differs
                // from "Anna", so the user is renamed to "Anna".
                if (editStudent.Name != originalName) {
                    App.FKCore.Users.Rename(editStudent, originalName);
                }
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("Failed to save student after editing.", ex, System.Diagnostics.EventLogEntryType.Error);
                System.Windows.MessageBox.Show(
                    App.Localization.GetTranslation(FirstKeysGui.Localization.Errors.ErrorSavingStudent),
                    App.Localization.GetTranslation(FirstKeysGui.Localization.Errors.ErrorMessageTitle),
                    System.Windows.MessageBoxButton.OK);
                return student; // return the original student...
            }

            // Returns the copy now stored in place of the original.
            return editStudent;
        }

        private static void CloseStudentEditorWindow() {
            if (_studentEditorWindow == null) {
                return;
            }

            // Closes the window, then clears its DataContext and the static field, so no later
            // call touches this window.
            _studentEditorWindow.Close();
            _studentEditorWindow.DataContext = null;
            _studentEditorWindow = null;
        }

        #region ICommandSink Members
        public bool CanExecuteCommand(System.Windows.Input.ICommand command, object parameter, out bool handled) {
            // Both ICommandSink members forward to the registered sink, which sets handled for the
            // commands it knows.
            return _commandSink.CanExecuteCommand(command, parameter, out handled);
        }

        public void ExecuteCommand(System.Windows.Input.ICommand command, object parameter, out bool handled) {
            _commandSink.ExecuteCommand(command, parameter, out handled);
        }
        #endregion
    }

    //////////////////////////////////////////////////////////////////////
    // Class: ReportViewModel
    //////////////////////////////////////////////////////////////////////
    public class ReportViewModel {
        /// <summary>
        /// Required: the constructor rejects null, so every display property can read from it.
        /// </summary>
        private FirstKeysCore.Reports.IReport _report;

        //==============================================================
        // Constructor

        public ReportViewModel(FirstKeysCore.Reports.IReport report) {
            if (report == null) {
                throw new System.ArgumentNullException("report");
            }

            _report = report;
        }

        //==============================================================
        // Properties

        public FirstKeysCore.Reports.IReport Report {
            get {
                return _report;
            }
        }

        public string TimestampDisplay {
            get {
                string datePart;
                // Compares calendar days only, so any report from today shows the localized
                // "today" text in place of a date.
                if (_report.Date.Date == DateTime.Now.Date) {
                    datePart = App.Localization.GetTranslation(FirstKeysGui.Localization.Reports.Today);
                } else {
                    // The "d" and "t" formats give the current culture's short date and short
                    // time, joined by a space below.
                    datePart = _report.Date.ToString("d");
                }

                return datePart + " " + _report.Date.ToString("t");
            }
        }

        /// <summary>
        /// The raw value, which orders reports by time, unlike the display string.
        /// </summary>
        public DateTime TimestampActual {
            get {
                return _report.Date;
            }
        }

        public string Exercise {
            get {
                return _report.ExerciseName;
            }
        }

        public string Activity {
            get {
                return _report.ActivityName;
            }
        }

        public string TextList {
            get {
                return _report.TextListName;
            }
        }

        public int Score_Black {
            get {
                // Each score getter counts the matching stars; e.g. a StarScore of Gold, Gold,
                // Black gives Score_Gold 2, Score_Black 1 and 0 for the others. The sequence is
                // enumerated again on every read.
                return _report.StarScore.Count(t => t == FirstKeysCore.Reports.Star.Black);
            }
        }

        public int Score_Bronze {
            get {
                return _report.StarScore.Count(t => t == FirstKeysCore.Reports.Star.Bronze);
            }
        }

        public int Score_Gold {
            get {
                return _report.StarScore.Count(t => t == FirstKeysCore.Reports.Star.Gold);
            }
        }

        public int Score_Silver {
            get {
                return _report.StarScore.Count(t => t == FirstKeysCore.Reports.Star.Silver);
            }
        }
    }
}
