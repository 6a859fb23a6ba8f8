/*
 * Runs one typing exercise for one user: it listens to the exercise's events, turns the current
 * text into a collection of per-letter view models, and exposes colours, font, picture, on-screen
 * keyboard, message and certificate state for binding. Keys arrive through KeyPressed, are
 * filtered by whether input is currently allowed and whether clicking is permitted, and are passed
 * to the exercise, whose KeyPressed, TextChanged and HintChanged events then drive speech, letter
 * reveal and the keyboard hint. A set of dispatcher timers paces each word: show the whole word,
 * hide the gaps, speak the word, and after completion wait, show the star message, hide it and
 * move to the next text. When the exercise finishes, the certificate is filled and shown, and
 * closing it raises RequestWindowClosed. The CurrentExercise setter owns every event subscription
 * and timer, so it must be set before any key or timer event can be handled.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using FirstKeysCore;
using FirstKeysCore.Activities;
using FirstKeysCore.Reports;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.Users;
using FirstKeysGui.Certificate;
using FirstKeysGui.OnScreenKeyboard;
using FirstKeysGui.Utils.ImageHelper;
using FirstKeysGui.Utils.SynchronizationContextCollection;
using System.Windows.Media.Imaging;
using VMCommanding;
using CommandSink = VMCommanding.CommandSink;

namespace FirstKeysGui.ExerciseWindow
{
    /// <summary>
    /// Also acts as a command sink so the view can route SpeakWordCommand here; all command
    /// handling is delegated to the private CommandSink.
    /// </summary>
    public class ExerciseViewModel : System.ComponentModel.INotifyPropertyChanged, ICommandSink
    {
        #region Private Members.
        /// <summary>
        /// Number of clicks on the on-screen keyboard, made while click-to-type is off, after which
        /// the keyboard alert is shown; for example the third such click makes KeyboardAlertVisible
        /// true.
        /// </summary>
        private const int KEYBOARD_ALERT_THRESHOLD = 3;

        /// <summary>
        /// Backing field for CurrentExercise; only the property setter should assign it, because
        /// that is where event handlers, timers and the certificate and message subscriptions are
        /// attached and detached.
        /// </summary>
        private ICurrentExercise _currentExercise;
        /// <summary>
        /// Cached on-screen keyboard, built lazily by the KeyboardLayout getter and set back to
        /// null when the exercise reports a layout change so the next read rebuilds it.
        /// </summary>
        private KeyboardLayoutViewModel _keyboardLayoutViewModel;
        /// <summary>
        /// Set once the exercise finishes; it is never cleared in this class.
        /// </summary>
        private bool _showCertificate;

        /// <summary>
        /// Never null after construction; most members read user settings from it without checking.
        /// </summary>
        private IUser _user;

        /// <summary>
        /// Cached by ExerciseFontFamily on first read and not reset when the keyboard layout
        /// changes.
        /// </summary>
        private FontFamily _fontFamily;

        /// <summary>
        /// Created once in the constructor; its close request is wired up in InitialiseCertificate.
        /// </summary>
        private CertificateViewModel _certificateReport;

        // Command Sink
        private readonly VMCommanding.CommandSink _commandSink = new CommandSink();

        // Timers
        private DispatcherTimer _hideLettersTimer;
        /// <summary>
        /// Started at the beginning of each text and stopped on its first tick, so the word is
        /// spoken once, one second after the text starts.
        /// </summary>
        private DispatcherTimer _speakWordTimer;
        /// <summary>
        /// Started when a text is finished; after 1.5 seconds it reveals the whole word and shows
        /// the star message.
        /// </summary>
        private DispatcherTimer _wordCompleteTimer;
        /// <summary>
        /// Runs while the message is visible; after four seconds it hides the message, which in
        /// turn moves to the next text.
        /// </summary>
        private DispatcherTimer _hideMessageTimer;
        /// <summary>
        /// Clears the pressed-key highlight on the on-screen keyboard half a second after a key is
        /// accepted.
        /// </summary>
        private DispatcherTimer _keyPressedTimer;

        /// <summary>
        /// True while the whole word, gaps included, is shown; KeyPressed ignores keys in this
        /// state and UpdateLetters reveals every letter.
        /// </summary>
        private bool _showAllLetters;
        /// <summary>
        /// True only while the user may type into the current text: false before the hide-letters
        /// delay ends, after a text is finished and after the exercise ends.
        /// </summary>
        private bool _characterInputValid;
        /// <summary>
        /// Counts rejected on-screen clicks since the last accepted key or new text; compared with
        /// KEYBOARD_ALERT_THRESHOLD.
        /// </summary>
        private int _keyboardAlertCount;
        /// <summary>
        /// Resolved once in the constructor from the exercise's locale; may be null if no match or
        /// default is found, although several methods use it without checking.
        /// </summary>
        private LanguageInfo _languageInfo;
        /// <summary>
        /// Key currently hinted on the on-screen keyboard, or empty for no hint; the KeyboardLayout
        /// getter applies it on every read.
        /// </summary>
        private string _hintKey = String.Empty;

        // Message viewmodel - shown after a word is completely typed by the user
        private MessageViewModel _messageViewModel;

        /// <summary>
        /// One entry per character of the current text, rebuilt in Exercise_TextStarted;
        /// UpdateLetters relies on it having at least as many items as the text has characters.
        /// </summary>
        private SynchronizationContextCollection<LetterViewModel> _letters = new SynchronizationContextCollection
            <LetterViewModel>();
        #endregion

        #region Constructor Destructor
        /// <summary>
        /// Both arguments are required; anything else missing later surfaces as exceptions inside
        /// the event handlers rather than here.
        /// </summary>
        public ExerciseViewModel(ICurrentExercise currentExercise, IUser user)
        {
            if (currentExercise == null)
                throw new ArgumentNullException("currentExercise");

            if (user == null)
                throw new ArgumentNullException("user");

            // The user must be stored before the message view model is created and before
            // CurrentExercise is set, because both read user settings such as the avatar file and
            // the timer delay.
            _user = user;

            _messageViewModel = new MessageViewModel(_user.AvatarFileName);
            
            // Must exist before CurrentExercise is assigned, since the setter calls
            // InitialiseCertificate, which only subscribes when this field is non-null.
            _certificateReport = new CertificateViewModel();

            // Initialise passed in exercise
            CurrentExercise = currentExercise;
            
            // Read after the exercise is assigned because it uses the exercise's locale; the
            // result is shared with the message view model so both speak and translate in the same
            // language.
            _languageInfo = GetLanguageInfo(CurrentExercise.LocaleId);
            _messageViewModel.LanguageInfo = _languageInfo;
            // Reading ExerciseFontFamily here also caches the font for the on-screen keyboard
            // built later.
            _messageViewModel.FontFamily = ExerciseFontFamily;
            // Event handlers and timers are already attached by the setter, so whatever events
            // this first move raises are handled, including building the letters.
            CurrentExercise.MoveToNextText();

            // Registers SpeakWordCommand last, once the exercise and language the command uses are
            // in place.
            RegisterCommands();
        }

        /// <summary>
        /// Assigning null through the setter detaches every exercise handler and stops and releases
        /// the timers, then the speak command is unregistered.
        /// </summary>
        ~ExerciseViewModel()
        {
            CurrentExercise = null;
            _messageViewModel = null;
            UnRegisterCommands(); 
        }
        #endregion
        #region Events
        /// <summary>
        /// Raised by WindowClosed and by the certificate's close request so the view can close the
        /// window.
        /// </summary>
        public event RequestWindowClosedHandler RequestWindowClosed;

        private void OnRequestWindowClosed()
        {
            if (RequestWindowClosed != null)
                RequestWindowClosed(this, new EventArgs());
        }

        #endregion

        #region Public implementation

        /// <summary>
        /// The bound letter collection; the same instance is kept for the life of the view model
        /// and only its contents are replaced.
        /// </summary>
        public SynchronizationContextCollection<LetterViewModel> ExerciseText
        {
            get { return _letters; }
        }

        /// <summary>
        /// Builds a new BitmapSource on every read; the view is told to reread it when a new text
        /// starts.
        /// </summary>
        public BitmapSource ExercisePicture
        {
            get
            {
                if (CurrentExercise == null)
                    return null;

                // The picture returned by the exercise is disposed once converted, so the
                // converted BitmapSource must not depend on it afterwards.
                using (System.Drawing.Image image = CurrentExercise.ExerciseText.Picture)
                {
                    if (image == null)
                        return null;

                    return ImageHelper.ToBitmapSource(image);
                }
            }
        }
        
        
        /// <summary>
        /// Resolves the font from the application's packed resources under the ExerciseWindow
        /// folder: the keyboard's font name when a keyboard is set, otherwise the SassoonCRInfant
        /// font.
        /// </summary>
        public FontFamily ExerciseFontFamily
        {
            get
            {
                if (_fontFamily == null)
                {
                    if (CurrentExercise.Keyboard == null)
                    {
                        _fontFamily = new FontFamily(
                            new Uri("pack://application:,,,/"),
                            "./ExerciseWindow/#SassoonCRInfant");
                    }
                    else
                    {
                        _fontFamily = new FontFamily(
                            new Uri("pack://application:,,,/"),
                            "./ExerciseWindow/" + CurrentExercise.Keyboard.FontFamily);
                    }
                }

                return _fontFamily;
            }
        }

        /// <summary>
        /// The colour properties return resource strings, switching to the high-contrast set when
        /// the user has chosen it; the picture background always uses the normal background colour.
        /// </summary>
        public string ExerciseBackColour
        {
            get
            {
                if (IsHighContrast)
                {
                    return Properties.Resources.HighContrastBackgroundColour;
                }
                else
                {
                    return Properties.Resources.BackgroundColour;
                }
            }
        }

        public string PictureBackColour
        {
            get
            {
                return Properties.Resources.BackgroundColour;
            }
        }

        public string ExerciseTextColour
        {
            get
            {
                if (IsHighContrast)
                {
                    return Properties.Resources.HighContrastTextColour;
                }
                else
                {
                    return Properties.Resources.TextColour;
                }
            }
        }

        public string ExerciseGhostedTextColour
        {
            get
            {
                if (IsHighContrast)
                {
                    return Properties.Resources.HighContrastGhostedColour;
                }
                else
                {
                    return Properties.Resources.GhostedColour;
                }
            }
        }

        /// <summary>
        /// Builds the keyboard on first read from the exercise's keyboard and the user's contrast,
        /// case and click settings, then on every read applies the current hint, so raising
        /// KeyboardLayout is how a hint change reaches the view.
        /// </summary>
        public KeyboardLayoutViewModel KeyboardLayout
        {
            get
            {
                if (_keyboardLayoutViewModel == null)
                {
                    _keyboardLayoutViewModel = KeyboardLayoutViewModel.GetCustomKeyboard(
                        CurrentExercise.Keyboard, _user.UseHighContrastColours);
                    _keyboardLayoutViewModel.IsUpper = _user.IsKeyboardUpper;
                    // Clicking is enabled only when the user types by clicking and input is
                    // currently allowed; UpdateClickToType keeps this in step later.
                    _keyboardLayoutViewModel.IsClickEnabled = (_user.IsClickToType && _characterInputValid);
                    _keyboardLayoutViewModel.FontFamily = ExerciseFontFamily;

                    BrushConverter myBrushConverter = new BrushConverter();
                    // The keyboard's colour strings must be in a form BrushConverter accepts, or
                    // this throws. Without a keyboard there are no colours to set.
                    if (CurrentExercise.Keyboard != null)
                    {
                        _keyboardLayoutViewModel.HintBrush =
                            (Brush)myBrushConverter.ConvertFromString(CurrentExercise.Keyboard.HintColour);
                        _keyboardLayoutViewModel.HighlightBrush =
                            (Brush)myBrushConverter.ConvertFromString(CurrentExercise.Keyboard.HighlightColour);
                    }
                }

                // A non-empty hint key is shown; an empty one clears any previous hint.
                if (!String.IsNullOrEmpty(_hintKey))
                {
                    _keyboardLayoutViewModel.SetHintKey(_hintKey, true);
                }
                else
                {
                    _keyboardLayoutViewModel.SetHintKey(String.Empty, false);
                }

                return _keyboardLayoutViewModel;
            }
        }

        public bool IsCertificateVisible
        {
            get { return _showCertificate; }
        }

        public bool IsHighContrast
        {
            get { return _user.UseHighContrastColours; }
        }

        public CertificateViewModel CertificateReport
        {
            get { return _certificateReport; }
        }

        public MessageViewModel MessageViewModel
        {
            get { return _messageViewModel; }
        }

        public string UserName
        {
            get { return _user.Name; }
        }

        /// <summary>
        /// The alert is never shown to click-to-type users, because their clicks are never counted
        /// as mistakes.
        /// </summary>
        public bool KeyboardAlertVisible
        {
            get
            {
                if (_user.IsClickToType)
                    return false;

                return _keyboardAlertCount >= KEYBOARD_ALERT_THRESHOLD;
            }
        }

        /// <summary>
        /// Changing the exercise swaps every subscription: handlers on the old exercise are removed
        /// and the certificate, message and timers are detached before the new exercise is hooked
        /// up and the timers are recreated.
        /// </summary>
        public ICurrentExercise CurrentExercise
        {
            get { return _currentExercise; }
            set
            {
                // Skipped on the first assignment, when there is no previous exercise to detach
                // from.
                if (_currentExercise != null)
                {
                    _currentExercise.TextChanged -= Exercise_TextChanged;
                    _currentExercise.TextStarted -= Exercise_TextStarted;
                    _currentExercise.TextFinished -= Exercise_TextFinished;
                    _currentExercise.KeyPressed -= Exercise_KeyPressed;
                    _currentExercise.ExerciseFinished -= Exercise_Finished;
                    _currentExercise.HintChanged -= Exercise_HintChanged;
                    _currentExercise.KeyboardLayoutChanged -= Exercise_KeyboardLayoutChanged;

                    TerminateCertificate();
                    TerminateMessageViewModel();
                    TerminateTimers();
                }

                _currentExercise = value;


                // Assigning null, as the finalizer does, leaves everything detached and the timers
                // null.
                if (_currentExercise != null)
                {
                    _currentExercise.TextChanged += Exercise_TextChanged;
                    _currentExercise.TextStarted += Exercise_TextStarted;
                    _currentExercise.TextFinished += Exercise_TextFinished;
                    _currentExercise.KeyPressed += Exercise_KeyPressed;
                    _currentExercise.ExerciseFinished += Exercise_Finished;
                    _currentExercise.HintChanged += Exercise_HintChanged;
                    _currentExercise.KeyboardLayoutChanged += Exercise_KeyboardLayoutChanged;

                    InitialiseCertificate();
                    InitialiseMessageViewModel();
                    // Timers are recreated here, so their hide-letters interval reflects the
                    // user's TimeToShowCompleteWord at the time the exercise is assigned.
                    InitialiseTimers();
                }
            }
        }

        /// <summary>
        /// Translated typing warning text from the exercise's language; needs _languageInfo to be
        /// non-null.
        /// </summary>
        public string KeyboardWarning
        {
            get { return _languageInfo.Translations.GetTranslation(Translations.TypingWarning); }
        }

        /// <summary>
        /// Entry point for every key from the physical keyboard or the on-screen keyboard; only
        /// keys that pass every check below reach the exercise.
        /// </summary>
        public void KeyPressed(string key, KeypressSource keypressSource)
        {
            ErrorLog.WriteEntry("ExerciseViewModel.KeyPressed '" + key + "'",
                EventLogEntryType.Information);

            // If the user has just clicked/pressed a key before the word is highlighted
            // then close the messagebox and start typing
            if (!_characterInputValid)
            {
                // Only a physical key press dismisses the message early; an on-screen click while
                // input is blocked is ignored.
                if ((_messageViewModel.Visible) && (keypressSource == KeypressSource.Keyboard))
                {
                    // Hiding the message is picked up by MessageViewModel_PropertyChanged, which
                    // stops the hide timer and moves to the next text, so typing skips the rest of
                    // the four-second wait.
                    _messageViewModel.Visible = false;
                }

                return;
            }

            // While the whole word is displayed, keys are ignored and not counted.
            if (_showAllLetters)
                return;

            // A click from a user who is meant to use the real keyboard is counted instead of
            // typed; for example after three such clicks the alert appears, and the next accepted
            // key resets the count to zero.
            if ((keypressSource == KeypressSource.Click) && (!_user.IsClickToType))
            {
                _keyboardAlertCount++;
                OnPropertyChanged("KeyboardAlertVisible");
                return;
            }

            // Highlights the key for half a second; KeyPressedTimer_Elapsed clears it.
            KeyboardLayout.SetPressedKey(key);
            _keyPressedTimer.Start();

            ResetKeyboardAlert();

            try
            {
                // The exercise receives the source as its enum name, Keyboard or Click; its answer
                // comes back through the KeyPressed, TextChanged and TextFinished events.
                CurrentExercise.PressKey(key, keypressSource.ToString());
            }
            catch (Exception exception)
            {
                // Wraps the exercise's exception and rethrows, unlike the event handlers below
                // which log and continue.
                throw new Exception("Exercise threw an exception.", exception);
            }
        }

        public void WindowClosed()
        {
            OnRequestWindowClosed();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Detaches first so repeated calls never leave the close handler attached twice.
        /// </summary>
        private void InitialiseCertificate()
        {
            if (_certificateReport != null)
            {
                TerminateCertificate();

                _certificateReport.RequestCloseCertificate += RequestCloseCertificate;
            }
        }

        private void TerminateCertificate()
        {
            if (_certificateReport != null)
            {
                _certificateReport.RequestCloseCertificate -= RequestCloseCertificate;
            }
        }

        /// <summary>
        /// Detaches first so the Visible-change handler is attached at most once.
        /// </summary>
        private void InitialiseMessageViewModel()
        {
            if (_messageViewModel != null)
            {
                TerminateMessageViewModel();

                _messageViewModel.PropertyChanged += MessageViewModel_PropertyChanged;
            }
        }

        private void TerminateMessageViewModel()
        {
            if (_messageViewModel != null)
            {
                _messageViewModel.PropertyChanged -= MessageViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Recreates all five timers, stopping and detaching any existing ones first.
        /// </summary>
        private void InitialiseTimers()
        {
            TerminateTimers();

            int timeAmount = _user.TimeToShowCompleteWord;

            _hideLettersTimer = new DispatcherTimer();

            // With no display time the interval is 100 ms, but Exercise_TextStarted does not start
            // this timer in that case; otherwise the setting is in seconds, so a value of 3 gives
            // 3000 ms.
            if (timeAmount == 0)
            {
                _hideLettersTimer.Interval = TimeSpan.FromMilliseconds(100);
            }
            else
            {
                _hideLettersTimer.Interval = TimeSpan.FromMilliseconds(_user.TimeToShowCompleteWord*1000);
            }

            _hideLettersTimer.Tick += HideLettersTimer_Elapsed;

            _hideMessageTimer = new DispatcherTimer();
            _hideMessageTimer.Interval = TimeSpan.FromMilliseconds(4000);
            _hideMessageTimer.Tick += HideMessageTimer_Elapsed;

            _speakWordTimer = new DispatcherTimer();
            _speakWordTimer.Interval = TimeSpan.FromMilliseconds(1000);
            _speakWordTimer.Tick += SpeakWordAtStartTimer_Elapsed;

            _wordCompleteTimer = new DispatcherTimer();
            _wordCompleteTimer.Interval = TimeSpan.FromMilliseconds(1500);
            _wordCompleteTimer.Tick += WordCompleteTimer_Elapsed;

            _keyPressedTimer = new DispatcherTimer();
            // 500 ms expressed as days, hours, minutes, seconds and milliseconds.
            _keyPressedTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            _keyPressedTimer.Tick += KeyPressedTimer_Elapsed;
        }

        /// <summary>
        /// Stops each timer before detaching its handler and nulling it, so no further ticks reach
        /// this object; callers then need InitialiseTimers before starting any timer again.
        /// </summary>
        private void TerminateTimers()
        {
            if (_hideLettersTimer != null)
            {
                _hideLettersTimer.Stop();
                _hideLettersTimer.Tick -= HideLettersTimer_Elapsed;
                _hideLettersTimer = null;
            }

            if (_hideMessageTimer != null)
            {
                _hideMessageTimer.Stop();
                _hideMessageTimer.Tick -= HideMessageTimer_Elapsed;
                _hideMessageTimer = null;
            }

            if (_speakWordTimer != null)
            {
                _speakWordTimer.Stop();
                _speakWordTimer.Tick -= SpeakWordAtStartTimer_Elapsed;
                _speakWordTimer = null;
            }

            if (_wordCompleteTimer != null)
            {
                _wordCompleteTimer.Stop();
                _wordCompleteTimer.Tick -= WordCompleteTimer_Elapsed;
                _wordCompleteTimer = null;
            }

            if (_keyPressedTimer != null)
            {
                _keyPressedTimer.Stop();
                _keyPressedTimer.Tick -= KeyPressedTimer_Elapsed;
                _keyPressedTimer = null;
            }
        }

        /// <summary>
        /// Raises the change only when the count was non-zero, to avoid needless notifications.
        /// </summary>
        private void ResetKeyboardAlert()
        {
            if (_keyboardAlertCount == 0)
                return;

            _keyboardAlertCount = 0;
            OnPropertyChanged("KeyboardAlertVisible");
        }

        /// <summary>
        /// Recomputes which letters are shown: every letter while the whole word is displayed,
        /// otherwise only those whose gap flag is false; contrast is refreshed at the same time.
        /// </summary>
        private void UpdateLetters()
        {
            ErrorLog.WriteEntry("Updating onscreen keyboard", EventLogEntryType.Information);

            if (CurrentExercise != null)
            {
                // Iterates over the exercise's text length, not the collection's count, so the
                // collection must already hold a letter for each character, as
                // Exercise_TextStarted ensures.
                for (int index = 0; index < CurrentExercise.ExerciseText.Text.Length; index++)
                {
                    LetterViewModel letter = _letters[index];
                    letter.IsRevealed = _showAllLetters ? true : !CurrentExercise.ExerciseText.IsGap[index];
                    _letters[index].IsHighContrast = IsHighContrast;
                }
            }
        }

        /// <summary>
        /// Advancing to the next text is triggered only by the message closing, whether by the
        /// timer or by a key press.
        /// </summary>
        private void MessageBoxClosed()
        {
            if (CurrentExercise != null)
            {
                CurrentExercise.MoveToNextText();
            }
        }

        /// <summary>
        /// Speaks the whole text wrapped in the start-of-word translation, but only for users who
        /// have it enabled.
        /// </summary>
        private void SpeakWordAtStart()
        {
            ErrorLog.WriteEntry("Speaking current exercise text in ExerciseVIewModel.SpeakWordAtStart",
                EventLogEntryType.Information);

            if (CurrentExercise == null)
                return;

            if (!_user.IsSpokenBefore)
                return;

            // The lower-cased word may be replaced by a language-specific spoken form before being
            // inserted into the translation.
            string exerciseText = CheckForSpeechExceptions(CurrentExercise.ExerciseText.Text);
            string speakText = _languageInfo.Translations.GetTranslation(Translations.SpeakAtStartMessage, exerciseText);
            App.SpeechManager.Speak(_languageInfo, IsMale, speakText);
        }

        /// <summary>
        /// Speaks the star message for the finished word; the star's translation is used as a
        /// format string into which the word is inserted.
        /// </summary>
        private void SpeakMessage()
        {
            ErrorLog.WriteEntry("Speak message box in ExerciseViewModel.SpeakMessage",
                EventLogEntryType.Information);

            try
            {
                if (CurrentExercise == null)
                    return;

                // Letters, phonics and sounds modes all speak the message; only None stays silent.
                switch (_user.TextSound)
                {
                    case SoundEffects.Letters:
                    case SoundEffects.Phonics:
                    case SoundEffects.Sounds:
                        string speachSubstitionText;
                        switch (CurrentExercise.CurrentStar)
                        {
                            case Star.Gold:
                                speachSubstitionText =
                                    _languageInfo.Translations.GetTranslation(Translations.StarGoldMessage);
                                break;
                            case Star.Silver:
                                speachSubstitionText =
                                    _languageInfo.Translations.GetTranslation(Translations.StarSilverMessage);
                                break;
                            case Star.Bronze:
                                speachSubstitionText =
                                    _languageInfo.Translations.GetTranslation(Translations.StarBronzeMessage);
                                break;
                            case Star.Black:
                                speachSubstitionText =
                                    _languageInfo.Translations.GetTranslation(Translations.StarBlackMessage);
                                break;
                            // Any other star leaves the format empty, so an empty string is passed
                            // to the speech manager.
                            default:
                                speachSubstitionText = String.Empty;
                                break;
                        }

                        string exerciseText = CheckForSpeechExceptions(CurrentExercise.ExerciseText.Text);
                        App.SpeechManager.Speak(_languageInfo, IsMale,
                            String.Format(speachSubstitionText, exerciseText));
                        break;

                    case SoundEffects.None:
                        break;

                    default:
                        ErrorLog.WriteEntry("Unexpected value for Activity.TextSound.", EventLogEntryType.Warning);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Speech failures are logged as warnings so the exercise carries on.
                ErrorLog.WriteEntry("Error in SpeakMessage.", ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Lower-cases the text and, when the language has an entry for it, swaps in the
        /// replacement; for example "Cat" becomes "cat", then becomes that entry's value if "cat"
        /// is a key. Null text throws here.
        /// </summary>
        private string CheckForSpeechExceptions(string speechText)
        {
            speechText = speechText.ToLower();

            if (_languageInfo != null)
            {
                if (_languageInfo.SpeechExceptions.ContainsKey(speechText))
                {
                    speechText = _languageInfo.SpeechExceptions[speechText];
                }
            }

            return speechText;
        }

        /// <summary>
        /// Gives feedback for one key: a click sound for a wrong key, or for a right key a sound
        /// chosen by the user's TextSound setting.
        /// </summary>
        private void SpeakKey(string keys, bool isCorrect)
        {
            ErrorLog.WriteEntry("Speak key that was pressed; ExerciseViewModel.SpeakKey",
                EventLogEntryType.Information);

            if (CurrentExercise == null)
                return;

            // If key is incorrect and user is using sound then click sound is played
            if (!isCorrect)
            {
                // Wrong keys make a click unless all sound is off, whatever the sound mode.
                if (_user.TextSound != SoundEffects.None)
                {
                    App.SoundManager.PlayClickSound();
                }

                return;
            }

            switch (_user.TextSound)
            {
                case SoundEffects.Letters:
                    App.SpeechManager.Speak(_languageInfo, IsMale, keys);
                    break;

                case SoundEffects.Phonics:
                    // Phonics tries a recorded sound for the locale and key first and falls back
                    // to speaking the key when none is played.
                    if (!App.SoundManager.PlaySound(CurrentExercise.LocaleId, keys))
                    {
                        App.SpeechManager.Speak(_languageInfo, IsMale, keys);
                    }
                    break;

                case SoundEffects.Sounds:
                    App.SoundManager.PlayOkSound();
                    break;

                case SoundEffects.None:
                    break;

                default:
                    ErrorLog.WriteEntry("Unexpected value for Activity.TextSound.", EventLogEntryType.Warning);
                    break;
            }
        }

        /// <summary>
        /// Finds the language whose name matches the locale ignoring case; if none matches it logs
        /// a warning and retries with the core's default language for that locale, returning null
        /// for a null or empty name.
        /// </summary>
        public static LanguageInfo GetLanguageInfo(string localeId)
        {
            if (string.IsNullOrEmpty(localeId))
                return null;

            foreach (LanguageInfo langInfoFromList in App.FKCore.TextListLangInfoList)
            {
                if (string.Compare(langInfoFromList.Name, localeId, true) == 0)
                {
                    return langInfoFromList;
                }
            }

            ErrorLog.WriteEntry("Unable to find LanguageInfo for : " + localeId,
                EventLogEntryType.Warning);
            string defaultLanguage = App.FKCore.TextListLangInfoList.GetDefaultLang(localeId);

            // The retry uses the same lookup, so the default name is matched in the same
            // case-insensitive way.
            return GetLanguageInfo(defaultLanguage);
        }

        // Property
        private bool IsMale
        {
            // Voice gender comes from the avatar file name: a name such as avatar(f).png
            // lower-cases to avatar(f), which ends with (f), so a female voice is used; any other
            // name, or no user, gives a male voice.
            get
            {
                return (_user == null ||
                        !(Path.GetFileNameWithoutExtension(_user.AvatarFileName).ToLower().EndsWith("(f)")));
            }
        }
        #endregion

        /// <summary>
        /// Keeps the on-screen keyboard's click state in step with whether input is allowed; it is
        /// called each time _characterInputValid changes.
        /// </summary>
        private void UpdateClickToType()
        {
            if (_user == null)
            {
                KeyboardLayout.IsClickEnabled = _characterInputValid;
            }
            else
            {
                KeyboardLayout.IsClickEnabled = ((_characterInputValid) && (_user.IsClickToType));
            }
        }
        #region Exercise Event Handlers
        /// <summary>
        /// The exercise reports progress within a text, such as a gap filled, so only the revealed
        /// state of the letters needs refreshing.
        /// </summary>
        private void Exercise_TextChanged(object sender, EventArgs e)
        {
            ErrorLog.WriteEntry("Change to current text (eg gap completed); ExerciseViewModel.Exercise_TextChanged",
                EventLogEntryType.Information);

            try
            {
                UpdateLetters();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for Exercise_TextChanged in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Starts a new text: rebuilds the letters, optionally shows the whole word for the user's
        /// chosen time before input is allowed, and schedules the spoken word.
        /// </summary>
        private void Exercise_TextStarted(object sender, EventArgs e)
        {
            ErrorLog.WriteEntry("Move to next text; ExerciseViewModel.Exercise_TextStarted",
                EventLogEntryType.Information);

            try
            {
                ResetKeyboardAlert();

                // Cleared and refilled rather than replaced so bindings to the same collection
                // stay valid.
                _letters.Clear();

                if (CurrentExercise != null)
                {
                    for (int index = 0; index < CurrentExercise.ExerciseText.Text.Length; index++)
                    {
                        _letters.Add(new LetterViewModel(CurrentExercise.ExerciseText.Text[index], _user.GapStyle));
                    }
                }

                // A positive display time shows the complete word first; for example 3 keeps every
                // letter visible and input blocked until the 3000 ms hide-letters timer ticks.
                if (_user.TimeToShowCompleteWord > 0)
                {
                    _showAllLetters = true;
                }
                else
                {
                    _showAllLetters = false;
                }

                UpdateLetters();
                // Tells the view to reread the picture for the new text.
                OnPropertyChanged("ExercisePicture");

                if (_user.TimeToShowCompleteWord > 0)
                {
                    _characterInputValid = false;
                    _hideLettersTimer.Start();
                }
                else
                {
                    _characterInputValid = true;
                }

                // Speaks the word one second after the text starts, whether or not the letters are
                // still shown.
                _speakWordTimer.Start();

                UpdateClickToType();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for Exercise_TextStarted in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Blocks input as soon as the text is finished and waits 1.5 seconds before showing the
        /// result, so the last letter is seen before the message.
        /// </summary>
        private void Exercise_TextFinished(object sender, EventArgs e)
        {
            ErrorLog.WriteEntry("Finished current text; ExerciseViewModel.Exercise_TextFinished",
                EventLogEntryType.Information);

            try
            {
                _characterInputValid = false;
                UpdateClickToType();

                _wordCompleteTimer.Start();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for Exercise_TextFinished in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Sound feedback is handled for both right and wrong keys; the exercise reports which in
        /// the event data.
        /// </summary>
        private void Exercise_KeyPressed(object sender, KeyPressedEventArgs e)
        {
            ErrorLog.WriteEntry("Correct key pressed; ExerciseViewModel.Exercise_KeyPressed",
                EventLogEntryType.Information);

            try
            {
                SpeakKey(e.Keys, e.IsCorrectKey);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for Exercise_TextFinished in ExerciseViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Ends the exercise: blocks input, fills the certificate with the report and user name,
        /// shows it and plays the end sound unless all sound is off.
        /// </summary>
        private void Exercise_Finished(object sender, ExerciseFinishedEventArgs e)
        {
            ErrorLog.WriteEntry("Exercise finished; ExerciseViewModel.Exercise_Finished",
                EventLogEntryType.Information);

            try
            {
                _characterInputValid = false;
                UpdateClickToType();
                _certificateReport.Report = e.Report;
                _certificateReport.Name = UserName;
                OnPropertyChanged("CertificateReport");

                _showCertificate = true;
                OnPropertyChanged("IsCertificateVisible");
                OnPropertyChanged("IsExerciseVisible");

                if (_user.TextSound != SoundEffects.None)
                {
                    App.SoundManager.PlayEndSound();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for Exercise_TextFinished in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }

        // Called when the "Close" button on the certificate is selected
        private void RequestCloseCertificate(object sender, EventArgs e)
        {
            try
            {
                OnRequestWindowClosed();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for RequestCloseCertificate in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Chooses which on-screen key to hint: the full correct string if the keyboard has it,
        /// otherwise its stripped form; if neither is on the keyboard the previous hint is kept.
        /// </summary>
        private void Exercise_HintChanged(object sender, HintChangedEventArgs e)
        {
            ErrorLog.WriteEntry("Hint changed; ExerciseViewModel.Exercise_HintChanged",
                EventLogEntryType.Information);

            try
            {
                if (e.IsHintVisible)
                {
                    // An unchanged hint returns early and skips the layout notification.
                    if (_hintKey == e.CorrectString)
                        return;

                    // Display the hint on the virtual keyboard referring to the next character (could be strippedstring)
                    if (_keyboardLayoutViewModel.IsContainsKey(e.CorrectString))
                    {
                        _hintKey = e.CorrectString;
                    }
                    else if (_keyboardLayoutViewModel.IsContainsKey(e.StrippedString))
                    {
                        _hintKey = e.StrippedString;
                    }
                }
                else
                {
                    _hintKey = String.Empty;
                }

                // Need to raise this even though _keyboardLayoutViewModel isn't changed
                OnPropertyChanged("KeyboardLayout");
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for Exercise_HintChanged in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Dropping the cached keyboard makes the next read of KeyboardLayout rebuild it from the
        /// exercise's new keyboard; the cached font is not rebuilt.
        /// </summary>
        private void Exercise_KeyboardLayoutChanged(object sender, EventArgs e)
        {
            try
            {
                _keyboardLayoutViewModel = null;
                OnPropertyChanged("KeyboardLayout");
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for Exercise_KeyboardLayoutChanged in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }
        #endregion

        #region Timer Event Handlers
        /// <summary>
        /// Links the message's visibility to the text cycle: showing it starts the four-second hide
        /// timer, and hiding it by any means stops that timer and moves to the next text.
        /// </summary>
        private void MessageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Visible")
                {
                    if (_messageViewModel.Visible)
                    {
                        _hideMessageTimer.Start();
                    }
                    else
                    {
                        _hideMessageTimer.Stop();
                        MessageBoxClosed();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for MessageViewModel_PropertyChanged in ExerciseViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Ends the whole-word display: hides the gap letters again and allows input and clicking.
        /// </summary>
        private void HideLettersTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                _hideLettersTimer.Stop();
                _showAllLetters = false;
                _characterInputValid = true;
                UpdateClickToType();
                UpdateLetters();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for HideLettersTimer_Elapsed in ExerciseViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Hides the message only if still visible, so the next-text move happens once even if a
        /// key press already closed it.
        /// </summary>
        private void HideMessageTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                if (_messageViewModel.Visible)
                {
                    _messageViewModel.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for HideMessageTimer_Elapsed in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }

        private void SpeakWordAtStartTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                _speakWordTimer.Stop();
                SpeakWordAtStart();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for SpeakWordAtStartTimer_Elapsed in ExerciseViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// After the pause at the end of a text, reveals every letter, shows the star message in
        /// the right contrast and speaks it; showing the message starts its hide timer.
        /// </summary>
        private void WordCompleteTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                _wordCompleteTimer.Stop();

                if (CurrentExercise != null)
                {
                    _showAllLetters = true;
                    UpdateLetters();
                    _messageViewModel.Star = CurrentExercise.CurrentStar;
                    _messageViewModel.IsHighContrast = IsHighContrast;
                    _messageViewModel.Visible = true;
                    SpeakMessage();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for WordCompleteTimer_Elapsed in ExerciseViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Clears the key highlight set by KeyPressed.
        /// </summary>
        private void KeyPressedTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                _keyPressedTimer.Stop();

                KeyboardLayout.SetPressedKey(String.Empty);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for KeyPressedTimer_Elapsed in ExerciseViewModel", ex,
                    EventLogEntryType.Warning);
            }
        }
        #endregion

        #region Commands

        // Command constants

        public static readonly RoutedCommand SpeakWordCommand = new RoutedCommand();

        #endregion

        #region Setup the Commands

        /// <summary>
        /// The command is enabled through CanSpeakWord and runs SpeakWord, so the same rules as
        /// speaking at the start apply.
        /// </summary>
        private void RegisterCommands()
        {
            _commandSink.RegisterCommand(SpeakWordCommand,
                                         param => CanSpeakWord,
                                         param => SpeakWord());
        }

        private void UnRegisterCommands()
        {
            if (_commandSink == null)
                return;

            _commandSink.UnregisterCommand(SpeakWordCommand);
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Requires an exercise and a user who has spoken feedback enabled; it is read each time
        /// the command's state is queried, and each read is logged.
        /// </summary>
        public bool CanSpeakWord
        {
            get
            {
                ErrorLog.WriteEntry("Speaking current exercise text in ExerciseVIewModel.CanSpeakWord",
                    EventLogEntryType.Information);

                if (CurrentExercise == null)
                    return false;

                if (!_user.IsSpokenBefore)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// This speaks the word on its own. At the start of a word it is wrapped in the SpeakAtStartMessage
        /// translation instead.
        /// </summary>
        public void SpeakWord()
        {
            // Speaks just the word with its speech exception applied; any failure, including a
            // missing exercise, is logged rather than thrown.
            try
            {
                string exerciseText = CheckForSpeechExceptions(CurrentExercise.ExerciseText.Text);
                App.SpeechManager.Speak(_languageInfo, IsMale, exerciseText);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Unhandled exception for SpeakWord in ExerciseViewModel",
                    ex, EventLogEntryType.Warning);
            }
        }
        #endregion

        #region INotifyPropertyChanged implementation.

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies bindings by property name; names must match the public properties or the view
        /// will not refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region ICommandSink Members

        /// <summary>
        /// Both command members pass straight through to the private sink, which reports through
        /// handled whether it knows the command.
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
