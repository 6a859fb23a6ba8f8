/*
 * Shows the app's activities as a name-sorted, selectable list and handles the create, copy, edit
 * and delete commands for them. The list mirrors App.FKCore.Activities: each Changed event
 * rebuilds every item and then reselects the previous activity by name. Selection lives only in
 * the default collection view, not in a field, so IsActivitySelected and SelectedActivityName both
 * read the view's CurrentItem. Commands are registered with a CommandSink in the constructor, and
 * the ICommandSink methods forward to it. Editing works on a duplicate shown in a modal editor
 * window held in a static field, and the original is renamed and replaced only after a save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VMCommanding;

using FirstKeysCore.Activities;
using FirstKeysGui.ActivityEditor;
using FirstKeysGui.Localization;
using FirstKeysGui.Utils.InputBox;
using System.ComponentModel;

namespace FirstKeysGui.TeacherWindow.EditActivities
{
    /// <summary>
    /// The view model is itself the item collection, so bound list controls see the
    /// ActivityListItemViewModel items directly and share its default view.
    /// </summary>
    public class EditActivitiesViewModel : ObservableCollection<ActivityListItemViewModel>, ICommandSink
    {
        #region Constructor

        public EditActivitiesViewModel()
        {
            // Subscribing and then calling the handler with null arguments fills the list once at
            // start; the handler ignores both arguments.
            App.FKCore.Activities.Changed += ActivitiesChanged;
            ActivitiesChanged(null, null);
            // Sorting and currency are set on the default view, which is the one bound controls
            // use, so the sort on each item's Name applies to the displayed list.
            CollectionViewSource.GetDefaultView(this).SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            CollectionViewSource.GetDefaultView(this).CurrentChanged += Activities_CurrentChanged;
            // Clearing the current item makes the page start with nothing selected, so
            // IsActivitySelected is false at first.
            CollectionViewSource.GetDefaultView(this).MoveCurrentTo(null);
            RegisterCommands();
        }

        ~EditActivitiesViewModel()
        {
            // App.FKCore is checked because the finalizer can run when it is already null, and
            // dereferencing it would throw.
            if (App.FKCore != null)
            {
                App.FKCore.Activities.Changed -= ActivitiesChanged;
            }
            UnRegisterCommands();
        }

        #endregion

        #region Public Properties

        public bool IsActivitySelected
        {
            get
            {
                return (CollectionViewSource.GetDefaultView(this).CurrentItem != null);
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Returns null when nothing is selected. Callers use the name, not the item, to remember a
        /// selection, because every rebuild replaces all items with new view models.
        /// </summary>
        private string SelectedActivityName
        {
            get
            {
                var itemViewModel = CollectionViewSource.GetDefaultView(this).CurrentItem as ActivityListItemViewModel;
                return ((itemViewModel != null) ? itemViewModel.Name : null);
            }
        }

        #endregion

        #region Public View State

        public string NewActivityButton
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.NewActivityButton); }
        }

        public string SelectActivityButton
        {
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.SelectActivityButton); }
        }
        #endregion

        #region Data Methods

        /// <summary>
        /// A null or empty name, or a name with no match, leaves the current selection unchanged.
        /// Matching is exact and case-sensitive, and the first match wins.
        /// </summary>
        private void SelectActivity(string activityName)
        {
            if (String.IsNullOrEmpty(activityName))
            {
                return;
            }

            ActivityListItemViewModel activity = this.FirstOrDefault(item => item.Name == activityName);
            if (activity != null)
            {
                CollectionViewSource.GetDefaultView(this).MoveCurrentTo(activity);
            }
        }

        #endregion

        #region Commands

        #region ICommandSink Methods

        private void RegisterCommands()
        {
            // Each parameter is cast with as string, so a non-string parameter reaches the methods
            // as null.
            _commandSink.RegisterCommand(EditActivityCommand,
                param => CanEditActivity,
                param => EditActivity(param as string));

            _commandSink.RegisterCommand(CopyActivityCommand,
                param => CanCopyActivity(param as string),
                param => CopyActivity(param as string));

            _commandSink.RegisterCommand(DeleteActivityCommand,
                param => CanDeleteActivity,
                param => DeleteActivity(param as string));

            // Creating ignores the parameter and is always enabled.
            _commandSink.RegisterCommand(CreateActivityCommand,
                param => true,
                param => CreateActivity());
        }

        private void UnRegisterCommands()
        {
            // _commandSink is readonly and set at construction, but the finalizer calls this
            // method, so the null check keeps it from throwing.
            if (_commandSink == null)
            {
                return;
            }
            _commandSink.UnregisterCommand(DeleteActivityCommand);
            _commandSink.UnregisterCommand(CopyActivityCommand);
            _commandSink.UnregisterCommand(EditActivityCommand);
            _commandSink.UnregisterCommand(CreateActivityCommand);
        }

        #endregion

        #region CreateActivityCommand

        /// <summary>
        /// The command objects are static, so every instance registers handlers for the same
        /// commands.
        /// </summary>
        public static readonly RoutedCommand CreateActivityCommand = new RoutedCommand();

        /// <summary>
        /// Flow: ask for a name, validate it, create and add the activity, select it, then open the
        /// editor. If the editor is cancelled or fails, the new activity is removed again and the
        /// old selection is restored, so a cancelled create leaves no trace.
        /// </summary>
        public void CreateActivity()
        {
            IActivity newActivity = null;
            try
            {
                // Captured before Add, because the new activity is selected afterwards and the
                // earlier selection would otherwise be lost.
                var oldSelectedActivity = SelectedActivityName;
                string activityName = App.Localization.GetTranslation(Localization.Activities.NewActivityDefault);
                if (InputBox.ShowDialog(App.Localization.GetTranslation(Localization.Activities.NewActivityPrompt), App.Localization.GetTranslation(Localization.Activities.NewActivityTitle), ref activityName) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // The same name check as copy and rename, before anything is added.
                if (!App.FKCore.Activities.IsNameValid(activityName))
                {
                    MessageBox.Show(App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNamePrompt), App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNameTitle), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                
                newActivity = App.FKCore.Activities.CreateNew();
                // The name is set before Add, so SelectActivity can find the new item under that
                // name once the list shows it.
                newActivity.Name = activityName;
                App.FKCore.Activities.Add(newActivity);
                SelectActivity(activityName);
                // EditActivity returns false on cancel, on failure to open the window and on
                // failure to save, and each of these undoes the create.
                if (!EditActivity(newActivity))
                {
                    App.FKCore.Activities.Remove(newActivity);
                    SelectActivity(oldSelectedActivity);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is logged as an error and reported with a
                // generic creation message.
                FirstKeysCore.ErrorLog.WriteEntry("Error creating activity.", ex, EventLogEntryType.Error);
                MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCreatingActivity), App.Localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK);
            }
        }

        #endregion

        #region CopyActivityCommand

        public static readonly RoutedCommand CopyActivityCommand = new RoutedCommand();

        /// <summary>
        /// True only for a non-empty name that the collection contains; any exception counts as
        /// disabled and is logged as a warning.
        /// </summary>
        public bool CanCopyActivity(string activityName)
        {
            try
            {
                return !string.IsNullOrEmpty(activityName) && App.FKCore.Activities.ContainsName(activityName);
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CanCopyActivity for EditActivitiesViewModel", ex, EventLogEntryType.Warning);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when a duplicate under a new name has been added and selected. Returns
        /// false for an empty name, an unknown name, a cancelled dialog, an unchanged name, an
        /// invalid name or a failed duplicate, with a message only for the unknown, invalid and
        /// duplicate cases.
        /// </summary>
        public bool CopyActivity(string activityName)
        {
            try
            {
                // The thrown exception is caught by the outer handler at the end, so an empty name
                // yields false with only a log entry.
                if (string.IsNullOrEmpty(activityName)) throw new ArgumentNullException("activityName");
                if (!App.FKCore.Activities.ContainsName(activityName))
                {
                    FirstKeysCore.ErrorLog.WriteEntry("Error copying activity - name not found.", EventLogEntryType.Warning);
                    MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCopyingActivity), App.Localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                var activity = default(IActivity);
                try
                {
                    activity = App.FKCore.Activities[activityName];
                }
                catch (Exception ex)
                {
                    FirstKeysCore.ErrorLog.WriteEntry("Error copying activity - activity could not be located.", ex, EventLogEntryType.Warning);
                    MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCopyingActivity), App.Localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                // The dialog opens pre-filled with the source name.
                string newName = activityName;
                if (InputBox.ShowDialog(App.Localization.GetTranslation(Localization.Activities.CopyActivityPrompt), App.Localization.GetTranslation(Localization.Activities.CopyActivityTitle), ref newName) != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                // Keeping the source name counts as cancelling, with no invalid-name message.
                if (newName == activityName)
                {
                    return false;
                }
                if (!App.FKCore.Activities.IsNameValid(newName))
                {
                    MessageBox.Show(App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNamePrompt), App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNameTitle), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                var newActivity = default(IActivity);
                try
                {
                    newActivity = App.FKCore.Activities.Duplicate(activity);
                    // The copy is renamed before Add, so the collection never holds two activities
                    // under the source name.
                    newActivity.Name = newName;
                    App.FKCore.Activities.Add(newActivity);
                }
                catch (Exception ex)
                {
                    FirstKeysCore.ErrorLog.WriteEntry("Error copying activity - activity could not be duplicated.", ex, EventLogEntryType.Warning);
                    MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCopyingActivity), App.Localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                SelectActivity(newName);
                return true;
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for CopyActivity in EditActivitiesViewModel", ex, EventLogEntryType.Warning);
                return false;
            }
        }

        #endregion

        #region EditActivityCommand

        public static readonly RoutedCommand EditActivityCommand = new RoutedCommand();

        /// <summary>
        /// One editor window is shared by all instances, because the EditActivity overloads that
        /// use it are static.
        /// </summary>
        static ActivityEditorWindow _activityEditorWindow = null;

        /// <summary>
        /// Always enabled. A missing or unknown name is handled at execution time:
        /// EditActivity(string) catches the failed lookup, logs it and returns false.
        /// </summary>
        public bool CanEditActivity
        {
            get
            {
                return true;
            }
        }

        public static bool EditActivity(string activityName)
        {
            try
            {
                return EditActivity(App.FKCore.Activities[activityName]);
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for EditActivity in EditActivitiesViewModel", ex, EventLogEntryType.Warning);
                return false;
            }
        }

        /// <summary>
        /// Edits a duplicate, so the original is untouched until a valid save. Returns true only
        /// when the editor was saved and the result was written back. If the name is rejected, the
        /// loop reopens the editor with the same view model and duplicate. Only the name is reset,
        /// so the user's other edits carry over.
        /// </summary>
        public static bool EditActivity(IActivity activity)
        {
            if (activity == null) throw new ArgumentNullException("activity");

            IActivity tempActivity = App.FKCore.Activities.Duplicate(activity);

            var viewModel = new ActivityEditorViewModel(tempActivity);

            while (true)
            {
                // A window left from an earlier pass or call is closed and released before a new
                // one is created.
                if (_activityEditorWindow != null)
                {
                    CloseActivityEditorWindow();
                }

                try
                {
                    _activityEditorWindow = new ActivityEditorWindow();
                    _activityEditorWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    _activityEditorWindow.DataContext = viewModel;
                }
                catch (Exception ex)
                {
                    FirstKeysCore.ErrorLog.WriteEntry("Failed to open activity editor window.", ex, EventLogEntryType.Error);
                    return false;
                }

                bool? isSaved = _activityEditorWindow.ShowDialog();
                // ShowDialog blocks until the window closes. Null and false both mean not saved,
                // and then nothing is written back.
                if (isSaved == false || !isSaved.HasValue)
                {
                    return false;
                }

                // Accepted when the name is unchanged or passes IsNameValid. Example: renaming
                // "Letters" to a name IsNameValid rejects shows the message, resets the name to
                // "Letters" and reopens the editor with the other changes kept.
                if (activity.Name == tempActivity.Name || App.FKCore.Activities.IsNameValid(tempActivity.Name))
                {
                    break;
                }
                MessageBox.Show(App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNamePrompt), App.Localization.GetTranslation(FirstKeysGui.Localization.General.InvalidNameTitle), MessageBoxButton.OK);
                tempActivity.Name = activity.Name;
            }
            
            try
            {
                // Rename runs before Replace, and only when the name differs. Equals here is
                // ordinal and case-sensitive, so a change only in letter case still counts as a
                // rename.
                if (!tempActivity.Name.Equals(activity.Name))
                {
                    App.FKCore.Activities.Rename(activity, tempActivity.Name);
                }
                
                App.FKCore.Activities.Replace(activity, tempActivity);
            }
            catch (Exception ex)
            {
                // If Rename succeeded but Replace throws, the rename stays; the method reports
                // failure and returns false.
                FirstKeysCore.ErrorLog.WriteEntry("Failed to save activity after editing.", ex, EventLogEntryType.Error);
                MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorSavingActivity), App.Localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes the window, detaches its view model and clears the field. The null check means
        /// calling it again does nothing.
        /// </summary>
        private static void CloseActivityEditorWindow()
        {
            if (_activityEditorWindow == null)
            {
                return;
            }
            _activityEditorWindow.Close();
            _activityEditorWindow.DataContext = null;
            _activityEditorWindow = null;
        }

        #endregion

        #region DeleteActivityCommand

        public static readonly RoutedCommand DeleteActivityCommand = new RoutedCommand();

        public bool CanDeleteActivity
        {
            get
            {
                return true;
            }
        }

        public void DeleteActivity(string activityName)
        {
            try
            {
                // A failed lookup by name is caught here and only logged; the user sees no
                // message.
                DeleteActivity(App.FKCore.Activities[activityName]);
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for DeleteActivity in EditActivitiesViewModel", ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// A null activity is logged and ignored without prompting.
        /// </summary>
        public void DeleteActivity(FirstKeysCore.Activities.IActivity activity)
        {
            if (activity == null)
            {
                FirstKeysCore.ErrorLog.WriteEntry("DeleteActivity failed: no activity specified.", EventLogEntryType.Warning);
                return;
            }
            // The prompt includes the activity name and defaults to No. Only an explicit Yes goes
            // on to remove the activity.
            if (MessageBox.Show(App.Localization.GetTranslation(Activities.DeleteActivityPrompt, activity.Name), App.Localization.GetTranslation(Activities.DeleteActivityTitle), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                !=
                MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                App.FKCore.Activities.Remove(activity);
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Failed to delete activity.", ex, EventLogEntryType.Error);
                MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorDeletingActivity), App.Localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK);
            }
        }

        #endregion

        #endregion

        #region Event Handlers

        #region Data Events

        /// <summary>
        /// Rebuilds all items from the core collection, then restores the selection by name. If no
        /// item still has the old name, for example after that activity was renamed or deleted, the
        /// selection is not restored. Exceptions are logged, and the list may then be partly
        /// filled.
        /// </summary>
        private void ActivitiesChanged(object sender, EventArgs e)
        {
            try
            {
                var oldSelectedItem = SelectedActivityName;
                Clear();
                foreach (IActivity activity in App.FKCore.Activities)
                {
                    Add(new ActivityListItemViewModel(activity));
                }
                SelectActivity(oldSelectedItem);
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for ActivitiesChanged in EditActivitiesViewModel", ex, EventLogEntryType.Warning);
            }
        }

        #endregion

        #region View Events

        private void Activities_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // ObservableCollection's protected OnPropertyChanged is used so bindings on
                // IsActivitySelected refresh whenever the current item changes.
                OnPropertyChanged(new PropertyChangedEventArgs("IsActivitySelected"));
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for Activities_CurrentChanged in EditActivitiesViewModel", ex, EventLogEntryType.Warning);
            }
        }

        #endregion

        #endregion

        #region ICommandSink Members

        /// <summary>
        /// Holds the command-to-delegate registrations made in RegisterCommands; the two
        /// ICommandSink methods below only forward to it.
        /// </summary>
        readonly CommandSink _commandSink = new CommandSink();

        /// <summary>
        /// handled tells the routing caller whether the sink knew the command, so unregistered
        /// commands can keep routing elsewhere.
        /// </summary>
        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            return _commandSink.CanExecuteCommand(command, parameter, out handled);
        }

        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            _commandSink.ExecuteCommand(command, parameter, out handled);
        }

        #endregion
    }
}
