using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;

using System.Windows.Input;

using VMCommanding;
using FirstKeysCore;

namespace FirstKeysGui.StudentWindow.SelectUser
{
    /// <summary>
    /// Defines the view model for selecting, creating or skipping a user.
    /// </summary>
    /// <version major="1" minor="0" date="2010/07/01" />
    public class SelectUserViewModel : ObservableCollection<UserViewModel>, ICommandSink
    {
        /// <summary>
        /// The default image to use for the avatar.
        /// </summary>
        /// <value>..\..\Images\avatar.png</value>
        /// <version major="2" minor="5" date="2010/07/01"/>
        private const string _selectUserAvatar = @"..\..\Images\avatar.png";

        /// <summary>
        /// Gets or sets the view model for the student window.
        /// </summary>
        /// <value>The view model for the student window.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        private StudentWindowViewModel _studentWindowViewModel;

        /// <summary>
        /// Gets or sets the app instance user object.
        /// </summary>
        /// <value>The app instance user object.</value>
        /// <version major="2" minor="5" date="2010/07/01"/>
        private FirstKeysCore.Users.IUser _avatarUser;

        /// <summary>
        /// Gets or sets the app instance command sink.
        /// </summary>
        /// <value>The app instance command sink.</value>
        /// <version major="2" minor="5" date="2010/07/01"/>
        private readonly CommandSink _commandSink = new CommandSink();

        /// <summary>
        /// Gets the user control command SelectUserCommand.
        /// </summary>
        /// <value>The user control command SelectUserCommand.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public static readonly RoutedCommand SelectUserCommand = new RoutedCommand();

        /// <summary>
        /// Gets the user control command NewUserCommand.
        /// </summary>
        /// <value>The user control command NewUserCommand.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public static readonly RoutedCommand NewUserCommand = new RoutedCommand();

        /// <summary>
        /// Gets the user control command ChangePictureCommand.
        /// </summary>
        /// <value>The user control command ChangePictureCommand.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public static readonly RoutedCommand ChangePictureCommand = new RoutedCommand();

        /// <summary>
        /// Gets the user control command GuestUserCommand.
        /// </summary>
        /// <value>The user control command GuestUserCommand.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public static readonly RoutedCommand GuestUserCommand = new RoutedCommand();

        /// <summary>
        /// A constructor for the view model.
        /// </summary>
        /// <param name="studentWindowViewModel">The window view model.</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public SelectUserViewModel(StudentWindowViewModel studentWindowViewModel)
        {
            // Check the parameter.
            if (studentWindowViewModel == null)
                throw new ArgumentNullException("studentWindowViewModel");

            // Set the view model.
            _studentWindowViewModel = studentWindowViewModel;

            // Hook up the users changed event.
            App.FKCore.Users.Changed += new EventHandler(UsersChanged);

            // Create a temporary user for the new user avatar and hook up the avatar changed event.
            _avatarUser = App.FKCore.Users.CreateNew();
            // _avatarUser is a placeholder that only holds the picture chosen for a user not yet
            // created. This class never adds it to Users, and each picture change raises a
            // NewUserAvatar notification through AvatarChanged.
            _avatarUser.AvatarChanged += new EventHandler(AvatarChanged);

            // Call the user changed event Users changed -- to initially populate the collection.
            UsersChanged(null, null);

            // Register commands for this view model.
            RegisterCommands();
        }

        /// <summary>
        /// A destructor for the view model.
        /// </summary>
        /// <version major="1" minor="0" date="2010/07/01" />
        ~SelectUserViewModel()
        {
            // Unhook the event handlers.
            if (App.FKCore != null)
                App.FKCore.Users.Changed -= new EventHandler(UsersChanged);
            // This finalizer can run when App.FKCore or _avatarUser is already gone, hence the
            // null checks. Removing a new delegate still works because delegates with the same
            // target and method compare equal.
            if (_avatarUser != null)
                _avatarUser.AvatarChanged -= new EventHandler(AvatarChanged);

            // Unregister commands for this view model.
            UnRegisterCommands();
        }

