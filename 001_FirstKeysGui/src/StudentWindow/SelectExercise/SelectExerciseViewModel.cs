/*
 * Backs the student window's exercise selection screen. The constructor subscribes to the parent
 * StudentWindowViewModel's property changes, builds a folder tree over the core's exercise root
 * with IncludeExerciseInTree as its filter, and registers three routed commands on a private
 * CommandSink. Selecting an exercise splits the tree's selected item name into a folder and an
 * exercise name, looks the exercise up and hands it to the parent to start; the other two commands
 * only change the parent's window state. A change of the parent's CurrentUser is passed on as a
 * WelcomeMessage change, and the finalizer undoes the subscription and the command registrations.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using FirstKeysCore;
using FirstKeysCore.FolderManager;

namespace FirstKeysGui.StudentWindow.SelectExercise
{
    public class SelectExerciseViewModel : INotifyPropertyChanged, VMCommanding.ICommandSink
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectExerciseViewModel(StudentWindowViewModel studentWindowViewModel)
        {
            if (studentWindowViewModel == null) { throw new ArgumentNullException("studentWindowViewModel"); }
            _studentWindowViewModel = studentWindowViewModel;
            _studentWindowViewModel.PropertyChanged += new PropertyChangedEventHandler(studentWindowViewModel_PropertyChanged);
            // The tree spans everything under the core's exercises root folder; the filter
            // assigned next is IncludeExerciseInTree.
            _treeViewModel = new FirstKeysGui.FolderTreeView.TreeViewModel<FirstKeysCore.Exercises.Exercise>(App.FKCore.ExercisesRootFolder);
            _treeViewModel.IncludeItemInTree = new FolderTreeView.IncludeItemInTree(IncludeExerciseInTree);
            RegisterCommands();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~SelectExerciseViewModel()
        {
            UnRegisterCommands();
            if (_studentWindowViewModel != null)
            {
                // A new delegate instance still removes the earlier handler, because delegates
                // compare equal when their target and method match.
                _studentWindowViewModel.PropertyChanged -= new PropertyChangedEventHandler(studentWindowViewModel_PropertyChanged);
            }
        }
        #endregion //Constructor

        #region Public Members
        /// <summary>
        /// Guests get a fixed message; other users get a translated format string filled with
        /// UserNameDisplay by string.Format. studentWindowViewModel_PropertyChanged signals a
        /// change here when CurrentUser changes.
        /// </summary>
        public string WelcomeMessage
        {
            get
            {
                if (_studentWindowViewModel.IsGuest)
                {
                    return App.Localization.GetTranslation(Localization.StudentWindow.ExerciseMessageGuest);
                }
                else
                {
                    return string.Format(App.Localization.GetTranslation(Localization.StudentWindow.ExerciseMessageOther), _studentWindowViewModel.UserNameDisplay);
                }
            }
        }

        public FirstKeysGui.FolderTreeView.TreeViewModel<FirstKeysCore.Exercises.Exercise> TreeViewModel
        {
            get
            {
                return _treeViewModel;
            }
        }

        public string StartExerciseTitle
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.StartExerciseTitle); }
        }

        public string StartExerciseButton
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.StartExerciseButton); }
        }

        public string OtherOptionsTitle
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.OtherOptionsTitle); }
        }

        public string OwnExerciseTitle
        {
            // Uses the WindowTitle translation key, the same one
            // BuildExerciseViewModel.WindowTitle reads.
            get { return App.Localization.GetTranslation(Localization.StudentWindow.WindowTitle); }
        }

        public string GoBackTitle
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.BackToStart); }
        }
        #endregion //Public Members

        #region Private Members
        /// <summary>
        /// A tree view model for the main tree.
        /// Includes all exercises that are valid.
        /// </summary>
        private readonly FirstKeysGui.FolderTreeView.TreeViewModel<FirstKeysCore.Exercises.Exercise> _treeViewModel;

        StudentWindowViewModel _studentWindowViewModel;
        #endregion

        #region Private Methods
        /// <summary>
        /// Checks to see if an exercise is to be added to the tree.
        /// </summary>
        /// <param name="item">The tree item.</param>
        /// <returns>True to include.</returns>
        private bool IncludeExerciseInTree(IFolderObject item)
        {
            // An item is kept only if it is an Exercise, its activity and its text list both
            // resolve, the activity reports at least one item with gaps for that text list, and
            // the text list's language info resolves; the first check that fails returns false.
            FirstKeysCore.Exercises.Exercise aExercise = item as FirstKeysCore.Exercises.Exercise;
            if (aExercise == null) { return false; }

            FirstKeysCore.Activities.IActivity aActivity = aExercise.GetActivity();
            FirstKeysCore.TextLists.ITextList aTextList = aExercise.GetTextList();
            if (aActivity == null || aTextList == null) { return false; }

            if (aActivity.ItemsWithGaps(aTextList) == 0) { return false; }

            if (ExerciseWindow.ExerciseViewModel.GetLanguageInfo(aTextList.LanguageInfo) == null) { return false; }

            return true;
        }
        #endregion //Private Methods

        #region Public Commands
        /// <summary>
        /// Holds each routed command with its can-execute and execute delegates; the ICommandSink
        /// members defer to it.
        /// </summary>
        private readonly VMCommanding.CommandSink _commandSink = new VMCommanding.CommandSink();
        #endregion //Public Commands

        #region Command Creation

        /// <summary>
        /// Registers the commands for selecting an exercise.
        /// </summary>
        private void RegisterCommands()
        {
            FirstKeysCore.ErrorLog.WriteEntry("StudentWindow: registering SelectExerciseViewModel commands.", System.Diagnostics.EventLogEntryType.Information);

            // Select can run only while CanSelectExercise is true; BuildExercise and ChangeUser
            // can always run.
            _commandSink.RegisterCommand(
                SelectExerciseCommand,
                param => { return this.CanSelectExercise; },
                param => this.SelectExercise()
            );

            _commandSink.RegisterCommand(
                BuildExerciseCommand,
                param => { return true; },
                param => this.BuildExercise()
            );

            _commandSink.RegisterCommand(
                ChangeUserCommand,
                param => { return true; },
                param => this.ChangeUser()
            );
        }

        /// <summary>
        /// Unregisters the commands for SelectExercise.
        /// </summary>
        private void UnRegisterCommands()
        {
            // Guard before removing the three registrations made in RegisterCommands.
            if (_commandSink == null) { return; }
            _commandSink.UnregisterCommand(SelectExerciseCommand);
            _commandSink.UnregisterCommand(BuildExerciseCommand);
            _commandSink.UnregisterCommand(ChangeUserCommand);
        }

        public bool CanSelectExercise
        {
            get
            {
                // True only when the tree's selected item is an ItemViewModel, so no selection
                // (null) gives false.
                return _treeViewModel.SelectedItem is FirstKeysGui.FolderTreeView.ItemViewModel;
            }
        }

        /// <summary>
        /// Starts an exercise.
        /// </summary>
        public void SelectExercise()
        {
            try
            {
                // The name is read as folder\exercise, e.g. "Basics\Home row" gives folder
                // "Basics" and exercise "Home row". A name with no backslash makes index [1]
                // throw, and the catch logs it, so no exercise starts.
                string name = _treeViewModel.SelectedItemName;
                string folderName = name.Split('\\')[0];
                string exerciseName = name.Split('\\')[1];
                // Indexes the root by folder name, then that folder by exercise name.
                FirstKeysCore.Exercises.Exercise anExercise = App.FKCore.ExercisesRootFolder[folderName][exerciseName];
                _studentWindowViewModel.StartExercise(anExercise);
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for SelectExercise in SelectExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public void BuildExercise()
        {
            try
            {
                // Only changes the parent's state; the parent decides what is then shown.
                _studentWindowViewModel.StudentWindowState = StudentWindowState.BuildExercise;
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for BuildExercise in SelectExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public void ChangeUser()
        {
            try
            {
                // Moves the parent back to user selection.
                _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectUser;
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for ChangeUser in SelectExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        #endregion //Command Creation

        #region Command Constants

        #region Exercise Commands

        /// <summary>
        /// Static, so all instances register and unregister the same command objects.
        /// </summary>
        public static readonly RoutedCommand SelectExerciseCommand = new RoutedCommand();

        public static readonly RoutedCommand BuildExerciseCommand = new RoutedCommand();

        public static readonly RoutedCommand ChangeUserCommand = new RoutedCommand();

        #endregion //Exercise Commands

        #endregion //Command Constants

        #region Event Handlers
        void studentWindowViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Other property names are ignored; a new CurrentUser can change both the guest
                // test and the displayed name, so WelcomeMessage is re-read.
                if (e.PropertyName == "CurrentUser") { OnPropertyChanged("WelcomeMessage"); }
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for studentWindowViewModel_PropertyChanged in SelectExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }
        #endregion //Event Handlers

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Raises the event only when a handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion //INotifyPropertyChanged Members

        #region ICommandSink Members

        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            // The sink sets handled and gives the answer; nothing is added here.
            return _commandSink.CanExecuteCommand(command, parameter, out handled);
        }

        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            _commandSink.ExecuteCommand(command, parameter, out handled);
        }

        #endregion //ICommandSink Members
    }
}
