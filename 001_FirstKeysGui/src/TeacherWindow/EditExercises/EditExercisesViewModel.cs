using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;

using System.Windows.Data;

using FirstKeysCore;
using FirstKeysCore.Activities;
using FirstKeysCore.Exercises;
using FirstKeysCore.FolderManager;
using FirstKeysCore.TextLists;


using FirstKeysGui.Utils;
using FirstKeysGui.Utils.InputBox;

using VMCommanding;



namespace FirstKeysGui.TeacherWindow.EditExercises
{
    using TreeViewModel = FirstKeysGui.FolderTreeView.TreeViewModel<FirstKeysCore.Exercises.Exercise>;
    using ItemViewModel = FirstKeysGui.FolderTreeView.ItemViewModel;
    using FolderViewModel = FirstKeysGui.FolderTreeView.FolderViewModel;



	//---------------------------------------------
    //---------------------------------------------
    //---------------------------------------------
	//---------------------------------------------
	public class EditExercisesViewModel : ICommandSink, INotifyPropertyChanged
	{
        // Command bindings -- extended versions of standard WPF commands.
        // These are handled by the ICommandSink interface.
        #region static RoutedCommand CreateExerciseCommand
        /// <summary>
        /// Command for creating an exercise.
        /// </summary>
        public static readonly RoutedCommand CreateExerciseCommand =
            new RoutedCommand();
        #endregion
        //..
        #region static RoutedCommand SelectTextListCommand
        /// <summary>
        /// Command for selecting the text list of an exercise.
        /// </summary>
        public static readonly RoutedCommand SelectTextListCommand =
            new RoutedCommand();
        #endregion
        //..
        #region static RoutedCommand SelectActivityCommand
        /// <summary>
        /// Command for selecting the activity of an exercise.
        /// </summary>
        public static readonly RoutedCommand SelectActivityCommand =
            new RoutedCommand();
        #endregion
        //..
        #region static RoutedCommand RenameExerciseCommand
        /// <summary>
        /// Command for renaming an exercise.
        /// </summary>
        public static readonly RoutedCommand RenameExerciseCommand =
            new RoutedCommand();
        #endregion
        //..
        #region static RoutedCommand DeleteExerciseCommand
        /// <summary>
        /// Command for deleting an exercise.
        /// </summary>
        public static readonly RoutedCommand DeleteExerciseCommand =
            new RoutedCommand();
        #endregion
        //..
        #region static RoutedCommand CreateFolderCommand
        /// <summary>
        /// Command for creating a folder.
        /// </summary>
        public static readonly RoutedCommand CreateFolderCommand =
            new RoutedCommand();
        #endregion
        //..
        #region static RoutedCommand RenameFolderCommand
        /// <summary>
        /// Command for renaming a folder.
        /// </summary>
        public static readonly RoutedCommand RenameFolderCommand =
            new RoutedCommand();
        #endregion
        //..
        #region DeleteFolderCommand
        /// <summary>
        /// Command for deleting a folder.
        /// </summary>
        public static readonly RoutedCommand DeleteFolderCommand =
            new RoutedCommand();
        #endregion
        //..
		#region private readonly CommandSink _commandSink = new CommandSink();
		/// <summary>
		/// Command sink instance for this view model.
		/// </summary>
		private readonly CommandSink _commandSink = new CommandSink();
		#endregion
        //..
        // Buffer data for exercise management
        #region public TreeViewModel TreeViewModel { get; }
        /// <summary>
        /// Holds the exercise tree.
        /// </summary>
        private TreeViewModel _treeViewModel;
        /// <summary>
        /// Gets the exercise tree.
        /// </summary>
        public TreeViewModel TreeViewModel
        {
            // The tree is created once in the constructor and this field is never reassigned.
            get { return _treeViewModel; }
        }
        #endregion
        //..
        // Controls visibility
        #region public bool IsExerciseSelected { get; }
        /// <summary>
        /// Gets if an exercise is currently selected.
        /// </summary>
        public bool IsExerciseSelected
        {
            // Exercises appear in the tree as ItemViewModel and folders as FolderViewModel. At
            // most one of these two properties is true at a time.
            get { return (_treeViewModel.SelectedItem is ItemViewModel); }
        }
        #endregion
        //..
        #region public bool IsFolderSelected { get; }
        /// <summary>
        /// Gets if a folder is currently selected.
        /// </summary>
        public bool IsFolderSelected
        {
            // This is true only for a folder node in the tree.
            get { return (_treeViewModel.SelectedItem is FolderViewModel); }
        }
        #endregion
        //..
        #region public bool IsNothingSelected { get; }
        /// <summary>
        /// Gets if nothing is currently selected.
        /// </summary>
        public bool IsNothingSelected
        {
            // When this is true, both IsExerciseSelected and IsFolderSelected are false.
            get { return _treeViewModel.SelectedItem == null; }
        }
        #endregion
        //..
        #region public ExerciseViewModel SelectedExerciseViewModel
        /// <summary>
        /// Gets the view-model of the currently selected exercise.
        /// </summary>
        public ExerciseViewModel SelectedExerciseViewModel
        {
            // This returns null when the selection is not an exercise.
            get
            {
                Exercise exercise = SelectedExercise;
                // Each read builds a new ExerciseViewModel. Every PropertyChanged raised for this
                // property therefore hands the bindings a fresh object tied to the current
                // selection.
                return exercise == null ? null : new ExerciseViewModel(exercise);
            }
        }
        #endregion
        //..
        #region public FolderDetail.FolderViewModel SelectedFolderViewModel
        /// <summary>
        /// Gets the view-model of the currently selected folder.
        /// </summary>
        public FirstKeysGui.TeacherWindow.EditExercises.FolderDetail.FolderViewModel SelectedFolderViewModel
        {
            get
            {
                // This returns null unless a folder is selected.
                if (!IsFolderSelected) return null;

                // A folder's selected name has no backslash, so the whole name is the folder name.
                return new FirstKeysGui.TeacherWindow.EditExercises.FolderDetail.FolderViewModel(_treeViewModel.SelectedItemName);
            }
        }
        #endregion
        //..
        // Direct content
        /// <summary>
        /// Gets a localized string for the new folder button.
        /// </summary>
        #region public string NewFolderButton
        public string NewFolderButton
        {
            // The debugger steps over this getter, which only fetches a localized string.
            [DebuggerStepThrough()]
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.NewFolderButton); }
        }
        #endregion
        //..
        // Direct content
        /// <summary>
        /// Gets a localized string for the new exercise button.
        /// </summary>
        #region public string NewExerciseButton
        public string NewExerciseButton
        {
            // The debugger steps over this getter, which only fetches a localized string.
            [DebuggerStepThrough()]
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.NewExerciseButton); }
        }
        #endregion
        //..
        // Direct content
        #region public string SelectExercisePrompt
        /// <summary>
        /// Gets a localized string to prompt the user 
        /// to select an exercise from the list.
        /// </summary>
        public string SelectExercisePrompt
        {
            // The debugger steps over this getter, which only fetches a localized string.
            [DebuggerStepThrough()]
            get { return App.Localization.GetTranslation(Localization.TeacherWindow.SelectExercisePrompt); }
        }
        #endregion
        //..
        #region private string CurrentFolderName
        /// <summary>
        /// Gets the name of the currently selected folder.
        /// </summary>
        private string CurrentFolderName
        {
            // The debugger steps over this getter.
            [DebuggerStepThrough()]
            get
            {
                // A selected name is either "Folder" or "Folder\Exercise". Taking the part before
                // the backslash gives the folder in both cases, for example "Unit1\Warmup" gives
                // "Unit1".
                string name = _treeViewModel.SelectedItemName;
                if (name.Contains('\\'))
                {
                    name = name.Split('\\')[0];
                }
                return name;
            }
        }
        #endregion
        //..
        #region private Exercise SelectedExercise
        /// <summary>
        /// Gets the currently selected exercise.
        /// </summary>
        private Exercise SelectedExercise
        {
            get
            {
                // A backslash in the name is what marks an exercise. A folder name has none, so it
                // yields null here instead of an exercise lookup.
                string name = _treeViewModel.SelectedItemName;
                // If the selected item isn't an exercise, we can't do this.
                if (!name.Contains('\\')) return null;

                // Both parts come from the same split, the folder name first and the exercise name
                // second.
                string folderName = name.Split('\\')[0];
                string exercisename = name.Split('\\')[1];

                // The folder is found by name under the exercise root, then the exercise by name
                // within it.
                AFolder<Exercise> afolder = App.FKCore.ExercisesRootFolder[folderName];
                return afolder[exercisename];
            }
        }
        #endregion
        //..
        #region public EditExercisesViewModel()
        //-------------------------
        public EditExercisesViewModel()
        //-------------------------
        {
            // The tree is built over the exercise root folder held by the core.
            _treeViewModel = new TreeViewModel(App.FKCore.ExercisesRootFolder);
            // Reordering must be allowed for the tree to raise ReorderItems, which moves the
            // dragged exercise between folders.
            _treeViewModel.AllowReorder = true;

            // SelectionChanged keeps the dependent properties in step with the tree. ReorderItems
            // applies drag moves to the stored folders.
            _treeViewModel.SelectionChanged += new EventHandler(SelectionChanged);
            _treeViewModel.ReorderItems += new FolderTreeView.ReorderItemsEventHandler(ReorderItems);

            // Commands are registered last, after the tree and its handlers are ready for the
            // can-execute checks.
            RegisterCommands();
        }
        #endregion
        //..
        #region ~EditExercisesViewModel()
        //-------------------------
        ~EditExercisesViewModel()
        //-------------------------
        {
            // Delegates compare equal by target and method, so a newly built delegate removes the
            // one added in the constructor.
            _treeViewModel.SelectionChanged -= new EventHandler(this.SelectionChanged);
            _treeViewModel.ReorderItems -= new FolderTreeView.ReorderItemsEventHandler(ReorderItems);

            // Commands are unregistered after the handlers are detached.
            UnRegisterCommands();
        }
        #endregion
        //..
        #region private void SelectionChanged
        /// <summary>
        /// Updates 'SelectedXXXViewModel' whenever the selection changes.
		/// Each new View-Model is a unique object.  Eventually, WPF binding will create a 'View'
		/// for this object, and it should be specific for this selection.
		/// We prefer to work with something entirely new for each selection, instead of just
		/// replacing the Model that WPF is already using, since we don't want to break that connection.
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">Any additional event arguments.</param>
        private void SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // All five properties depend only on the selection, so they are raised together.
                // This keeps the visibility flags and detail view-models consistent. A failure in
                // a handler is logged as a warning and not rethrown to the tree.
                OnPropertyChanged("IsExerciseSelected");
                OnPropertyChanged("IsFolderSelected");
                OnPropertyChanged("IsNothingSelected");
                OnPropertyChanged("SelectedExerciseViewModel");
                OnPropertyChanged("SelectedFolderViewModel");
            }
            catch (System.Exception ex)
            {
                // A failure here is logged as a warning and is not shown to the user.
                ErrorLog.WriteEntry("Unhandled exception for SelectionChanged in EditExercisesViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }
        #endregion
        //..
        #region private void ReorderItems
        /// <summary>
        /// Reorganises the internal data to reflect the treeview being reordered.
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">Any additional event arguments.</param>
        private void ReorderItems(object sender, FolderTreeView.ReorderItemsEventArgs e)
        {
            try
            {
                // Locate from item by its old location.
                AFolder<Exercise> srcFolder = App.FKCore.ExercisesRootFolder[e.SourceFolder];
                // The exercise is looked up under its old folder before the move, because after
                // the move it would no longer be found there.
                Exercise toMove = srcFolder[e.SourceItem];

                // Dragged into a new location.
                AFolder<Exercise> destFolder = App.FKCore.ExercisesRootFolder[e.DestinationFolder];
                // Target the new location.
                srcFolder.Move(toMove, destFolder);

                // Changed selected location to new location.
                _treeViewModel.SelectedItemName = e.DestinationFolder + '\\' + e.SourceItem;
            }
            catch (Exception ex)
            {
                // A failed move is logged as a warning only. No message box is shown.
                ErrorLog.WriteEntry("Unhandled exception for ReorderItems in EditExercisesViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }
        #endregion
        //..
        // Command Sink
		#region private void RegisterCommands()
		/// <summary>
		/// Register command handlers with the CommandSink instance.
		/// </summary>
		private void RegisterCommands()
		{
            // Creating an exercise needs a selection, because the target folder is taken from the
            // selected folder or from the selected exercise's folder.
            _commandSink.RegisterCommand(
                    CreateExerciseCommand,
                    param => !IsNothingSelected,
					param => CreateExercise());
            // The exercise-only commands are enabled only while an exercise is selected. Their
            // handlers still return early when the selected name has no backslash.
            _commandSink.RegisterCommand(
                    SelectTextListCommand,
                    param => IsExerciseSelected,
                    param => SelectTextList());

            _commandSink.RegisterCommand(
                    SelectActivityCommand,
                    param => IsExerciseSelected,
                    param => SelectActivity());
            _commandSink.RegisterCommand(
                    RenameExerciseCommand,
                    param => IsExerciseSelected,
                    param => RenameExercise());
            _commandSink.RegisterCommand(
                    DeleteExerciseCommand,
                    param => IsExerciseSelected,
                    param => DeleteExercise());

            // Folders are always created under the root, so this command is available with no
            // selection.
            _commandSink.RegisterCommand(
                    CreateFolderCommand,
                    param => true,
                    param => CreateFolder());
            // Folder commands read the whole selected name as a folder name, so they are enabled
            // only while a folder is selected.
            _commandSink.RegisterCommand(
                    RenameFolderCommand,
                    param => IsFolderSelected,
                    param => RenameFolder());
            _commandSink.RegisterCommand(
                    DeleteFolderCommand,
                    param => IsFolderSelected,
                    param => DeleteFolder());                                                
		}
		#endregion
        //..
		#region private void UnRegisterCommands()
		/// <summary>
		/// Unregister command handlers from the CommandSink instance.
		/// </summary>
		private void UnRegisterCommands()
		{
            // This guards against a missing command sink, in which case no command is
            // unregistered.
            if (_commandSink == null) { return; }

            _commandSink.UnregisterCommand(CreateExerciseCommand);
            _commandSink.UnregisterCommand(SelectTextListCommand);
            _commandSink.UnregisterCommand(SelectActivityCommand);
            _commandSink.UnregisterCommand(DeleteExerciseCommand);
            _commandSink.UnregisterCommand(RenameExerciseCommand);

            _commandSink.UnregisterCommand(CreateFolderCommand);
            _commandSink.UnregisterCommand(RenameFolderCommand);
            _commandSink.UnregisterCommand(DeleteFolderCommand);
		}
		#endregion
        //..
        //------------------------
        #region public void CreateExercise()
        /// <summary>
        /// Creates a new exercise to or within the current location.
        /// </summary>
        public void CreateExercise()
        //------------------------
        {
            try
            {
                // The selected name is read before the prompt opens, so the target folder is fixed
                // at that point.
                string current = _treeViewModel.SelectedItemName;
                // Prompt for a title for the new exercise.
                string title = App.Localization.GetTranslation(Localization.Exercises.NewExerciseDefault);
                // A cancelled prompt returns without creating anything. The prompt starts with the
                // localized default name.
                if (InputBox.ShowDialog(
                        App.Localization.GetTranslation(Localization.Exercises.NewExercisePrompt),
                        App.Localization.GetTranslation(Localization.Exercises.NewExerciseTitle),
                        ref title) != System.Windows.Forms.DialogResult.OK) return;

                // If the selected location is a location within a folder,
                // remove the '\' and the bit which follows, to give us just the parent folder.
                string folderTitle = current;
                // With an exercise selected, the new exercise goes into that exercise's folder.
                // For example, "Unit1\Warmup" gives "Unit1".
                if (folderTitle.Contains('\\'))
                {
                    folderTitle = folderTitle.Split('\\')[0];
                }

                AFolder<Exercise> subfolder = App.FKCore.ExercisesRootFolder[folderTitle];
                // The name is checked against the target folder before anything is created, so an
                // invalid name leaves the folder untouched.
                if (!subfolder.IsNameValid(title))
                {
                    // The invalid-name message uses the error title and icon.
                    MessageBox.Show(App.Localization.GetTranslation(Localization.General.InvalidNamePrompt),
                                        App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle),
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    // Returning here leaves the folder unchanged after an invalid name.
                    return;
                }

                // Create a new exercise, giving it a name.
                Exercise newExercise = subfolder.CreateNew();
                // The name is set before Add, so the exercise is stored under the title the user
                // entered. The selection path below is built from that same title.
                newExercise.Name = title;

                // Finally, add the exercise to the folder.
                subfolder.Add(newExercise);

                // Change the selection, triggering chain reactions that will update
                // the associated controls.
                _treeViewModel.SelectedItemName = folderTitle + '\\' + title;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unable to create exercise.", ex, EventLogEntryType.Error);
                // Creation failures are both logged as errors and shown to the user.
                MessageBox.Show(App.Localization.GetTranslation(Localization.Errors.ErrorCreatingExercise),
                    App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
        //..
		#region public void SelectTextList()
		/// <summary>
		/// Opens a dialog box allowing the user to change the text list.
		/// </summary>
		public void SelectTextList()
		{
            try
            {
                string current = _treeViewModel.SelectedItemName;
                // Without a backslash a folder is selected, and there is no exercise to edit.
                if (!current.Contains('\\')) return;
                // The part before the backslash is the exercise's folder and the part after it is
                // the exercise name.
                string foldertitle = current.Split('\\')[0];
                string exerciseName = current.Split('\\')[1];

                Exercise exercise = App.FKCore.ExercisesRootFolder[foldertitle][exerciseName];
                // A missing exercise ends the command before any dialog is created.
                if (exercise == null) return;


                // A new instance of the dialog.
                var dialog = new SelectTextList.SelectTextListWindow();
                
                // Create a new instance of the tree view model,
                // which will create a new view.
                FolderTreeView.TreeViewModel<TextList> treeView = new FolderTreeView.TreeViewModel<TextList>(App.FKCore.TextListRootDir);
                // Bind this to the data context of the new dialog.
                dialog.DataContext = treeView;

                // Target the treeview
                treeView.SelectedItemName = exercise.TextListFolderPath + '\\' + exercise.TextListName;

                // run the content which allows the user to select a text list.
                var result = dialog.ShowDialog();
                // Capture the result, once complete.
                if (result == true &&
                    treeView.SelectedItemName.Contains('\\'))
                {
                    // The path is split into the text-list folder and the list name, matching how
                    // the exercise stores them.
                    exercise.TextListFolderPath = treeView.SelectedItemName.Split('\\')[0];
                    exercise.TextListName = treeView.SelectedItemName.Split('\\')[1];

                    try
                    {
                        // The exercise is removed and added again so the changed text list is
                        // written back through the folder. If either call throws, the change is
                        // logged and the method returns before reselecting.
                        App.FKCore.ExercisesRootFolder[foldertitle].Remove(exercise);
                        App.FKCore.ExercisesRootFolder[foldertitle].Add(exercise);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.WriteEntry("Failed to save changes to exercise '" + exercise.Name + "'.",
                            ex, EventLogEntryType.Warning);
                        // After a failed save the exercise is not reselected.
                        return;
                    }

                    // Reset the selected text list, in order that the system will update an associated items.
                    _treeViewModel.SelectedItemName = string.Empty;
                    // The exercise is selected again by its unchanged folder and name.
                    _treeViewModel.SelectedItemName = foldertitle + '\\' + exerciseName;
                }

                // Clean up.
                dialog.DataContext = null;
                // The data context is cleared before closing so the dialog drops its reference to
                // the tree view model.
                dialog.Close();
            }
            catch (Exception ex)
            {
                // Any other failure in this command is logged without a message to the user.
                ErrorLog.WriteEntry("Unhandled exception for SelectTextList in EditExercisesViewModel",
                    ex, EventLogEntryType.Warning);
            }
		}
		#endregion
        //..
		#region public void SelectActivity()
		/// <summary>
		/// Opens a dialog box allowing the user to change the activity.
		/// </summary>
		public void SelectActivity()
		{
            try
            {
                string current = _treeViewModel.SelectedItemName;
                // Only actions if an exercise has been selected.
                if (!current.Contains('\\')) return;
                // If this was a folder, the exercisename would be invalid.
                string folderTitle = current.Split('\\')[0];
                string exerciseName = current.Split('\\')[1];

                // A lookup that yields no exercise ends the command without opening the dialog.
                Exercise exercise = App.FKCore.ExercisesRootFolder[folderTitle][exerciseName];
                if (exercise == null) return;

                // Create the content.
                List<SelectActivity.ActivityListItem> availableActivities =
                    new List<SelectActivity.ActivityListItem>();
                foreach (IActivity activity in App.FKCore.Activities)
                {
                    // An activity is greyed out only when it reports zero gapped items for this
                    // exercise's text list. If the exercise has no text list, every activity is
                    // listed and none is greyed out.
                    bool greyedOut = false;
                    // Arktiviteter med "Hullord" (Idx med -1) kan ikke bruges,
                    // fordi der ikke vil blive sorteret i filerne.
                    if (exercise.GetTextList() != null)
                    {
                        greyedOut = activity.ItemsWithGaps(exercise.GetTextList()) == 0;
                    }
                    // Every activity is listed, including disabled ones, so the user can see all
                    // of them with unusable ones greyed out.
                    availableActivities.Add(new SelectActivity.ActivityListItem(activity.Name, greyedOut));
                }

                // A new dialog is created for each use and closed afterwards.
                var dialog = new SelectActivity.SelectActivityWindow();

                // The dialog binds directly to the list built above.
                dialog.DataContext = availableActivities;

                // Locate the matching value within the listbox.
                var thisActivity = availableActivities.Find(delegate(SelectActivity.ActivityListItem p)
                {
                    return p.Name == exercise.ActivityName;
                } );
                if (thisActivity != null)
                {
                    // Make the collection view, also obtained at this stage,
                    // the current selection.
                    ICollectionView view = CollectionViewSource.GetDefaultView(availableActivities);
                    // The view's current item is what the dialog shows as selected when it opens.
                    view.MoveCurrentTo(thisActivity);
                }
                // run the dialog.
                var result = dialog.ShowDialog();
                // Capture the result, once complete.
                if (result == true)
                {                
                    // CollectionViewSource.GetDefaultView returns the same view for the same
                    // collection each time. So the current item moved here before the dialog
                    // opened is the one read back now, unless the user picked another activity.
                    ICollectionView view = CollectionViewSource.GetDefaultView(availableActivities);
                    // A null here means no activity was current, and then the exercise keeps its
                    // activity.
                    var newValue = view.CurrentItem as SelectActivity.ActivityListItem;

                    if (newValue != null)
                    {
                        // The new activity name is set on the exercise before it is written back
                        // through its folder.
                        exercise.ActivityName = newValue.Name;
                        try
                        {
                            // The exercise is removed and added again so the new activity name is
                            // written back through the folder.
                            App.FKCore.ExercisesRootFolder[folderTitle].Remove(exercise);
                            App.FKCore.ExercisesRootFolder[folderTitle].Add(exercise);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.WriteEntry("Failed to save changes to exercise '" + exercise.Name + "'.",
                                ex, EventLogEntryType.Warning);
                            // After a failed save the exercise is not reselected.
                            return;
                        }

                        // Reselect the exercise, in order that the system will update an associated items.
                        _treeViewModel.SelectedItemName = folderTitle + '\\' + exerciseName;
                    }
                }

                // Clean up.
                dialog.DataContext = null;
                // The dialog's reference to the activity list is released before the window
                // closes.
                dialog.Close();
            }
            catch (Exception ex)
            {
                // Unexpected failures while choosing an activity are logged as warnings only.
                ErrorLog.WriteEntry("Unhandled exception for SelectActivity in EditExercisesViewModel",
                    ex, EventLogEntryType.Warning);
            }
		}
		#endregion
        //..
		#region public void RenameExercise()
        /// <summary>
        /// Renames an exercise.
        /// </summary>
        public void RenameExercise()
        {
            try
            {

                string current = _treeViewModel.SelectedItemName;
                // A selected folder cannot be renamed as an exercise, so the command returns.
                if (!current.Contains('\\')) return;

                // check that the selected folder is a folder within the root.
                string folderTitle = current.Split('\\')[0];
                string exerciseOldTitle = current.Split('\\')[1];

                Exercise exercise = App.FKCore.ExercisesRootFolder[folderTitle][exerciseOldTitle];
                // A missing exercise ends the command without prompting.
                if (exercise == null) return;

                string newname = exerciseOldTitle;
                if (InputBox.ShowDialog(
                    App.Localization.GetTranslation(Localization.Exercises.RenameExercisePrompt),
                    App.Localization.GetTranslation(Localization.Exercises.RenameExerciseTitle),
                    ref newname) != System.Windows.Forms.DialogResult.OK) return;
                // An unchanged name ends here, so no validation or rename is attempted.
                if (newname.Equals(exerciseOldTitle)) return;

                // Is the name Valid?
                if (!App.FKCore.ExercisesRootFolder[folderTitle].IsNameValid(newname))
                {
                    // An invalid new name leaves the exercise under its old name.
                    MessageBox.Show(App.Localization.GetTranslation(Localization.General.InvalidNamePrompt),
                        App.Localization.GetTranslation(Localization.General.InvalidNameTitle));
                    return;
                }

                // A rename failure gets its own message box. The outer handler only logs the
                // error.
                try
                {
                    App.FKCore.ExercisesRootFolder[folderTitle].Rename(exercise, newname);
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteEntry("Failed to rename exercise", ex, EventLogEntryType.Warning);
                    MessageBox.Show(App.Localization.GetTranslation(Localization.Errors.ErrorRenamingExercise),
                        App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle));
                    return;
                }

                // Final step: select the newly named exercise in the treeview.
                _treeViewModel.SelectedItemName = folderTitle + '\\' + newname;
            }
            catch (Exception ex)
            {
                // Failures outside the rename call itself are logged without a message.
                ErrorLog.WriteEntry("Unhandled exception for RenameExercise in EditExercisesViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }
        #endregion
        //..
		#region public void DeleteExercise()
		/// <summary>
		/// Deletes an exercise.
		/// </summary>
        public void DeleteExercise()
		{
            try
            {                
                string current = _treeViewModel.SelectedItemName;
                // Only a selected exercise can be deleted by this command.
                if (!current.Contains('\\')) return;

                string folderTitle = current.Split('\\')[0];
                string exerciseTitle = current.Split('\\')[1];

                Exercise exercise = App.FKCore.ExercisesRootFolder[folderTitle][exerciseTitle];
                // A missing exercise ends the command before the confirmation prompt.
                if (exercise == null) return;

                // Prompt the user for validation.
                if (MessageBox.Show(
                    App.Localization.GetTranslation(Localization.Exercises.DeleteExercisePrompt, exerciseTitle),
                    App.Localization.GetTranslation(Localization.Exercises.DeleteExerciseTitle),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes
                    ) return;

                // After removal the selection is not changed here.
                App.FKCore.ExercisesRootFolder[folderTitle].Remove(exercise);
            }
            catch (Exception ex)
            {
                // A failed deletion is logged as a warning without informing the user.
                ErrorLog.WriteEntry("Unhandled exception for DeleteExercise in EditExercisesViewModel",
                    ex, EventLogEntryType.Warning);
            }
		}
		#endregion        
        //..
        #region public void CreateFolder()
        /// <summary>
        /// Creates a new folder.
        /// </summary>
        public void CreateFolder()
        {
            try
            {
                // Prompt for a title for the new folder.
                string title = App.Localization.GetTranslation(Localization.Folders.NewFolderDefault);
                if (InputBox.ShowDialog(
                            App.Localization.GetTranslation(Localization.Folders.NewFolderPrompt),
                            App.Localization.GetTranslation(Localization.Folders.NewFolderTitle),
                            ref title) != System.Windows.Forms.DialogResult.OK) return;

                // is the title valid?
                if (!App.FKCore.ExercisesRootFolder.IsNameValid(title))
                {
                    MessageBox.Show(App.Localization.GetTranslation(Localization.General.InvalidNamePrompt),
                        App.Localization.GetTranslation(Localization.General.InvalidNameTitle));
                    return;
                }

                // Add the folder to the wholder.
                App.FKCore.ExercisesRootFolder.CreateNew(title);

                // Finally, select the new folder in the treeview control.
                _treeViewModel.SelectedItemName = title;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Error when creating a new exercise folder.", ex,
                    EventLogEntryType.Warning);
                // Folder creation failures are both logged and shown to the user.
                MessageBox.Show(App.Localization.GetTranslation(Localization.Errors.ErrorCreatingFolder),
                    App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
        //..
        #region public void RenameFolder()
        /// <summary>
        /// Renames a folder.
        /// </summary>
        public void RenameFolder()
        {
            // The name is read outside the try block so the catch below can include it in the log
            // entry.
            string foldername = _treeViewModel.SelectedItemName;
            try
            {
                // Locate the folder.
                AFolder<Exercise> folder = App.FKCore.ExercisesRootFolder[foldername];
                // A missing folder is reported to the user with the same message as a failed
                // rename, and logged without an exception.
                if (folder == null)
                {
                    ErrorLog.WriteEntry("Could not locate the exercise folder: " + foldername,
                        EventLogEntryType.Warning);
                    MessageBox.Show(App.Localization.GetTranslation(Localization.Errors.ErrorRenamingFolder),
                        App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Prompt for a new folder name.
                string newfoldername = folder.Name;
                // A cancelled prompt leaves the folder unchanged.
                if (InputBox.ShowDialog(
                        App.Localization.GetTranslation(Localization.Folders.RenameFolderPrompt),
                        App.Localization.GetTranslation(Localization.Folders.RenameFolderTitle),
                        ref newfoldername) != System.Windows.Forms.DialogResult.OK) return;

                // Is the name valid?
                if (!App.FKCore.ExercisesRootFolder.IsNameValid(newfoldername))
                {
                    // An invalid new name leaves the folder unchanged.
                    MessageBox.Show(App.Localization.GetTranslation(Localization.General.InvalidNamePrompt),
                        App.Localization.GetTranslation(Localization.General.InvalidNameTitle));
                    return;
                }

                //new folder name accepted
                App.FKCore.ExercisesRootFolder.Rename(folder, newfoldername);

                // select the new folder name, updating the treeview control.
                _treeViewModel.SelectedItemName = newfoldername;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Could not rename the exercise folder: " + foldername, ex,
                    EventLogEntryType.Warning);
                // An unexpected rename failure is logged together with the folder name and shown
                // to the user.
                MessageBox.Show(App.Localization.GetTranslation(Localization.Errors.ErrorRenamingFolder),
                    App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
        //..
		#region public void DeleteFolder()
		/// <summary>
		/// Prompts the user to delete a folder.
		/// </summary>
		public void DeleteFolder()
		{
            try
            {
                // The selected name is a folder name here, because the command is enabled only
                // while a folder is selected.
                string foldername = _treeViewModel.SelectedItemName;

                // Check with the user that the folder should be deleted.
                if (MessageBox.Show(
                    App.Localization.GetTranslation(Localization.Folders.DeleteFolderPrompt, foldername),
                    App.Localization.GetTranslation(Localization.Folders.DeleteFolderTitle),
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

                // Lookup and removal failures show a message to the user here. The outer handler
                // only logs failures from the confirmation step.
                try
                {
                    AFolder<Exercise> folder = App.FKCore.ExercisesRootFolder[foldername];
                    // A missing folder is reported to the user with the same message as a failed
                    // deletion.
                    if (folder == null)
                    {
                        ErrorLog.WriteEntry("Could not delete the exercise folder: " + foldername,
                            EventLogEntryType.Warning);
                        MessageBox.Show(App.Localization.GetTranslation(Localization.Errors.ErrorDeletingFolder),
                            App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle),
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    // The folder is removed through the root folder only after the user answered
                    // Yes and the folder was found.
                    App.FKCore.ExercisesRootFolder.Remove(folder);
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteEntry("Could not delete the exercise folder: " + foldername, ex,
                        EventLogEntryType.Warning);
                    MessageBox.Show(App.Localization.GetTranslation(Localization.Errors.ErrorDeletingFolder),
                        App.Localization.GetTranslation(Localization.Errors.ErrorMessageTitle),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Only failures that escape the inner handler reach this point, and they are
                // logged only.
                ErrorLog.WriteEntry("Unhandled exception for DeleteFolder in EditExercisesViewModel",
                    ex, EventLogEntryType.Warning);
            }
		}
		#endregion
        //..
		#region CanExecuteCommand
		/// <summary>
		/// CanExecuteCommand.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="handled">The handled.</param>
		/// <returns>The bool.</returns>
		public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
		{
			// The command sink answers for commands registered in RegisterCommands and sets
			// handled accordingly.
			return _commandSink.CanExecuteCommand(command, parameter, out handled);
		}
		#endregion
		#region ExecuteCommand
		/// <summary>
		/// ExecuteCommand.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="handled">The handled.</param>
		public void ExecuteCommand(ICommand command, object parameter, out bool handled)
		{
			// Execution goes through the same sink, which runs the handler paired with the
			// command.
			_commandSink.ExecuteCommand(command, parameter, out handled);
		}
		#endregion
		#region PropertyChanged
		/// <summary>
		/// Event that occurs when a property changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// OnPropertyChanged.
		/// </summary>
		/// <param name="propertyName">The property name.</param>
		void OnPropertyChanged(string propertyName)
		{
			// Raising the event with no subscribers is skipped, so a null handler list never
			// throws here.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
