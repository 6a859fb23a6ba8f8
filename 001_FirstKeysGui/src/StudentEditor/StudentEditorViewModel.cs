/*
 * Edits one IUser's settings through WPF data binding, and most setters write straight through to
 * the student. The hint and guess limits are each split into an on/off flag and a count, and both
 * are folded back into one student value where -1 means off. Four drop-down lists are dictionaries
 * built on first get. Each one's default collection view is moved to the student's current value,
 * and its CurrentChanged handler writes the chosen key back to the student. Per-locale keyboard
 * rows are built in the constructor. Two routed commands are registered in a CommandSink, and the
 * window reaches that sink through the ICommandSink members.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using System.Windows.Data;
using VMCommanding;
using FirstKeysCore;
using FirstKeysCore.Activities;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.Users;
using FirstKeysGui.Localization;
using System.ComponentModel;


namespace FirstKeysGui.StudentEditor
{
    /// <summary>
    /// Every setter and list handler changes the IUser passed in right away; this class keeps no
    /// separate copy to apply later.
    /// </summary>
    public class StudentEditorViewModel : ICommandSink, System.ComponentModel.INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Count shown when the student has hints off (a negative KeysBeforeHint), so switching
        /// hints on starts from 3.
        /// </summary>
        private const int DEFAULT_HINT_COUNT = 3;
        /// <summary>
        /// Count shown when the student has no guess limit (a negative LivesBeforeNextText), so
        /// switching the limit on starts from 5.
        /// </summary>
        private const int DEFAULT_GUESS_COUNT = 5;
        /// <summary>
        /// Name of the language info entry that gets no keyboard row in the constructor.
        /// </summary>
        private const string NO_LOCALE_ID = "DEFAULT";

        /// <summary>
        /// Maps each routed command to its can-execute and execute delegates; filled by
        /// RegisterCommands and read through CanExecuteCommand and ExecuteCommand.
        /// </summary>
        private readonly CommandSink _commandSink = new CommandSink();

        private IUser _student;
        /// <summary>
        /// Local mirror of whether KeysBeforeHint is on; it only reaches the student through
        /// SetKeysBeforeHint.
        /// </summary>
        private bool _showHints;
        /// <summary>
        /// Kept even while hints are off, so turning them off and on again restores the last count.
        /// </summary>
        private int _hintCount;
        /// <summary>
        /// Local mirror of whether LivesBeforeNextText is on; it only reaches the student through
        /// SetLivesBeforeNextText.
        /// </summary>
        private bool _limitGuesses;
        private int _guessCount;
        /// <summary>
        /// The four list fields stay null until their property is first read; see the Init methods.
        /// </summary>
        private GapStylesTranslations _gapStyleList;
        private KeyboardCaseTranslations _keyboardCaseList;
        private ClickToTypeTranslations _clickToTypeList;
        private SoundOptionTranslations _soundEffectList;
        /// <summary>
        /// One row per language info entry other than NO_LOCALE_ID, in the order
        /// TextListLangInfoList yields them.
        /// </summary>
        private readonly ObservableCollection<LocaleKeyboardViewModel> _localeKeyboardViewModels = new ObservableCollection<LocaleKeyboardViewModel>();

        #endregion


        #region Constructors

        /// <summary>
        /// The null check comes after the assignment but before any use of _student, so a null
        /// student throws ArgumentNullException before anything else runs.
        /// </summary>
        public StudentEditorViewModel(IUser student)
        {
            _student = student;
            if(_student == null)
            {
                throw new ArgumentNullException("student");
            }

            // These two calls fill the flag and count fields from the student before any binding
            // reads ShowHints, HintCount, LimitGuesses or GuessCount.
            GetKeysBeforeHint();
            GetLivesBeforeNextText();

            // Get the list of locales supported by the App and set up the sub keyboard selection panel
            foreach(string locale in App.FKCore.TextListLangInfoList.Select(tli => tli.Name))
            {
                if(locale != NO_LOCALE_ID)
                {
                    // Example: if the student has a stored layout for this locale, that name is
                    // passed on; LocaleKeyboardViewModel still swaps in the default if the name
                    // matches no keyboard, and the swap is not written back into the student's
                    // KeyboardLayouts.
                    if(this._student.KeyboardLayouts.Keys.Contains(locale) == true)
                    {
                        this._localeKeyboardViewModels.Add(new LocaleKeyboardViewModel(locale, this._student.KeyboardLayouts[locale]));
                    }
                    else
                    {
                        this._localeKeyboardViewModels.Add(new LocaleKeyboardViewModel(locale, null));
                    }
                }
            }
            // WPF returns the same default view for a collection on every GetDefaultView call, so
            // this handler follows the same current row that CanSelectKeyboardLayout and
            // SelectKeyboardLayout read.
            CollectionViewSource.GetDefaultView(_localeKeyboardViewModels).CurrentChanged += LocaleKeyboardViewModels_CurrentChanged;

            RegisterCommands();
        }


        /// <summary>
        /// Runs only when the garbage collector finalizes the object, so the commands stay
        /// registered until then.
        /// </summary>
        ~StudentEditorViewModel()
        {
            UnRegisterCommands();
        }

        #endregion


        #region Properties
        #region  "Drop down list" Properties

        #region GapStyleList properties

        /// <summary>
        /// The current item is set before the handler is attached, so the first positioning does
        /// not write back to the student.
        /// </summary>
        private void InitGapStyleList()
        {
            _gapStyleList = new GapStylesTranslations();
            SetCurrentItem<GapStyle, string>(_gapStyleList, _student.GapStyle);
            CollectionViewSource.GetDefaultView(_gapStyleList).CurrentChanged += GapStyleList_CurrentChanged;
        }

        #endregion


        #region KeyboardCaseList properties

        private void InitKeyboardCaseList()
        {
            _keyboardCaseList = new KeyboardCaseTranslations();
            SetCurrentItem<bool, string>(_keyboardCaseList, _student.IsKeyboardUpper);
            CollectionViewSource.GetDefaultView(_keyboardCaseList).CurrentChanged += KeyboardCaseList_CurrentChanged;
        }

        #endregion


        #region ClickToTypeList properties

        private void InitClickToTypeList()
        {
            _clickToTypeList = new ClickToTypeTranslations();
            SetCurrentItem<bool, string>(_clickToTypeList, _student.IsClickToType);
            CollectionViewSource.GetDefaultView(_clickToTypeList).CurrentChanged += ClickToTypeList_CurrentChanged;
        }

        #endregion


        #region SoundEffectList properties

        private void InitSoundEffectList()
        {
            _soundEffectList = new SoundOptionTranslations();
            SetCurrentItem<SoundEffects, string>(_soundEffectList, _student.TextSound);
            CollectionViewSource.GetDefaultView(_soundEffectList).CurrentChanged += SoundEffectList_CurrentChanged;
        }

        #endregion
        /// <summary>
        /// Moves the list's default view only when the item is present; otherwise the current
        /// position is left alone.
        /// </summary>
        private void SetCurrentItem<T>(List<T> list, T item)
        {
            ICollectionView icv = CollectionViewSource.GetDefaultView(list);
            if(list.Contains(item) == true)
            {
                icv.MoveCurrentTo(item);
            }
        }

        /// <summary>
        /// A Dictionary's default view lists KeyValuePair items, so the matching pair, not the key,
        /// is passed to MoveCurrentTo. Example: key true in the keyboard case list finds the pair
        /// whose Key is true. If no key matches, the view keeps its current item.
        /// </summary>
        private void SetCurrentItem<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key)
        {
            foreach(var item in dictionary)
            {
                if(item.Key.Equals(key) == true)
                {
                    CollectionViewSource.GetDefaultView(dictionary).MoveCurrentTo(item);
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes directly to the student and raises no PropertyChanged.
        /// </summary>
        public string Name
        {
            get 
            {
                return _student.Name;
            }
            set
            {
                _student.Name = value;
            }
        }

        /// <summary>
        /// Resolved through App.FKCore.AvatarList on every get. A null or empty result falls back
        /// to the relative path of a bundled default image.
        /// </summary>
        public string Avatar
        {
            get
            {
                string avatar = App.FKCore.AvatarList.GetFullPath(_student.AvatarFileName);

                // Default image because no image was given
                if(String.IsNullOrEmpty(avatar) == true)
                {
                    avatar = @"..\..\Images\avatar.png";
                }
                return avatar;
            }
        }

        public bool UseHighContrastColours
        {
            get
            {
                return _student.UseHighContrastColours;
            }
            set
            {
                // Only writes when the value differs, and raises no notification.
                if(_student.UseHighContrastColours != value)
                {
                    _student.UseHighContrastColours = value;
                }
            }
        }

        /// <summary>
        /// Switching the flag writes the student's KeysBeforeHint at once: off gives -1, on gives
        /// the current HintCount.
        /// </summary>
        public bool ShowHints
        {
            get
            {
                return _showHints;
            }
            set
            {
                if(_showHints != value)
                {
                    _showHints = value;
                    SetKeysBeforeHint();
                    OnPropertyChanged("ShowHints");
                }
            }
        }

        public int HintCount
        {
            get
            {
                return _hintCount;
            }
            // Accepts 0 to 20 inclusive and throws ArgumentOutOfRangeException otherwise. It
            // raises no PropertyChanged, and while hints are off the student still gets -1.
            set
            {
                if(value < 0 || value > 20)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if(_hintCount != value)
                {
                    _hintCount = value;
                    SetKeysBeforeHint();
                }
            }
        }

        /// <summary>
        /// Example: ShowHints true and HintCount 4 store 4; ShowHints false stores -1 whatever the
        /// count.
        /// </summary>
        private void SetKeysBeforeHint()
        {
            if(_showHints == true)
            {
                _student.KeysBeforeHint = _hintCount;
            }
            else
            {
                _student.KeysBeforeHint = -1;
            }
        }

        /// <summary>
        /// Example: a stored 7 gives ShowHints true and HintCount 7; a stored 0 also counts as on;
        /// a stored -1 gives ShowHints false and HintCount 3.
        /// </summary>
        private void GetKeysBeforeHint()
        {
            _showHints = (_student.KeysBeforeHint >= 0);
            if(_showHints == true)
            {
                _hintCount = _student.KeysBeforeHint;
            }
            else
            {
                _hintCount = DEFAULT_HINT_COUNT;
            }
        }

        /// <summary>
        /// Mirrors ShowHints: switching writes LivesBeforeNextText at once, -1 when off.
        /// </summary>
        public bool LimitGuesses
        {
            get
            {
                return _limitGuesses;
            }
            set
            {
                if(_limitGuesses != value)
                {
                    _limitGuesses = value;
                    SetLivesBeforeNextText();
                    OnPropertyChanged("LimitGuesses");
                }
            }
        }

        public int GuessCount
        {
            get
            {
                return _guessCount;
            }
            // Same 0 to 20 range and no-notification behaviour as HintCount.
            set
            {
                if(value < 0 || value > 20)
                {
                    throw new ArgumentOutOfRangeException();
                }

                if(_guessCount != value)
                {
                    _guessCount = value;
                    SetLivesBeforeNextText();
                }
            }
        }

        /// <summary>
        /// Example: LimitGuesses true and GuessCount 2 store 2; false stores -1.
        /// </summary>
        private void SetLivesBeforeNextText()
        {
            if(_limitGuesses == true)
            {
                _student.LivesBeforeNextText = _guessCount;
            }
            else
            {
                _student.LivesBeforeNextText = -1;
            }
        }

        /// <summary>
        /// Example: a stored 0 or more turns the limit on with that count; a negative value turns
        /// it off with a count of 5.
        /// </summary>
        private void GetLivesBeforeNextText()
        {
            _limitGuesses = (_student.LivesBeforeNextText >= 0);
            if(_limitGuesses == true)
            {
                _guessCount = _student.LivesBeforeNextText;
            }
            else
            {
                _guessCount = DEFAULT_GUESS_COUNT;
            }
        }


        /// <summary>
        /// The first read builds the list, positions it on the student's TextSound and hooks its
        /// handler; later reads return the same instance.
        /// </summary>
        public Dictionary<SoundEffects, string> SoundEffectList
        {
            get
            {
                if(this._soundEffectList == null)
                {
                    InitSoundEffectList();
                }
                return this._soundEffectList;
            }
        }

        public bool IsSpokenBefore
        {
            get
            {
                return _student.IsSpokenBefore;
            }
            set
            {
                // Unlike Name, this raises PropertyChanged, but only on a real change.
                if(_student.IsSpokenBefore != value)
                {
                    _student.IsSpokenBefore = value;
                    OnPropertyChanged("IsSpokenBefore");
                }
            }
        }

        // The speaking option is always enabled
        public bool IsSpokenBeforeEnabled
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// Built on first read like SoundEffectList, with the student's GapStyle as the current
        /// item.
        /// </summary>
        public Dictionary<GapStyle, string> GapStyleList
        {
            get
            {
                if(this._gapStyleList == null)
                {
                    InitGapStyleList();
                }
                return _gapStyleList;
            }
        }

        
        /// <summary>
        /// No range check here; any int reaches the student.
        /// </summary>
        public int TimeToShowCompleteWord
        {
            get
            {
                return _student.TimeToShowCompleteWord;
            }
            set
            {
                if(_student.TimeToShowCompleteWord != value)
                {
                    _student.TimeToShowCompleteWord = value;
                    OnPropertyChanged("TimeToShowCompleteWord");
                }
            }
        }


        /// <summary>
        /// Built on first read; the current pair is the one whose Key matches IsKeyboardUpper.
        /// </summary>
        public Dictionary<bool, string> KeyboardCaseList
        {
            get
            {
                if(this._keyboardCaseList == null)
                {
                    InitKeyboardCaseList();
                }
                return _keyboardCaseList;
            }
        }


        /// <summary>
        /// Built on first read; the current pair is the one whose Key matches IsClickToType.
        /// </summary>
        public Dictionary<bool, string> ClickToTypeList
        {
            get
            {
                if(this._clickToTypeList == null)
                {
                    InitClickToTypeList();
                }
                return _clickToTypeList;
            }

        }
        

        /// <summary>
        /// Always the same collection, so its default view's currency is shared with the view and
        /// drives the keyboard command.
        /// </summary>
        public ObservableCollection<LocaleKeyboardViewModel> KeyboardsForEachLocale
        {
            get
            {
                return _localeKeyboardViewModels;
            }
        }

        #region Labels / Tooltips etc Properties

        /// <summary>
        /// This and the other label properties below look up their text through App.Localization on
        /// every get and raise no change notifications.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.WindowTitle);
            }
        }

        public string GeneralTab
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.GeneralTab);
            }
        }

        public string RulesTab
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.RulesTab);
            }
        }

        public string KeyboardTab
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.KeyboardTab);
            }
        }

        public string ScoringTab  
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.ScoringTab);
            }
        }

        public string AboutMeTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.AboutMeTitle);
            }
        }

        public string NamePrompt
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.NamePrompt);
            }
        }

        public string PicturePrompt
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.PicturePrompt);
            }
        }

        public string ChangePicturePrompt
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.ChangePicturePrompt);
            }
        }

        public string HighContrastOption
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.HighContrastOption);
            }
        }

        /// <summary>
        /// OK and Cancel use the shared General keys, not the student editor ones.
        /// </summary>
        public string OkButton
        {
            get
            {
                return App.Localization.GetTranslation(General.OK);
            }
        }

        public string CancelButton
        {
            get
            {
                return App.Localization.GetTranslation(General.Cancel);
            }
        }

        public string GapStyleTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.GapStyleTitle);
            }
        }

        public string PreviewGapsTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.PreviewGapsTitle);
            }
        }

        public string PreviewGaps
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.PreviewGaps);
            }
        }

        public string SpeechSoundTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.SpeechSoundTitle);
            }
        }

        public string SpeechSoundDescription
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.SpeechSoundDescription);
            }
        }

        public string SpeakAtStartOption
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.SpeakAtStartOption);
            }
        }

        public string KeyAppearanceTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.KeyAppearanceTitle);
            }
        }

        public string ClickToTypeTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.ClickToTypeTitle);
            }
        }

        public string SelectKeyboardLayoutTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.SelectKeyboardLayoutTitle);
            }
        }

        public string SelectKeyboardLayoutDescription
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.SelectKeyboardLayoutDescription);
            }
        }

        public string SelectKeyboardLayoutButton
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.SelectKeyboardLayoutButton);
            }
        }

        public string ExcellentTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.ExcellentTitle);
            }
        }

        public string ExcellentMessage
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.ExcellentMessage);
            }
        }

        public string GoodTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.GoodTitle);
            }
        }

        public string GoodMessage
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.GoodMessage);
            }
        }

        public string CorrectTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.CorrectTitle);
            }
        }

        public string CorrectMessage
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.CorrectMessage);
            }
        }

        public string IncorrectTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.IncorrectTitle);
            }
        }

        public string IncorrectMessage
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.IncorrectMessage);
            }
        }

        #endregion
        #endregion

        #region List Changed Event Handlers

        /// <summary>
        /// The type check skips a null CurrentItem, for instance when the view moves off every
        /// item. Any exception from the student setter is logged as a warning and not rethrown, so
        /// it never escapes the event.
        /// </summary>
        private void GapStyleList_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                object current = CollectionViewSource.GetDefaultView(_gapStyleList).CurrentItem;
                if(current is KeyValuePair<GapStyle, string>)
                {
                    _student.GapStyle = ((KeyValuePair<GapStyle, string>)current).Key;
                }
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for GapStyleList_CurrentChanged in StudentEditorViewModel", ex, EventLogEntryType.Warning);
            }
        }


        /// <summary>
        /// Same pattern as GapStyleList_CurrentChanged, writing the selected key to
        /// IsKeyboardUpper.
        /// </summary>
        private void KeyboardCaseList_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                object current = CollectionViewSource.GetDefaultView(_keyboardCaseList).CurrentItem;
                if(current is KeyValuePair<bool, string>)
                {
                    _student.IsKeyboardUpper = ((KeyValuePair<bool, string>)current).Key;
                }
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for KeyboardCaseList_CurrentChanged in StudentEditorViewModel", ex, EventLogEntryType.Warning);
            }
        }


        /// <summary>
        /// Same pattern, writing the selected key to IsClickToType.
        /// </summary>
        private void ClickToTypeList_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                object current = CollectionViewSource.GetDefaultView(_clickToTypeList).CurrentItem;
                if(current is KeyValuePair<bool, string>)
                {
                    _student.IsClickToType = ((KeyValuePair<bool, string>)current).Key;
                }
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for ClickToTypeList_CurrentChanged in StudentEditorViewModel", ex, EventLogEntryType.Warning);
            }
        }


        /// <summary>
        /// Same pattern, writing the selected key to TextSound.
        /// </summary>
        private void SoundEffectList_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                object current = CollectionViewSource.GetDefaultView(_soundEffectList).CurrentItem;
                if(current is KeyValuePair<SoundEffects, string>)
                {
                    _student.TextSound = ((KeyValuePair<SoundEffects, string>)current).Key;
                }
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for SoundEffectList_CurrentChanged in StudentEditorViewModel", ex, EventLogEntryType.Warning);
            }
        }

        #endregion


        #region Commands

        /// <summary>
        /// These commands are static and shared by every editor; each instance registers its own
        /// handlers in its own _commandSink.
        /// </summary>
        public static readonly RoutedCommand ChangePictureCommand = new RoutedCommand();

        public static readonly RoutedCommand SelectKeyboardLayoutCommand = new RoutedCommand();

        /// <summary>
        /// The command parameter is ignored by both the check and the action.
        /// </summary>
        private void RegisterCommands()
        {
            _commandSink.RegisterCommand(ChangePictureCommand, param => CanChangePicture, param => ChangePicture());
            _commandSink.RegisterCommand(SelectKeyboardLayoutCommand, param => CanSelectKeyboardLayout, param => SelectKeyboardLayout());
        }

        private void UnRegisterCommands()
        {
            if(_commandSink == null)
            {
                return;
            }
            _commandSink.UnregisterCommand(ChangePictureCommand);
            _commandSink.UnregisterCommand(SelectKeyboardLayoutCommand);
        }

        /// <summary>
        /// Example: with one avatar or none, Count() is below 2, so the command is disabled.
        /// </summary>
        public bool CanChangePicture
        {
            get
            {
                // Can't change if there's no other images to cycle to
                if(App.FKCore.AvatarList.Count() < 2)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// NextAvatarImage changes the student's avatar; raising "Avatar" makes bindings read the
        /// resolved path again.
        /// </summary>
        public void ChangePicture()
        {
            try
            {
                _student.NextAvatarImage();
                OnPropertyChanged("Avatar");
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for ChangePicture in StudentEditorViewModel", ex, EventLogEntryType.Warning);
            }
        }


        /// <summary>
        /// Lets anything bound to CanSelectKeyboardLayout update when the selected locale row
        /// changes.
        /// </summary>
        private void LocaleKeyboardViewModels_CurrentChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("CanSelectKeyboardLayout");
        }


        public bool CanSelectKeyboardLayout
        {
            get
            {
                // False only when no locale row is current in the shared default view.
                if(CollectionViewSource.GetDefaultView(this._localeKeyboardViewModels).CurrentItem == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Looks up the current row's language, opens a KeyboardSelectionWindow on it with the
        /// row's layout preselected, and on OK copies the chosen layout into both the row and the
        /// student's KeyboardLayouts. Any failure, such as no current row, is logged as a warning.
        /// </summary>
        public void SelectKeyboardLayout()
        {
            try
            {
                // Get the language info
                LocaleKeyboardViewModel current = (LocaleKeyboardViewModel)CollectionViewSource.GetDefaultView(_localeKeyboardViewModels).CurrentItem;
                LanguageInfo langInfo = App.FKCore.TextListLangInfoList[current.LocaleId];
                var viewModel = new KeyboardSelectionViewModel(langInfo, this._student);

                // Setup the selected current item, defaulting to the first item available if settings are bad / no match
                if(langInfo.Keyboards.Exists(kbd => kbd.Name == current.KeyboardLayoutName) == true)
                {
                    // Exists has just matched a keyboard name, so this returns that keyboard.
                    viewModel.SelectedKeyboardLayout = langInfo.Keyboards.FirstOrDefault(kbd => kbd.Name == current.KeyboardLayoutName);
                }
                else
                {
                    // Example: a row holding a layout name that this language's keyboards lack
                    // starts the dialog on the first keyboard; this throws if the language has no
                    // keyboards, and the catch below logs it.
                    viewModel.SelectedKeyboardLayout = langInfo.Keyboards[0];
                }

                // Show the dialog and update the user if they clicked OK.
                KeyboardSelectionWindow window = new KeyboardSelectionWindow();
                window.DataContext = viewModel;

                // ShowDialog blocks until the window closes; a false or null result leaves the row
                // and the student unchanged.
                bool? result = window.ShowDialog();
                if((result == false) || (result == null))
                {
                    return;
                }

                // Update the display / student
                current.KeyboardLayoutName = viewModel.SelectedKeyboardLayout.Name;
                // The row is updated first and its name is then copied into the student's map, so
                // the two stay the same.
                _student.KeyboardLayouts[current.LocaleId] = current.KeyboardLayoutName;
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for SelectKeyboardLayout in StudentEditorViewModel", ex, EventLogEntryType.Warning);
            }
        }

        #endregion


        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion


        #region ICommandSink members

        /// <summary>
        /// Both ICommandSink members only forward to _commandSink, which sets handled for the
        /// caller.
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
