using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FirstKeysCore;
using FirstKeysGui.Utils;

namespace FirstKeysGui.StudentWindow
{
    /// <summary>
    /// Defines the view model for the student and guest window.
    /// </summary>
    /// <version major="1" minor="0" date="2010/07/01" />
    public class StudentWindowViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the current window state.
        /// </summary>
        /// <value>The current window state.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private StudentWindowState _windowState;

        /// <summary>
        /// Gets or sets the select user view model.
        /// </summary>
        /// <value>The select user view model.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private FirstKeysGui.StudentWindow.SelectUser.SelectUserViewModel _selectUserViewModel;

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>The current user.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private FirstKeysCore.Users.IUser _currentUser;

        /// <summary>
        /// Gets or sets a value indicating whether the window has access to teacher functions.
        /// </summary>
        /// <value>Whether the window can be used in teacher mode.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private bool _isTeacher;

        /// <summary>
        /// Gets or sets the select exercise view model.
        /// </summary>
        /// <value>The select exercise view model.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private FirstKeysGui.StudentWindow.SelectExercise.SelectExerciseViewModel _selectExerciseViewModel;

        /// <summary>
        /// Gets or sets the build exercise view model.
        /// </summary>
        /// <value>The build exercise view model.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private FirstKeysGui.StudentWindow.BuildExercise.BuildExerciseViewModel _buildExerciseViewModel;

        /// <summary>
        /// Gets or sets the select activity view model.
        /// </summary>
        /// <value>The select activity view model.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private FirstKeysGui.StudentWindow.SelectActivity.SelectActivityViewModel _selectActivityViewModel;

        /// <summary>
        /// Gets or sets the select text list view model.
        /// </summary>
        /// <value>The select text list view model.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private FirstKeysGui.StudentWindow.SelectTextList.SelectTextListViewModel _selectTextListViewModel;

        /// <summary>
        /// Gets or sets the current exercise view model.
        /// </summary>
        /// <value>The current exercise view model.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        private FirstKeysGui.StudentWindow.CurrentExercise.CurrentExerciseViewModel _currentExerciseViewModel;

        /// <summary>
        /// Gets or sets the current exercise window object.
        /// </summary>
        /// <value>The current exercise window object.</value>
        /// <version major="2" minor="3" date="2010/07/01"/>
        private FirstKeysGui.ExerciseWindow.ExerciseWindow _exerciseWindow;
        
