/*
 * The constructor takes the student view model shared with the rest of the application, switches
 * it to teacher use and creates each editor view model once. All six are held in readonly fields
 * and handed out unchanged by the tab properties, so each tab keeps one instance for the life of
 * this object. The tab titles are plain getters over App.Localization and are translated on each
 * read.
 */
using System;

using FirstKeysGui.StudentWindow;
using FirstKeysGui.TeacherWindow.EditActivities;
using FirstKeysGui.TeacherWindow.EditExercises;
using FirstKeysGui.TeacherWindow.EditStudents;
using FirstKeysGui.TeacherWindow.EditTextLists;
using FirstKeysGui.TeacherWindow.Information;

namespace FirstKeysGui.TeacherWindow
{
    /// <summary>
    /// Holds one view model per tab of the teacher window. The student view model is the one App
    /// built, shown in the last tab so the teacher can try exercises.
    /// </summary>
    public class TeacherWindowViewModel
    {
        /// <summary>
        /// Kept by reference, so setting IsTeacher below also changes it for every other holder of
        /// this instance.
        /// </summary>
        private readonly StudentWindowViewModel _studentWindowViewModel;
        private readonly EditStudentsViewModel _editStudentsViewModel;
        private readonly EditActivitiesViewModel _editActivitiesViewModel;
        private readonly EditExercisesViewModel _editExercisesViewModel;
        private readonly EditTextListsViewModel _editTextListsViewModel;
        private readonly InfoViewModel _infoViewModel;

        public TeacherWindowViewModel(StudentWindowViewModel studentWindowViewModel)
        {
            // Checked first, because the next lines write to this object.
            if (studentWindowViewModel == null)
                throw new ArgumentNullException("studentWindowViewModel");

            _studentWindowViewModel = studentWindowViewModel;
            // A teacher's tries save no report.
            _studentWindowViewModel.IsTeacher = true;

            // The editors are built with no arguments and take nothing from the student view
            // model.
            _editStudentsViewModel = new EditStudentsViewModel();
            _editActivitiesViewModel = new EditActivitiesViewModel();
            _editExercisesViewModel = new EditExercisesViewModel();
            _editTextListsViewModel = new EditTextListsViewModel();
            _infoViewModel = new InfoViewModel();
        }

        #region Tab view models

        /// <summary>
        /// The same instance that was passed to the constructor, with IsTeacher already true.
        /// </summary>
        public StudentWindowViewModel StudentWindowViewModel
        {
            get { return _studentWindowViewModel; }
        }

        public EditStudentsViewModel EditStudentsViewModel
        {
            get { return _editStudentsViewModel; }
        }

        public EditActivitiesViewModel EditActivitiesViewModel
        {
            get { return _editActivitiesViewModel; }
        }

        public EditExercisesViewModel EditExercisesViewModel
        {
            get { return _editExercisesViewModel; }
        }

        public EditTextListsViewModel EditTextListsViewModel
        {
            get { return _editTextListsViewModel; }
        }

        public InfoViewModel InfoViewModel
        {
            get { return _infoViewModel; }
        }

        #endregion

        #region Tab titles

        /// <summary>
        /// No change event is raised for the titles, since the class does not implement
        /// INotifyPropertyChanged, so a new language shows only where a binding reads the title
        /// again.
        /// </summary>
        public string StudentsTab
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.StudentsTab); }
        }

        public string ActivitiesTab
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.ActivitiesTab); }
        }

        public string ExercisesTab
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.ExercisesTab); }
        }

        public string TextListsTab
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.TextListsTab); }
        }

        public string InformationTab
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.InformationTab); }
        }

        /// <summary>
        /// Titles the tab that shows StudentWindowViewModel.
        /// </summary>
        public string TryExercisesTab
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.TryExercisesTab); }
        }

        #endregion
    }
}
