/*
 * Builds and holds the view model for an on-screen keyboard. GetCustomKeyboard is the only way to
 * create one: it turns a core keyboard layout's rows of keys into rows of KeyboardKeyViewModel, in
 * the same order, and constructs each key with a reference to the layout. The layout then holds
 * shared display state such as upper case, click enabling, high contrast, font and the hint and
 * highlight brushes. During typing, callers mark keys with SetHintKey and SetPressedKey and test
 * for a key with IsContainsKey, and these three match KeyToType without regard to case by scanning
 * every row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Media;

namespace FirstKeysGui.OnScreenKeyboard
{
    public class KeyboardLayoutViewModel
    {
        #region Constructors
        /// <summary>
        /// Private, so instances come only from GetCustomKeyboard; the key list starts empty, so a
        /// null layout yields a keyboard with zero rows.
        /// </summary>
        private KeyboardLayoutViewModel()
        {
            Keys = new List<List<KeyboardKeyViewModel>>();
        }
        #endregion //Constructors
        
        #region Public Methods

        public List<List<KeyboardKeyViewModel>> Keys
        {
            get
            {
                return _keys;
            }
            private set
            {
                _keys = value;
            }
        }

        /// <summary>
        /// A null layout leaves Keys empty instead of failing. When info logging is on, it logs the
        /// row count and then a line such as "(q,w,e) (a,s,d) " built from each key's Label.
        /// </summary>
        public static KeyboardLayoutViewModel GetCustomKeyboard(FirstKeysCore.TextListLanguageInfo.KeyboardLayout keyboardLayout, bool IsHighContrastColour)
        {
            KeyboardLayoutViewModel kblVM = new KeyboardLayoutViewModel();
            // Set before any key is created, so the flag is already in place when the layout is
            // passed to each key constructor.
            kblVM.IsHighContrast = IsHighContrastColour;
            if (keyboardLayout != null)
            {
                foreach (List<FirstKeysCore.TextListLanguageInfo.KeyboardKey> keyRow in keyboardLayout.Keys)
                {
                    List<KeyboardKeyViewModel> vmKeyRow = new List<KeyboardKeyViewModel>();
                    foreach (FirstKeysCore.TextListLanguageInfo.KeyboardKey key in keyRow)
                    {
                        vmKeyRow.Add(new KeyboardKeyViewModel(kblVM, key));
                    }
                    kblVM.Keys.Add(vmKeyRow);
                }
            }
            if (FirstKeysCore.ErrorLog.LogInfoMessages)
            {
                FirstKeysCore.ErrorLog.WriteEntry("FirstKeysGui.OnScreenKeyboard.KeyboardLayoutViewModel.GetCustomKeyboard - Number of rows: " + kblVM.Keys.Count, EventLogEntryType.Information);
                StringBuilder sb = new StringBuilder();
                foreach (List<KeyboardKeyViewModel> row in kblVM.Keys)
                {
                    sb.Append("(");
                    foreach (KeyboardKeyViewModel key in row)
                    {
                        sb.Append(key.Label + ",");
                    }
                    // Drops the comma after the row's last label; for a row with no keys it
                    // removes the "(" just appended, so that row logs as ") ".
                    sb.Remove(sb.Length - 1, 1);
                    sb.Append(") ");
                }
                FirstKeysCore.ErrorLog.WriteEntry("FirstKeysGui.OnScreenKeyboard.KeyboardLayoutViewModel.GetCustomKeyboard - Keys: " + sb.ToString(), EventLogEntryType.Information);
            }
            return kblVM;
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
            }
        }

        public bool IsUpper
        {
            get
            {
                return _isUpper;
            }
            set
            {
                _isUpper = value;
            }
        }

        public bool IsClickEnabled
        {
            get
            {
                return _isClickEnabled;
            }
            // Only a real change does anything: each key then raises its own IsClickEnabled
            // change, so whatever is bound to a key's IsClickEnabled is refreshed. The layout
            // itself raises no change event.
            set
            {
                if (_isClickEnabled != value)
                {
                    _isClickEnabled = value;
                    foreach (List<KeyboardKeyViewModel> keyRow in Keys)
                    {
                        foreach (KeyboardKeyViewModel key in keyRow)
                        {
                            key.OnPropertyChanged("IsClickEnabled");
                        }
                    }
                }
            }
        }

        public bool IsHighContrast
        {
            get
            {
                return _isHighContrast;
            }
            set
            {
                _isHighContrast = value;
            }
        }

        public FontFamily FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
            }
        }

        public Brush HintBrush
        {
            get
            {
                return _hintBrush;
            }
            set
            {
                _hintBrush = value;
            }
        }

        public Brush HighlightBrush
        {
            get
            {
                return _highlightBrush;
            }
            set
            {
                _highlightBrush = value;
            }
        }

        /// <summary>
        /// True as soon as any key's Label is longer than one character, e.g. a two-character label
        /// such as "ch"; a layout whose labels are all single characters, or an empty layout, is
        /// not wide.
        /// </summary>
        public bool IsWideKeyboard
        {
            get
            {
                foreach(List<KeyboardKeyViewModel> keyRow in Keys)
                {
                    foreach(KeyboardKeyViewModel key in keyRow)
                    {
                        // note: a space is counted as a standard size key, 
                        // as users think of the space bar as a full length key 
                        // but during design time a wider key is used, to fill out 
                        // the space row 
                        if (key.Label.Length > 1)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Marks as hint each key whose KeyToType equals hintKey ignoring case, and clears the hint
        /// on every other key. With showHint false the &amp;&amp; stops before hintKey is compared,
        /// so every hint is cleared and hintKey may even be null.
        /// </summary>
        public void SetHintKey(string hintKey, bool showHint)
        {
            foreach (List<KeyboardKeyViewModel> keyRow in Keys)
            {
                foreach (KeyboardKeyViewModel key in keyRow)
                {
                    if (showHint && key.KeyToType.ToLower() == hintKey.ToLower())
                    {
                        key.IsHint = showHint;
                    }
                    else
                    {
                        key.IsHint = false;
                    }
                }
            }
        }

        /// <summary>
        /// Afterwards only the keys matching pressedKey, ignoring case, are pressed, and all others
        /// are released; text that matches no key therefore clears every pressed state.
        /// </summary>
        public void SetPressedKey(string pressedKey)
        {
            foreach (List<KeyboardKeyViewModel> keyRow in Keys)
            {
                foreach (KeyboardKeyViewModel key in keyRow)
                {
                    key.IsPressed = key.KeyToType.ToLower().Equals(pressedKey.ToLower());
                }
            }
        }

        public bool IsContainsKey(string letter)
        {
            foreach (List<KeyboardKeyViewModel> keyRow in Keys)
            {
                foreach (KeyboardKeyViewModel key in keyRow)
                {
                    // string.Compare with ignoreCase true, so "A" matches a key whose KeyToType is
                    // "a"; an empty layout returns false.
                    if (string.Compare(letter, key.KeyToType, true) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion //Public Methods

        #region Private Members
        /// <summary>
        /// A new keyboard starts visible and clickable; IsUpper and IsHighContrast start false
        /// until set.
        /// </summary>
        private bool _isVisible = true;

        private bool _isUpper;
        private bool _isClickEnabled = true;
        private bool _isHighContrast;
        private FontFamily _fontFamily = new FontFamily();

        private Brush _hintBrush;
        private Brush _highlightBrush;

        List<List<KeyboardKeyViewModel>> _keys;
        #endregion //Private Members
    }
}
