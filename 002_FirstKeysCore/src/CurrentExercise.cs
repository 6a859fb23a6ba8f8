using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using FirstKeysCore.Activities;
using FirstKeysCore.TextLists;
using FirstKeysCore.Exercises;
using FirstKeysCore.Reports;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.Users;
using FirstKeysCore.Util;
using FirstKeysCore.GapFinder;

namespace FirstKeysCore
{
    /// <summary>
    /// Tracks the current exercise being run
    /// </summary>
    internal class CurrentExercise : ICurrentExercise
    {
        #region Local Refs
        private IActivity  _activity;                   // Ref to selected Exercise's activity
        private ITextList  _activeTextList;
        private IEnumerator<ITextInfo> _textEnumerator; // An enumerator for the current text list
        private ITextInfo  _exerciseTextInfo = new FKTextInfo();
        
        #endregion

        #region Private Vars
        private string _correctString = null;
        private string _strippedString = null;
        private bool _isHintVisible = false;
        private int _mistakes = 0;
        private User _user = null;
        private Report _report = null;
        private ReportTextInfo _reportText = null;
        private bool _saveReport = true;
        private KeyboardLayout _keyboard = null; 
        private IGapFinder _gapFinder;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor - sets up a new exercise (activity + textlist) ready to run
        /// </summary>
        /// <param name="exercise"></param>
        /// <param name="user"></param>
        internal CurrentExercise(IExercise exercise, IUser user, bool saveReport)
        {
            ErrorLog.WriteEntry("Starting a new exercise (CurrentExercise constructor)", System.Diagnostics.EventLogEntryType.Information);
            
            //  Set up private member variables
            ErrorLog.WriteEntry("Initialising activity", System.Diagnostics.EventLogEntryType.Information);
            _activity = exercise.GetActivity();

            ErrorLog.WriteEntry("Initialising text list and correct gapfinder", System.Diagnostics.EventLogEntryType.Information);
            // The gap finder is created before the text list is filtered, because
            // RemoveWordsWithoutGaps uses it to drop texts with no gaps.
            _gapFinder = GapFinderFactory.GapFinderMethod(_activity.GapFinderId);
            // The filtered list holds copies, so marking gaps filled later never changes the
            // exercise's own text list.
            _activeTextList = RemoveWordsWithoutGaps(exercise.GetTextList());

            // The shuffle happens before any enumerator exists, so the order is fixed for the
            // whole run.
            if (_activity.IsRandomOrder)
                _activeTextList.Items.Shuffle();

            // Set up user 
            ErrorLog.WriteEntry("Initialise user and report", System.Diagnostics.EventLogEntryType.Information);
            if (user != null)
            {
                _user = (User)user;
                // A supplied user must have a name; MoveToNextText compares the name with
                // String.Empty to decide whether to save the report.
                if (_user.Name == null) throw new Exception("Null user name");
            }
            else _user = new User();

            // Set up Keyboard
            ErrorLog.WriteEntry("Initialise Keyboard layout", System.Diagnostics.EventLogEntryType.Information);
            // Gap style keyboards are built from the activity's gap list; other styles use a
            // language layout chosen below.
            if (_activity.KeyboardStyle == ShowKeys.Gaps)
            {
                ErrorLog.WriteEntry("Set gap style keyboard", System.Diagnostics.EventLogEntryType.Information);
                _keyboard = KeyboardLayout.SetKeyboardLayout(_activity.GapList, _activity.GapFinderId);
            }
            else
            {
                ErrorLog.WriteEntry("Set keyboard for exercise", System.Diagnostics.EventLogEntryType.Information);

                string languageId = _activeTextList.LanguageInfo;
                string keyboardLayoutName = String.Empty;

                try
                {
                    // A layout the user picked for this language takes precedence over the
                    // language's default.
                    if (_user.KeyboardLayouts != null && _user.KeyboardLayouts.ContainsKey(languageId))
                    {
                        keyboardLayoutName = _user.KeyboardLayouts[languageId];
                    }
                    else
                    {
                        ErrorLog.WriteEntry("Falling back on default keyboard layout for '" + languageId + "'", System.Diagnostics.EventLogEntryType.Information);

                        try
                        {
                            // The lookup throws when the language is unknown, which leaves
                            // keyboardLayoutName empty instead of stopping the exercise.
                            LanguageInfo info = FKCManager.GetInstance().TextListLangInfoList[languageId];
                            ErrorLog.WriteEntry("Located language info for '" + info.Name + "'", System.Diagnostics.EventLogEntryType.Information);
                            keyboardLayoutName = info.DefaultKeyboardLayout;
                        }
                        catch
                        {
                            ErrorLog.WriteEntry("No default keyboard layout found for '" + languageId + "'", System.Diagnostics.EventLogEntryType.Information);
                        }

                        ErrorLog.WriteEntry("Default keyboard layout: " + keyboardLayoutName, System.Diagnostics.EventLogEntryType.Information);
                    }
                }
                catch (Exception except)
                {
                    ErrorLog.WriteEntry("Failed to set keyboard layout name", except, System.Diagnostics.EventLogEntryType.Error);
                }

                // This always runs, even after a failure above, possibly with an empty layout
                // name.
                _keyboard = KeyboardLayout.SetKeyboardLayout(languageId, keyboardLayoutName);
            }

            // Set up Report
            _report = new Report();
            _report.ActivityName = exercise.ActivityName;
            _report.TextListName = exercise.TextListName;
            _report.TextListFolder = exercise.TextListFolderPath;
            _report.ExerciseName = exercise.Name;

            // This flag stops the progress report being saved when false.
            _saveReport = saveReport;
        }