        /// <summary>
        /// A constructor for the view model.
        /// </summary>
        /// <version major="1" minor="0" date="2010/07/01" />
        public StudentWindowViewModel()
        {
            // Set a default state.
            ErrorLog.WriteEntry("StudentWindowViewModel: starup state is select user.", System.Diagnostics.EventLogEntryType.Information);
            // This sets the field rather than the property, so no notifications and none of the
            // per-state actions in the setter run during construction.
            _windowState = StudentWindowState.SelectUser;

            // Deselect the user; starting at the select user step.
            DeselectUser();

            // create new view models
            try
            {
                // Each child view model receives this instance and is built in its own try block.
                // One failing leaves the others built; the failed one stays null, and so does its
                // property.
                _selectUserViewModel = new FirstKeysGui.StudentWindow.SelectUser.SelectUserViewModel(this);
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("StudentWindow: error creating SelectUserViewModel.", ex, System.Diagnostics.EventLogEntryType.Error);
            }
            try
            {
                _selectExerciseViewModel = new FirstKeysGui.StudentWindow.SelectExercise.SelectExerciseViewModel(this);
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("StudentWindow: error creating SelectExerciseViewModel.", ex, System.Diagnostics.EventLogEntryType.Error);
            }
            try
            {
                _buildExerciseViewModel = new FirstKeysGui.StudentWindow.BuildExercise.BuildExerciseViewModel(this);
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("StudentWindow: error creating BuildExerciseViewModel.", ex, System.Diagnostics.EventLogEntryType.Error);
            }
            try
            {
                _selectActivityViewModel = new FirstKeysGui.StudentWindow.SelectActivity.SelectActivityViewModel(this);
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("StudentWindow: error creating SelectActivityViewModel.", ex, System.Diagnostics.EventLogEntryType.Error);
            }
            try
            {
                _selectTextListViewModel = new FirstKeysGui.StudentWindow.SelectTextList.SelectTextListViewModel(this);
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("StudentWindow: error creating SelectTextListViewModel.", ex, System.Diagnostics.EventLogEntryType.Error);
            }
            try
            {
                _currentExerciseViewModel = new FirstKeysGui.StudentWindow.CurrentExercise.CurrentExerciseViewModel(this);
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("StudentWindow: error creating CurrentExerciseViewModel.", ex, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Gets or sets the current window state.
        /// </summary>
        /// <value>The current window state.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public StudentWindowState StudentWindowState
        {
            get { return _windowState; }
            set
            {
                // Assigning the current state again does nothing: no notifications and no Update
                // calls.
                if (_windowState != value)
                {
                    _windowState = value;

                    // Notify the views of the visibility changes.
                    OnPropertyChanged("SelectUserViewVisibility");
                    // All the visibility properties are notified because each depends on
                    // _windowState and at most one of them is true.
                    OnPropertyChanged("SelectExerciseViewVisibility");
                    OnPropertyChanged("BuildExerciseViewVisibility");
                    OnPropertyChanged("SelectActivityViewVisibility");
                    OnPropertyChanged("SelectTextListViewVisibility");
                    OnPropertyChanged("CurrentExerciseViewVisibility");

                    // These actions run after the new state is stored and announced. Any state not
                    // listed here needs no extra step.
                    switch (_windowState)
                    {
                        case StudentWindowState.SelectUser:
                            // Returning to user selection drops the current user, so the next
                            // pupil starts as a guest until they choose a profile.
                            IsGuest = true;
                            break;

                        // The activity and text-list views are refreshed every time they are
                        // entered, not only the first time.
                        case StudentWindowState.SelectActivity:
                            // Call the update function.
                            SelectActivityViewModel.Update();
                            break;

                        case StudentWindowState.SelectTextList:
                            // Call the update function.
                            SelectTextListViewModel.Update();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether the select User guest option is visible.
        /// </summary>
        /// <value>show the select user view.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool SelectUserViewVisibility
        {
            get { return _windowState == StudentWindowState.SelectUser; }
        }

        /// <summary>
        /// Gets the application instance reference to select user view model.
        /// </summary>
        /// <value>select user view model</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public FirstKeysGui.StudentWindow.SelectUser.SelectUserViewModel SelectUserViewModel
        {
            get { return _selectUserViewModel; }
        }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>The current user.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public FirstKeysCore.Users.IUser CurrentUser
        {
            get
            {
                return _currentUser;
            }
            set
            {
                // The handler is removed from the old user before the change and added for the new
                // one after it, and only for users with a name. A guest is never watched. Removing
                // first means that reassigning the same named user still leaves exactly one
                // subscription.
                if (_currentUser != null && !string.IsNullOrEmpty(_currentUser.Name))
                    App.FKCore.Users.Changed -= Users_Changed;

                // Notification fires only when the reference changes, so reassigning the same
                // object raises nothing.
                if (_currentUser != value)
                {
                    _currentUser = value;
                    OnPropertyChanged("CurrentUser");
                }

                if (_currentUser != null && !string.IsNullOrEmpty(_currentUser.Name))
                    App.FKCore.Users.Changed += Users_Changed;
            }
        }

        /// <summary>
        /// Deselect the current user; this forces selection to a new user or guest.
        /// </summary>
        /// <version major="1" minor="0" date="2010/07/01" />
        private void DeselectUser()
        {
            // Guest is not a stored flag. IsGuest reads CurrentUser.Name, so the user from
            // CreateNew counts as a guest while its name is null or empty.
            CurrentUser = App.FKCore.Users.CreateNew();
        }

        /// <summary>
        /// Gets the current user.
        /// </summary>
        /// <value>current user</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public string UserNameDisplay
        {
            get
            {
                // A guest shows an empty string rather than null. No PropertyChanged is raised for
                // this property.
                if (string.IsNullOrEmpty(_currentUser.Name))
                    return String.Empty;
                else
                    return CurrentUser.Name;
            }
        }

        /// <summary>
        /// Gets whether user is the guest user.
        /// </summary>
        /// <value>guest user selected</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool IsGuest
        {
            get { return string.IsNullOrEmpty(CurrentUser.Name) ? true : false; }
            set
            {
                // Only true is accepted, which resets to a guest. A named user comes only from
                // CurrentUser.
                if (value == false)
                    throw new InvalidOperationException("Cannot set IsGuest to false.  Set IsTeacher to true or specify a user.");

                DeselectUser();
            }
        }

        /// <summary>
        /// Sets whether user has teacher permissions.
        /// </summary>
        /// <value>teacher user selected</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool IsTeacher
        {
            // Read only in StartExercise, where its negation is passed to
            // App.FKCore.StartExercise. No change notification is raised.
            get { return _isTeacher; }
            set
            {
                // Do not save, just sets whether the user is in teacher mode
                if (_isTeacher != value)
                {
                    _isTeacher = value;
                }
            }
        }

        /// <summary>
        /// Gets whether the select exercise view is visible.
        /// </summary>
        /// <value>show the select exercise view.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool SelectExerciseViewVisibility
        {
            get { return _windowState == StudentWindowState.SelectExercise; }
        }

        /// <summary>
        /// Gets the SelectExerciseViewModel.
        /// </summary>
        /// <value>The instance of the SelectExerciseViewModel.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public FirstKeysGui.StudentWindow.SelectExercise.SelectExerciseViewModel SelectExerciseViewModel
        {
            get { return _selectExerciseViewModel; }
        }

        /// <summary>
        /// Gets whether the build exercise view is visible.
        /// </summary>
        /// <value>show the build exercise view.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool BuildExerciseViewVisibility
        {
            get { return _windowState == StudentWindowState.BuildExercise; }
        }

        /// <summary>
        /// Gets the BuildExerciseViewModel.
        /// </summary>
        /// <value>The instance of the BuildExerciseViewModel.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public FirstKeysGui.StudentWindow.BuildExercise.BuildExerciseViewModel BuildExerciseViewModel
        {
            get { return this._buildExerciseViewModel; }
        }

        /// <summary>
        /// Gets whether the select activity view is visible.
        /// </summary>
        /// <value>show the select activity view.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool SelectActivityViewVisibility
        {
            get { return _windowState == StudentWindowState.SelectActivity; }
        }

        /// <summary>
        /// Gets the SelectActivityViewModel.
        /// </summary>
        /// <value>The instance of the SelectActivityViewModel.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public FirstKeysGui.StudentWindow.SelectActivity.SelectActivityViewModel SelectActivityViewModel
        {
            get { return _selectActivityViewModel; }
        }

        /// <summary>
        /// Gets whether the select text list view is visible.
        /// </summary>
        /// <value>show the select text list view.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool SelectTextListViewVisibility
        {
            get { return _windowState == StudentWindowState.SelectTextList; }
        }

        /// <summary>
        /// Gets the SelectTextListViewModel.
        /// </summary>
        /// <value>The instance of the SelectTextListViewModel.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public FirstKeysGui.StudentWindow.SelectTextList.SelectTextListViewModel SelectTextListViewModel
        {
            get { return _selectTextListViewModel; }
        }

        /// <summary>
        /// Gets whether the current exercise view is visible.
        /// </summary>
        /// <value>show current exercise view.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool CurrentExerciseViewVisibility
        {
            get { return _windowState == StudentWindowState.Exercise; }
        }

        /// <summary>
        /// Gets the CurrentExerciseViewModel.
        /// </summary>
        /// <value>The instance of the CurrentExerciseViewModel.</value>
        /// <version major="1" minor="0" date="2010/07/01" />
        public FirstKeysGui.StudentWindow.CurrentExercise.CurrentExerciseViewModel CurrentExerciseViewModel
        {
            get { return _currentExerciseViewModel; }
        }

        /// <summary>
        /// Handles exit of exercise window.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        private void ExerciseFinished(object sender, EventArgs e)
        {
            try
            {
                // Raised through the exercise view model's RequestWindowClosed. This handler is
                // removed again in CloseExerciseWindow.
                CloseExerciseWindow();
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("Unhandled exception for ExerciseFinished in StudentWindowViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Called when a handler for FKCore.Users.Changed is called.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        private void Users_Changed(object sender, EventArgs e)
        {
            // Fetching by name picks up the object Users now holds for that name. Reassigning it
            // also re-subscribes through the CurrentUser setter.
            try
            {
                // Exit if the user doesn't exist.
                if (CurrentUser == null)
                    return;

                // Check whether the user is still valid.
                if (App.FKCore.Users.ContainsName(CurrentUser.Name))
                {
                    // Later reads of CurrentUser then act on the instance currently held in Users.
                    CurrentUser = App.FKCore.Users[CurrentUser.Name];
                }
                else
                {
                    // The user is not valid so go back to the user selection window.
                    StudentWindowState = StudentWindowState.SelectUser;
                }
            }
            catch (Exception ex)
            {
                // Log the error
                ErrorLog.WriteEntry("Unhandled exception for Users_Changed in StudentWindowViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Starts an exercise.
        /// </summary>
        /// <param name="textList">combined text list</param>
        /// <param name="activity">activity</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void StartExercise(string textList, string activity)
        {
            try
            {
                // Split the name into folder and file.
                string textListFile;
                string textListPath;

                // Splits the combined text-list name into folder and file for the three-argument
                // overload.
                TextListHelper.SplitName(textList, out textListPath, out textListFile);

                StartExercise(textListPath, textListFile, activity);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error starting exercise with activity '{0}' and text list '{1}'.",
                    activity, textList);

                // Log the error.
                ErrorLog.WriteEntry(message, ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Starts an exercise.
        /// </summary>
        /// <param name="textListFolder">textList folder</param>
        /// <param name="textList">textList file</param>
        /// <param name="activity">activity</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void StartExercise(string textListFolder, string textList, string activity)
        {
            // An IExercise can only be made through a folder's CreateNew. If the root has no
            // folders, a "temp" folder is created for this and removed afterwards; otherwise the
            // first folder is used.
            try
            {
                // Get the root exercise folder.
                FirstKeysCore.FolderManager.FolderManager<FirstKeysCore.Exercises.Exercise> exerciseRoot = App.FKCore.ExercisesRootFolder;
                FirstKeysCore.FolderManager.AFolder<FirstKeysCore.Exercises.Exercise> tempFolder = null;
                // The flag ensures that only a folder made here is removed, never one that already
                // existed. StartExercise(exercise) returns only after the exercise dialog has
                // closed, so the removal happens after the exercise ends.
                bool folderCreated = false;

                // Check if there is no folder, create one
                if (exerciseRoot.Count() == 0)
                {
                    exerciseRoot.CreateNew("temp");
                    tempFolder = exerciseRoot["temp"];
                    folderCreated = true;
                }
                else
                {
                    // The first of what ever we have.
                    tempFolder = exerciseRoot.First();
                }

                // Create a temporary exercise object.
                FirstKeysCore.Exercises.IExercise exercise = tempFolder.CreateNew();
                // Only these three values are set on the exercise; everything else keeps what
                // CreateNew gave it.
                exercise.ActivityName = activity;
                exercise.TextListName = textList;
                exercise.TextListFolderPath = textListFolder;

                // Start a new exercise.
                StartExercise(exercise);

                // Delete any folder we created.
                if (folderCreated)
                {
                    // Delete it again.
                    exerciseRoot.Remove(tempFolder);
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Error starting exercise with activity '{0}' and text list '{1}'.",
                    activity, textListFolder + '\\' + textList);

                // Log the error.
                ErrorLog.WriteEntry(message, ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Start a new user prepared exercise.
        /// </summary>
        /// <param name="exercise">The prepared exercise</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void StartExercise(FirstKeysCore.Exercises.IExercise exercise)
        {
            // Any window still open is closed first, so at most one exercise window exists at a
            // time.
            try
            {
                // Close the window if it's open.
                if (_exerciseWindow != null)
                    CloseExerciseWindow();

                // Create the exercise object.
                FirstKeysCore.ICurrentExercise currentExercise = null;
                try
                {
                    // If FKCore fails or returns null, the failure is logged and the method
                    // returns with the window state unchanged.
                    currentExercise = App.FKCore.StartExercise(exercise, CurrentUser, !_isTeacher);
                }
                catch (Exception ex1)
                {
                    // Log the error.
                    ErrorLog.WriteEntry("Failed to start exercise.", ex1, System.Diagnostics.EventLogEntryType.Warning);
                    return;
                }

                if (currentExercise == null)
                {
                    // Log the error.
                    ErrorLog.WriteEntry("Failed to start exercise.", System.Diagnostics.EventLogEntryType.Warning);
                    return;
                }

                // Create a window
                _exerciseWindow = new FirstKeysGui.ExerciseWindow.ExerciseWindow();
                // The state switches to Exercise before the window is shown modally. ShowDialog
                // blocks until the window closes, and the state then becomes SelectExercise
                // whatever state came before.
                _exerciseWindow.Title = App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.ExerciseWindowTitle);
                _exerciseWindow.WindowState = System.Windows.WindowState.Maximized;

                // Create the training window view model.
                FirstKeysGui.ExerciseWindow.ExerciseViewModel exerciseViewModel = new FirstKeysGui.ExerciseWindow.ExerciseViewModel(currentExercise, CurrentUser);
                // This lets the exercise view model close its own window through ExerciseFinished.
                exerciseViewModel.RequestWindowClosed += ExerciseFinished;

                // Set the window view model.
                _exerciseWindow.DataContext = exerciseViewModel;

                // Set the student window state.
                this.StudentWindowState = FirstKeysGui.StudentWindow.StudentWindowState.Exercise;

                // Show the exercise window.
                _exerciseWindow.ShowDialog();

                // Restore the right state.
                this.StudentWindowState = FirstKeysGui.StudentWindow.StudentWindowState.SelectExercise;
            }
            catch (Exception ex)
            {
                string message = string.Format("Error starting exercise with activity '{0}' and text list '{1}'.",
                    exercise.ActivityName, exercise.TextListFolderPath + '\\' + exercise.TextListName);

                // Log the error.
                ErrorLog.WriteEntry(message, ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Close the exercise window.
        /// </summary>
        /// <version major="1" minor="0" date="2010/07/01" />
        private void CloseExerciseWindow()
        {
            try
            {
                // Get the window view model.
                FirstKeysGui.ExerciseWindow.ExerciseViewModel exerciseViewModel = _exerciseWindow.DataContext as FirstKeysGui.ExerciseWindow.ExerciseViewModel;
                // The handler is detached before the window closes so the view model no longer
                // holds this object through the event. The exercise reference is then dropped so
                // it no longer keeps files locked.
                if (exerciseViewModel != null)
                {
                    // Remove the event handlers (to avoid memory leaks)
                    exerciseViewModel.RequestWindowClosed -= ExerciseFinished;

                    // Remove any reference to the current exercise (a lock on files).
                    exerciseViewModel.CurrentExercise = null;
                }

                // Release the window view model.
                _exerciseWindow.DataContext = null;

                // Close the window.
                try
                {
                    // Close can also be reached from ExerciseFinished while the window is already
                    // closing, which is why InvalidOperationException is ignored.
                    _exerciseWindow.Close();
                }
                catch (InvalidOperationException)
                {
                    // Occurs when exercise windows is exiting, but hasn't finished.
                    // Ignore this, we are already trying to exit.
                }

                // Release the window.
                _exerciseWindow = null;
            }
            catch (Exception ex)
            {
                // Log the error.
                string message = "Failed to close Exercise Window.";
                ErrorLog.WriteEntry(message, ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers pass literal property names. These must match the public property names exactly
        /// for bindings to refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