        /// <summary>
        /// Gets the avatar for _avatarUser.
        /// </summary>
        /// <value>The avatar image.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string NewUserAvatar
        {
            get
            {
                // When GetFullPath gives null or empty, the default image path is used, so this
                // getter never returns null or empty.
                string path = App.FKCore.AvatarList.GetFullPath(_avatarUser.AvatarFileName);

                // Check whether path is empty, then default.
                if (string.IsNullOrEmpty(path))
                {
                    // CanNewUser compares against this exact constant to tell that no picture has
                    // been picked. The default must therefore never equal a real avatar path.
                    path = _selectUserAvatar;
                }

                return path;
            }
        }

        /// <summary>
        /// Gets the UserMessage1 message text.
        /// </summary>
        /// <value>The UserMessage1 message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string UserMessage1
        {
            // Translations are looked up on every read and no change notification is raised for
            // them, so shown text changes only when a binding reads again.
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.UserMessage1); }
        }

        /// <summary>
        /// Gets the UserMessage2 message text.
        /// </summary>
        /// <value>The UserMessage2 message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string UserMessage2
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.UserMessage2); }
        }

        /// <summary>
        /// Gets the ExistingUserTitle message text.
        /// </summary>
        /// <value>The ExistingUserTitle message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string ExistingUserTitle
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.ExistingUserTitle); }
        }

        /// <summary>
        /// Gets the GuestUserTitle message text.
        /// </summary>
        /// <value>The GuestUserTitle message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string GuestUserTitle
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.GuestUserTitle); }
        }

        /// <summary>
        /// Gets the GuestUserName message text.
        /// </summary>
        /// <value>The GuestUserName message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string GuestUserName
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.GuestName); }
        }

        /// <summary>
        /// Gets the GuestUserMessage message text.
        /// </summary>
        /// <value>The GuestUserMessage message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string GuestUserMessage
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.GuestUserMessage); }
        }

        /// <summary>
        /// Gets the NewUserTitle message text.
        /// </summary>
        /// <value>The NewUserTitle message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string NewUserTitle
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.NewUserTitle); }
        }

        /// <summary>
        /// Gets the NewUserName message text.
        /// </summary>
        /// <value>The NewUserName message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string NewUserName
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.NewUserName); }
        }

        /// <summary>
        /// Gets the ChangePictureButton message text.
        /// </summary>
        /// <value>The ChangePictureButton message text.</value>
        /// <version major="1" minor="0" date="2010/07/01"/>
        public string ChangePictureButton
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.ChangePictureButton); }
        }

        /// <summary>
        /// Called when FKCore.Users notifies of a change in the users.
        /// </summary>
        /// <param name="sender">The originator of this function call.</param>
        /// <param name="e">The event arguments</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        private void UsersChanged(object sender, EventArgs e)
        {
            // Remove existing items.
            this.Clear();

            try
            {
                // Add in the new items.
                foreach (FirstKeysCore.Users.IUser user in App.FKCore.Users)
                {
                    // This handler changes a bound ObservableCollection, so it must run on the UI
                    // thread. WPF throws NotSupportedException for changes from other threads, and
                    // that exception is caught and logged below.
                    this.Add(new UserViewModel(user));
                }
            }
            catch (Exception ex)
            {
                // Log the error and do not update the UI.
                ErrorLog.WriteEntry("Unable to update users list, in SelectUserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Called when _avatarUser notifies of a change in the avatar item.
        /// </summary>
        /// <param name="sender">The originator of this function call.</param>
        /// <param name="e">The event arguments</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        private void AvatarChanged(object sender, EventArgs e)
        {
            // This is ObservableCollection's protected OnPropertyChanged, inherited by this class.
            // The string must match the NewUserAvatar property name exactly or the picture binding
            // will not refresh.
            try
            {
                // Notify property changed, for the new avatar.
                OnPropertyChanged(new PropertyChangedEventArgs("NewUserAvatar"));
            }
            catch (Exception ex)
            {
                // Log the error, and do not update the UI.
                ErrorLog.WriteEntry("Unhandled exception for AvatarChanged in SelectUserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Register commands.
        /// </summary>
        /// <version major="1" minor="0" date="2010/07/01"/>
        private void RegisterCommands()
        {
            ErrorLog.WriteEntry("StudentWindow: registering SelectUserViewModel commands.", System.Diagnostics.EventLogEntryType.Information);

            // Command parameters arrive as object. "as string" turns any non-string into null,
            // which the can-execute checks turn into false, so the command stays disabled.
            _commandSink.RegisterCommand(
                SelectUserCommand,
                param => this.CanSelectUser(param as string),
                param => this.SelectUser(param as string));

            _commandSink.RegisterCommand(
                NewUserCommand,
                param => this.CanNewUser(param as string),
                param => this.NewUser(param as string));

            // The guest command ignores its parameter and is always enabled.
            _commandSink.RegisterCommand(
                GuestUserCommand,
                param => this.CanGuestUser(),
                param => this.GuestUser());

            // ChangePicture is always enabled, but it still needs a non-null string parameter. It
            // throws ArgumentNullException otherwise, before its try block.
            _commandSink.RegisterCommand(
                ChangePictureCommand,
                param => true,
                param => this.ChangePicture(param as string));
        }

        /// <summary>
        /// Unregister commands.
        /// </summary>
        /// <version major="1" minor="0" date="2010/07/01"/>
        private void UnRegisterCommands()
        {
            // Unregister them all
            if (_commandSink == null)
                return;

            // Every command registered in RegisterCommands must also be removed here. Keep the two
            // lists in step.
            _commandSink.UnregisterCommand(SelectUserCommand);

            _commandSink.UnregisterCommand(NewUserCommand);

            _commandSink.UnregisterCommand(GuestUserCommand);

            _commandSink.UnregisterCommand(ChangePictureCommand);
        }

        /// <summary>
        /// Checks whether user can be a selected user.
        /// </summary>
        /// <param name="userName">name of user</param>
        /// <returns>true if user can be selected</returns>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool CanSelectUser(string userName)
        {
            // Any exception, including the null check below, gives false. A bad parameter
            // therefore disables the command instead of throwing into WPF's can-execute query.
            try
            {
                // Check the parameter.
                if (userName == null)
                    throw new ArgumentNullException("userName");

                // Check whether the user doesn't exist.
                if (!App.FKCore.Users.ContainsName(userName))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Log the error, and return false.
                ErrorLog.WriteEntry("Unhandled exception for CanSelectUser in SelectUserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        /// <summary>
        /// Select a user in the window.
        /// </summary>
        /// <param name="userName">The user to select</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void SelectUser(string userName)
        {
            try
            {
                // Check the parameter.
                if (userName == null)
                    throw new ArgumentNullException("userName");
                // SelectUser is public and can be called without a prior CanSelectUser check, so
                // the name is checked again before Users is indexed by it.
                if (!CanSelectUser(userName))
                    throw new ArgumentException("User already exists.", "userName");

                // Set the user and move to the next window.
                _studentWindowViewModel.CurrentUser = App.FKCore.Users[userName];
                // CurrentUser is set before the state changes, so views shown for SelectExercise
                // already see the chosen user.
                _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectExercise;
            }
            catch (Exception ex)
            {
                // Log the error.
                ErrorLog.WriteEntry("Unhandled exception for SelectUser in SelectUserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Checks whether user can be a new user.
        /// </summary>
        /// <param name="userName">name of user</param>
        /// <returns>true if user can be new user</returns>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool CanNewUser(string userName)
        {
            // A new user needs all three of these: a name not already in Users, a name IsNameValid
            // accepts, and a picture other than the default. The picture serves as the user's
            // password.
            try
            {
                // Check the parameter.
                if (userName == null)
                    throw new ArgumentNullException("userName");

                // Check whether the user exists
                try
                {
                    if (App.FKCore.Users.ContainsName(userName))
                    {
                        return false;
                    }

                    // Check whether the name is valid.
                    if (!App.FKCore.Users.IsNameValid(userName))
                    {
                        return false;
                    }

                    // Check whether we have changed the image (password)
                    if (NewUserAvatar.Equals(_selectUserAvatar))
                    {
                        // NewUserAvatar returns the default constant whenever no picture path
                        // resolves, so equality here means no picture has been picked yet.
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Log the error and return false.
                    ErrorLog.WriteEntry("Unable to validate name for new user.", ex, System.Diagnostics.EventLogEntryType.Warning);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Log the error, and return false.
                ErrorLog.WriteEntry("Unhandled exception for CanNewUser in SelectUserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
                return false;
            }
        }

        /// <summary>
        /// Create a new user in the window.
        /// </summary>
        /// <param name="userName">The user to create</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void NewUser(string userName)
        {
            try
            {
                // Check the parameters.
                if (userName == null)
                    throw new ArgumentNullException("userName");
                // NewUser is public, so all the new-user rules are applied again here before
                // anything is created.
                if (!CanNewUser(userName))
                    throw new ArgumentException("username");

                // Create the new user.
                FirstKeysCore.Users.IUser newUser = App.FKCore.Users.CreateNew();
                // Name and picture are set before Add, so the user is complete when it enters the
                // list.
                newUser.Name = userName;

                // Copy picture from _avatarUser.
                newUser.AvatarFileName = _avatarUser.AvatarFileName;

                // Clear _avatarUser.AvatarFileName before assigning a new avatar.
                _avatarUser.AvatarFileName = String.Empty;

                // The picture was copied to newUser before the placeholder was cleared. newUser
                // keeps it, and the placeholder starts empty for the next new user.
                App.FKCore.Users.Add(newUser);

                // Set the user and move to the next window.
                _studentWindowViewModel.CurrentUser = newUser;
                // CurrentUser is set before the state changes. Because the user has a name, the
                // CurrentUser setter also starts watching Users.Changed for it.
                _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectExercise;
            }
            catch (Exception ex)
            {
                // Log the error.
                ErrorLog.WriteEntry("Unhandled exception for NewUser in SelectUserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Change the avatar of _avatarUser.
        /// </summary>
        /// <param name="userName">The user to change</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void ChangePicture(string userName)
        {
            // Check the parameter.
            if (userName == null)
                throw new ArgumentNullException("userName");

            // The picture always changes on the placeholder _avatarUser, whatever name is passed.
            try
            {
                // Move to the next avatar image.
                _avatarUser.NextAvatarImage();
            }
            catch (Exception ex)
            {
                // Log the error.
                ErrorLog.WriteEntry("Failed to change user avatar.", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Checks whether user can select the guest user option.
        /// </summary>
        /// <returns>true if user can choose the guest user option</returns>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool CanGuestUser()
        {
            // Always return true.
            return true;
        }

        /// <summary>
        /// Select the guest user option in the window.
        /// </summary>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void GuestUser()
        {
            // Setting IsGuest to true replaces CurrentUser with a user from CreateNew. Only true
            // is accepted; false throws InvalidOperationException.
            try
            {
                // Set the guest user and move to the next window.
                _studentWindowViewModel.IsGuest = true;
                _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectExercise;
            }
            catch (Exception ex)
            {
                // Log the error.
                ErrorLog.WriteEntry("Unhandled exception for GuestUser in SelectUserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>Return whether a routed command can be executed on the Command Sink.</summary>
        /// <param name="command">The command representing a possible action to be taken.</param>
        /// <param name="parameter">The parameter for the command in this case always a string representing the user name to use.</param>
        /// <param name="handled">Is false if the function didn't handle the command, so that the calling code can.</param>
        /// <returns>true if command can be executed</returns>
        /// <version major="1" minor="0" date="2010/07/01" />
        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            // Only commands registered in RegisterCommands are answered by the sink. Others come
            // back with handled false, so routing can continue.
            return _commandSink.CanExecuteCommand(command, parameter, out handled);
        }

        /// <summary>Execute the routed command on the Command Sink.</summary>
        /// <param name="command">The command representing a possible action to be taken.</param>
        /// <param name="parameter">The parameter for the command in this case always a string representing the user name to use.</param>
        /// <param name="handled">Is false if the function didn't handle the command, so that the calling code can.</param>
        /// <version major="1" minor="0" date="2010/07/01" />
        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            _commandSink.ExecuteCommand(command, parameter, out handled);
        }
    }
}
