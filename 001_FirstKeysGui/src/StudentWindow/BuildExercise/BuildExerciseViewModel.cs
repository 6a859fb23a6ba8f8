/*
 * Backs the build-exercise screen of the student window, exposing localized captions and three
 * routed commands that move the shared StudentWindowViewModel to another state. The commands are
 * registered on a private CommandSink in the constructor and unregistered in the finalizer, and
 * the ICommandSink methods pass every query and execution on to that sink. Choosing activity-first
 * or text-list-first clears both the current activity and text list selections before switching
 * screens, while going back returns to exercise selection. Errors inside the handlers are logged
 * as warnings instead of reaching the UI.
 */
using System;
using System.Windows.Input;

namespace FirstKeysGui.StudentWindow.BuildExercise
{
    public class BuildExerciseViewModel : VMCommanding.ICommandSink
    {
        #region Private Members
        /// <summary>
        /// Shared parent view model; it is not null after construction, because the constructor
        /// rejects null.
        /// </summary>
        StudentWindowViewModel _studentWindowViewModel;
        #endregion

        #region Public Commands
        /// <summary>
        /// Holds each routed command with its can-execute and execute delegates; CanExecuteCommand
        /// and ExecuteCommand defer to it.
        /// </summary>
        private readonly VMCommanding.CommandSink _commandSink = new VMCommanding.CommandSink();
        #endregion //Public Commands

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public BuildExerciseViewModel(StudentWindowViewModel studentWindowViewModel)
        {
            if (studentWindowViewModel == null) { throw new ArgumentNullException("studentWindowViewModel"); }
            _studentWindowViewModel = studentWindowViewModel;
            RegisterCommands();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~BuildExerciseViewModel()
        {
            // As a finalizer this runs only when the garbage collector collects the object, on the
            // finalizer thread and at no predictable time.
            UnRegisterCommands();
        }

        #endregion //Constructor

        #region Localization

        public string WelcomeMessage
        {
            // Each caption is looked up on every read, so it reflects the translation current at
            // that moment instead of one cached at construction.
            get { return App.Localization.GetTranslation(Localization.StudentWindow.WelcomeMessage); }
        }

        public string WindowTitle
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.WindowTitle); }
        }

        public string ActivityFirstOption
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.ActivityFirst); }
        }

        public string TextListFirstOption
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.TextListFirst); }
        }

        public string GoBackOption
        {
            get { return App.Localization.GetTranslation(Localization.StudentWindow.GoBackOption); }
        }

        #endregion //Localization

        #region Command Creation

        /// <summary>
        /// Registers the commands for BuildExercise.
        /// </summary>
        private void RegisterCommands()
        {
            FirstKeysCore.ErrorLog.WriteEntry("StudentWindow: registering BuildExerciseViewModel commands.", System.Diagnostics.EventLogEntryType.Information);

            // TextListFirst and ActivityFirst can always run; only Back asks a method, CanBack.
            _commandSink.RegisterCommand(
                TextListFirstCommand,
                param => { return true; },
                param => this.TextListFirst()
            );

            _commandSink.RegisterCommand(
                ActivityFirstCommand,
                param => { return true; },
                param => this.ActivityFirst()
            );

            _commandSink.RegisterCommand(
                BackCommand,
                param => { return CanBack(); },
                param => this.Back()
            );
        }

        /// <summary>
        /// Unregisters the commands for BuildExercise.
        /// </summary>
        private void UnRegisterCommands()
        {
            _commandSink.UnregisterCommand(TextListFirstCommand);
            _commandSink.UnregisterCommand(ActivityFirstCommand);
            _commandSink.UnregisterCommand(BackCommand);
        }

        public void ActivityFirst()
        {
            try
            {
                // Both selections are cleared before the state changes, so the next screen is
                // entered with no activity and no text list chosen.
                _studentWindowViewModel.SelectActivityViewModel.DeselectActivity();
                _studentWindowViewModel.SelectTextListViewModel.DeselectTextList();
                _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectActivity;
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for ActivityFirst in BuildExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public void TextListFirst()
        {
            try
            {
                // Same clearing as ActivityFirst; only the target state differs.
                _studentWindowViewModel.SelectActivityViewModel.DeselectActivity();
                _studentWindowViewModel.SelectTextListViewModel.DeselectTextList();
                _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectTextList;
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for TextListFirst in BuildExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public bool CanBack()
        {
            try
            {
                // Always returns true, so Back can always execute.
                return true;
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanBack in BuildExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }

            return false;
        }

        public void Back()
        {
            try
            {
                // Returns to exercise selection without clearing any selection.
                _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectExercise;
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for Back in BuildExerciseViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        #endregion //Command Creation

        #region ICommandSink Members

        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            // The sink sets handled and gives the answer; this model adds no logic of its own.
            return _commandSink.CanExecuteCommand(command, parameter, out handled);
        }

        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            _commandSink.ExecuteCommand(command, parameter, out handled);
        }

        #endregion //ICommandSink Members

        #region Command Constants

        #region Exercise Commands

        /// <summary>
        /// Static, so all instances register and unregister the same command objects.
        /// </summary>
        public static readonly RoutedCommand ActivityFirstCommand = new RoutedCommand();

        public static readonly RoutedCommand TextListFirstCommand = new RoutedCommand();

        public static readonly RoutedCommand BackCommand = new RoutedCommand();

        #endregion //Exercise Commands

        #endregion //Command Constants
    }
}