        #endregion

        #region Public functions
        /// <summary>
        /// An Interface that encapsulates all the text information
        /// </summary>
        public ITextInfo ExerciseText { get { return _exerciseTextInfo; } }

        /// <summary>
        /// Returns the current exercise activity
        /// </summary>
        public IActivity CurrentActivity { get { return _activity; } }

        /// <summary>
        /// Returns the current keyboard layout
        /// </summary>
        public KeyboardLayout Keyboard { get { return _keyboard; } }

        /// <summary>
        /// Returns the current User Report
        /// </summary>
        public IReport Report { get { return _report; } }
        /// <summary>
        /// Returns the lowest star for the user
        /// </summary>
        public Star CurrentStar { get { return ReportTextInfo.FindLowestStar(_reportText.Rating); } }

        /// <summary>
        /// Gets the language Id for the exercise text
        /// </summary>
        public string LocaleId
        {
            get { return _activeTextList.LanguageInfo; }
        }

        /// <summary>
        /// Invoked when a new textList is started
        /// </summary>
        public event EventHandler TextStarted;
        // Invoker
        private void OnTextStarted()
        {
            if (TextStarted != null)
                TextStarted(this, new EventArgs());
        }

        /// <summary>
        /// Invoked whenever a letter/symbol is correctly entered
        /// </summary>
        public event EventHandler TextChanged;
        // Invoker
        private void OnTextChanged()
        {
            if (TextChanged != null)
                TextChanged(this, new EventArgs());
        }

        /// <summary>
        /// Invoked each time the user presses any key
        /// </summary>
        public event KeyPressedHandler KeyPressed;
        // Invoker
        private void OnKeyPressed(string keys, bool isCorrect)
        {
            if (KeyPressed != null)
                KeyPressed(this, new KeyPressedEventArgs(keys, isCorrect));
        }

        /// <summary>
        /// Invoked whenever the hint changes (correct key pressed, incorrect number of times, or hint goes off screen)
        /// </summary>
        public event HintChangedHandler HintChanged;
        // Invoker
        private void OnHintChanged()
        {
            if (HintChanged != null)
                HintChanged(this, new HintChangedEventArgs(_correctString, _strippedString, _isHintVisible));
        }

        /// <summary>
        /// Invoked whenever no more characters can be typed (text has no more gaps):
        ///     attempts exceeded, or user has entered all letters correctly
        /// </summary>
        public event EventHandler TextFinished;
        // Invoker
        private void OnTextFinished()
        {
            if (TextFinished != null)
                TextFinished(this, new EventArgs());
        }

        /// <summary>
        /// Invoked whenever there are no more sentences left in our text:
        ///     finished the whole text.
        /// </summary>
        public event ExerciseFinishedHandler ExerciseFinished;
        // Invoker
        private void OnExerciseFinished()
        {
            if (ExerciseFinished != null)
                ExerciseFinished(this, new ExerciseFinishedEventArgs(_report));
        }

        /// <summary>
        /// Invoked whenever there is a change to the keyboard layout
        /// </summary>
        public event EventHandler KeyboardLayoutChanged;
        private void OnKeyboardLayoutChanged()
        {
            if (KeyboardLayoutChanged != null)
                KeyboardLayoutChanged(this, new EventArgs());
        }

        /// <summary>
        /// Moves to the next text:
        ///     Fires off the textStarted, textChanged, and hintChanged events
        /// </summary>
        /// <returns>True/false depending on whether there are more texts</returns>
        public bool MoveToNextText()
        {
            ErrorLog.WriteEntry("Moving to next text", System.Diagnostics.EventLogEntryType.Information);

            // First time here - need to set up the enumerator
            if (_textEnumerator == null)
            {
                // The enumerator is created once, on the first call, so each call moves on by one
                // text.
                _textEnumerator = _activeTextList.Items.GetEnumerator();
            }

            // Moves to the next text, true if it exists.
            if (!_textEnumerator.MoveNext())
            {
                // No more text, write the report and fire the ExerciseFinished event
                if (_user.Name != String.Empty)
                {
                    _report.Date = DateTime.Now;
                    if (_saveReport)
                    {
                        _user.SaveReport(_report);
                    }
                }
                OnExerciseFinished();
                return false;
            }

            // Found the next text
            _exerciseTextInfo = _textEnumerator.Current;
            // Gaps are worked out again on the current text; PressKey clears them one by one as
            // they are filled.
            _exerciseTextInfo.IsGap = _gapFinder.FindGaps(_textEnumerator.Current, _activity.GapList);

            // Check if Keyboard needs to be updated
            if (IsNewKeyboardNeeded())
                OnKeyboardLayoutChanged();

            // A new report entry per text, so ratings and hints start again for every text.
            _reportText = new ReportTextInfo(_exerciseTextInfo);
            // Hook for events
            OnTextStarted();
            OnTextChanged();
            _mistakes = 0;

            // Every text kept by RemoveWordsWithoutGaps has a gap, so this only fails if the gap
            // finder gives a different result on the second call.
            if (!MoveToNextGap())
            {
                // Should never get here, all texts have at least 1 gap
                throw new Exception("Word does not have any gaps");
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Sets up the hint for the next gap, if there is one
        /// </summary>
        /// <returns>True if there is another gap in the text</returns>
        private bool MoveToNextGap()
        {
            ErrorLog.WriteEntry("Moving to next gap", System.Diagnostics.EventLogEntryType.Information);

            // The first remaining gap is the only one that can be typed next.
            for (int i = 0; i < _exerciseTextInfo.Text.Length; i++)
            {
                if (_exerciseTextInfo.IsGap[i])
                {
                    // The hint may cover several gap characters when the keyboard has a key for
                    // that whole sequence.
                    _correctString = SetCorrectHint();
                    _strippedString = RemoveAccents(_correctString);

                    // Hint is shown straight away when no attempts are allowed before it
                    if (_user.KeysBeforeHint == 0)
                    {
                        _isHintVisible = true;
                        OnHintChanged();
                    }
                    return true;
                }
            }
            return false;
        }

        #region User Public functions
        /// <summary>
        /// Called by User Control whenever a character is pressed:
        ///     parameter string is the text which was typed.
        ///     keypressSource is "Click" for mouse/touch clicking.
        /// </summary>
        public void PressKey(string KeyString, string keypressSource)
        {

            if (string.IsNullOrEmpty(KeyString))
                throw new ArgumentException();
            
            // Find out where the next gap is
            int currentGapIndex = FindFirstGap();

            // Determines if the user pressed the correct key
            bool isCorrect = IsKeyCorrect(KeyString, currentGapIndex, keypressSource);

            if (isCorrect)
            {
                // Change the gaps to false - they have been filled in
                for (int i = 0; i < KeyString.Length; i++)
                {
                    _exerciseTextInfo.IsGap[currentGapIndex + i] = false;
                    // Update the star rating progress
                    if (_mistakes >= 1 && _reportText.Rating[currentGapIndex + i] == Star.Gold)
                    {
                        _reportText.Rating[currentGapIndex + i] = Star.Silver;
                    }
                }

                // Mistakes count per gap, so they reset after every correct key.
                _mistakes = 0;
                _isHintVisible = false;

                // Event invokers
                OnHintChanged();
                OnTextChanged();
                OnKeyPressed(KeyString, true);

                // Move to the next gap
                if (!MoveToNextGap())
                {
                    // Came to the end of all the gaps, finished this text
                    _report.ListOfTexts.Add(_reportText);
                    OnTextFinished();
                }
            }
            else
            {
                OnKeyPressed(KeyString, false);
                _mistakes++;

                // Equality means the hint is shown once, exactly when the count is reached; a
                // KeysBeforeHint of 0 is handled in MoveToNextGap instead.
                if (_mistakes == _user.KeysBeforeHint && _user.KeysBeforeHint >= 1)
                {
                    // Showing the user the hint - since they haven't entered the pre-defined number of keys. 
                    ShowHintAndUpdateReport(currentGapIndex);
                    OnHintChanged();
                }
                // A LivesBeforeNextText of 0 or less means unlimited attempts. Both checks can
                // fire on the same key, and this one then hides the hint again.
                if (_mistakes >= _user.LivesBeforeNextText && _user.LivesBeforeNextText >= 1)
                {
                    // No more attempts, mark report and fire text finished event.
                    UpdateReport(currentGapIndex);
                    OnHintChanged();
                    OnTextFinished();
                }
            }
        }
        #endregion
        /// <summary>
        /// Determines if the users pressed correct key/s
        /// </summary>
        private bool IsKeyCorrect(string keyString, int firstGapIndex, string keySource)
        {
            // no more gaps in this text
            if (firstGapIndex == -1) return false;

            // Counts only the contiguous gap run, capped at the key length; for example a
            // 2-character key with one gap left gives 1, which is rejected.
            int currentGapLength = GetGapLength(keyString.Length, firstGapIndex);

            if (currentGapLength == keyString.Length)
            {
                StringBuilder CorrectKeyString = new StringBuilder();
                for (int i = 0; i < keyString.Length; i++) 
                {
                    CorrectKeyString.Append(_exerciseTextInfo.Text[firstGapIndex + i]);
                }

                // Compare the two strings (and ensure case insensitive)
                if (String.Compare(CorrectKeyString.ToString(), keyString, true) == 0)
                {
                    return true;
                }
                else
                {
                    // For clicked keys, accept the unaccented letter when the accented one is not on the keyboard
                    if (keySource.Equals("Click"))
                    {
                        string key = RemoveAccents(CorrectKeyString.ToString());
                        // The fallback applies only when the accented text has no key, so learners
                        // with the accented key must still press it.
                        if (!_keyboard.IsContainsKey(CorrectKeyString.ToString()) && String.Compare(key, keyString, true) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the length of the current gap. String length cannot be bigger than the gap.
        /// </summary>
        private int GetGapLength (int length, int gapIndex)
        {
            int gaplength = 0;
            for (int x = 0; x < length; x++)
            {
                // The bounds check stops a long key near the end of the text from reading past the
                // gap array.
                if (gapIndex + x < _exerciseTextInfo.IsGap.Length && _exerciseTextInfo.IsGap[gapIndex + x])  // its part of the gap
                    gaplength++;
                else
                    return gaplength;
            }
            return gaplength;
        }

        /// <summary>
        /// Returns a copy of the text list holding only the texts that have at least one gap
        /// </summary>
        private ITextList RemoveWordsWithoutGaps(ITextList textList)
        {
            ITextList gapTextList = new TextList();
            bool [] isGap;

            foreach(FKTextInfo text in textList.Items)
            {
                isGap = _gapFinder.FindGaps(text, _activity.GapList);
                // Texts without gaps are dropped here so MoveToNextText never lands on a text with
                // nothing to type.
                if (isGap.Contains(true))   // only keep if there is at least one gap
                {
                    gapTextList.Items.Add( FKTextInfo.Copy(text) );
                }
            }
            gapTextList.LanguageInfo = textList.LanguageInfo;

            return gapTextList;
        }

        /// <summary>
        /// Returns the gap text trimmed to the longest prefix that is a key on the current
        /// keyboard; empty when no gaps remain.
        /// </summary>
        private string SetCorrectHint()
        {
            int firstGapIndex = FindFirstGap();

            // More gaps in this text to fill in
            if (firstGapIndex != -1)
            {
                // Get the current gap text
                string currentText = GetGapText(firstGapIndex);

                return GetLongestHint(currentText);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns a string containing all the consecutive gap characters starting from the parameter.
        /// </summary>
        private string GetGapText(int firstGapIndex)
        {
            // The caller passes the index of a gap, so the first character always belongs to the
            // gap.
            StringBuilder text = new StringBuilder(_exerciseTextInfo.Text[firstGapIndex].ToString());
            int index;

            for (index = firstGapIndex + 1; index < _exerciseTextInfo.Text.Length; index++)
            {
                if (_exerciseTextInfo.IsGap[index]) text.Append(_exerciseTextInfo.Text[index]);
                else return text.ToString();
            }
            return text.ToString();
        }

        /// <summary>
        /// Recursive function which returns the first hint from the keyboard. 
        /// Looks up key until it finds one on the keyboard (to ensure that we're showing all the correct keys).
        /// </summary>
        private string GetLongestHint(string currentText)
        {
            // Stops when nothing matches; in that case the hint is empty.
            if (currentText == "") return String.Empty;
            // Has to be the longest sequence, match from the left

            foreach (List<KeyboardKey> keyRow in _keyboard.Keys)
            {
                foreach (KeyboardKey key in keyRow)
                {
                    // An exact match on the key text; for example "ch" is returned whole if a key
                    // shows "ch", otherwise "c" is tried next.
                    if (key.KeyText == currentText) return currentText;
                }
            }
            // Didn't find it in the keyboard, remove last char and try again
            return GetLongestHint(currentText.Remove(currentText.Length - 1));
        }

        private int FindFirstGap()
        {
            int firstGapIndex = -1;
            for (int i = 0; i < _exerciseTextInfo.Text.Length; i++)
            {
                if (_exerciseTextInfo.IsGap[i])
                {
                    firstGapIndex = i;
                    break;
                }
            }
            return firstGapIndex;
        }

        //  Show hint after letting user try for a bit
        private void ShowHintAndUpdateReport(int firstGapIndex)
        {
            // Mark the whole hint string
            for (int i = firstGapIndex; i < firstGapIndex + _correctString.Length; i++)
            {
                _reportText.GapHint[i] = true;
                _reportText.Rating[i] = Star.Bronze;
            }
            _isHintVisible = true;
        }

        // They ran out of guesses, show this text.
        private void UpdateReport(int firstGapIndex)
        {
            // Only gaps from the current one on are still open, so earlier correct answers keep
            // their stars.
            for (int i = firstGapIndex; i < _reportText.Text.Length; i++)
            {
                if (_reportText.IsGap[i])
                {
                    _reportText.IsGapCorrect[i] = false;
                    _reportText.Rating[i] = Star.Black;
                }
            }
            // The text is recorded here on failure, and in PressKey on success, so each text is
            // added once.
            _report.ListOfTexts.Add(_reportText);
            _isHintVisible = false;
        }

        // Determines if the keyboard needs to be updated:
        // Only changes for gap style keyboards whose gaps are not taken from the gap list.
        private bool IsNewKeyboardNeeded()
        {
            if (_activity.KeyboardStyle == ShowKeys.Gaps && 
                _activity.GapFinderId != GapFinderIds.FromGapList)
            {
                // Rebuilt from the text itself, because its gaps differ from text to text.
                _keyboard = KeyboardLayout.SetKeyboardLayout(_exerciseTextInfo);
                return true;
            }
            return false;
        }

        // Removes any accents from the string
        private static string RemoveAccents(string key)
        {
            // FormD splits accented letters into a base letter plus combining marks, which are
            // dropped below; for example "é" becomes "e".
            string stFormD = key.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();

            for (int ich = 0; ich < stFormD.Length; ich++)
            {
                UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(stFormD[ich]);
                if (uc != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(stFormD[ich]);
                }
            }
            // Recomposes what is left, so characters outside the removed marks keep their usual
            // form.
            return (sb.ToString().Normalize(NormalizationForm.FormC));
        }
    }
}
